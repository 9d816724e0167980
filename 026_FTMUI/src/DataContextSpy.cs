/*
 * Exposes the data context of the place where it sits. It does this through a Freezable whose own
 * DataContext property is bound to the inherited one. During coercion it can optionally narrow a
 * collection down to that collection's current item.
 */
using System.Windows;
using System.Windows.Data;

namespace FTM.UI
{
    public class DataContextSpy : Freezable
    {
        public static readonly DependencyProperty DataContextProperty =
            FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextSpy), new PropertyMetadata(null, null, OnCoerceDataContext));

        public DataContextSpy()
        {
            // A Binding with no path uses the whole inherited data context as its source, so
            // DataContext follows whatever the surrounding element receives.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
            // This is a plain property, not a dependency property. Coercion reads it only when the
            // value changes, so changing it later does not re-coerce a value already stored.
            IsSynchronizedWithCurrentItem = true;
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        private static object OnCoerceDataContext(DependencyObject depObj, object value)
        {
            if (!(depObj is DataContextSpy spy))
            {
                return value;
            }

            if (spy.IsSynchronizedWithCurrentItem)
            {
                // For example, if the context is a list of three orders and the second is current,
                // DataContext yields the second order.
                var col = CollectionViewSource.GetDefaultView(value);
                if (col != null)
                {
                    return col.CurrentItem;
                }
            }

            return value;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}
