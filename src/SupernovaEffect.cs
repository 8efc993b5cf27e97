using System;
using System.Collections;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The effect played on a team base whose fusion shield falls: it plays for its duration, then
/// hides and calls back whoever started it. It hands itself to the connection manager, which
/// starts it.
/// </summary>
internal sealed class SupernovaEffect : MonoBehaviour, IInitialize
{
    public float duration = 3f;

    [Inject]
    internal ConnectionManager Manager { private get; set; }

    public void OnDependenciesInjected()
    {
        Manager.SetEffect(this);
    }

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
