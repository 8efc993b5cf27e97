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
	ComponentBase2 BuildPresenter(Type presenterType);

	ComponentView BuildView(Type viewType, GameObject target);

	GameObject BuildInjectedListEntry(string prefabName, GameObject template);

	GameObject BuildUninjectedListEntry(string prefabName, GameObject template);
}
