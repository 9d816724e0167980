/*
 * A WPF control whose only members are two dependency properties, a busy flag and the brush for
 * drawing the indicator, which a style or template can bind to.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public class BusyIndicator : Control
    {
        /// <summary>
        /// Registered without metadata, so IsBusy defaults to false, the default for bool, and no
        /// change callback runs when it is set.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator));

        /// <summary>
        /// Gets or sets the IsBusy dependency property.
        /// </summary>
        public bool IsBusy
        {
            get { return ((bool)GetValue(BusyIndicator.IsBusyProperty)); }
            set { SetValue(BusyIndicator.IsBusyProperty, value); }
        }

        /// <summary>
        /// Defaults to the shared gray brush from Brushes until a style, binding or setter replaces
        /// it.
        /// </summary>
        public static readonly DependencyProperty IndicatorBrushProperty = DependencyProperty.Register("IndicatorBrush", typeof(Brush), typeof(BusyIndicator), new PropertyMetadata(Brushes.Gray));

        /// <summary>
        /// Gets or sets the IndicatorBrush dependency property.
        /// </summary>
        public Brush IndicatorBrush
        {
            get { return ((Brush)GetValue(BusyIndicator.IndicatorBrushProperty)); }
            set { SetValue(BusyIndicator.IndicatorBrushProperty, value); }
        }
    }
}
