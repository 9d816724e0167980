/*
 * Shows a modal dialog with an embedded web browser and a row of buttons driven by
 * SyncWeatherReportDialogVM. The constructor wraps close-flagged button actions so they also close
 * the window, builds the view model, then sets Url, whose change callback either writes the inline
 * document text or navigates to the address. When each page finishes loading, its DOM events are
 * hooked to suppress Ctrl key presses, Ctrl+wheel and the context menu, and navigation to any
 * address other than Url is cancelled. ShowDialog opens the window only when Url is set.
 */
using FTM.UI.Extra.SyncWeatherReportDialog.ViewModels;
using mshtml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.SyncWeatherReportDialog.Views
{
    /// <summary>
    /// Interaction logic for SyncWeatherReportDialog.xaml
    /// </summary>
    public partial class SyncWeatherReportDialog
    {
        internal static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(SyncWeatherReportDialogVM), typeof(SyncWeatherReportDialog));
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register("Url", typeof(Uri), typeof(SyncWeatherReportDialog), new PropertyMetadata(UrlPropertyChanged));
        /// <summary>
        /// Event source of the most recently loaded page; replaced on each DocumentCompleted.
        /// </summary>
        private HTMLDocumentEvents2_Event documentEvents;
        internal SyncWeatherReportDialogVM ViewModel
        {
            get
            {
                return (SyncWeatherReportDialogVM)GetValue(ViewModelProperty);
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }
        public Uri Url
        {
            get
            {
                return (Uri)GetValue(UrlProperty);
            }
            set
            {
                SetValue(UrlProperty, value);
            }
        }

        public SyncWeatherReportDialog(string windowTitle, Uri url, string documentContent, IEnumerable<Tuple<string, Action, bool>> buttonTemplates, int defaultButtonIndex, int cancelButtonIndex)
        {
            InitializeComponent();

            // Copying into a list lets entries be replaced without touching the caller's sequence.
            var buttons = buttonTemplates.ToList();
            for (int i = 0; i < buttons.Count; i++)
            {
                var button = buttons[i];
                if (button.Item3)
                {
                    var doAction = button.Item2;
                    // Delegate combination builds a new multicast delegate that runs the original
                    // action first and then Close; a null action leaves just Close.
                    doAction += Close;
                    buttons[i] = new Tuple<string, Action, bool>(button.Item1, doAction, true);
                }
            }
            // ViewModel must be assigned before Url below, because the Url change callback returns
            // early while ViewModel is null.
            ViewModel = new SyncWeatherReportDialogVM(windowTitle, url, documentContent, buttons, defaultButtonIndex, cancelButtonIndex);
            DataContext = ViewModel;
            // With inline content the address is replaced by about:blank, and the callback then
            // writes DocumentText instead of navigating to the given url.
            if (!string.IsNullOrEmpty(documentContent))
            {
                Url = new Uri("about:blank");
            }
            else
            {
                Url = url;
            }
        }
        /// <summary>
        /// Hides Window.ShowDialog, so the check applies only when called through this type; with
        /// no inline content and a null url, it returns null without showing anything.
        /// </summary>
        public new bool? ShowDialog()
        {
            if (Url != null)
            {
                return base.ShowDialog();
            }
            return null;
        }
        private static void UrlPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var control = (sender as SyncWeatherReportDialog);
            var viewModel = control?.ViewModel;
            if (viewModel == null)
            {
                return;
            }
            // A null new value is not a Uri, so clearing Url leaves both the view model and the
            // browser unchanged.
            if (args.NewValue is Uri)
            {
                var url = args.NewValue as Uri;
                viewModel.Url = url;
                if (!string.IsNullOrEmpty(viewModel.DocumentContent))
                {
                    control.WebBrowser.DocumentText = viewModel.DocumentContent;
                }
                else
                {
                    control.WebBrowser.Navigate(url);
                }                
            }
        }
        /// <summary>
        /// With Ctrl held, the wheel event is stopped from bubbling and its default handling
        /// cancelled; other wheel events pass through.
        /// </summary>
        private bool DocumentEvents_onmousewheel(IHTMLEventObj pEvtObj)
        {
            if (pEvtObj != null && pEvtObj.ctrlKey)
            {
                pEvtObj.cancelBubble = true;
                pEvtObj.returnValue = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any key pressed together with Ctrl is cancelled the same way.
        /// </summary>
        private void DocumentEvents_onkeydown(IHTMLEventObj pEvtObj)
        {
            if (pEvtObj != null && pEvtObj.ctrlKey)
            {
                pEvtObj.cancelBubble = true;
                pEvtObj.returnValue = false;
            }
        }

        /// <summary>
        /// Returning false suppresses the page's context menu.
        /// </summary>
        private bool webBrowserChat_ContextMenuOpening(IHTMLEventObj pEvtObj)
        {
            return false;
        }
        /// <summary>
        /// Hooks each loaded page's events, so Ctrl keys, Ctrl+wheel and the context menu are blocked.
        /// </summary>
        private void WebBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            documentEvents = WebBrowser.Document?.DomDocument as HTMLDocumentEvents2_Event;
            if (documentEvents != null)
            {
                documentEvents.onmousewheel += DocumentEvents_onmousewheel;
                documentEvents.onkeydown += DocumentEvents_onkeydown;
                documentEvents.oncontextmenu += webBrowserChat_ContextMenuOpening;
            }
        }

        private void WebBrowser_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            // Uri equality compares addresses, so any link or redirect to another address is
            // cancelled and the browser stays on the one page.
            if (e.Url != Url)
            {
                e.Cancel = true;
            }
        }
    }
}
