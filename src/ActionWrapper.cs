/// <summary>
/// Extends VehicleNode3 with one public ActionHandler field, which no constructor here sets.
/// </summary>
sealed class ActionWrapper : VehicleNode3
{
    public ActionHandler handler;
}
