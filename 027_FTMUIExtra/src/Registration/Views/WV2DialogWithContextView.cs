/*
 * A WPF window that hosts an embedded browser for OpenID sign-in and implements IOpenIDLoginDialog
 * so callers on any thread can use it. Each public entry point wraps its work in an action and,
 * when called from another thread, runs it on the window's thread through Dispatcher.Invoke.
 * Callers first use SetContext to size the window and pass the login context to
 * WV2DialogWithContextVM, then GetResult to show the dialog modally and read the view model's
 * result. The view model ends the dialog through RequestClose, and script errors from the browser
 * are raised again as DocumentError.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Extra.Registration.ViewModels;
using WebServiceProxies.API3.Authorization;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for WV2DialogWithContextView.xaml
    /// </summary>
    public partial class WV2DialogWithContextView : IOpenIDLoginDialog
    {
        /// <summary>
        /// Raised for each script error the browser reports from its document window.
        /// </summary>
        public event Action<IHtmlElementErrorEventArgs> DocumentError;

        /// <summary>
        /// GetResult sets this before ShowDialog; when false, the Loaded and SourceInitialized
        /// handlers hide the window.
        /// </summary>
        private bool _isVisible = true;

        public WV2DialogWithContextView()
        {
            InitializeComponent();

            // SetOwner also ties this dialog's lifetime to its owner or to Windows Forms
            // application exit.
            SetOwner();

            Browser.Document_Window_Error += Browser_Document_Window_Error;
            WV2DialogWithContextVM vm = new WV2DialogWithContextVM(Browser);
          
            Browser.DisableImageScrapping();
    
            vm.RequestClose += DataContext_RequestClose;
            this.DataContext = vm;
            this.Title = GlobalStrings.WindowTitleBlank;
            

            Loaded += WV2DialogWithContextView_Loaded;
            SourceInitialized += WV2DialogWithContextView_SourceInitialized;
        }

        private void Browser_Document_Window_Error(object sender, IHtmlElementErrorEventArgs e)
        {
            DocumentError?.Invoke(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            Browser.Dispose();
            base.OnClosed(e);
            
        }

        private void DataContext_RequestClose(object sender, bool? e)
        {
            var action = new Action(() =>
            {
                try
                {
                    // Setting DialogResult closes a window shown with ShowDialog; WPF throws
                    // InvalidOperationException when it was not shown as a dialog, so the catch
                    // falls back to Close.
                    DialogResult = e;
                }
                catch
                {
                    Close();
                }
            });

            // Invoke blocks the calling thread until the window's thread has run the action.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => { action(); });
            }
            else
            {
                action();
            }
        }

        private void WV2DialogWithContextView_SourceInitialized(object sender, EventArgs e)
        {
            if (!_isVisible)
            {
                Visibility = Visibility.Hidden;
            }
        }

        private void WV2DialogWithContextView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_isVisible)
            {
                Visibility = Visibility.Hidden;
            }
        }

        private void SetOwner()
        {
            Window window = Application.Current?.MainWindow;
            // A visible WPF main window becomes the owner, and closing it also closes this dialog.
            if (window != null && window != this && window.IsVisible)
            {
                Owner = window;
                window.Closed += (object sender, EventArgs args) => Close();
            }
            else
            {
                // Otherwise the first open Windows Forms form, if any, becomes the native owner,
                // and the dialog closes when the Windows Forms application exits.
                System.Windows.Forms.Application.ApplicationExit += (object sender, EventArgs args) => Close(); 
                var interopHelper = new WindowInteropHelper(this);
                Form ownerForm = System.Windows.Forms.Application.OpenForms.Count > 0 ? System.Windows.Forms.Application.OpenForms[0] : null;
                interopHelper.Owner = ownerForm == null ? IntPtr.Zero : ownerForm.Handle;
            }
        }

        public string GetResult(bool isVisible = true)
        {
            string retString = string.Empty;
            var action = new Action(() =>
            {
                _isVisible = isVisible;
                if (!_isVisible)
                {
                    // Hidden mode drops the owner and places the window one full primary-screen
                    // width left of and one height above the screen's origin.
                    WindowStartupLocation = WindowStartupLocation.Manual;
                    new WindowInteropHelper(this).Owner = IntPtr.Zero;
                    Left = -SystemParameters.PrimaryScreenWidth;
                    Top = -SystemParameters.PrimaryScreenHeight;
                }

                // ShowDialog blocks until the dialog ends; only a true result reads the view
                // model, so any other result returns an empty string.
                if (ShowDialog() == true)
                {
                    retString = (DataContext as WV2DialogWithContextVM).GetResult();
                }
            });

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => { action(); });
            }
            else
            {
                action();
            }

            // The action has already filled retString here, because both Invoke and the direct
            // call run it before returning.
            return retString;
        }

        public void SetContext(string context, string redirectBaseURL, string responseURL, bool isFamilySearch, bool refreshOnFirstStart)
        {
            var action = new Action(() =>
            {
                // FamilySearch logins get a resizable 500x650 window; others get a fixed 610x608
                // window.
                if (isFamilySearch)
                {
                    Width = 500;
                    Height = 650;
                    ResizeMode = ResizeMode.CanResize;
                }
                else
                {
                    Height = 608;
                    Width = 610;
                    ResizeMode = ResizeMode.NoResize;
                }

               (DataContext as WV2DialogWithContextVM).SetContext(context, redirectBaseURL, responseURL,refreshOnFirstStart);
            });

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => { action(); });
            }
            else
            {
                action();
            }
        }

        public void SetContext(string context, string redirectBaseURL, Func<int, Uri> getResponseURI, bool isFamilySearch)
        {
        }

        public void ClearCacheOnStart()
        {
            Browser.ClearCachesOnStart();
        }


    }

}
