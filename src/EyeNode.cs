/// <summary>
/// An entity node with an ID that groups an eye component with four other component fields.
/// </summary>
internal class EyeNode : Svelto.ECS.NodeWithID
{
    public Simulation.Hardware.Cosmetic.Eye.IEyeComponent EyeComponent;
    public AmmoData Animation;
    public AerofoilComponent Colors;
    public WeaponConfig Skin;
    public PositionComponent Position;

    public EyeNode()
    {
    }
}
