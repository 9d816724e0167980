// Stand-in for System.Windows.Interactivity's Behavior and Behavior<T>: a behaviour attaches to one element
// of its type, keeps it as AssociatedObject and runs OnAttached/OnDetaching.
using System;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : AttachableObject
    {
        internal Behavior(Type associatedType) : base(associatedType)
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
