using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The effect played where a machine spawns: it grows to the machine's size, plays for its
/// duration, then calls back (the machine's renderers come back) and hides.
/// </summary>
internal sealed class SpawnEffectController : MonoBehaviour
{
	public float duration = 1f;

	public void StartSpawnEffect(float size, Action onComplete)
	{
		transform.localScale = Vector3.one * size;
		StartCoroutine(Play(onComplete));
	}

	private IEnumerator Play(Action onComplete)
	{
		yield return new WaitForSeconds(duration);
		onComplete();
		gameObject.SetActive(false);
	}
}
