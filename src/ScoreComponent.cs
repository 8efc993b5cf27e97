/// <summary>
/// A node component of a wheeled machine's sounds, which WeaponSettingsNode implements: the names
/// of its engine (title) and skid (description) sound events.
/// </summary>
internal interface ScoreComponent
{
	string GetTitle();
	string GetDescription();
}
