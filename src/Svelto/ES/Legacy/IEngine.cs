/*
 * Engine contract listing the component types it accepts and receiving components through Add and
 * Remove.
 */
using System;

namespace Svelto.ES.Legacy
{
    public interface IEngine
    {
        Type[] AcceptedComponents();
        void Add(IComponent component);
        void Remove(IComponent component);
    }
}
