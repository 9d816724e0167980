// Stand-in for System.Windows.Interactivity's TriggerBase: a trigger attached to an element that
// holds actions and attaches them to the same element.
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachableObject
    {
        private readonly TriggerActionCollection _actions = new TriggerActionCollection();

        protected TriggerBase() : base(typeof(DependencyObject))
        {
        }

        public TriggerActionCollection Actions => _actions;

        internal override void OnAssociatedObjectChanged(DependencyObject dependencyObject)
        {
            if (dependencyObject != null)
                _actions.Attach(dependencyObject);
            else
                _actions.Detach();
        }
    }
}
