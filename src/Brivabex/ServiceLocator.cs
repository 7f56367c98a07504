/*
 * Type-keyed registry: Register replaces any service under the same type, and Resolve looks up
 * typeof(T) exactly and casts, throwing if that type was never registered.
 */
using System;
using System.Collections.Generic;

namespace Brivabex
{
    public class ServiceLocator
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Register(Type type, object service)
        {
            services[type] = service;
        }

        public T Resolve<T>()
        {
            return (T)services[typeof(T)];
        }
    }
}
