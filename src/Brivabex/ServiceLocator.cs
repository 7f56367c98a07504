using System;
using System.Collections.Generic;

namespace Brivabex
{
    public class ServiceLocator
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Register(Type type, object service)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service), "No service given for " + type.Name);
            }

            services[type] = service;
        }

        public T Resolve<T>()
        {
            if (!services.TryGetValue(typeof(T), out var service))
            {
                throw new InvalidOperationException("Service " + typeof(T).Name + " is not registered");
            }

            return (T)service;
        }
    }
}
