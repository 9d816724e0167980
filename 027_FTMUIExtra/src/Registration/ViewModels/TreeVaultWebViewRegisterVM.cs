/*
 * Backs the registration step that hosts the subscription web view and watches connectivity
 * through the IConnectionManager service of its WorkItem. When not connected it disables the
 * browser and shows the retrying state. Retry restores the browser only once a connection is back,
 * and raises RefreshWebBrowser so the view reloads. The view reports a finished registration
 * through OnTreeVaultRegistrationConnected, which moves the shared context to AttachDevice.
 * CloseCommand only raises CloseWebBrowser for the view to handle.
 */
using System;
using FTM.UI.Common.TreeVaultAccountManagerDialog;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using FTM.Connectivity;
using FTM.Shared;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class TreeVaultWebViewRegisterVM : RegistrationBaseVM, IWorkItemDependency
    {
        /// <summary>
        /// Raised with null args by RetryCommand once connected again.
        /// </summary>
        public event EventHandler RefreshWebBrowser;

        /// <summary>
        /// Raised with null args by CloseCommand.
        /// </summary>
        public event EventHandler CloseWebBrowser;

        private WorkItem _workItem;

        private IConnectionManager _connectionManager;

        private RelayCommand _retryCommand;

        private bool _isWebBrowserEnabled;

        private RelayCommand _closeCommand;

        private NoConnectionTreeVaultState _noConnectionTreeVaultState;

        public TreeVaultWebViewRegisterVM(IRegistrationSharedContext c, WorkItem workItem) : base(c)
        {
            // Enabled first so that the WorkItem setter below can switch it off if the app is
            // offline.
            IsWebBrowserEnabled = true;
            this.WorkItem = workItem;
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get
            {
                return _workItem;
            }

            set
            {
                // Detaches from the previous work item's connection manager before replacing it,
                // so the handler is not left on an old manager or attached twice.
                if (_workItem != null)
                {
                    _connectionManager = _workItem.Services.Get<IConnectionManager>();
                    if (_connectionManager != null)
                    {
                        _connectionManager.ConnectionStateChangedEvent -= _connectionManager_ConnectionStateChangedEvent;
                    }
                }

                _workItem = value;

                if (_workItem != null)
                {
                    _connectionManager = _workItem.Services.Get<IConnectionManager>();
                    if (_connectionManager != null)
                    {
                        _connectionManager.ConnectionStateChangedEvent += _connectionManager_ConnectionStateChangedEvent;
                        // The handler only runs on later changes, so the current state is checked
                        // once here.
                        if (_connectionManager.ConnectionState != FTM.Connectivity.ConnectionState.Connected)
                        {
                            IsWebBrowserEnabled = false;
                            NoConnectionTreeVaultState = NoConnectionTreeVaultState.RetryingConnection;
                        }
                    }
                }
            }
        }

        public NoConnectionTreeVaultState NoConnectionTreeVaultState
        {
            get => _noConnectionTreeVaultState;
            set
            {
                _noConnectionTreeVaultState = value;
                RaisePropertyChanged("NoConnectionTreeVaultState");
            }
        }

        /// <summary>
        /// Requires a WorkItem whose services supply IConnectionManager; otherwise
        /// _connectionManager is null when this is read.
        /// </summary>
        public ConnectionState ConnectionState => _connectionManager.ConnectionState;

        public bool IsWebBrowserEnabled
        {
            get
            {
                return _isWebBrowserEnabled;
            }

            set
            {
                _isWebBrowserEnabled = value;
                RaisePropertyChanged("IsWebBrowserEnabled");
            }
        }

        public override RegistrationSteps ImplementedStep => RegistrationSteps.SubscriptionWebView;

        private void _connectionManager_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs e)
        {
            // Handles only a lost connection; regaining it does not re-enable the browser until
            // RetryCommand runs.
            if (e.CurrentState != FTM.Connectivity.ConnectionState.Connected)
            {
                IsWebBrowserEnabled = false;
                NoConnectionTreeVaultState = NoConnectionTreeVaultState.RetryingConnection;
            }
        }
        public void OnTreeVaultRegistrationConnected()
        {
            _sharedContext.Go(RegistrationSteps.AttachDevice);
        }

        public RelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(CloseCommandExecute));

        private void CloseCommandExecute()
        {
            CloseWebBrowser?.Invoke(this, null);
        }

        public RelayCommand RetryCommand => _retryCommand ?? (_retryCommand = new RelayCommand(RetryCommandExecute));

        private void RetryCommandExecute()
        {
            // Does nothing while still disconnected.
            if(ConnectionState == FTM.Connectivity.ConnectionState.Connected)
            {
                IsWebBrowserEnabled = true;
                // The enum's default (zero) value clears the retrying state.
                NoConnectionTreeVaultState = default(NoConnectionTreeVaultState);
                RefreshWebBrowser?.Invoke(this, null);
            }
        }       

        public override void Show()
        {
        }

        public override void Hide()
        {
        }
    }
}
