/*
 * Shows a tray icon whose colour follows a weather status fetched from a web service, and
 * refreshes it every five minutes. A context-menu item toggles balloon notifications. The
 * constructor builds the menu, starts the timer, reads the notification flag from the current-user
 * registry and runs the first refresh at once. The host window must pass its messages to WndProc
 * so a right-click opens the menu. Dispose writes the flag back to the registry and releases the
 * timer and tray icon; the finalizer path does neither.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

using FTM.Shared;
using FTM.WNotifier;

using InstallerLib;
using Microsoft.Win32;

namespace FTM.NotifyIcon
{
    /// <summary>
    /// Class is responsible for creating and removing icon and context menu
    /// </summary>
    public class NotifyIconManager : IDisposable
    {
        #region Constants

        /// <summary>
        /// Registry value under kSubKey that stores the notification flag: a value above 0 means
        /// notifications are disabled.
        /// </summary>
        const string kIconNotificationsValueName = "IconNotificationsValueName";
        const string kSubKey = "AppNotifyIcon";

        #endregion

        #region Private fields

        /// <summary>
        /// Window handle
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;
        /// <summary>
        /// The contextMenu to use in this NotifyIcon or null if none is to be used.
        /// </summary>
        private ContextMenuStrip _contextMenu;
        /// <summary>
        /// Created on the first refresh and only updated afterwards.
        /// </summary>
        private NotifyIconLarge _notifyIconLarge;

        /// <summary>
        /// When true, refreshes change the icon but show no balloon; this flag is loaded at
        /// construction and saved on Dispose.
        /// </summary>
        private bool _disableNotifications = false;
        /// <summary>
        /// Timer to refresh the weather status
        /// </summary>
        private System.Windows.Forms.Timer _weatherTimer;

        /// <summary>
        /// Default icon size
        /// </summary>
        private readonly Size _iconSize = new Size(64, 64);
        /// <summary>
        /// Default icon tool tip
        /// </summary>
        private readonly string _iconToolTip = "FTM Sync tool tip";
        /// <summary>
        /// Default icon message
        /// </summary>
        private readonly string _iconTitle = "Sync Weather Report system";

        private bool _disposed = false;
        /// <summary>
        /// Used to read the flag in LoadSettings and to write it in SaveSettings, both under
        /// HKEY_CURRENT_USER in the 32-bit registry view.
        /// </summary>
        private IRegistryAccess _registryAccess;

        #endregion

        #region Ctor & Dtor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handle"></param>
        public NotifyIconManager(IntPtr handle)
        {
            _handle = handle;

            _registryAccess = RegistryAccessHelper.CreateInstance();

            _contextMenu = new ContextMenuStrip();

            _contextMenu.Items.Add(GlobalStrings.AppIconNotificationMassage, null, NotificationsHandler);

            _weatherTimer = new System.Windows.Forms.Timer();
            // Five minutes gives 300000 ms.
            _weatherTimer.Interval = (int)TimeSpan.FromMinutes(5).TotalMilliseconds;
            _weatherTimer.Tick += OnWeatherHandler;
            _weatherTimer.Start();

            LoadSettings();
            // Set after LoadSettings so the menu text matches the stored flag; it uses the same
            // choice as NotificationsHandler.
            _contextMenu.Items[0].Text = _disableNotifications ? GlobalStrings.AppIconNotificationMassage : GlobalStrings.AppIconNotNotificationMassage;

            // The first refresh runs here so the icon appears without waiting five minutes; this
            // call also creates _notifyIconLarge.
            OnWeatherHandler(null, null);
        }
        #endregion


        #region Protected Methods
        protected void NotificationsHandler(object sender, EventArgs e)
        {
            // The new value is kept only in memory until Dispose calls SaveSettings.
            _disableNotifications = !_disableNotifications;
            _contextMenu.Items[0].Text = _disableNotifications ? GlobalStrings.AppIconNotificationMassage : GlobalStrings.AppIconNotNotificationMassage;
        }

        private void OnWeatherHandler(object sender, EventArgs e)
        {
            // Gray and "unknown" stay in place when the service call throws, returns null, or
            // reports a status other than the three handled below.
            Icon icon = GlobalResources.IconTrafficlight_gray;

            string iconMessage = GlobalStrings.FTMNotifyIcon_Unknown;

            try
            {
                // Only Item1 of the returned tuple decides the icon; the other two items are
                // ignored.
                Tuple<WeatherStatus, string, bool> diaginfo = WebServiceProxies.Diag.AncWeatherProvider.Instance.GetCurrentWeatherStatus(FTM.Sync.JALTALORWeatherChecker.Instance.AssemblyVersion,
                                                                                                                      FTM.Sync.JALTALORWeatherChecker.Instance.AssemblyLocalization,
                                                                                                                      true);
                if (diaginfo != null)
                {
                    switch (diaginfo.Item1)
                    {
                        case WeatherStatus.Fine:
                            icon = GlobalResources.IconTrafficlight_green;
                            iconMessage = GlobalStrings.FTMNotifyIcon_Green;
                            break;

                        case WeatherStatus.Thunderstorm:
                            icon = GlobalResources.IconTrafficlight_red;
                            iconMessage = GlobalStrings.FTMNotifyIcon_Red;
                            break;

                        case WeatherStatus.Overcast:
                            icon = GlobalResources.IconTrafficlight_yellow;
                            iconMessage = GlobalStrings.FTMNotifyIcon_Yellow;
                            break;

                        default:
                            icon = GlobalResources.IconTrafficlight_gray;
                            iconMessage = GlobalStrings.FTMNotifyIcon_Unknown;
                            break;
                    }
                }
            }
            catch { }

            // A new 64x64 icon is built from the chosen resource on each refresh, and its handle
            // is passed to the tray icon.
            var newHandle = new Icon(icon, _iconSize).Handle;

            if ( _notifyIconLarge== null )
            {
                _notifyIconLarge = new NotifyIconLarge(_handle, newHandle, _iconToolTip);
            }
            else
            {
                _notifyIconLarge.UpdateIcon(newHandle, _iconToolTip);
            }

            if (!_disableNotifications)
            {
                _notifyIconLarge.ShowBalloonTip(1000, _iconTitle, iconMessage, ToolTipIcon.None, newHandle);
            }
       }
        #endregion

        #region Public Methods
        public void WndProc(ref Message m)
        {
            // Only message 1040 is examined. The low 16 bits of LParam carry the event code, and
            // WParam packs the cursor position.
            if (m.Msg == 1040)
            {
                uint wparam = (uint)(int)m.LParam & 0xffff;
                switch (wparam)
                {
                    case (int)FTM.Shared.NotifyIconWindow.WM.CONTEXTMENU:
                        // X is in the low 16 bits and Y in the high 16 bits; for example, WParam
                        // 0x00C80064 gives x = 100 and y = 200.
                        int xPos = (int)(m.WParam.ToInt32() & 0xFFFF);
                        int yPos = (int)((m.WParam.ToInt32() & 0xFFFF0000) >> 16);
                        Point pt = new Point(xPos, yPos);
                        _contextMenu.Show(pt);
                        break;
                }
            }
        }

        #endregion

        #region Private Methods

        private void LoadSettings()
        {
            try
            {
                _registryAccess.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, kSubKey);
                // Any failure to open or read the key is swallowed and leaves
                // _disableNotifications false, so notifications stay on.
                int value = (int)_registryAccess.GetKeyValue(kIconNotificationsValueName, 0);
                _disableNotifications = value > 0;
            }
            catch
            {

            }
        }

        private void SaveSettings()
        {
            try
            {
                try
                {
                    // The subkey is created if needed before the flag is written as a DWORD, 1 or
                    // 0. CloseKey runs even if the write fails, and the outer catch swallows any
                    // error, including one from CloseKey.
                    _registryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, kSubKey);
                    _registryAccess.SetKeyValue(kIconNotificationsValueName, _disableNotifications ? 1 : 0, RegistryValueKind.DWord);
                }
                finally
                {
                    _registryAccess.CloseKey();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// When disposing is false, which is the finalizer path, only the disposed flag is set and
        /// the settings, timer and tray icon are not touched. _disposed makes any repeated call do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    SaveSettings();

                    // The handler is detached before the timer stops so no later tick refreshes an
                    // icon that is being disposed.
                    _weatherTimer.Tick -= OnWeatherHandler;
                    _weatherTimer.Stop();
                    _weatherTimer.Dispose();

                    if (_notifyIconLarge != null)
                    {
                        _notifyIconLarge.Dispose();
                    }
                    _notifyIconLarge = null;
                }

                _disposed = true;
            }
        }

        #endregion


        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NotifyIconManager()
        {
            Dispose(false);
        }
    }
}
