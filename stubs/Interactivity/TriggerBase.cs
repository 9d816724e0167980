// Stand-in for System.Windows.Interactivity's TriggerBase: a trigger attached to an element that
// holds actions, attaches them to the same element and invokes them when it fires.
using System;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private readonly TriggerActionCollection _actions = new TriggerActionCollection();
        private DependencyObject _associatedObject;

        public TriggerActionCollection Actions => _actions;

        protected DependencyObject AssociatedObject => _associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in _actions)
                action.CallInvoke(parameter);
        }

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
                throw new InvalidOperationException("A trigger can be attached to only one object.");

            WritePreamble();
            _associatedObject = dependencyObject;
            WritePostscript();
            _actions.Attach(dependencyObject);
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
            _actions.Detach();
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
