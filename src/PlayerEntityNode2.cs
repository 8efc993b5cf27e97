/*
 * Groups nineteen component references for one entity under the generic names Component01 to
 * Component19, extending NodeWithID. It has no methods or logic, so every field is a public slot
 * that other code fills and reads.
 */
using Svelto.ECS;

sealed class PlayerEntityNode2 : NodeWithID
{
    public WeaponConfig Component01;
    public PositionComponent Component02;
    public MovementData2 Component03;
    public ISideProvider Component04;
    public AmmoData Component05;
    public AerofoilComponent Component06;
    public EffectsComponent Component07;
    public EffectData Component08;
    public ComponentData09 Component09;
    public IWheelSpeed Component10;
    public IMotorSettings Component11;
    public IMaxSpeedSettings Component12;
    public IWheelData Component13;
    public IWheelSettings2 Component14;
    public ICubeInputProvider Component15;
    public ComponentData16 Component16;
    public AnimationData Component17;
    public RecoilComponent Component18;
    public IBrakeSettings Component19;
}
