/*
 * Hosts the registration window and picks its view model in the constructor: a
 * RegistrationDialogVM that starts at START_FS_LOGIN, or at FORCE_LOGGING_AT_STARTUP when only the
 * logging state is shown. A DataContextChanged handler, attached before the first DataContext is
 * set, wires the shared context's CloseDialogView and ShowAlert events, so the view model can
 * close this window or show a message box owned by it. CreateWithOwnerHandle keeps the connection
 * manager and the newest dialog in static fields, and the static OnTreeVaultRegistrationConnected
 * forwards to that dialog's view model. When the shared options start at
 * TREE_VAULT_ACCOUNT_MANAGER, the window drops its title bar and redraws its content as a rounded,
 * shadowed panel that can be dragged.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using FTM.Connectivity;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Extra.Registration.ViewModels;
using Microsoft.Practices.CompositeUI;
using InstallerLib.Registration;


namespace FTM.UI.Extra.Registration
{
    /// <summary>
    ///     Interaction logic for RegistrationDialog.xaml
    /// </summary>
    public partial class RegistrationDialog
    {
        /// <summary>
        /// Set by CreateWithOwnerHandle from the work item's services and shared by every instance
        /// because it is static.
        /// </summary>
        public static IConnectionManager ConnectionManager;
        /// <summary>
        /// When true, the dialog opens at FORCE_LOGGING_AT_STARTUP and OnSourceInitialized keeps
        /// the system close button.
        /// </summary>
        private bool _showOnlyLoggingState;
        /// <summary>
        /// Set once in the constructor; it turns on the borderless layout and lets Grid_MouseDown
        /// drag the window.
        /// </summary>
        private bool _isConnectToTV;
        /// <summary>
        /// Holds the newest dialog made by CreateWithOwnerHandle and is read by
        /// OnTreeVaultRegistrationConnected; each call to CreateWithOwnerHandle replaces it.
        /// </summary>
        private static RegistrationDialog RegistrationDialog1;
        private WorkItem WorkItem
        {
            set
            {
                // Passes the work item on only when DataContext is a RegistrationDialogVM;
                // otherwise the value is dropped.
                if (DataContext is RegistrationDialogVM vmt)
                {
                    vmt.WorkItem = value;
                }
            }
        }
        /// <summary>
        /// How the dialog closed, as RCR reports it.
        /// </summary>
        public enum DialogResults
        {
            Cancel,
            OK
        }

        /// <summary>
        /// Opened by the user from the Help menu rather than at start-up.
        /// </summary>
        public bool ManuelRegistration
        {
            // A null DataContext, or one that is not an IRegistrationSharedContext, reads as
            // false, and the setter then does nothing.
            get { return (DataContext as IRegistrationSharedContext)?.IsManualRegistration == true; }
            set
            {
                if (DataContext is IRegistrationSharedContext context)
                    context.IsManualRegistration = value;
            }
        }

        public RegistrationDialog(bool manualRegistration, WorkItem workItem = null, bool showOnlyLoggingState = false)
        {
            _showOnlyLoggingState = showOnlyLoggingState;
            // Attached before DataContext is assigned, so the close and alert events of this first
            // view model are wired as well.
            DataContextChanged += RegistrationDialog_DataContextChanged;
            WorkItem = workItem;
            if (!showOnlyLoggingState)
                DataContext = new RegistrationDialogVM(RegistrationSteps.START_FS_LOGIN, workItem, false);
            else
                DataContext = new RegistrationDialogVM(RegistrationSteps.FORCE_LOGGING_AT_STARTUP, workItem, showOnlyLoggingState);
            InitializeComponent();
            if (DataContext != null && DataContext is IRegistrationSharedContext)
            {
                (DataContext as IRegistrationSharedContext).IsManualRegistration = manualRegistration;
            }
            // The borderless layout is chosen from the shared options singleton, not from the
            // constructor arguments.
            _isConnectToTV = RegistrationDialogOptions.Instance.StartAtStep == RegistrationSteps.TREE_VAULT_ACCOUNT_MANAGER;
            if (_isConnectToTV)
            {
                RemoveTitleBar();
            }
        }

        /// <summary>
        /// Replaces the window content with a grid of two layers: a black rounded Border that
        /// carries a drop shadow, and contentGrid on top, clipped to rounded corners. A transparent
        /// window is needed so the shadow can show around the white panel.
        /// </summary>
        private void RemoveTitleBar()
        {
            this.WindowStyle = WindowStyle.None;
            this.Background = Brushes.Transparent;
            this.AllowsTransparency = true;
            DialogService.SetIsDialog(this, true);

            //xóa cả hình ảnh center cho contentgrid
            this.RemoveVisualChild(contentGrid);
            // contentGrid must leave the window before it can be added to the new container,
            // because a WPF element can have only one parent.
            this.RemoveLogicalChild(contentGrid);
            this.Content = null;

            contentGrid.Background = Brushes.White;
            // A margin of 35 on the content and 36 on the dummy border keeps the black layer one
            // unit inside the white panel, so only its blurred shadow shows past the edge.
            contentGrid.Margin = new Thickness(35);

            //dummy border
            var contentGridDummy = new Border();
            contentGridDummy.Background = Brushes.Black;
            contentGridDummy.Margin = new Thickness(36);
            contentGridDummy.CornerRadius = new CornerRadius(4);

            // shape for opacity mask
            var contentBorder = new Border();
            contentBorder.CornerRadius = new CornerRadius(4);
            contentBorder.Background = System.Windows.Media.Brushes.White;
            // The mask border takes the dummy border's actual width and height, so the rounded
            // mask follows the panel's size.
            var bindingContentBorderToWidth = new System.Windows.Data.Binding() { Source = contentGridDummy, Path = new PropertyPath(ActualWidthProperty)};
            contentBorder.SetBinding(WidthProperty, bindingContentBorderToWidth);
            var bindingContentBorderToHeight = new System.Windows.Data.Binding() { Source = contentGridDummy, Path = new PropertyPath(ActualHeightProperty) };
            contentBorder.SetBinding(HeightProperty, bindingContentBorderToHeight);
            // brush to create opacity mask
            var maskBrush = new VisualBrush { Visual = contentBorder, AutoLayoutContent = true };
            contentGrid.OpacityMask = maskBrush;

            //addContext to draw shadow
            contentGridDummy.Effect = new DropShadowEffect
            {
                ShadowDepth = 0,
                BlurRadius = 50,
                Opacity = .5,
                Color = Colors.Black
            };

            // The dummy border is added first, so it is drawn beneath contentGrid.
            var container = new Grid();
            container.Children.Add(contentGridDummy);
            container.Children.Add(contentGrid);
            this.Content = container;
        }

        public static void OnTreeVaultRegistrationConnected()
        {
            // Does nothing when no dialog was made through CreateWithOwnerHandle or when its
            // DataContext is not a RegistrationDialogVM.
            RegistrationDialog registrationDialog = RegistrationDialog1;
            RegistrationDialogVM registrationDialogVM = registrationDialog != null ? registrationDialog.DataContext as RegistrationDialogVM : null;
            registrationDialogVM?.OnTreeVaultRegistrationConnected();
        }

        /// <summary>
        /// Makes a native window handle the owner of the WPF window, so the dialog stays above that
        /// window; the static ConnectionManager and RegistrationDialog1 are overwritten on every
        /// call.
        /// </summary>
        public static RegistrationDialog CreateWithOwnerHandle(IntPtr ownerHandle, WorkItem workItem = null,
            bool manualRegistration = false, bool loggingInOnlyMode = false)
        {
            ConnectionManager = workItem.Services.Get<IConnectionManager>();
            RegistrationDialog1 = new RegistrationDialog(manualRegistration, workItem, loggingInOnlyMode);
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(RegistrationDialog1);
            interopHelper.Owner = ownerHandle;

            return RegistrationDialog1;
        }

        //We need to call Close when status changes to DONE
        //because we need to detach DataContextChanged event from viewModel attached on sub window. (WindowRegistrationDialogVM)
        private void RegistrationDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old context before attaching to the new one stops a replaced view
            // model from closing this window or raising alerts through it.
            if (e.OldValue is IRegistrationSharedContext context)
            {
                context.CloseDialogView -= context_CloseDialogView;
                context.ShowAlert -= newContext_ShowAlert;
            }

            if (e.NewValue is IRegistrationSharedContext newContext)
            {
                newContext.CloseDialogView += context_CloseDialogView;
                newContext.ShowAlert += newContext_ShowAlert;
            }
        }

        //When current view (subwindow) shows an alert, show alert with owner this instance, not the sub window.
        //This will make the alert message on center screen.
        private void newContext_ShowAlert(string message)
        {
            // BeginInvoke queues the message box on the UI thread and returns at once, so the code
            // raising the alert does not wait while the box is open.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new SendOrPostCallback(c =>
            {
                MessageBox.Show(this, message, Title, MessageBoxButton.OK, MessageBoxImage.Hand);
            }), null);
        }

        private void context_CloseDialogView()
        {
            // Invoke runs synchronously on the UI thread, so the handler is detached and Close is
            // called before the raising code continues; Close still passes through Window_Closing.
            Dispatcher.Invoke(new Action(() =>
            {
                // Detach event from DataContext
                // Fix memory leak issue when opening two RegistrationDialog, then close first RegistrationDialog (closed in other place), DataContextChanged still called
                DataContextChanged -= RegistrationDialog_DataContextChanged;

                Close();
            }));
        }

        /// <summary>
        /// Removing the close button needs the native handle, which exists from OnSourceInitialized
        /// on; the button is kept only in logging-state mode.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(this);
            if (!_showOnlyLoggingState)
            {
                Win32Utils.RemoveCloseButton(interopHelper.Handle);
            }

            base.OnSourceInitialized(e);
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (DataContext is IRegistrationSharedContext context)
            {
                // The context's OnDialogViewClosing decides whether the window closes: false
                // cancels it. With no shared context the window always closes.
                e.Cancel = !context.OnDialogViewClosing();
            }
        }

        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only the borderless layout drags from its grid, because it has no title bar to drag
            // by.
            if (_isConnectToTV && e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
