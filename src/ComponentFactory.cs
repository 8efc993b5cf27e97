/*
 * Creates objects by reflection for a given type, with or without constructor arguments. Any
 * object implementing the legacy IComponent interface is also added to the entity system context
 * held through a weak reference; other objects are returned without being registered.
 */
using System;
using Svelto.IoC;

internal sealed class ComponentFactory
{
    [InjectAttribute]
    public Svelto.DataStructures.WeakReference<Svelto.ES.Legacy.IEntitySystemContext> Context { private get; set; }

    public object CreateComponent(Type type, object[] arguments)
    {
        object component = Activator.CreateInstance(type, arguments);
        if (component is Svelto.ES.Legacy.IComponent)
        {
            this.Context.Target.AddComponent(component as Svelto.ES.Legacy.IComponent);
        }

        return component;
    }

    public object CreateComponent(Type type)
    {
        object component = Activator.CreateInstance(type);
        if (component is Svelto.ES.Legacy.IComponent)
        {
            this.Context.Target.AddComponent(component as Svelto.ES.Legacy.IComponent);
        }

        return component;
    }
}
