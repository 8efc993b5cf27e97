/*
 * While enabled, counts down ten seconds and shows the rounded seconds left in the label. Once the
 * time drops below zero, each later Update sends a Cancel button signal to listener and replaces
 * the seconds in the label with the string-table text.
 */
using System.Text;
using Svelto.SignalChain;
using UnityEngine;

sealed class SettingsCountDownResetter : MonoBehaviour
{
    private const float COUNT_DOWN_TIME = 10f;

    private float _currentTime = COUNT_DOWN_TIME;

    public Transform listener;
    public UILabel label;

    private readonly StringBuilder _sb = new StringBuilder();

    private void OnEnable()
    {
        // Resetting here restarts the full ten seconds every time the object is shown again.
        _currentTime = COUNT_DOWN_TIME;
    }

    private void Update()
    {
        if (_currentTime >= 0f)
        {
            if (this.label != null)
            {
                _sb.Length = 0;
                // Mathf.Round sends halves to the even number, so 8.5 shows as 8 and 9.5 as 10.
                _sb.AppendFormat("({0}s) ", Mathf.Round(_currentTime), StringTableBase<StringTable>.Instance.GetString("DisconnectTransitionString1"));
                label.text = _sb.ToString();
            }
        }
        else
        {
            if (listener != null)
            {
                new SignalChain(listener).Send(ButtonType.Cancel);
            }
            if (this.label != null)
            {
                _sb.Length = 0;
                _sb.AppendFormat("({0}s)", StringTableBase<StringTable>.Instance.GetString("DisconnectTransitionString1"));
                label.text = _sb.ToString();
            }
        }

        // The time is decreased after the display, so the first frame shows the full 10.
        _currentTime -= Time.deltaTime;
    }
}
