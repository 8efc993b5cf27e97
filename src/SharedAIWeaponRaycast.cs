/*
 * Behavior Designer shared variable for an AIWeaponRaycast, with an implicit conversion from a
 * plain value.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedAIWeaponRaycast : SharedVariable<AIWeaponRaycast>
{
    public static implicit operator SharedAIWeaponRaycast(AIWeaponRaycast value) { return new SharedAIWeaponRaycast { Value = value }; }
}
