/*
 * Hosts four color selectors and a clear-all button, and turns each pick into a public event
 * followed by a close request. The pickers are a single color for the person, a single color for
 * ancestors, a four-color set for ancestors and a single color for descendants.
 * InitializeWithColors loads the current colors into the selectors. Each pick queues the matching
 * event and then RequestClosing on the dispatcher at Input priority, so listeners get the chosen
 * color before they are asked to close the popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FTM.Shared;

namespace FTM.UI.Common
{
    public partial class ColorCodingPopup : UserControl
    {
        public ColorCodingPopup()
        {
            InitializeComponent();

            // Each selector's own selection event is routed to a handler below; without this
            // wiring, picks in the child controls would never reach this popup's events.
            _personColorSelector.GroupColorSelected += _personColorSelector_GroupColorSelected;
            _personAncestorsColorSelector.GroupColorSelected += _personAncestorsColorSelector_GroupColorSelected;
            _personAncestorsQuadColorSelector.QuadGroupColorSelected += _personAncestorsQuadColorSelector_QuadGroupColorSelected;
            _personDesendersColorSelector.GroupColorSelected += _personDesendersColorSelector_GroupColorSelected;
        }

        public void InitializeWithColors(SingleColors personColor, SingleColors ancestorsColor, QuadColors ancestorsQuadColor, SingleColors desendersColor)
        {
            _personColorSelector.GroupColor = personColor;
            _personAncestorsColorSelector.GroupColor = ancestorsColor;
            _personAncestorsQuadColorSelector.GroupQuadColor = ancestorsQuadColor;
            _personDesendersColorSelector.GroupColor = desendersColor;
        }

        /// <summary>
        /// Every event starts with an empty delegate, so raising it or passing it to BeginInvoke
        /// never meets a null when nobody subscribes.
        /// </summary>
        public event Action<SingleColors> PersonColorSelected = delegate { };
        public event Action<SingleColors> AncestorsColorSelected = delegate { };
        public event Action<QuadColors> AncestorsQuadColorSelected = delegate { };
        public event Action<SingleColors> DesendersColorSelected = delegate { };
        public event Action ClearAllColorsSelected = delegate { };

        public event Action RequestClosing = delegate { };

        void _personColorSelector_GroupColorSelected(SingleColors c)
        {
            // The event is queued rather than raised at once, so subscribers run after the current
            // click has finished; RaiseClosingEvent then queues at the same priority, so this
            // event is handled first.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, PersonColorSelected, c);
            RaiseClosingEvent();
        }

        void _personAncestorsColorSelector_GroupColorSelected(SingleColors c)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, AncestorsColorSelected, c);
            RaiseClosingEvent();
        }

        void _personAncestorsQuadColorSelector_QuadGroupColorSelected(QuadColors qc)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, AncestorsQuadColorSelected, qc);
            RaiseClosingEvent();
        }

        void _personDesendersColorSelector_GroupColorSelected(SingleColors c)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, DesendersColorSelected, c);
            RaiseClosingEvent();
        }

        void ClearAllColors_Click(object sender, RoutedEventArgs e)
        {
            // The check keeps the clear event from firing while ClearAllColorsEnabled is false,
            // even if a click arrives.
            if (ClearAllColorsEnabled)
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, ClearAllColorsSelected);
                RaiseClosingEvent();
            }
        }

        private void RaiseClosingEvent()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
            {
                // This runs on the dispatcher thread, so the pause holds the UI for 100 ms before
                // RequestClosing is raised.
                System.Threading.Thread.Sleep(100);
                RequestClosing();
            }));
        }

        public bool ClearAllColorsEnabled
        {
            get { return _clearAllColors.IsEnabled; }
            set { _clearAllColors.IsEnabled = value; }
        }
    }

    public static class ColorCodingExtensions
    {
        public static System.Windows.Media.Color ColorCast(this System.Drawing.Color c)
        {
            // Copies the alpha, red, green and blue channels one to one; for example, opaque red
            // (255,255,0,0) stays (255,255,0,0).
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }
    }
}
