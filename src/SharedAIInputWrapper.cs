/*
 * Behavior Designer shared variable for an AIInputWrapper, with an implicit conversion from a
 * plain value.
 */
using BehaviorDesigner.Runtime;

[System.Serializable]
public class SharedAIInputWrapper : SharedVariable<AIInputWrapper>
{
    public static implicit operator SharedAIInputWrapper(AIInputWrapper value) { return new SharedAIInputWrapper { Value = value }; }
}
