/// <summary>
/// A legacy component that shows a message string tagged with a Simulation.PingType.
/// </summary>
interface IPingDisplay : Svelto.ES.Legacy.IComponent
{
    void ShowPingMessage(string message, Simulation.PingType pingType);
}
