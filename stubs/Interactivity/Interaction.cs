// Stand-in for System.Windows.Interactivity's Interaction (the attached Behaviors and Triggers
// collections that XAML fills and code reads) and its XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction),
            new FrameworkPropertyMetadata(OnCollectionChanged));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction),
            new FrameworkPropertyMetadata(OnCollectionChanged));

        /// <summary>
        /// The element's behaviours, made (and attached to it) on first read.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        /// <summary>
        /// The element's triggers, made (and attached to it) on first read.
        /// </summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        private static void OnCollectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var oldCollection = (IAttachedObject)args.OldValue;
            var newCollection = (IAttachedObject)args.NewValue;
            if (oldCollection == newCollection)
                return;
            if (oldCollection != null && oldCollection.AssociatedObject != null)
                oldCollection.Detach();
            if (newCollection != null && obj != null)
            {
                if (newCollection.AssociatedObject != null)
                    throw new System.InvalidOperationException("The collection is already attached to another object.");
                newCollection.Attach(obj);
            }
        }
    }
}
