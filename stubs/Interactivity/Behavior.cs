// Stand-in for System.Windows.Interactivity's IAttachedObject, Behavior and Behavior<T>: a behaviour
// attaches to one element of its type, keeps it as AssociatedObject and runs OnAttached/OnDetaching.
using System;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class Behavior : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected Type AssociatedType => _associatedType;

        protected DependencyObject AssociatedObject => _associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
                return;
            if (_associatedObject != null)
                throw new InvalidOperationException("A behavior can be attached to only one object.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException(GetType().Name + " cannot be attached to a " + dependencyObject.GetType().Name + ".");

            WritePreamble();
            _associatedObject = dependencyObject;
            WritePostscript();
            if (dependencyObject != null)
                OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null)
                return;
            OnDetaching();
            WritePreamble();
            _associatedObject = null;
            WritePostscript();
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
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
