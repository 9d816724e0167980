/*
 * Text run whose content is read by reflection from the DataContext property named by PropName,
 * each time the DataContext changes. The handler is attached in EndInit, so only instances that go
 * through initialization, such as those created from XAML, update themselves. A missing property
 * yields empty text, and a null property value yields null text.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Documents;

namespace FTM.Reports.UI
{
    public class OffscreenRun : Run
    {
        public string PropName
        {
            get { return (string)GetValue(PropNameProperty); }
            set { SetValue(PropNameProperty, value); }
        }
        private static readonly DependencyProperty PropNameProperty = DependencyProperty.Register("PropName",
            typeof(string), typeof(OffscreenRun), new FrameworkPropertyMetadata("",
                                                      FrameworkPropertyMetadataOptions.AffectsMeasure));
        public override void EndInit()
        {
            base.EndInit();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PropertyInfo pi = DataContext?.GetType()?.GetProperty(PropName);
            if (pi == null)
            {
                Text = "";
            }
            else
            {
                Text = pi.GetValue(DataContext)?.ToString();
            }
        }

    }
}
