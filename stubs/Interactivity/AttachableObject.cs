// Stand-in for System.Windows.Interactivity's IAttachedObject and the attaching that behaviours, triggers and
// trigger actions share: each attaches to one element of its type, keeps it as AssociatedObject and runs
// OnAttached/OnDetaching.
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

    public abstract class AttachableObject : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal AttachableObject(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject => _associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        // What a trigger hands on to its actions when it attaches or detaches.
        internal virtual void OnAssociatedObjectChanged(DependencyObject dependencyObject)
        {
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
                return;
            if (_associatedObject != null)
                throw new InvalidOperationException(GetType().Name + " can be attached to only one object.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException(GetType().Name + " cannot be attached to a " + dependencyObject.GetType().Name + ".");

            WritePreamble();
            _associatedObject = dependencyObject;
            WritePostscript();
            OnAssociatedObjectChanged(dependencyObject);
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
            OnAssociatedObjectChanged(null);
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
