// Stand-in for System.Windows.Interactivity's TriggerAction and TriggerAction<T>: an action attached
// to an element, invoked with the trigger's parameter when the trigger holding it fires.
using System;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : AttachableObject
    {
        internal TriggerAction(Type associatedType) : base(associatedType)
        {
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
