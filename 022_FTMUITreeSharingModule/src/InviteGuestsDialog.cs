using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using FTM.Shared;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Asks how guests are to be added: from an address book, from the tree's people or typed in;
    /// the choice is InviteGuestsResult, and the dialog's result is true when one was made.
    /// </summary>
    public class InviteGuestsDialog : Window
    {
        public InviteGuestsDialog(IntPtr ownerHandle)
        {
            if (ownerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = ownerHandle;
            }
            Title = GlobalStrings.AddGuests;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(Choice(GlobalStrings.AddGuestsFromAddressBook, InviteGuestsDialog_Result.FromAddressBook));
            panel.Children.Add(Choice(GlobalStrings.AddGuestsUsingTreeIndex, InviteGuestsDialog_Result.FromTreeIndex));
            panel.Children.Add(Choice(GlobalStrings.AddGuest, InviteGuestsDialog_Result.TypeItIn));
            Content = panel;
        }

        public InviteGuestsDialog_Result InviteGuestsResult { get; private set; }

        private Button Choice(string text, InviteGuestsDialog_Result result)
        {
            var button = new Button { Content = text, Margin = new Thickness(0, 0, 0, 6), Padding = new Thickness(12, 4, 12, 4) };
            button.Click += (s, e) =>
            {
                InviteGuestsResult = result;
                DialogResult = true;
            };
            return button;
        }
    }
}
