/*
 * Runs the timed effects of world components when the world switch mode changes. Add and Remove
 * sort each component into a fade-in or fade-out list by its FadeIn flag. On each mode change,
 * fade-outs start at once on the TaskRunner. Fade-ins are added to the notifier's task collection
 * instead. ExecuteFades runs each list by ascending priority. It waits, per priority, for the
 * longest duration in that group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using UnityEngine;

internal sealed class ComponentEngine2 : IEngine
{
	private WorldSwitchNotifier phasesSwitching;

	private List<WorldComponent> componentsWaitingForFadeIn;

	private List<WorldComponent> componentsWaitingForFadeOut;

	public ComponentEngine2(WorldSwitchNotifier worldSwitchNotifier)
	{
		this.componentsWaitingForFadeIn = new List<WorldComponent>();
		this.componentsWaitingForFadeOut = new List<WorldComponent>();
		this.phasesSwitching = worldSwitchNotifier;
		worldSwitchNotifier.AddModeChangedListener(new Action<WorldSwitchMode>(this.OnSwitchCompleted));
	}

	public Type[] AcceptedComponents()
	{
		return new Type[]
		{
			typeof(WorldComponent)
		};
	}

	public void Add(IComponent obj)
	{
		WorldComponent component = obj as WorldComponent;
		// Components with FadeIn true go to the fade-in list and the others to the fade-out list;
		// Remove must use the same test so each component leaves the list it joined.
		if (component.FadeIn)
		{
			this.componentsWaitingForFadeIn.Add(component);
		}
		else
		{
			this.componentsWaitingForFadeOut.Add(component);
		}
	}

	public void Remove(IComponent obj)
	{
		WorldComponent component = obj as WorldComponent;
		if (component.FadeIn)
		{
			this.componentsWaitingForFadeIn.Remove(component);
		}
		else
		{
			this.componentsWaitingForFadeOut.Remove(component);
		}
	}

	private void OnSwitchCompleted(WorldSwitchMode worldSwitchType)
	{
		TaskRunner.Instance.Run(this.ExecuteFades(this.componentsWaitingForFadeOut, worldSwitchType));
		((TaskCollection)this.phasesSwitching.GetTasks()).Add(this.ExecuteFades(this.componentsWaitingForFadeIn, worldSwitchType));
	}

	private IEnumerator ExecuteFades(List<WorldComponent> components, WorldSwitchMode worldSwitchType)
	{
		int minPriority = 0;
		int maxPriority = 0;
		if (components.Count > 0)
		{
			minPriority = maxPriority = components[0].Priority;
		}
		foreach (WorldComponent component in components)
		{
			minPriority = Mathf.Min(component.Priority, minPriority);
			maxPriority = Mathf.Max(component.Priority, maxPriority);
		}
		// Example: priorities 2 (durations 0.5 and 1.0) and 4 (0.3). At 2 both run, then wait
		// 1.0s; 3 has none and no wait; 4 runs, then waits 0.3s. An empty list loops once at
		// priority 0 and does nothing.
		for (int currentPriority = minPriority; currentPriority <= maxPriority; currentPriority++)
		{
			float delay = 0f;
			foreach (WorldComponent component in components)
			{
				if (component.Priority == currentPriority)
				{
					delay = Mathf.Max(component.Duration, delay);
					component.Execute(worldSwitchType);
				}
			}
			if (delay > 0f)
			{
				yield return new WaitForSecondsEnumerator(delay);
			}
		}
	}
}
