/*
 * Forwards events from the injected hit registrar and player event hub to its own level, message
 * and stat listeners. After injection it subscribes private handlers to both sources, and on
 * framework destruction it removes the same method groups. Each handler passes on only selected
 * fields: the Id of a refreshed request, and the index and title of a selected channel. Stat
 * changes are forwarded as they arrive.
 */
using Simulation;

using Svelto.Context;
using Svelto.IoC;

using UnityEngine;

internal sealed class ScoreEventRelay : IInitialize, IWaitForFrameworkDestruction, IInventoryProvider
{
	[Inject] public HitRegistrar            StatSource      {private get; set;}
	[Inject] public PlayerEventHub          MessageSource   {private get; set;}

	/// <summary>
	/// Each delegate starts as an empty handler, so forwarding never invokes null even with no
	/// listeners added.
	/// </summary>
	private System.Action<int>              _levelListeners   = delegate {};
	private System.Action<int, string>      _messageListeners = delegate {};
	private System.Action<int, int>         _statListeners    = delegate {};

	public void AddLevelListener(System.Action<int> listener)
	{
		_levelListeners += listener;
	}

	public void RemoveLevelListener(System.Action<int> listener)
	{
		_levelListeners -= listener;
	}

	public void AddMessageListener(System.Action<int, string> listener)
	{
		_messageListeners += listener;
	}

	public void RemoveMessageListener(System.Action<int, string> listener)
	{
		_messageListeners -= listener;
	}

	public void AddStatListener(System.Action<int, int> listener)
	{
		_statListeners += listener;
	}

	public void RemoveStatListener(System.Action<int, int> listener)
	{
		_statListeners -= listener;
	}

    void IInitialize.OnDependenciesInjected()
    {
		StatSource.AddTargetDamaged(OnStatChanged);
		MessageSource.AddRefreshed(OnRefreshed);
		MessageSource.AddItemSelected(OnItemSelected);
	}

    private void OnRefreshed(LoadRequest msg)
    {
	    _levelListeners(msg.Id);
    }

    private void OnItemSelected(ChannelInfo dataTable)
    {
		_messageListeners(dataTable.Index, dataTable.Title);
    }

    public void HandleStatChanged(int arg1, int arg2)
    {
    }

    private void OnStatChanged(int arg1, int arg2)
    {
	    _statListeners(arg1, arg2);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
		// Method-group delegates compare equal by target and method, so these calls remove exactly
		// the handlers subscribed at injection.
		StatSource.RemoveTargetDamaged(OnStatChanged);
		MessageSource.RemoveRefreshed(OnRefreshed);
		MessageSource.RemoveItemSelected(OnItemSelected);
	}
}
