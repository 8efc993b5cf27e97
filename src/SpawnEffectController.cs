using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The effect played where a machine spawns: it takes the machine's size, and once it has played
/// for its duration it gives the machine's renderers back through the callback.
/// </summary>
internal sealed class SpawnEffectController : MonoBehaviour
{
    public float duration = 1f;

    public void StartSpawnEffect(float size, Action onComplete)
    {
        transform.localScale = Vector3.one * size;
        StartCoroutine(Play(onComplete));
    }

    IEnumerator Play(Action onComplete)
    {
        yield return new WaitForSeconds(duration);
        onComplete();
    }
}
