/*
 * Tracks whether the mothership is active and forwards activate and deactivate requests to a prop
 * activator. SetPropActivator must run first, because SetMothershipActive calls the activator
 * directly. Activate returns a default ScreenResult and Deactivate returns true.
 */
using Mothership;

internal sealed class MothershipController : BaseEntityViewsInEngine
{
	public void SetPropActivator(MothershipPropActivator propActivator)
	{
		this.mothership_prop_activator_unity = propActivator;
	}

	public bool IsActive()
	{
		return this.toggle_teal;
	}

	public ScreenResult Activate()
	{
		this.SetMothershipActive(true);
		this.toggle_teal = true;
		return default(ScreenResult);
	}

	public bool Deactivate()
	{
		this.SetMothershipActive(false);
		this.toggle_teal = false;
		return true;
	}

	public void SetMothershipActive(bool active)
	{
		if (active)
		{
			this.mothership_prop_activator_unity.ActivateMothership();
			return;
		}
		this.mothership_prop_activator_unity.DeactivateMothership();
	}

	private MothershipPropActivator mothership_prop_activator_unity;

	private bool toggle_teal;
}
