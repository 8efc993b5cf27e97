using System;

namespace Svelto.IoC
{
    /// <summary>
    /// Makes the instance the container hands out for a contract. injectedInto is the type whose
    /// member asks for it (null for a plain Build) and name the name given by its [Inject].
    /// </summary>
    public interface IProvider
    {
        object Create(Type injectedInto, string name);
    }

    public interface IProvider<T> : IProvider where T : class
    {
    }

    /// <summary>
    /// Keeps one instance a name, so members injected with the same name share it; a member with
    /// no name gets the unnamed instance.
    /// </summary>
    public class NamedProvider<T> : IProvider<T> where T : class, new()
    {
        public object Create(Type injectedInto, string name)
        {
            T instance;

            if (_instances.TryGetValue(name ?? string.Empty, out instance) == false)
            {
                instance = new T();
                _instances[name ?? string.Empty] = instance;
            }

            return instance;
        }

        readonly System.Collections.Generic.Dictionary<string, T> _instances =
            new System.Collections.Generic.Dictionary<string, T>();
    }
}
