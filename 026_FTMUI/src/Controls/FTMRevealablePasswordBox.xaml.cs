/*
 * Shows a password either masked in a PasswordBox or as plain text in a TextBox, with an eye image
 * switching between them and carrying the text and selection across. The Password dependency
 * property binds two-way by default: typing in the PasswordBox writes it, and a change from
 * outside is pushed into both inner boxes through OnPasswordChanged and SetPassword. The
 * _textInputOccured flag stops a value that came from typing from being written back into the
 * PasswordBox it came from. Pressing Return in the PasswordBox runs AcceptCommand when it can
 * execute.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.Shared.Controls.WPFExtensions;

namespace FTM.UI.Controls
{
    /// <summary>
    /// Interaction logic for RevealablePasswordBox.xaml
    /// </summary>
    public partial class RevealablePasswordBox : UserControl
    {
        /// <summary>
        /// False while the masked PasswordBox is shown; flipped by each click on the eye image.
        /// </summary>
        private bool _isPasswordVisible = false;
        /// <summary>
        /// True only while PasswordBox_PasswordChanged is writing the Password property.
        /// </summary>
        private bool _textInputOccured;

        public RevealablePasswordBox()
        {
            InitializeComponent();
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(RevealablePasswordBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rv = d as RevealablePasswordBox;

            if (rv == null)
            {
                return;
            }

            // A null new value is ignored, so both inner boxes keep their current text.
            var value = e.NewValue as String;

            if (value != null)
            {
                rv.SetPassword(value);
            }
        }

        public RelayCommand AcceptCommand
        {
            get { return (RelayCommand)GetValue(AcceptCommandProperty); }
            set { SetValue(AcceptCommandProperty, value); }
        }
        public static readonly DependencyProperty AcceptCommandProperty =
            DependencyProperty.Register("AcceptCommand", typeof(RelayCommand), typeof(RevealablePasswordBox));


        

        public Visibility RevealButtonVisibility
        {
            get { return (Visibility)GetValue(RevealButtonVisibilityProperty); }
            set { SetValue(RevealButtonVisibilityProperty, value); }
        }
        public static readonly DependencyProperty RevealButtonVisibilityProperty =
            DependencyProperty.Register("RevealButtonVisibility", typeof(Visibility), typeof(RevealablePasswordBox), new PropertyMetadata(Visibility.Visible));



        public char PasswordChar { get => (char)GetValue(PasswordCharProperty); set => SetValue(PasswordCharProperty, value); }
        public static readonly DependencyProperty PasswordCharProperty = DependencyProperty.Register("PasswordChar", typeof(char), typeof(RevealablePasswordBox), new PropertyMetadata('●'));
        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _isPasswordVisible = !_isPasswordVisible;
            if (_isPasswordVisible)
            {
                // Reveal: text and selection are copied from the PasswordBox into the TextBox
                // before the two swap visibility, so the caret stays where it was.
                var selection = passwordBox.GetSelection();
                visiblePassword.Text = passwordBox.Password;
                visiblePassword.Visibility = Visibility.Visible;
                visiblePassword.SelectionStart = selection.Start;
                visiblePassword.SelectionLength = selection.Length;
                passwordBox.Visibility = Visibility.Hidden;
                
                eyeImage.Source = new BitmapImage(new Uri("../Images/HidePass.png", UriKind.Relative));
                visiblePassword.Focus();
               
            }
            else
            {
                // Hide: edits made in plain text are copied back, and setting Password here raises
                // PasswordChanged, which updates the Password property.
                passwordBox.Password = visiblePassword.Text;
                passwordBox.Visibility = Visibility.Visible;
                passwordBox.SetSelection(visiblePassword.SelectionStart, visiblePassword.SelectionLength);
                visiblePassword.Visibility = Visibility.Hidden;

                eyeImage.Source = new BitmapImage(new Uri("../Images/ShowPass.png", UriKind.Relative));
                passwordBox.Focus();
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The flag brackets the write so the OnPasswordChanged callback it triggers skips
            // SetPassword and does not push the value back into this PasswordBox.
            _textInputOccured = true;
            Password = passwordBox.Password;
            _textInputOccured = false;
        }

        private void passwordBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key triggers the command, and only when CanExecute(null) is true.
            if (e.Key == Key.Return && AcceptCommand != null && (AcceptCommand as RelayCommand<object>).CanExecute(null))
            {
               (AcceptCommand as RelayCommand<object>).Execute(null);
            }
        }

        private void SetPassword(string password)
        {
            // Skipped when the change came from typing; otherwise both the PasswordBox and the
            // plain-text box receive the new value, so whichever one is visible shows it.
            if (!_textInputOccured)
            {
                visiblePassword.Text = passwordBox.Password = password;
            }
        }
    }
}
