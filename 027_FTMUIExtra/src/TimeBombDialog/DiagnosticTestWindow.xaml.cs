/*
 * Hosts a browser control whose page talks to the dialog view model, and drives the browser's
 * navigation from that model. The constructor sets up the browser, then assigns a new view model
 * as DataContext. The DataContextChanged handler makes the model the page's scripting object,
 * registers this window as its script invoker and watches its DiagnosticTestEndpoint. Whenever
 * that endpoint is set the window navigates to it, or Browser_Initialized does so once the control
 * is ready; the model is told when the dialog is shown and when it closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.TimeBombDialog
{
    /// <summary>
    /// Interaction logic for DiagnosticTestWindow.xaml
    /// </summary>
    public partial class DiagnosticTestWindow : Window, ICanInvokeScript
    {
        public event Action HTMLSourceReloaded;

        public static readonly DependencyProperty HtmlSourceLoadedProperty =
            DependencyProperty.Register(nameof(HtmlSourceLoaded), typeof(bool), typeof(DiagnosticTestWindow), new PropertyMetadata(false));

        private string Url { get; set; }

        public DiagnosticTestWindow(WorkItem wi)
        {
            InitializeComponent();
            SetBrowser();
            // Subscribed before DataContext is assigned below, so the handler also runs for this
            // first model and wires the browser to it.
            this.DataContextChanged += ComposeInvitationControl_DataContextChanged;

            var vm = new DiagnosticTestWindowVM(Browser, wi)
            {
                OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle
            };

            this.DataContext = vm;
        }

        /// <summary>
        /// Once shown, the dialog view model starts gathering its data; it may then ask the window
        /// to close (the page's Cancel).
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (DataContext is IDialogViewModel vm)
            {
                vm.CloseRequest += DialogViewModel_CloseRequest;
                vm.OnDialogShown();
            }
        }

        private void DialogViewModel_CloseRequest(object sender, bool? result)
        {
            // The requested result is ignored; any close request closes the window, which then
            // runs OnClosed.
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            if (DataContext is IDialogViewModel vm)
            {
                // Detaching first stops the model from holding this closed window through its
                // event; OnDialogClosed then cancels the model's pending work.
                vm.CloseRequest -= DialogViewModel_CloseRequest;
                vm.OnDialogClosed();
            }
            base.OnClosed(e);
        }

        private void Browser_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Browser.ObjectForScripting = null;
                Browser.Initialized -= Browser_Initialized;
                Browser.Dispose();
            }
            catch { }
        }

        private void ComposeInvitationControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old model is fully detached (endpoint watch, cached Url, invoker registration,
            // scripting object) so a replaced model can no longer drive or be called by this
            // browser.
            var oldVm = e.OldValue as IDiagnosticTestHost;
            if (oldVm != null)
            {
                PropertyChangedEventManager.RemoveHandler(oldVm, OnMailTemplateChanged, nameof(oldVm.DiagnosticTestEndpoint));
                Url = null;
                oldVm.UnregisterScriptInvoker(this);
                Browser.ObjectForScripting = null;
            }

            var vm = e.NewValue as IDiagnosticTestHost;
            if (vm != null)
            {
                vm.RegisterScriptInvoker(this);
                // Replaces the window itself, set as scripting object in SetBrowser, so page
                // script calls land on the model.
                Browser.ObjectForScripting = vm;
                // The weak event manager reacts only to DiagnosticTestEndpoint changes and does
                // not keep this window alive through the model.
                PropertyChangedEventManager.AddHandler(vm, OnMailTemplateChanged, nameof(vm.DiagnosticTestEndpoint));

                // An endpoint still empty here, as it is until the model finishes gathering data,
                // is picked up later by OnMailTemplateChanged.
                if (!string.IsNullOrEmpty(vm.DiagnosticTestEndpoint))
                {
                    Url = vm.DiagnosticTestEndpoint;
                    ReloadHTMLSource();
                }
            }
        }

        private void OnMailTemplateChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reads the endpoint from the current DataContext, not the sender; a context that is
            // not a host gives a null Url, which ReloadHTMLSource navigates as an empty string.
            Url = (this.DataContext as IDiagnosticTestHost)?.DiagnosticTestEndpoint;
            ReloadHTMLSource();
        }

        private void SetBrowser()
        {
            Browser.AllowDrop = false;
            Browser.AllowWebBrowserDrop = false;
            Browser.IsWebBrowserContextMenuEnabled = true;
            Browser.IsRefreshOnKeyF5 = false;
            Browser.AllowZoom = false;
            Browser.IsReloadContextMenuEnabled = false;
            Browser.IsViewSourceEnabled = false;
            Browser.IsContextMenuInEditFieldsOnly = true;
            Browser.ObjectForScripting = this;
            Browser.IsOpenPopupInExternalBrowser = true;
            // This is a hack to get focus away from browser because of a bug
            // https://msdn.microsoft.com/en-us/library/gg462662.aspx#Bug4
            Browser.SetBrowserFocusable(false);

            Browser.Initialized += Browser_Initialized;
        }

        private void ReloadHTMLSource()
        {
            // Before initialization the navigation is dropped; Browser_Initialized repeats it with
            // the Url stored meanwhile.
            if (!Browser.IsInitialized)
                return;

            // Browser_Navigated unsubscribes itself when it fires, so the subscription lasts for a
            // single navigated event.
            Browser.Navigated += Browser_Navigated;
           
            Browser.Navigate(Url ?? string.Empty);
        }

        private void Browser_Initialized(object sender, EventArgs e)
        {
            Browser.Initialized -= Browser_Initialized;
            if (string.IsNullOrEmpty(Url))
                return;

            ReloadHTMLSource();
        }

        private void Browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            Browser.Navigated -= Browser_Navigated;
            // Nothing in this window sets the flag back to false, so it stays true after the first
            // completed navigation.
            HtmlSourceLoaded = true;
            HTMLSourceReloaded?.Invoke();
        }

        public bool HtmlSourceLoaded
        {
            get => (bool)GetValue(HtmlSourceLoadedProperty);
            set => SetValue(HtmlSourceLoadedProperty, value);
        }

        public async System.Threading.Tasks.Task<string> InvokeScriptAsync(string name, params object[] args)
        {
            // Returns null without calling into the page while the browser is not initialized.
            return Browser.IsInitialized ? await Browser.InvokeScriptAsync(name, args) : null;
        }
    }
}
