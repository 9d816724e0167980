/*
 * Shows a WPF progress window with no close button, whose Text and IndeterminateProgressStyle
 * (default Bar) are dependency properties and so can be bound from XAML. Once the native window
 * exists, it strips the close button and, if its native owner handle (such as one set through
 * DialogHelper.SetOwner) is the main WinForms form and no WPF Owner is set, centers itself over
 * that form.
 */
using System.Windows;
using System.Windows.Interop;
using FTM.Shared.Controls.Properties;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Interaction logic for IndeterminateProgressDialog.xaml
    /// </summary>
    public partial class IndeterminateProgressDialog
    {
        /// <summary>
        /// No default is given in the metadata, so Text reads null until it is set.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string),
            typeof(IndeterminateProgressDialog));

        public string Text
        {
            get { return (string) this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary> Property accessor for dialog style. </summary>
        public static readonly DependencyProperty IndeterminateProgressStyleProperty = DependencyProperty.Register(
            "IndeterminateProgressStyle",
            typeof(IndeterminateProgressStyle),
            typeof(IndeterminateProgressDialog),
            new PropertyMetadata(IndeterminateProgressStyle.Bar));

        /// <summary> Gets or sets the <see cref="IndeterminateProgressStyle"/> of the dialoge.</summary>
        public IndeterminateProgressStyle IndeterminateProgressStyle
        {
            get => (IndeterminateProgressStyle) this.GetValue(IndeterminateProgressStyleProperty);
            set => this.SetValue(IndeterminateProgressStyleProperty, value);
        }

        public IndeterminateProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary> Remove close button. </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            WindowInteropHelper wih = new WindowInteropHelper(this);
            // The handle exists at this point because the native window has just been created, so
            // the user can't close the dialog from the title bar.
            Win32Utils.RemoveCloseButton(wih.Handle);
            base.OnSourceInitialized(e);

            // Center window when giving the main form as parent window
            if (Owner == null && wih.Owner == FTMApplicationContext.Instance.MainForm.Handle)
            {
                System.Windows.Forms.Form mainWindow = FTMApplicationContext.Instance.MainForm;

                // Example: main form Left 100 and Width 800 with ActualWidth 300 gives Left = 100
                // + 400 - 150 = 350.
                this.Left = mainWindow.Left + (mainWindow.Width / 2) - (this.ActualWidth / 2);
                this.Top = mainWindow.Top + (mainWindow.Height / 2) - (this.ActualHeight / 2);
            }
        }
    }
}
