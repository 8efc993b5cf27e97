using System;
using Robocraft.GUI;
using UnityEngine;

/// <summary>
/// Builds the parts of the generic GUI components: a presenter of the given type, the view of the
/// given type on an object, and pooled list entries made from a template, with or without their
/// dependencies injected.
/// </summary>
internal interface ComponentBuilder
{
	ComponentBase2 __n165aa7fe7646c02ca18f9d0f(Type presenterType);

	ComponentView __n08e72fd80ce67b6a04d3d592(Type viewType, GameObject target);

	GameObject __n98eaae5024a131cf3d3556a3(string prefabName, GameObject template);

	GameObject __n8687b85b44e5926bb05339bf(string prefabName, GameObject template);
}
