using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Svelto.IoC
{
    /// <summary>
    /// The IoC container. A contract is bound to a single (one instance of the implementation,
    /// built on first use), to an instance, or to a provider. Every object the container builds or
    /// is given is injected once (the container remembers which, without keeping them alive): its [Inject] properties and fields, of any access and on every
    /// base class, are filled from the bindings, then IInitialize.OnDependenciesInjected is called.
    /// A member whose type is not bound is left as it is.
    /// </summary>
    public class Container : IContainer
    {
        public Container()
        {
            _providers = new Dictionary<Type, IProvider>();
            _singles = new Dictionary<Type, object>();
            _injected = new ConditionalWeakTable<object, object>();
            // Objects that build others on demand take the container itself as an [Inject] member.
            Register(typeof(IContainer), new InstanceProvider(this, this));
        }

        public IBinder<TContractor> Bind<TContractor>() where TContractor : class
        {
            return new Binder<TContractor>(this);
        }

        public void BindSelf<TContractor>() where TContractor : class
        {
            Bind<TContractor>().AsSingle<TContractor>();
        }

        public TContractor Build<TContractor>() where TContractor : class
        {
            object instance = Get(typeof(TContractor), null, null);

            if (instance == null)
                throw new ContainerException("Type not bound: " + typeof(TContractor).FullName);

            return (TContractor)instance;
        }

        /// <summary>
        /// An object injected again, such as a view that its screen's factory wires after the scene
        /// gave it, takes the bindings made since; it is initialized once.
        /// </summary>
        public TContractor Inject<TContractor>(TContractor instance)
        {
            if (instance != null && InjectOnce(instance) == false)
                InjectMembers(instance);

            return instance;
        }

        /// <summary>
        /// Called once with every object the container hands out from a binding (not with those
        /// given to Inject), after it is injected; a subclass can hand it on elsewhere.
        /// </summary>
        protected virtual void OnInstanceBuilt(object instance)
        {
        }

        internal void Register(Type contract, IProvider provider)
        {
            _providers[contract] = provider;
        }

        internal object GetSingle(Type implementation)
        {
            object instance;

            if (_singles.TryGetValue(implementation, out instance) == false)
            {
                instance = Create(implementation);
                // Stored before injecting, so two singles that need each other both resolve.
                _singles[implementation] = instance;
                if (InjectOnce(instance))
                    OnInstanceBuilt(instance);
            }

            return instance;
        }

        /// <summary>
        /// Injects an object the first time it is seen; false when it was injected already.
        /// </summary>
        internal bool InjectOnce(object instance)
        {
            object seen;
            if (_injected.TryGetValue(instance, out seen))
                return false;

            _injected.Add(instance, null);

            InjectMembers(instance);

            IInitialize initialize = instance as IInitialize;
            if (initialize != null)
                initialize.OnDependenciesInjected();

            return true;
        }

        object Get(Type contract, Type injectedInto, string name)
        {
            IProvider provider;

            if (_providers.TryGetValue(contract, out provider) == false)
                return null;

            return provider.Create(injectedInto, name);
        }

        /// <summary>
        /// Uses the constructor without parameters when there is one; otherwise the one whose
        /// parameters the bindings can all give.
        /// </summary>
        object Create(Type implementation)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            ConstructorInfo[] constructors = implementation.GetConstructors(flags);
            Array.Sort(constructors, (a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));

            foreach (ConstructorInfo constructor in constructors)
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                object[] arguments = new object[parameters.Length];
                bool resolved = true;

                for (int i = 0; i < parameters.Length && resolved; i++)
                {
                    arguments[i] = Get(parameters[i].ParameterType, implementation, null);
                    resolved = arguments[i] != null;
                }

                if (resolved)
                    return constructor.Invoke(arguments);
            }

            if (implementation.IsValueType == false && constructors.Length == 0 && implementation.IsAbstract == false)
                return Activator.CreateInstance(implementation);

            throw new ContainerException("No constructor of " + implementation.FullName + " can be built from the bindings");
        }

        void InjectMembers(object instance)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (PropertyInfo property in type.GetProperties(flags))
                {
                    InjectAttribute attribute = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute));
                    if (attribute == null)
                        continue;

                    MethodInfo setter = property.GetSetMethod(true);
                    if (setter == null)
                        continue;

                    object value = Get(property.PropertyType, type, attribute.name);
                    if (value != null)
                        setter.Invoke(instance, new object[] { value });
                }

                foreach (FieldInfo field in type.GetFields(flags))
                {
                    InjectAttribute attribute = (InjectAttribute)Attribute.GetCustomAttribute(field, typeof(InjectAttribute));
                    if (attribute == null)
                        continue;

                    object value = Get(field.FieldType, type, attribute.name);
                    if (value != null)
                        field.SetValue(instance, value);
                }
            }
        }

        sealed class Binder<TContractor> : IBinder<TContractor> where TContractor : class
        {
            public Binder(Container container)
            {
                _container = container;
            }

            public void AsSingle<TProvider>() where TProvider : class, TContractor
            {
                _container.Register(typeof(TContractor), new SingleProvider(_container, typeof(TProvider)));
            }

            public void AsInstance<TProvider>(TProvider instance) where TProvider : class, TContractor
            {
                _container.Register(typeof(TContractor), new InstanceProvider(_container, instance));
            }

            public void ToProvider<TProvider>(IProvider<TProvider> provider) where TProvider : class, TContractor
            {
                _container.Register(typeof(TContractor), new InjectingProvider(_container, provider));
            }

            readonly Container _container;
        }

        sealed class SingleProvider : IProvider
        {
            public SingleProvider(Container container, Type implementation)
            {
                _container = container;
                _implementation = implementation;
            }

            public object Create(Type injectedInto, string name)
            {
                return _container.GetSingle(_implementation);
            }

            readonly Container _container;
            readonly Type _implementation;
        }

        sealed class InstanceProvider : IProvider
        {
            public InstanceProvider(Container container, object instance)
            {
                _container = container;
                _instance = instance;
            }

            public object Create(Type injectedInto, string name)
            {
                if (_container.InjectOnce(_instance))
                    _container.OnInstanceBuilt(_instance);

                return _instance;
            }

            readonly Container _container;
            readonly object _instance;
        }

        sealed class InjectingProvider : IProvider
        {
            public InjectingProvider(Container container, IProvider provider)
            {
                _container = container;
                _provider = provider;
            }

            public object Create(Type injectedInto, string name)
            {
                object instance = _provider.Create(injectedInto, name);
                if (_container.InjectOnce(instance))
                    _container.OnInstanceBuilt(instance);

                return instance;
            }

            readonly Container _container;
            readonly IProvider _provider;
        }

        readonly Dictionary<Type, IProvider> _providers;
        readonly Dictionary<Type, object> _singles;
        readonly ConditionalWeakTable<object, object> _injected;
    }

    public class ContainerException : Exception
    {
        public ContainerException(string message) : base(message)
        {
        }
    }
}
