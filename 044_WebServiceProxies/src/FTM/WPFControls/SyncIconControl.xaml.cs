/*
 * User control that shows two images. The img image is set from a System.Drawing Bitmap, either
 * through the SyncIcon dependency property or through SetImage. The imgWeather badge reflects a
 * WeatherStatus, read from the IWNotifyManager service of a WorkItem or pushed in by status-change
 * events. Each Bitmap becomes a WPF BitmapSource through a GDI HBITMAP that is deleted right after
 * conversion. Opacity is set by the status, and Visibility comes from a user setting. Mouse downs
 * are forwarded to the OnMouseDown delegate.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using FTM.Connectivity;
using FTM.Shared;
using FTM.WNotifier;
using ImageConverter = System.Windows.Interop.Imaging;

namespace FTM.WPFControls
{
    /// <summary>
    /// Interaction logic for SyncIconControl.xaml
    /// </summary>
    public partial class SyncIconControl : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// The callback runs only when the value changes, and it ignores a null new value. Setting
        /// SyncIcon to null therefore leaves the previous image shown.
        /// </summary>
        public static readonly DependencyProperty SyncIconProperty =
            DependencyProperty.Register("SyncIcon",
            typeof(Bitmap), typeof(SyncIconControl),
            new PropertyMetadata(SyncIconChangedCallback));

        #endregion

        /// <summary>
        /// Set only by SetWorkItem, which reads its notifier service right away.
        /// </summary>
        private WorkItem _workItem;

        #region Events

        /// <summary>
        /// Starts as an empty delegate, so a mouse down with no subscriber does nothing.
        /// </summary>
        public Action OnMouseDown = delegate { };

        #endregion

        public SyncIconControl()
        {
            InitializeComponent();
            // Hides the badge until a status has been applied. Visibility is controlled separately
            // by UpdateSettingsValues.
            imgWeather.Opacity = 0;

            UpdateSettingsValues();
        }

        #region PublicMembers

        /// <summary>
        /// GetHbitmap creates a GDI object that garbage collection does not free, so every handle
        /// must be passed to this call.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        public Bitmap SyncIcon
        {
            get { return (Bitmap)GetValue(SyncIconProperty); }
            set { SetValue(SyncIconProperty, value); }
        }

        private static void SyncIconChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as SyncIconControl;
            var bitmap = e.NewValue as Bitmap;

            if (control != null && bitmap != null)
            {
                control.SetImage(bitmap);
            }
        }

        #endregion

        public SyncIconControl(WorkItem workItem)
        {
            InitializeComponent();
            imgWeather.Opacity = 0;

            // With a null work item no status is applied, and the badge stays at opacity 0.
            if (workItem != null)
            {
                SetWorkItem(workItem);
            }

            UpdateSettingsValues();

        }

        public void SetWorkItem(WorkItem workItem)
        {
            this._workItem = workItem;
            // If the work item, its services or the notifier is missing, the status is null.
            // SetState's switch matches no case for null, so it takes the default branch and shows
            // the yellow icon at full opacity.
            this.SetState(this._workItem?.Services?.Get<IWNotifyManager>()?.CurrentWeatherStatus);
        }

        public void HandleWeatherStatusChanged(object sender, WeatherStateChangedEventArgs e)
        {
            // The event may arrive on a worker thread. Invoke runs the update synchronously on the
            // control's UI thread.
            this.Dispatcher.Invoke(() =>
            {
                if (e.CurrentState != e.OldState)
                    this.SetState(e.CurrentState);
            });
        }

        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
        }

        private void SetState(WeatherStatus? currentWeatherStatus)
        {
            Bitmap icon = null;

            try
            {
                // Example: Healthy gives the green icon at opacity 1, Unknown gives no icon at
                // opacity 0, and any other value gives yellow.
                switch (currentWeatherStatus)
                {
                    case WeatherStatus.Unknown:    imgWeather.Opacity = 0; break;
                    case WeatherStatus.Healthy:    imgWeather.Opacity = 1; icon = GlobalResources.GreenIcon;  break;
                    case WeatherStatus.ExtremeOdd: imgWeather.Opacity = 1; icon = GlobalResources.redIcon;    break;
                    default:                       imgWeather.Opacity = 1; icon = GlobalResources.YellowIcon; break;
                }
            }
            catch (Exception)
            {

            }


            // Reached for Unknown, or when reading a resource threw, since the catch leaves icon
            // null. The badge source is cleared instead.
            if (icon == null)
            {
                imgWeather.Source = null;
                return;
            }

            var intPtr = icon.GetHbitmap();

            // The finally deletes the handle even if the conversion throws.
            try
            {
                imgWeather.Source = ImageConverter.CreateBitmapSourceFromHBitmap(
                    intPtr,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(intPtr);
            }
        }

        public void SetToolTip(string value)
        {
            // A whitespace-only string becomes empty. Null is left as null.
            if ((value != null) && (string.IsNullOrWhiteSpace(value.Trim())))
            {
                value = string.Empty;
            }
            this.ToolTip = value;

        }

        public void SetImage(Bitmap bitmap)
        {
            if (null == bitmap)
            {
                return;
            }
            
            IntPtr intPtr = bitmap.GetHbitmap();
            try
            {
                // Invoke is synchronous, so the conversion finishes before the finally deletes the
                // handle. This also lets SetImage be called from any thread.
                this.img.Dispatcher.Invoke(() => this.img.Source = ImageConverter.CreateBitmapSourceFromHBitmap(intPtr, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions()));
            }
            finally
            {
                DeleteObject(intPtr);
            }
        }

        private void SyncIconControlMouseDown(object sender, MouseButtonEventArgs e)
        {
            OnMouseDown.Invoke();
        }

        private void SyncIconControlUnloaded(object sender, RoutedEventArgs e)
        {
        }

        public void UpdateSettingsValues()
        {
            // Read once at construction. Call again after the setting changes to update the badge.
            imgWeather.Visibility = Settings.Default.ShowSyncWeatherBadge ?
                Visibility.Visible : Visibility.Collapsed;
        }
    }
}
