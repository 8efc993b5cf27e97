using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The effect played on a team base whose fusion shield falls: it plays for its duration, then
/// hides and calls back whoever started it.
/// </summary>
internal sealed class SupernovaEffect : MonoBehaviour
{
    public float duration = 3f;

    public void StartEffect(int team, bool isLocalGroup, Transform teamBase, Action onComplete)
    {
        StartCoroutine(Play(onComplete));
    }

    private IEnumerator Play(Action onComplete)
    {
        yield return new WaitForSeconds(duration);
        gameObject.SetActive(false);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
