/*
 * Exposes a PasswordBox's contents as a bindable SecureString through two attached properties.
 * Setting IsEnabled to true copies the box's current SecurePassword into Password and subscribes
 * to PasswordChanged. Each later edit is then written back into Password and, since that property
 * binds two-way by default, out to the bound source. A value arriving in Password from the binding
 * is written into the box as plain text, with the change handler detached during the write so it
 * does not echo back. While IsEnabled is false, only the inbound direction works.
 */
using FTM.Shared.Controls.WPFExtensions;
using FTM.Shared.Helpers;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace FTM.Shared.Controls.WPFAttachedProperties;

public static class PasswordBoxAttachedProperties
{
    #region IsEnabled

    /// <summary>
    /// Defaults to false. Turning it off only stops outbound updates; Password keeps its last
    /// value.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(PasswordBoxAttachedProperties),
        new PropertyMetadata(OnIsEnabledPropertyChanged));

    public static bool GetIsEnabled(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject obj, bool value)
    {
        obj.SetValue(IsEnabledProperty, value);
    }

    private static void OnIsEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var passwordBox = (PasswordBox)d;

        if ((bool)e.NewValue)
        {
            // Triggers OnPasswordPropertyChanged, which may rewrite the box and already reattach
            // the handler, because GetIsEnabled reads the new true value here.
            SetPassword(passwordBox, passwordBox.SecurePassword);

            if (passwordBox.IsKeyboardFocused)
            {
                // Keeps the caret after the existing characters when the box is focused while
                // being enabled.
                SetCaretPosToEnd(passwordBox);
            }

            AttachPasswordChanged(passwordBox);
        }
        else
        {
            DetachPasswordChanged(passwordBox);
        }
    }

    #endregion IsEnabled

    #region PasswordProperty

    /// <summary>
    /// BindsTwoWayByDefault lets a plain binding push edits to the source without Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
        "Password",
        typeof(SecureString),
        typeof(PasswordBoxAttachedProperties),
        new FrameworkPropertyMetadata(default(SecureString),
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordPropertyChanged));

    public static SecureString GetPassword(DependencyObject obj)
    {
        return (SecureString)obj.GetValue(PasswordProperty);
    }

    public static void SetPassword(DependencyObject obj, SecureString value)
    {
        obj.SetValue(PasswordProperty, value);
    }

    private static void OnPasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var passwordBox = (PasswordBox)d;
        var newPassword = (SecureString)e.NewValue;

        // This is a reference comparison. The box is rewritten unless newPassword is the very
        // instance the SecurePassword getter returns.
        if (passwordBox.SecurePassword != newPassword)
        {
            // Detached while writing so the write does not raise PasswordChanged back into
            // SetPassword. The finally block reattaches while IsEnabled is true, even if the conversion or write throws.
            DetachPasswordChanged(passwordBox);

            try
            {
                passwordBox.Password = SecureStringHelper.DangerousSecureStringToString(newPassword);
                if (passwordBox.IsKeyboardFocused)
                {
                    SetCaretPosToEnd(passwordBox);
                }
            }
            finally
            {
                if (GetIsEnabled(passwordBox))
                {
                    AttachPasswordChanged(passwordBox);
                }
            }
        }
    }

    #endregion PasswordProperty

    #region Private methods

    private static void AttachPasswordChanged(PasswordBox passwordBox)
    {
        // Detached first, so enabling (which also writes Password) never attaches it twice.
        passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
        passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
    }

    private static void DetachPasswordChanged(PasswordBox passwordBox)
    {
        passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
    }

    /// <summary>
    /// Runs on each edit while enabled and pushes the box's SecurePassword into Password. The
    /// resulting OnPasswordPropertyChanged then takes the same comparison path as any other
    /// incoming value.
    /// </summary>
    private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
    {
        var passwordBox = (PasswordBox)sender;
        SetPassword(passwordBox, passwordBox.SecurePassword);
    }

    /// <summary>
    /// Sets an empty selection at the end: a five-character password gives start 5 and length 0,
    /// and a null SecurePassword gives 0.
    /// </summary>
    private static void SetCaretPosToEnd(PasswordBox passwordBox)
    {
        PasswordBoxExtensions.SetSelection(passwordBox, passwordBox.SecurePassword?.Length ?? 0, 0);
    }

    #endregion Private methods
}//PasswordBoxAttachedProperties
