/*
 * A login/logout button that shows an account label with a service title and icon, and switches
 * its caption between log in and log out as the account text is set. A click raises
 * LoggedStateChanged with the opposite of the current state and leaves the actual change to the
 * handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FTM.Shared;

namespace FTM.UI.Extra
{
    public partial class LoginLogoutControl
    {
        private string _defaultText;
        private bool _loggedIn;
        /// <summary>
        /// Holds the component setup that both public constructors chain to.
        /// </summary>
        private LoginLogoutControl()
        {
            InitializeComponent();
        }

        public LoginLogoutControl(string defaultTitle = "", System.Windows.Media.ImageSource buttonImage = null) : this()
        {
            _defaultText = defaultTitle;
            ButtonImage.Source = buttonImage;
        }

        public LoginLogoutControl(SearchService searchService) : this()
        {
            _defaultText = LoginLogoutResources.GetSearchServiceTitle(searchService);
            // FamilySearch uses the small icon; every other service uses the regular one.
            ButtonImage.Source = searchService == SearchService.FamilySearch ? LoginLogoutResources.GetSearchServiceIconSmall(searchService) : LoginLogoutResources.GetSearchServiceIcon(searchService);
        }

        /// <summary>
        /// An empty account gives the default text, an empty default text gives just the account,
        /// and "ann" with default "Search" gives "ann (Search)".
        /// </summary>
        private string GetFullAccountText(string account)
        {
            if (string.IsNullOrEmpty(account))
            {
                return this._defaultText;
            }
            else if (string.IsNullOrEmpty(this._defaultText))
            {
                return account;
            }
            else
            {
                return account + " (" + this._defaultText + ")";
            }
        }

        public string UserAccount
        {
            get { return userAccount.Text; }
            set
            {
                userAccount.Text = value;
                // An empty or null account means logged out and any text means logged in; the
                // caption shows the action the button will request.
                if (string.IsNullOrEmpty(value))
                {
                    ButtonState.Text = GlobalStrings.LogIn;
                    _loggedIn = false;
                }
                else
                {
                    ButtonState.Text = GlobalStrings.LogOut;
                    _loggedIn = true;
                }
            }
        }

        public event EventHandler<EventArgs<bool>> LoggedStateChanged;

        private void Button_OnClick(object sender, RoutedEventArgs e)
        {
            if (LoggedStateChanged != null)
            {
                // Sends the negated state as the requested one; _loggedIn changes only when
                // UserAccount is set.
                LoggedStateChanged(this, new EventArgs<bool>(!_loggedIn));
            }
        }
    }
}
