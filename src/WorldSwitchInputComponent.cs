/*
 * Turns named button presses into calls on registered listener methods, once per call to PollKeys.
 * RegisterListener tests a listener against nine input types and adds the matching method to the
 * multicast delegate for each; UnregisterListener removes the same methods. The toggle button
 * reports true on press and false on release. The other eight buttons form an else-if chain in
 * which at most one fires per poll, and only if the injected Input service allows its index in the
 * WorldSwitchingInputAxis category. Every delegate field starts as an empty static method, so it
 * is never null when invoked, and all changes to the fields go through compare-exchange loops.
 */
using System;
using System.Threading;

internal sealed class WorldSwitchInputComponent : ComponentBase4, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Backing field for Input; read only after a chain button is down, so it must be set before
	/// the first such press.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private IInputMaskService inputMaskService;

	/// <summary>
	/// Toggle listeners get the button state: true on the poll where it goes down, false where it
	/// comes up.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action<bool> toggleHandlers;

	/// <summary>
	/// Each Action field holds its no-op plus every handler added for one button, invoked together
	/// in the order they were added.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action positiveAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action neutralAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action fourAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action secondAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action twoAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action threeAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action fallbackAxisHandlers;

	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private Action primaryAxisHandlers;

	/// <summary>
	/// Shared empty handlers, so each field starts as a callable delegate rather than null. This
	/// keeps PollKeys free of null checks.
	/// </summary>
	private static Action<bool> noOpToggleCache;

	/// <summary>
	/// Only the toggle and the four-, three-, fallback- and primary-axis fields use a cached static
	/// delegate; the positive, neutral, second and two-axis fields get a new delegate per instance,
	/// which behaves the same when invoked.
	/// </summary>
	private static Action noOpFourAxisCache;

	private static Action noOpThreeAxisCache;

	private static Action noOpFallbackAxisCache;

	private static Action noOpPrimaryAxisCache;

	/// <summary>
	/// Fills every handler field before any listener can register, creating each cached no-op
	/// lazily on first construction.
	/// </summary>
	public WorldSwitchInputComponent()
	{
		if (noOpToggleCache == null)
		{
			noOpToggleCache = NoOpToggle;
		}
		toggleHandlers = noOpToggleCache;
		Action action = NoOpPositiveAxis;
		positiveAxisHandlers = action;
		action = NoOpNeutralAxis;
		neutralAxisHandlers = action;
		if (noOpFourAxisCache == null)
		{
			noOpFourAxisCache = NoOpFourAxis;
		}
		fourAxisHandlers = noOpFourAxisCache;
		action = NoOpSecondAxis;
		secondAxisHandlers = action;
		action = NoOpTwoAxis;
		twoAxisHandlers = action;
		if (noOpThreeAxisCache == null)
		{
			noOpThreeAxisCache = NoOpThreeAxis;
		}
		threeAxisHandlers = noOpThreeAxisCache;
		if (noOpFallbackAxisCache == null)
		{
			noOpFallbackAxisCache = NoOpFallbackAxis;
		}
		fallbackAxisHandlers = noOpFallbackAxisCache;
		if (noOpPrimaryAxisCache == null)
		{
			noOpPrimaryAxisCache = NoOpPrimaryAxis;
		}
		primaryAxisHandlers = noOpPrimaryAxisCache;
	}

	[Svelto.IoC.InjectAttribute]
	internal IInputMaskService Input
	{
		private get
		{
			return inputMaskService;
		}
		set
		{
			inputMaskService = value;
		}
	}

	/// <summary>
	/// The type tests are separate ifs, so a listener that is both ToggleInput and ThreeAxisInput
	/// has OnConnectionChanged and OnEditModeRequested added, and one matching none is ignored.
	/// Registering the same listener twice adds its methods twice, and they then run twice per
	/// press.
	/// </summary>
	public void RegisterListener(ICharacterInputListener a)
	{
		if (a is ToggleInput)
		{
			AddToggleHandler(((ToggleInput)a).OnConnectionChanged);
		}
		if (a is NeutralAxisInput)
		{
			AddNeutralAxisHandler(((NeutralAxisInput)a).OnSinglePlayerRequested);
		}
		if (a is PositiveAxisInput)
		{
			AddPositiveAxisHandler(((PositiveAxisInput)a).OnDebugStatistics);
		}
		if (a is FourAxisInput)
		{
			AddFourAxisHandler(((FourAxisInput)a).OnResultsStatistics);
		}
		if (a is SecondAxisInput)
		{
			AddSecondAxisHandler(((SecondAxisInput)a).OnNormalGamemodeSecondaryRequest);
		}
		if (a is TwoAxisInput)
		{
			AddTwoAxisHandler(((TwoAxisInput)a).OnTeamDeathmatchStarted);
		}
		if (a is ThreeAxisInput)
		{
			AddThreeAxisHandler(((ThreeAxisInput)a).OnEditModeRequested);
		}
		if (a is FallbackAxisInput)
		{
			AddFallbackAxisHandler(((FallbackAxisInput)a).OnInMatchDebugOutput);
		}
		if (a is PrimaryAxisInput)
		{
			AddPrimaryAxisHandler(((PrimaryAxisInput)a).OnTDMGamemodeRequest);
		}
	}

	/// <summary>
	/// Each method group makes a new delegate, but delegates compare by target and method, so
	/// Delegate.Remove finds the one added earlier and drops its last occurrence; a method never
	/// added leaves the list as it was. The no-op is never removed, so no field becomes null.
	/// </summary>
	public void UnregisterListener(ICharacterInputListener a)
	{
		if (a is ToggleInput)
		{
			RemoveToggleHandler(((ToggleInput)a).OnConnectionChanged);
		}
		if (a is NeutralAxisInput)
		{
			RemoveNeutralAxisHandler(((NeutralAxisInput)a).OnSinglePlayerRequested);
		}
		if (a is PositiveAxisInput)
		{
			RemovePositiveAxisHandler(((PositiveAxisInput)a).OnDebugStatistics);
		}
		if (a is FourAxisInput)
		{
			RemoveFourAxisHandler(((FourAxisInput)a).OnResultsStatistics);
		}
		if (a is SecondAxisInput)
		{
			RemoveSecondAxisHandler(((SecondAxisInput)a).OnNormalGamemodeSecondaryRequest);
		}
		if (a is TwoAxisInput)
		{
			RemoveTwoAxisHandler(((TwoAxisInput)a).OnTeamDeathmatchStarted);
		}
		if (a is ThreeAxisInput)
		{
			RemoveThreeAxisHandler(((ThreeAxisInput)a).OnEditModeRequested);
		}
		if (a is FallbackAxisInput)
		{
			RemoveFallbackAxisHandler(((FallbackAxisInput)a).OnInMatchDebugOutput);
		}
		if (a is PrimaryAxisInput)
		{
			RemovePrimaryAxisHandler(((PrimaryAxisInput)a).OnTDMGamemodeRequest);
		}
	}

	/// <summary>
	/// Reads button state through PlayerInputService and the mask through Input on every call, with
	/// no timing of its own, so a handler fires on each poll where IsButtonDownByName reports true
	/// for its button.
	/// </summary>
	public void PollKeys()
	{
		// The toggle check is independent of the chain below, so a toggle change and one chain
		// button can both fire in the same poll.
		if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758943)))
		{
			toggleHandlers(obj: true);
		}
		else if (PlayerInputService.GetInstance().IsButtonUpByName(StringLookup.Lookup(1458758943)))
		{
			toggleHandlers(obj: false);
		}
		// Branch order sets priority: if two chain buttons are down in one poll, only the earlier
		// one is handled. A pressed button whose index the mask denies still ends the chain, so
		// later buttons are not checked that poll.
		if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758999)))
		{
			// Mask indices: neutral 0, positive 1, three-axis 2, fallback 3, and the four-,
			// second-, two- and primary-axis buttons all 4, so one mask setting allows or blocks
			// those four together.
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 0))
			{
				neutralAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458759012)))
		{
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 1))
			{
				positiveAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758816)))
		{
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 4))
			{
				fourAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758802)))
		{
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 4))
			{
				secondAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758843)))
		{
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 4))
			{
				twoAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458759029)))
		{
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 2))
			{
				threeAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758954)))
		{
			if (Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 3))
			{
				fallbackAxisHandlers();
			}
		}
		else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758789)) && Input.IsAllowed(InputMask.UserInputCategory.WorldSwitchingInputAxis, 4))
		{
			// Reached only when the primary button is down and the mask allows index 4; as the
			// last branch, joining both tests in one condition acts like the nested form above.
			primaryAxisHandlers();
		}
	}

	/// <summary>
	/// Lock-free add: reads the field, builds a new combined delegate and stores it only if the
	/// field still holds the value read. If another thread changed it first, CompareExchange
	/// returns that newer value, the loop retries with it, and neither change is lost.
	/// </summary>
	private void AddToggleHandler(Action<bool> a)
	{
		Action<bool> action = toggleHandlers;
		Action<bool> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref toggleHandlers, (Action<bool>)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Same retry loop, storing the delegate with the handler removed.
	/// </summary>
	private void RemoveToggleHandler(Action<bool> a)
	{
		Action<bool> action = toggleHandlers;
		Action<bool> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref toggleHandlers, (Action<bool>)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// The positive-axis add and remove repeat the toggle pattern on their own field; so do the
	/// pairs for the other seven buttons.
	/// </summary>
	private void AddPositiveAxisHandler(Action a)
	{
		Action action = positiveAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref positiveAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemovePositiveAxisHandler(Action a)
	{
		Action action = positiveAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref positiveAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	private void AddNeutralAxisHandler(Action a)
	{
		Action action = neutralAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref neutralAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemoveNeutralAxisHandler(Action a)
	{
		Action action = neutralAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref neutralAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Its field started from the shared static no-op, which stays first in the list as handlers
	/// are appended.
	/// </summary>
	private void AddFourAxisHandler(Action a)
	{
		Action action = fourAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref fourAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemoveFourAxisHandler(Action a)
	{
		Action action = fourAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref fourAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	private void AddSecondAxisHandler(Action a)
	{
		Action action = secondAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref secondAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemoveSecondAxisHandler(Action a)
	{
		Action action = secondAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref secondAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	private void AddTwoAxisHandler(Action a)
	{
		Action action = twoAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref twoAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemoveTwoAxisHandler(Action a)
	{
		Action action = twoAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref twoAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	private void AddThreeAxisHandler(Action a)
	{
		Action action = threeAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref threeAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemoveThreeAxisHandler(Action a)
	{
		Action action = threeAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref threeAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	private void AddFallbackAxisHandler(Action a)
	{
		Action action = fallbackAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref fallbackAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemoveFallbackAxisHandler(Action a)
	{
		Action action = fallbackAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref fallbackAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	private void AddPrimaryAxisHandler(Action a)
	{
		Action action = primaryAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref primaryAxisHandlers, (Action)Delegate.Combine(action2, a), action);
		}
		while (action != action2);
	}

	private void RemovePrimaryAxisHandler(Action a)
	{
		Action action = primaryAxisHandlers;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange(ref primaryAxisHandlers, (Action)Delegate.Remove(action2, a), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Empty bodies; each is the first entry of a handler list and keeps that field invocable when
	/// no listener is registered.
	/// </summary>
	private static void NoOpToggle(bool a)
	{
	}

	private static void NoOpPositiveAxis()
	{
	}

	private static void NoOpNeutralAxis()
	{
	}

	private static void NoOpFourAxis()
	{
	}

	private static void NoOpSecondAxis()
	{
	}

	private static void NoOpTwoAxis()
	{
	}

	private static void NoOpThreeAxis()
	{
	}

	private static void NoOpFallbackAxis()
	{
	}

	private static void NoOpPrimaryAxis()
	{
	}
}
