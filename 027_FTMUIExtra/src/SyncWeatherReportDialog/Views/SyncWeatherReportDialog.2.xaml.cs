/*
 * Shows a modal window with a Windows Forms web browser that displays either supplied HTML or the
 * page at an address, plus buttons built from templates. The constructor appends Close to the
 * actions of close-flagged buttons, builds the view model and then sets Url. Setting Url raises
 * UrlPropertyChanged, which copies the address to the view model and loads the browser. ViewModel
 * must therefore be assigned before Url, or the handler returns without loading anything.
 * Navigation to any other address is cancelled, and ShowDialog returns null without showing the
 * window when Url is null.
 */
using FTM.UI.Extra.SyncWeatherReportDialog.ViewModels;
using mshtml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace FTM.UI.Extra.SyncWeatherReportDialog.Views
{
    /// <summary>
    /// Interaction logic for SyncWeatherReportDialog.xaml
    /// </summary>
    public partial class SyncWeatherReportDialog : Window
    {
        #region Members

        internal static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(SyncWeatherReportDialogVM), typeof(SyncWeatherReportDialog));
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(nameof(Url), typeof(System.Uri), typeof(SyncWeatherReportDialog), new PropertyMetadata(UrlPropertyChanged));
        HTMLDocumentEvents2_Event documentEvents;
        #endregion

        #region Progerties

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
            get { return (Uri)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        #endregion

        #region Constructor

        public SyncWeatherReportDialog(string windowTitle, Uri url, string documentContent, IEnumerable<Tuple<string, Action, bool>> buttonTemplates, int defaultButtonIndex, int cancelButtonIndex)
        {
            InitializeComponent();

            // Copied to a list so entries can be replaced by index without changing the caller's
            // sequence.
            var buttonTemplatesList = buttonTemplates.ToList();

            //Finds buttons that have been marked for closing the form after execution, 
            //replace Tuple by keeping Item3 true and wrapping delegate by setting Item2.
            //The function wrapps the button's Action and adds Close() -> Close dialog function after futher execution.
            for (int i = 0; i < buttonTemplatesList.Count; i++)
            {
                if (buttonTemplatesList[i].Item3)
                {
                    Action action = buttonTemplatesList[i].Item2;
                    // The combined delegate runs the original action first and then Close. If the
                    // original action throws, Close is not reached. A null action leaves only
                    // Close.
                    action += Close;

                    buttonTemplatesList[i] = new Tuple<string, Action, bool>(buttonTemplatesList[i].Item1, action, true);
                }
            }

            ViewModel = new SyncWeatherReportDialogVM(windowTitle, url, documentContent, buttonTemplatesList, defaultButtonIndex, cancelButtonIndex);

            // With content, Url becomes about:blank, and the browser is filled from
            // DocumentContent. Otherwise the given url is loaded; a null url leaves Url null, so
            // ShowDialog declines to open.
            if (!string.IsNullOrEmpty(documentContent))
            {
                Url = new Uri("about:blank");
            }
            else
            {
                Url = url;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Hides Window.ShowDialog rather than overriding it, so the null check applies only to
        /// calls made through a SyncWeatherReportDialog reference.
        /// </summary>
        public new bool? ShowDialog()
        {
            if (Url != null)
            {
                return base.ShowDialog();
            }
            else
            {
                return null;
            }
        }

        private static void UrlPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var window = sender as SyncWeatherReportDialog;
            var viewModel = window?.ViewModel;

            if (viewModel == null)
            {
                return;
            }

            // A null new value skips both the view model update and the loading.
            if (args.NewValue is System.Uri)
            {
                var uri = args.NewValue as System.Uri;
                viewModel.Url = uri;

                if (!string.IsNullOrEmpty(viewModel.DocumentContent))
                {
                    // Writing DocumentText makes the browser load about:blank, which equals the
                    // Url set by the constructor, so WebBrowser_Navigating lets it through.
                    window.WebBrowser.DocumentText = viewModel.DocumentContent;
                }
                else
                {
                    window.WebBrowser.Navigate(uri);
                }
            }
        }

        /// <summary>
        /// While Ctrl is held, the wheel event is stopped and reported as cancelled, so Ctrl+wheel
        /// has no effect in the page. Other wheel events pass with true.
        /// </summary>
        bool DocumentEvents_onmousewheel(IHTMLEventObj pEvtObj)
        {
            if (pEvtObj != null && pEvtObj.ctrlKey)
            {
                pEvtObj.cancelBubble = true;
                //return value false is passed to javascript which sets the window.event.returnValue to false.
                pEvtObj.returnValue = false;

                //Returns false
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops every key press made with Ctrl held, such as Ctrl+F or Ctrl+P. Other keys are left
        /// alone.
        /// </summary>
        void DocumentEvents_onkeydown(IHTMLEventObj pEvtObj)
        {
            if (pEvtObj != null && pEvtObj.ctrlKey)
            {
                pEvtObj.cancelBubble = true;
                //return value false is passed to javascript which sets the window.event.returnValue to false.
                pEvtObj.returnValue = false;
            }
        }

        /// <summary>
        /// Always returns false, which cancels the page's context menu.
        /// </summary>
        bool webBrowserChat_ContextMenuOpening(IHTMLEventObj pEvtObj)
        {
            return false;
        }

        #endregion

        private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Uses Uri's equality operator, so only navigation to Url itself proceeds. Clicked
            // links and redirects to other addresses are cancelled.
            if(e.Url != Url)
            {
                e.Cancel = true;
            }
        }
    }
}
