/*
 * Builds a WPF dialog that replaces a message box. It shows a main text, a detailed text, an
 * optional icon and a row of buttons made from titles or from title/callback pairs, and the window
 * binds to its own properties. Static factories create and configure a box and pick a Windows
 * Forms owner window; two ready-made alerts show it modally with a sync-warning look. Each button
 * records its index, then either runs its callback or closes the window. Win32 calls strip the
 * title-bar icon once the window handle exists and can grey out the title-bar close command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using FTM.Shared;
using Application = System.Windows.Forms.Application;
using ICommand = System.Windows.Input.ICommand;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Markup;
using System.ComponentModel;


namespace FTM.UI.Extra
{
    public partial class CustomMessageBox : Window, INotifyPropertyChanged
    {
        #region Fileds
        /// <summary>
        /// Backing fields for the bound properties; the initial values here are what the dialog
        /// shows until a caller overrides them.
        /// </summary>
        private string _messageText;
        private MessageBoxImage _messageIcon;
        private ImageSource _iconSource;

        private FontWeight _messageFontWeight = FontWeights.Normal;
        private double _messageFontSize = 15;
        private double _messageDetailedFontSize = 12;
        private string _messageDetailedText;
        /// <summary>
        /// Left, top, right and bottom space around the detailed text; the sync-warning styling
        /// keeps top, right and bottom but forces the left to zero.
        /// </summary>
        private Thickness _messageDetailedMargin = new Thickness(0, 0, 5, 0);
        private bool _showDetailedText = true;

        /// <summary>
        /// Rectangle to center the dialog on, in the same units as Left and Top; null means no
        /// centering was requested and the window keeps its startup location.
        /// </summary>
        private Rect? _ownerRect = null;

        /// <summary>
        /// Created on the first read of CloseCommand and reused afterwards.
        /// </summary>
        private ICommand _closeCommand;

        /// <summary>
        /// Win32 values for the interop calls below: the extended-style index, the modal-dialog
        /// frame flag, SetWindowPos flags that keep position, size and z-order but force a frame
        /// refresh, and the message that sets a window icon.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        /// <summary>
        /// System-menu values: the close command identifier and the flags that enable or grey a
        /// menu item addressed by command id.
        /// </summary>
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;
        private const uint SC_CLOSE = 0xF060;

        /// <summary>
        /// Read and write a window long value; used together to add one bit to the extended style
        /// while keeping the existing bits.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        /// <summary>
        /// Called only to apply a style change, so the flags passed make it ignore its position and
        /// size arguments.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height,
            uint flags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// With bRevert false this returns the window's own system menu, which EnableMenuItem then
        /// edits.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
        #endregion

        #region ctor
        public CustomMessageBox()
        {
            // DataContext is the window itself, so bindings in the markup resolve to the
            // properties declared in this class.
            this.InitializeComponent();
            this.DataContext = this;

            // Clears the WPF icon; the native icon is removed later in RemoveIcon, once a window
            // handle exists.
            this.Icon = null;
        }
        #endregion

        #region Command
        public ICommand CloseCommand
        {
            get
            {
                // The command is built once and cached, so every binding gets the same instance;
                // running it closes the window without setting ClickedButtonIndex.
                return _closeCommand ?? (_closeCommand = new RelayCommand(Close));
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// On window showed
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs just after the native window handle is created, the earliest point at which
            // RemoveIcon can read it through WindowInteropHelper.
            RemoveIcon(this);
        }


        /// <summary>
        /// Index of the pressed button in the caller's left-to-right array, set before its callback
        /// runs; it stays null if the window is closed another way, such as the title bar or
        /// CloseCommand.
        /// </summary>
        public int? ClickedButtonIndex { get; private set; }

        public MessageBoxImage MessageIcon
        {
            get { return _messageIcon; }
            set
            {
                // Only a real change updates the icon; because the default is None, assigning None
                // to a new box does nothing and leaves MessageIconSource empty.
                if (_messageIcon != value)
                {
                    _messageIcon = value;
                    UpdateIcon();
                }
            }
        }
        #endregion

        #region Messages Properties
        public FontWeight MessageFontWeight
        {
            get { return _messageFontWeight; }
            set
            {
                // This setter and those for the two texts and the detailed margin notify only on a
                // real change, while the font sizes, ShowDetailedText and MessageIconSource notify
                // on every assignment.
                if (_messageFontWeight != value)
                {
                    _messageFontWeight = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MessageFontWeight"));
                    }
                }
            }
        }

        public string MessageText
        {
            get { return _messageText; }
            set
            {
                if (_messageText != value)
                {
                    _messageText = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MessageText"));
                    }
                }
            }
        }

        public string MessageDetailedText
        {
            get { return _messageDetailedText; }
            set
            {
                if (_messageDetailedText != value)
                {
                    _messageDetailedText = value;

                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MessageDetailedText"));
                    }
                }
            }
        }

        public double MessageFontSize
        {
            get { return _messageFontSize; }
            set
            {
                _messageFontSize = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MessageFontSize"));
                }
            }
        }

        public bool ShowDetailedText
        {
            get { return _showDetailedText; }
            set
            {
                _showDetailedText = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ShowDetailedText"));
                }
            }
        }


        public double MessageDetailedFontSize
        {
            get { return _messageDetailedFontSize; }
            set
            {
                _messageDetailedFontSize = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MessageDetailedFontSize"));
                }
            }
        }

        public Thickness MessageDetailedMargin
        {
            get { return _messageDetailedMargin; }
            set
            {
                if (_messageDetailedMargin != value)
                {
                    _messageDetailedMargin = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MessageDetailedMargin"));
                    }
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Sets buttons text.
        /// Their order is in the first button in the collection is the left one.
        /// </summary>
        public void SetButtons(string[] buttonsTitle)
        {
            // Buttons are added from the last title to the first, so the container holds them in
            // reverse order. The first one added, the last title, gets a left margin of 11 and
            // every other one gets 6. For titles {"Yes","No"}, Children[0] is "No" with index 1
            // and Children[1] is "Yes" with index 0.
            var isOK = true;
            for (var i = buttonsTitle.Length - 1; i >= 0; i--)
            {
                // A null action makes this button close the dialog when clicked.
                var btn = CreateButton(i, buttonsTitle[i], null, 0, isOK ? 11 : 6);
                _buttonContainer.Children.Add(btn);
                isOK = false;
            }
        }

        /// <summary>
        /// Fixed pairing of a button title with the callback run on click; the callback receives
        /// the dialog, so it decides whether to close it, for example by setting DialogResult.
        /// </summary>
        public class ButtonInfo
        {
            public ButtonInfo(string title, Action<CustomMessageBox> callBackOnClick)
            {
                Title = title;
                CallBackOnClick = callBackOnClick;
            }

            public string Title { private set; get; }
            public Action<CustomMessageBox> CallBackOnClick { private set; get; }
        }

        /// <summary>
        /// Sets buttons text and their click function.
        /// Their order is in the first button in the collection is the left one.
        /// </summary>
        public void SetButtons(ButtonInfo[] buttons)
        {
            // Same reversed order and margins as the string overload; an entry with a null
            // callback closes the dialog on click.
            var isOK = true;

            for (var i = buttons.Length - 1; i >= 0; i--)
            {
                var btn = CreateButton(i, buttons[i].Title, buttons[i].CallBackOnClick, 0, isOK ? 11 : 6);

                _buttonContainer.Children.Add(btn);
                isOK = false;
            }
        }

        /// <summary>
        /// Create buttons in specific style.
        /// </summary>
        /// <param name="index">index of created button.</param>
        /// <param name="title">Text in the button.</param>
        /// <param name="action">Called on click; when null the dialog is closed.</param>
        /// <param name="rightMargin">Right margin</param>
        /// <param name="leftMargin">Left margin</param>
        /// <returns>The created button.</returns>
        private Button CreateButton(int index, string title, Action<CustomMessageBox> action, double rightMargin, double leftMargin)
        {
            // Tag carries the button's array index and its callback, which Btn_Click reads back;
            // the vertical margin is fixed at 11 and the minimum size at 85 by 21.
            var btn = new Button
            {
                BorderBrush = System.Windows.SystemColors.ActiveBorderBrush,
                Margin = new Thickness(leftMargin, 11, rightMargin, 11),
                Padding = new Thickness(5, 0, 5, 0),
                MinWidth = 85,
                MinHeight = 21,
                Content = title,
                FlowDirection = FlowDirection.LeftToRight,
                Tag = new Tuple<int, Action<CustomMessageBox>>(index, action)
            };

            btn.Click += new RoutedEventHandler(Btn_Click);

            return btn;
        }

        /// <summary>
        /// Set defaultbutton is default button. Pushing Enter button  is same pushing this button.
        /// </summary>
        /// <param name="index">From right to left. (0 is the defualt number, the most right) </param>
        public void SetDefaultButton(int index)
        {
            // Because the container is in reverse order, Children[Count - index - 1] is the button
            // built from the title at the same array index: with two buttons, index 0 maps to
            // Children[1], the first title. Out-of-range indexes are ignored, and so are calls
            // made before any buttons exist.
            if (_buttonContainer.Children.Count > index && index >= 0)
            {
                ((Button)_buttonContainer.Children[_buttonContainer.Children.Count - index - 1]).IsDefault = true;
            }
        }

        /// <summary>
        /// This dialog is shown after this is shown. (Same thinking of owner)
        /// MessageBox is disappeared since the owner is grayout.
        /// This method aims to avoid such a situation as much as possible.
        /// </summary>
        /// <param name="controlRect">This dialog is shown at the center of this coordinate.</param>
        public void SentWindowInCenterOfControl(Rect controlRect)
        {
            // The rectangle is kept so that OnLoaded can apply it if the window has not loaded
            // yet; once loaded, ActualWidth and ActualHeight are known and the position can be
            // computed now.
            _ownerRect = controlRect;
            if (IsLoaded)
            {
                SetPosition();
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;

            var tuple = (Tuple<int, Action<CustomMessageBox>>)button.Tag;
            // Set before the callback runs, so the callback, and any code after ShowDialog
            // returns, can read which button was pressed.
            ClickedButtonIndex = tuple.Item1;
            if (tuple.Item2 != null)
            {
                // The callback replaces closing: the dialog stays open unless the callback closes
                // it.
                tuple.Item2(this);
            }
            else
            {
                Close();
            }
        }


        /// <summary>
        /// Bound image for the icon area. UpdateIcon sets it from a system icon, CreateSimpleDialog
        /// from a host form's icon, and the sync-warning styling from a packaged image.
        /// </summary>
        public ImageSource MessageIconSource
        {
            get { return _iconSource; }
            set
            {
                _iconSource = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MessageIconSource"));
                }
            }
        }

        /// <summary>
        /// Enables or disables the buttons in the window
        /// and the close button in the title bar.
        /// </summary>
        public void EnableButtonsAndPreventClosing(bool isEnable)
        {
            // Each child is cast to Button, matching what SetButtons adds.
            foreach (var item in _buttonContainer.Children)
            {
                ((Button)item).IsEnabled = isEnable;
            }

            // Also greys the title-bar close command, so the user cannot close the dialog while
            // its buttons are disabled; this needs the native handle to exist already.
            EnableCloseButtonInTitleBar(isEnable);
        }

        private void UpdateIcon()
        {
            IntPtr hIcon = IntPtr.Zero;
            // Exclamation, Hand and Asterisk also cover the enum's aliases Warning, Error/Stop and
            // Information, because they share the same values. None and any unmatched value leave
            // hIcon at zero, so the current MessageIconSource is kept, not cleared.
            switch (_messageIcon)
            {
                case MessageBoxImage.Exclamation:
                    hIcon = SystemIcons.Warning.Handle;
                    break;
                case MessageBoxImage.Hand:
                    hIcon = SystemIcons.Error.Handle;
                    break;
                case MessageBoxImage.Asterisk:
                    hIcon = SystemIcons.Information.Handle;
                    break;
                case MessageBoxImage.Question:
                    hIcon = SystemIcons.Question.Handle;
                    break;
                case MessageBoxImage.None:
                    break;
            }

            if (hIcon != IntPtr.Zero)
            {
                try
                {
                    // Converts the shared system icon handle into a WPF BitmapSource at its
                    // natural size; if this throws, the exception is caught and the previous icon
                    // source stays.
                    var iconSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(hIcon, Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());

                    MessageIconSource = iconSource;
                }
                // ReSharper disable once EmptyGeneralCatchClause
                catch (Exception exc)
                {
                }
            }
        }

        public static void RemoveIcon(Window window)
        {
            // Handle is non-zero only after the window source is initialized, which is why
            // OnSourceInitialized is the place that calls this.
            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // The modal-dialog frame style removes the icon from the title bar; SetWindowPos with
            // FRAMECHANGED makes the new frame take effect without moving, resizing or reordering
            // the window.
            SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            // Clears both the big (wParam 1) and the small (wParam 0) window icon, so neither is
            // drawn.
            SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
        }

        private void EnableCloseButtonInTitleBar(bool bEnabled)
        {
            IntPtr hWnd = new WindowInteropHelper(this).Handle;

            // A zero menu handle, as when the window has no system menu, skips the change.
            IntPtr hMenu = GetSystemMenu(hWnd, false);
            if (hMenu != IntPtr.Zero)
            {
                // MF_ENABLED is zero, so enabling passes only MF_BYCOMMAND and greying adds
                // MF_GRAYED; SC_CLOSE is matched by command id, not by position.
                EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND | (bEnabled ? MF_ENABLED : MF_GRAYED));
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Applies centering that was requested before the window loaded; with no stored
            // rectangle the startup location is left alone.
            if (_ownerRect.HasValue)
            {
                SetPosition();
            }
        }

        private void SetPosition()
        {
            // Manual placement is needed for Left and Top to take effect. The dialog's center goes
            // on the rectangle's center: for a rectangle at (100, 50) sized 400 by 300 and a
            // dialog of 200 by 100, Left = 100 + 200 - 100 = 200 and Top = 50 + 150 - 50 = 150.
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = _ownerRect.Value.Left + _ownerRect.Value.Width / 2 - ActualWidth / 2;
            Top = _ownerRect.Value.Top + _ownerRect.Value.Height / 2 - ActualHeight / 2;
        }

        public static CustomMessageBox CreateMessageBox(string title, string messageText, string detailedText,
            MessageBoxImage icon, string[] leftToRightButtonTitles, int defaultButtonIndex)
        {
            // The owner is the first open Windows Forms form, or zero when no form is open.
            var ownerHandle = (Application.OpenForms.Count == 0) ? IntPtr.Zero : Application.OpenForms[0].Handle;

            return CreateMessageBox(title, messageText, detailedText, icon, leftToRightButtonTitles, defaultButtonIndex, ownerHandle);
        }

        public static CustomMessageBox CreateMessageBox(string title, string messageText, string detailedText,
            MessageBoxImage icon, string[] leftToRightButtonTitles, int defaultButtonIndex, IntPtr ownerHandle)
        {
            // Setting MessageIcon in the initializer runs UpdateIcon, so the icon image is ready
            // before the window is shown.
            var dialog = new CustomMessageBox
            {
                MessageIcon = icon,
                Title = title,
                MessageText = messageText,
                MessageDetailedText = detailedText,
            };

            // Buttons must exist before SetDefaultButton runs; otherwise it finds no child at the
            // index and does nothing.
            dialog.SetButtons(leftToRightButtonTitles);
            dialog.SetDefaultButton(defaultButtonIndex);
            // Attaches the WPF window to a native owner handle, which the WPF Owner property
            // cannot take; a zero handle means no owner.
            new WindowInteropHelper(dialog).Owner = ownerHandle;
            return dialog;
        }

        public static CustomMessageBox CreateSimpleDialog(string topText, string bottomText, bool ownerIsMainWindow = false)
        {
            // Builds a dialog with a single OK button that shows the first open form's icon beside
            // the two texts and is owned by that form when one exists.
            CustomMessageBox messageBox = new CustomMessageBox();
            // Any exception during setup is caught, so the caller always gets a box, configured up
            // to the step that failed.
            try
            {
                var ownerHandle = Application.OpenForms.Count > 0 ? Application.OpenForms[0].Handle : IntPtr.Zero;

                if (ownerHandle != IntPtr.Zero && Application.OpenForms[0].Icon != null)
                {
                    messageBox.MessageIconSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(Application.OpenForms[0].Icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                messageBox.MessageText = topText;
                messageBox.MessageDetailedText = bottomText;
                messageBox.SetButtons(new string[] { GlobalStrings.OK});
                messageBox.SetDefaultButton(0);
                
                if(ownerHandle != IntPtr.Zero)
                    new WindowInteropHelper(messageBox).Owner = ownerHandle;
            }
            catch (Exception ex)
            {                
            }
            return messageBox;
        }

        public static CustomMessageBox CreateMessageBox(string title, string messageText, string detailedText,
    MessageBoxImage icon, ButtonInfo[] leftToRightButtons, int defaultButtonIndex, IntPtr ownerHandle)
        {
            // Same as the title overload, except that each button carries its own callback.
            var dialog = new CustomMessageBox
            {
                MessageIcon = icon,
                Title = title,
                MessageText = messageText,
                MessageDetailedText = detailedText,
            };

            dialog.SetButtons(leftToRightButtons);
            dialog.SetDefaultButton(defaultButtonIndex);
            new WindowInteropHelper(dialog).Owner = ownerHandle;
            return dialog;
        }

        public static CustomMessageBox CreateMessageBox(string title, string messageText, string detailedText,
            MessageBoxImage icon, ButtonInfo[] leftToRightButtons, int defaultButtonIndex)
        {
            var ownerHandle = (Application.OpenForms.Count == 0) ? IntPtr.Zero : Application.OpenForms[0].Handle;

            return CreateMessageBox(title, messageText, detailedText, icon, leftToRightButtons, defaultButtonIndex, ownerHandle);
        }

        public static void ShowUnifiedNoInternetDialog()
        {
            ShowNoNetworkAlert(GlobalStrings.WindowTitleBlank);
        }

        public static void ShowNoNetworkAlert(string title = null, string message = null, string detailedMessage = null)
        {
            // A null or empty title falls back to the sync-error title; null message texts fall
            // back to the network error strings.
            if (String.IsNullOrEmpty(title))
            {
                title = GlobalStrings.SyncError;
            }
            // Learn More opens the help link when one is available and leaves the dialog open; OK
            // sets DialogResult, which closes a dialog shown with ShowDialog.
            Action<CustomMessageBox> btnMethod = box =>
            {
                // open the help page in the browser if a link is available
                var url = Utils.GetMissingInternetConnectionLinkUrl();
                if (url != null)
                {
                    Utils.OpenUrlInBrowser(url.AbsoluteUri);
                }
            };

            // Default index 0 makes Learn More, the left button, the target of the Enter key;
            // ShowDialog blocks until the dialog closes.
            AddSyncWarningDesignFeatures(
                CustomMessageBox.CreateMessageBox(
                    title,
                    message ?? GlobalStrings.NetwokrErrorTitle,
                    detailedMessage ?? GlobalStrings.NetworkErrorMessage,
                    MessageBoxImage.Hand,
                    new CustomMessageBox.ButtonInfo[]{ 
                        new CustomMessageBox.ButtonInfo(GlobalStrings.LearnMore, btnMethod), 
                        new CustomMessageBox.ButtonInfo(GlobalStrings.OK, box => box.DialogResult = true)},
                    0)
             ).ShowDialog();
        }

        private static CustomMessageBox AddSyncWarningDesignFeatures(CustomMessageBox dialog)
        {
            // Keeps the top, right and bottom of the current detailed-text margin and sets only
            // the left to zero.
            var hybridMessageWarningMargin = dialog.MessageDetailedMargin;
            dialog.MessageDetailedMargin = new Thickness(0, hybridMessageWarningMargin.Top, hybridMessageWarningMargin.Right, hybridMessageWarningMargin.Bottom);
            // Replaces the system icon picked for MessageBoxImage.Hand with the packaged warning
            // image, because this styling runs after the box is created.
            dialog.MessageIconSource = new BitmapImage(new Uri("pack://application:,,,/FTM.UI.Extra;component/Sync/Resources/SyncWarning.png"));
            dialog.MessageFontWeight = FontWeights.Bold;
            dialog.MessageFontSize = 13;
            dialog.MessageDetailedFontSize = 13;
            return dialog;
        }

        public static void ShowMissingTreeAlert(string treeName)
        {
            // Troubleshooting opens its link when one is available and keeps the dialog open; OK
            // is the left button and, with index 0, the default.
            Action<CustomMessageBox> btnMethod = box =>
            {
                // open the troubleshooting page in the browser if a link is available
                var url = Utils.GetSyncMissingTreeTroubleshootingUrl();
                if (url != null)
                {
                    Utils.OpenUrlInBrowser(url.AbsoluteUri);
                }
            };

            AddSyncWarningDesignFeatures(
                CustomMessageBox.CreateMessageBox(
                    GlobalStrings.WindowTitleBlank,
                    string.Format(GlobalStrings.SyncCouldNotFindTree, treeName),
                    GlobalStrings.SyncCouldNotFindTreeDetailedText,
                    MessageBoxImage.Hand,
                    new CustomMessageBox.ButtonInfo[]{ 
                        new CustomMessageBox.ButtonInfo(GlobalStrings.OK, box => box.DialogResult = true),
                        new CustomMessageBox.ButtonInfo(GlobalStrings.MissingTreeTroubleshooting, btnMethod)
                    },
                    0)
             ).ShowDialog();
        }
    }
}
