// Stand-in for the ObjectBuilder attributes and build-up contract of the composite UI application
// block (Microsoft.Practices.ObjectBuilder), written from the callers in this project.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>A property or parameter gets a new object of its type, built in the same WorkItem.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class CreateNewAttribute : Attribute
    {
    }

    /// <summary>Marks the constructor the builder uses.</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public class InjectionConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// A property or parameter gets the service of its type from the WorkItem (searching up the
    /// parents); when there is none, a new object of that type is built.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class DependencyAttribute : Attribute
    {
    }

    /// <summary>Objects told when the builder has finished injecting them and when they are torn down.</summary>
    public interface IBuilderAware
    {
        void OnBuiltUp(string id);
        void OnTearingDown();
    }

    /// <summary>
    /// A dictionary holding its values through weak references: a value nobody else holds can be
    /// collected, and its key then counts as absent.
    /// </summary>
    public class WeakRefDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, WeakReference> inner = new Dictionary<TKey, WeakReference>();

        public TValue this[TKey key]
        {
            get
            {
                if (!ContainsKey(key))
                    throw new KeyNotFoundException();
                return (TValue)inner[key].Target;
            }
        }

        public void Add(TKey key, TValue value)
        {
            if (ContainsKey(key))
                throw new ArgumentException("An item with the same key has already been added.");
            inner[key] = new WeakReference(value);
        }

        public bool ContainsKey(TKey key)
        {
            WeakReference reference;
            return inner.TryGetValue(key, out reference) && reference.IsAlive;
        }
    }
}
