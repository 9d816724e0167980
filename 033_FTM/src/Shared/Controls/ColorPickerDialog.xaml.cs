/*
 * Provides a WPF color picker dialog bound to itself, exposing an IColorPickerVm for its controls.
 * It picks an owner window so it stays above, and closes with, either the WPF main window or the
 * WinForms application. SetColors copies brushes in, GetColors reads colors back out, and the
 * button sets DialogResult to true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using FTM.Shared.Controls.ColorPicker;
using Application = System.Windows.Application;

namespace FTM.Shared.Controls
{
    public partial class ColorPickerDialog
    {
        public ColorPickerDialog(IColorPickerVm colorPickerContext)
        {
            // The DataContext is the dialog itself, so bindings reach the view model through
            // ColorPickerContext.
            DataContext = this;
            ColorPickerContext = colorPickerContext;
            InitializeComponent();

            var parent = Application.Current?.MainWindow;

            // The parent != this check stops the dialog from owning itself when it is the main
            // window.
            if(parent != null && parent != this && parent.IsVisible)
            {
                Owner = parent;
                parent.Closed += delegate { Close(); };
            }
            else
            {
                System.Windows.Forms.Application.ApplicationExit += delegate { Close(); };
                // When hosted in WinForms, the first open form's handle becomes the owner; if no
                // form is open, the owner is zero.
                new WindowInteropHelper(this).Owner = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault()?.Handle ?? System.IntPtr.Zero;
            }
        }

        public IColorPickerVm ColorPickerContext { get; }
        
        public void SetColors(IList<SolidColorBrush> colors)
        {
            for (var i = 0; i < colors.Count; i++)
            {
                // New brushes are made from the colors, so the caller's brushes are not shared
                // with the view model.
                ColorPickerContext[i] = new SolidColorBrush(colors[i].Color);
            }
        }

        public IList<Color> GetColors()
        {
            // Colors come back in index order; each brush is cast to SolidColorBrush.
            return ((IEnumerable<Brush>)ColorPickerContext).Select(brush => ((SolidColorBrush) brush).Color).ToList();
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a window shown with ShowDialog closes it and returns
            // true.
            DialogResult = true;
        }
    }
}
