using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The cubes the player means to forge, with what they cost in robits. Forging sends the cart to
/// the server and empties it. The forge screens listen for the confirmation the cart asks for,
/// for the confirmation of emptying it, and for the robits missing for a cube.
/// </summary>
internal sealed class ForgeCart
{
	private readonly Dictionary<CubeTypeID, uint> items = new Dictionary<CubeTypeID, uint>();

	private Action<long> robitsMissing = delegate
	{
	};

	private Action<uint, long> confirmationAsked = delegate
	{
	};

	private Action emptyingAsked = delegate
	{
	};

	[Inject]
	internal ICubeForgeService ForgeService { private get; set; }

	[Inject]
	internal ITimestampListener Robits { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	public void SubscribeServerTime(Action<long> listener) { robitsMissing += listener; }

	public void UnsubscribeServerTime(Action<long> listener) { robitsMissing -= listener; }

	public void SubscribeInventory(Action<uint, long> listener) { confirmationAsked += listener; }

	public void UnsubscribeInventory(Action<uint, long> listener) { confirmationAsked -= listener; }

	public void SubscribeReady(Action listener) { emptyingAsked += listener; }

	public void UnsubscribeReady(Action listener) { emptyingAsked -= listener; }

	public uint GetCountOf(CubeTypeID cubeType)
	{
		uint count;
		items.TryGetValue(cubeType, out count);
		return count;
	}

	public long GetTotalValue()
	{
		long total = 0;
		foreach (KeyValuePair<CubeTypeID, uint> item in items)
		{
			total += ForgeService.GetCubePrice(item.Key) * item.Value;
		}
		return total;
	}

	public void ForEachItem(Action<CubeTypeID, uint> action)
	{
		foreach (KeyValuePair<CubeTypeID, uint> item in items)
		{
			action(item.Key, item.Value);
		}
	}

	/// <summary>
	/// Only a cube that the player can obtain goes in the cart.
	/// </summary>
	public bool CanAfford(CubeInfo cube)
	{
		return ForgeService.GetCubeDefinition(cube.CubeType) == CubeForgeState.Obtainable;
	}

	/// <summary>
	/// What the cart would cost with the given cubes added.
	/// </summary>
	public long CalculateValue(CubeTypeID cubeType, uint amount)
	{
		return GetTotalValue() + ForgeService.GetCubePrice(cubeType) * amount;
	}

	public void AddItems(CubeTypeID cubeType, uint amount)
	{
		items[cubeType] = GetCountOf(cubeType) + amount;
	}

	public void RemoveItems(CubeTypeID cubeType, uint amount)
	{
		uint count = GetCountOf(cubeType);
		if (count <= amount)
		{
			items.Remove(cubeType);
		}
		else
		{
			items[cubeType] = count - amount;
		}
	}

	public void ClearItems()
	{
		items.Clear();
	}

	public void RaiseServerTime(long missingRobits)
	{
		robitsMissing(missingRobits);
	}

	public void CommitPurchase()
	{
		uint count = GetTotalCount();
		if (count == 0)
		{
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
			return;
		}
		confirmationAsked(count, GetTotalValue());
	}

	public void ConfirmPurchase()
	{
		if (GetTotalCount() == 0)
		{
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
			return;
		}
		emptyingAsked();
	}

	/// <summary>
	/// Tells whether the cart costs more than the robits the player has.
	/// </summary>
	public void CompareWithServer(Action<bool> onCompared)
	{
		Robits.RequestTimestamp(robits => onCompared(GetTotalValue() > robits));
	}

	/// <summary>
	/// Forges the cart's cubes on the server; once it has, the cart is empty and onDone runs.
	/// </summary>
	public void Synchronize(Action onDone)
	{
		if (items.Count == 0)
		{
			return;
		}
		Dictionary<uint, uint> countsById = new Dictionary<uint, uint>();
		foreach (KeyValuePair<CubeTypeID, uint> item in items)
		{
			countsById[item.Key.ID] = item.Value;
		}
		CubeUpdateRequest request = RequestFactory.Create<CubeUpdateRequest, Dictionary<uint, uint>>(countsById);
		request.SetAnswer(new ServiceAnswer<PlayerSlotMapping>(delegate
		{
			ClearItems();
			onDone();
		}, ErrorReporter.pdf)).Execute();
	}

	private uint GetTotalCount()
	{
		uint count = 0;
		foreach (KeyValuePair<CubeTypeID, uint> item in items)
		{
			count += item.Value;
		}
		return count;
	}
}
