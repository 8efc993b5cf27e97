using System;

namespace Svelto.IoC
{
    /// <summary>
    /// Marks a property or field, of any access, that the container fills from its bindings. A name
    /// picks one instance among those a provider keeps for the same type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class InjectAttribute : Attribute
    {
        public string name;
    }
}
