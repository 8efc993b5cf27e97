using System;

namespace Svelto.ECS
{
    /// <summary>
    /// Marks a component interface that more than one implementor of an entity may implement: a
    /// node field of it takes the first. For any other interface two implementors are an error of
    /// the descriptor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class SkipDoubleImplementorCheckAttribute : Attribute
    {
    }
}
