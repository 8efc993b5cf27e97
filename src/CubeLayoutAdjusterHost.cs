/*
 * Keeps one shared instance that owns a GameObject named CUBE_LAYOUT_ADJUSTER carrying a
 * Mothership.CubeLayoutAdjuster component, and hands out its transform. On the first request, any
 * existing object with that name is destroyed and replaced by a new one, which is parented under
 * the scene's UnityContext when one is found.
 */
using System;
using UnityEngine;

internal sealed class CubeLayoutAdjusterHost
{
	private static CubeLayoutAdjusterHost instance;

	private GameObject adjusterObject;

	public CubeLayoutAdjusterHost()
	{
	}

	public static CubeLayoutAdjusterHost GetInstance()
	{
		if (CubeLayoutAdjusterHost.instance == null)
		{
			CubeLayoutAdjusterHost.instance = new CubeLayoutAdjusterHost();
		}
		return CubeLayoutAdjusterHost.instance;
	}

	public Transform GetAdjusterTransform()
	{
		// Unity's overloaded null check also treats a destroyed object as null, so the adjuster is
		// rebuilt after it has been destroyed.
		if (this.adjusterObject == null)
		{
			this.adjusterObject = GameObject.Find("CUBE_LAYOUT_ADJUSTER");
			if (this.adjusterObject != null)
			{
				UnityEngine.Object.Destroy(this.adjusterObject);
			}
			this.adjusterObject = new GameObject("CUBE_LAYOUT_ADJUSTER");
			this.adjusterObject.AddComponent<Mothership.CubeLayoutAdjuster>();
			UnityContext unityContext = UnityEngine.Object.FindObjectOfType(typeof(UnityContext)) as UnityContext;
			if (unityContext != null)
			{
				this.adjusterObject.transform.parent = unityContext.transform;
			}
		}
		return this.adjusterObject.transform;
	}
}
