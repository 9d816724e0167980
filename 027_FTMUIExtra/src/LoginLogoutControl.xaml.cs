/*
 * Code-behind for a login/logout button that shows an account name and a service icon. Setting
 * UserAccount switches the button text and the logged-in flag together. A click only raises
 * LoggedStateChanged with the opposite of the current state; the flag itself changes only when a
 * listener sets UserAccount.
 */
using System;
using System.Windows;
using FTM.Shared;

namespace FTM.UI.Extra
{
  /// <summary>
  /// Interaction logic for LoginLogoutControl.xaml
  /// </summary>
  public partial class LoginLogoutControl
  {
    private LoginLogoutControl()
    {
      InitializeComponent();
    }

    private string _defaultText;

    public LoginLogoutControl(string defaultTitle = "", System.Windows.Media.ImageSource buttonImage = null) : this()
    {
      _defaultText = defaultTitle;
      ButtonImage.Source = buttonImage;
    }

    public LoginLogoutControl(SearchService searchService) : this()
    {
      _defaultText = LoginLogoutResources.GetSearchServiceTitle(searchService);
      // SearchService.FamilySearch gets the small icon and other services get the larger one; a
      // service with no entry gets a null image.
      ButtonImage.Source = searchService == SearchService.FamilySearch ?
        LoginLogoutResources.GetSearchServiceIconSmall(searchService): LoginLogoutResources.GetSearchServiceIcon(searchService);
    }

    /// <summary>
    /// Example: account "user1" with default text "Service" gives "user1 (Service)"; an empty
    /// account gives just the default text.
    /// </summary>
    private string GetFullAccountText(string account)
    {
      if (string.IsNullOrEmpty(account))
        return _defaultText;

      if (string.IsNullOrEmpty(_defaultText))
        return account;

      return account + " (" + _defaultText + ")";
    }

    public string UserAccount
    {
      get
      {
        return userAccount.Text;
      }
      set
      {
        userAccount.Text = value;
        // Null and empty both count as logged out.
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


    private bool _loggedIn = false;
    public event EventHandler<EventArgs<bool>> LoggedStateChanged;

    private void Button_OnClick(object sender, RoutedEventArgs e)
    {
      LoggedStateChanged?.Invoke(this, new EventArgs<bool>(!_loggedIn));
    }
  }
}
