/*
 * Maps request interface types to builders that construct concrete request classes, so callers ask
 * for an interface and receive a new instance of the class registered for it. Subclasses register
 * pairs through AddRelation before Create is called. Create looks up the builder by interface type
 * and, in the dependency variant, injects the supplied value into the new request. Interfaces that
 * were never registered raise ServiceRequestFactoryArgumentException.
 */
using System;
using System.Collections.Generic;

namespace Svelto.ServiceLayer {
    public class ServiceRequestFactory : IServiceRequestFactory
    {
        interface IRequestBuilder
        {
            IServiceRequest Create();
            IServiceRequest Create(object dependency);
        }

        public ServiceRequestFactory()
        {
            _mapping = new Dictionary<Type, IRequestBuilder>();
        }

        public RequestInterface Create<RequestInterface>() where RequestInterface:class, IServiceRequest
        {
            IRequestBuilder mapping = GetMapping<RequestInterface>();

            return mapping.Create() as RequestInterface;
        }

        /// <summary>
        /// The dependency travels as object and is cast back to Dependency inside
        /// DependentRequestBuilder. An interface registered without a dependency reaches
        /// RequestBuilder instead, which throws ArgumentException.
        /// </summary>
        public RequestInterface Create<RequestInterface, Dependency>(Dependency dependency) where RequestInterface:class, IServiceRequest<Dependency>
        {
            IRequestBuilder mapping = GetMapping<RequestInterface>();

            return mapping.Create(dependency) as RequestInterface;
        }

        protected void AddRelation<RequestInterface, RequestClass, Dependency>()
            where RequestInterface : IServiceRequest<Dependency>
            where RequestClass : RequestInterface, new()
        {
            // Registering the same interface again replaces the earlier builder, because the
            // indexer overwrites instead of adding.
            _mapping[typeof(RequestInterface)] = new DependentRequestBuilder<RequestClass, Dependency>();
        }

        protected void AddRelation<RequestInterface, RequestClass>()
            where RequestInterface : IServiceRequest
            where RequestClass : RequestInterface, new()
        {
            _mapping[typeof(RequestInterface)] = new RequestBuilder<RequestClass>();
        }

        IRequestBuilder GetMapping<RequestInterface>()
        {
            if (!_mapping.ContainsKey(typeof(RequestInterface)))
                throw new ServiceRequestFactoryArgumentException("service not mapped to a request");

            var mapping = _mapping[typeof(RequestInterface)];

            if (mapping == null)
                throw new ServiceRequestFactoryArgumentException("mapping is null, were you trying to request Region version of a not registered service?");

            return mapping;
        }

        class DependentRequestBuilder<T1, D> : IRequestBuilder where T1 : IServiceRequest<D>, new()
        {
            public IServiceRequest Create()
            {
                return new T1();
            }

            public IServiceRequest Create(object dependency)
            {
                var request = new T1() as IServiceRequest<D>;

                if (request == null)
                    throw new ServiceRequestFactoryArgumentException("request is null, have you setup the service interface?");

                // The cast throws InvalidCastException if the object is not a D. For reference
                // types a null object passes the cast and is caught by the check below.
                var transformedDependency = (D)dependency;

                if (transformedDependency == null)
                    throw new ServiceRequestFactoryArgumentException("null provided as a dependency");

                request.Inject(transformedDependency);

                return request;
            }
        }

        class RequestBuilder<T1> : IRequestBuilder where T1 : IServiceRequest, new()
        {
            public IServiceRequest Create()
            {
                return new T1();
            }

            public IServiceRequest Create(object dependency)
            {
                // Requests registered without a dependency cannot accept one, so this overload
                // always rejects the call.
                throw new ArgumentException();
            }
        }

        readonly Dictionary<Type, IRequestBuilder> _mapping;
    }

    public class ServiceRequestFactoryArgumentException : ArgumentException
    {
        public ServiceRequestFactoryArgumentException(string message) : base(message)
        {
        }
    }
}
