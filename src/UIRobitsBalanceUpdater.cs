/*
 * Shows the robits balance in a label: Start registers a callback with the injected tracker,
 * OnDestroy removes it, and each value is written with thousands separators, so 1234567 becomes
 * 1,234,567.
 */
using System.Globalization;
using Svelto.IoC;
using UnityEngine;

public sealed class UIRobitsBalanceUpdater : MonoBehaviour
{
    public UILabel softCurrencyLabel;

    [Inject]
    internal ITimestampListener robitsTracker
    {
        private get;
        set;
    }

    private void Start()
    {
        robitsTracker.AddTimestampListener(onRobitsChanged);
    }

    private void OnDestroy()
    {
        robitsTracker.RemoveTimestampListener(onRobitsChanged);
    }

    private void onRobitsChanged(long robits)
    {
        if(softCurrencyLabel != null)
        {
            softCurrencyLabel.text = robits.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
