/*
 * Pushes each changed item's priority to the mastery HUD view, subscribing after injection and
 * unsubscribing on framework destruction. SetMasteryView must run before the first change, because
 * the handler uses the view unchecked.
 */
using Mothership.GUI;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Observer;

internal sealed class MasteryHudBinder : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	ItemChangeObserver itemChangeObserver { get; set; }

	HUDMasteryView _masteryView;

	void IInitialize.OnDependenciesInjected()
	{
		itemChangeObserver.AddAction(new ObserverAction<ItemData2>(OnItemChanged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate to the same instance method compares equal, so this removes the one added
		// at injection.
		itemChangeObserver.RemoveAction(new ObserverAction<ItemData2>(OnItemChanged));
	}

	public void SetMasteryView(HUDMasteryView masteryView)
	{
		_masteryView = masteryView;
	}

	void OnItemChanged(ref ItemData2 item)
	{
		_masteryView.SetValue(item.Priority);
	}
}
