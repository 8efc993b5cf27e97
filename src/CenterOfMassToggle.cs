/*
 * Keeps an on/off flag for the center-of-mass display. After injection it restores the flag from
 * PlayerPrefs and registers its own save method as a toggle handler, so every change made through
 * the callback chain is written back. That handler is removed again in OnFrameworkDestroyed.
 * Toggle input and Disable flip or clear the flag and then invoke every registered handler.
 */
using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class CenterOfMassToggle: ComponentBase3, IInitialize, IWaitForFrameworkDestruction, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	private bool m_isActive;
	/// <summary>
	/// Starts as a no-op lambda, so it can be invoked without a null check even after every added
	/// handler has been removed.
	/// </summary>
	private Action<bool> m_IsActiveChangeCallback = isActive => { };

	public CenterOfMassToggle ()
	{
	}

	public bool GetEnabled()
	{
		return m_isActive;
	}
	
	public void AddToggledHandler(Action<bool> callback)
	{
		m_IsActiveChangeCallback += callback;
	}
	public void RemoveToggledHandler(Action<bool> callback)
	{
		m_IsActiveChangeCallback -= callback;
	}

	#region IInitialize implementation

	public void OnDependenciesInjected ()
	{
		// A missing key yields the default 0, so the flag starts off; only a stored 1 turns it on.
		m_isActive = UnityEngine.PlayerPrefs.GetInt (StringLookup.Lookup(1458737002), 0) == 1;
		AddToggledHandler (CenterOfMassStatusUpdated);
	}

	#endregion

	#region IWaitForFrameworkDestruction implementation

	public void OnFrameworkDestroyed ()
	{
		RemoveToggledHandler (CenterOfMassStatusUpdated);
	}

	#endregion

	#region ICharacterInputListener implementation

	public void HandleEditingInput(AxisValueBuffer editInput)
	{
		// Only an axis value of exactly 1 toggles. Resetting the axis to 0 afterwards consumes the
		// press, so it does not toggle again while the buffer still holds it.
		if (editInput[EditingInputAxis.TOGGLE_CENTER_OF_MASS] == 1f)
		{
			ToggleCenterOfMass();
			editInput.SetAxisValue(EditingInputAxis.TOGGLE_CENTER_OF_MASS, 0.0f);
		}
	}
	
	#endregion

	/// <summary>
	/// Updates and saves the flag without invoking the other registered handlers, unlike
	/// ToggleCenterOfMass and Disable.
	/// </summary>
	public void SetEnabled(bool commandCenterActive)
	{
		CenterOfMassStatusUpdated (commandCenterActive);
	}

	void CenterOfMassStatusUpdated (bool isActive)
	{
		m_isActive = isActive;
		UnityEngine.PlayerPrefs.SetInt (StringLookup.Lookup(1458737002), m_isActive ? 1 : 0);
	}

	void ToggleCenterOfMass ()
	{
		m_isActive = !m_isActive;
		m_IsActiveChangeCallback(m_isActive);
	}

	public void Disable()
	{
		m_isActive = false;
		m_IsActiveChangeCallback(m_isActive);
	}
}
