/// <summary>
/// The tutorial screen of the battle: its root object, shown and hidden by the simulation
/// tutorial component.
/// </summary>
internal sealed class SimulationTutorialScreen : TutorialScreenBase
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
