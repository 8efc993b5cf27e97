using System;
using System.Collections.Generic;
using System.Reflection;

namespace Svelto.ES.Legacy
{
    /// <summary>
    /// Routes components to engines by type. Engines are indexed by every type they accept, and
    /// components are matched against their own type, interfaces and public nested types.
    /// </summary>
    public class EnginesRoot : IEnginesRoot
    {
        Dictionary<Type, List<IEngine>> _engines;

        public EnginesRoot()
        {
            _engines = new Dictionary<Type, List<IEngine>>();
        }

        public void AddEngine(IEngine engine)
        {
            // An engine that lists the same type twice is stored twice and so receives each
            // matching component twice.
            var types = engine.AcceptedComponents();
            foreach (var type in types)
            {
                if (_engines.ContainsKey(type) == false)
                {
                    var list = new List<IEngine>();
                    list.Add(engine);
                    _engines.Add(type, list);
                }
                else
                    _engines[type].Add(engine);
            }
        }

        public void RemoveEngine(IEngine engine)
        {
            var types = engine.AcceptedComponents();
            foreach (var type in types)
            {
                if (_engines.ContainsKey(type) == true)
                {
                    // Drops this engine from the list for each accepted type; the list itself
                    // is dropped once no engine remains in it.
                    _engines[type].Remove(engine);
                    if (_engines[type].Count == 0)
                        _engines.Remove(type);
                }
            }
        }

        public void AddComponent(IComponent component)
        {
            var type = component.GetType();

            // GetInterfaces includes inherited interfaces, but base classes are not searched. For
            // class Foo : IA, IB the keys tried are IA, IB, Foo and Foo's public nested types.
            var componentTypesFound = new List<Type>(type.GetInterfaces()); //avoids conflicts with enumerations while iterating the array
            componentTypesFound.AddRange(type.GetNestedTypes(BindingFlags.Public));
            componentTypesFound.Add(type);

            foreach (var common_interface in componentTypesFound) //otherwise i won't be able to pick the correct engines searching for the interfaces
            {
                // An engine registered under two of these keys gets Add called once per key.
                if (_engines.ContainsKey(common_interface))
                {
                    _engines[common_interface].ForEach(x => x.Add(component));
                }
            }
        }

        public void RemoveComponent(IComponent component)
        {
            var type = component.GetType();

            // Must build the same key set as AddComponent, or engines that received the component
            // are not told to remove it.
            var componentTypesFound = new List<Type>(type.GetInterfaces()); //avoids conflicts with enumerations while iterating the array
            componentTypesFound.AddRange(type.GetNestedTypes(BindingFlags.Public));
            componentTypesFound.Add(type);

            foreach (var common_interface in componentTypesFound) //otherwise i won't be able to pick the correct engines searching for the interfaces
            {
                if (_engines.ContainsKey(common_interface))
                {
                    _engines[common_interface].ForEach(x => x.Remove(component));
                }
            }
        }
    }
}
