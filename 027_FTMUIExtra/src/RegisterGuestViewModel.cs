/*
 * View model for a guest-registration dialog. Construction starts an unawaited load of the user's
 * profile, which fills the read-only location and language fields and then sets CanEdit, enabling
 * the register command. Each edit to a user-entered field re-evaluates the command. Running it
 * sends all fields to the cloud sync service and, on success, asks the dialog to close with true.
 * One cancellation source serves both the profile load and the registration, and it is cancelled
 * when the dialog closes.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.ValidationRules;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Services;
using Sync.JALTALOR;
using Sync.JALTALOR.SydeNor.Model;
using Sync.JALTALOR.SSO;
using Sync.JALTALOR.SSO.Model;
using Sync.JALTALOR.SSO.Services;

namespace FTM.UI.Extra
{
  public class RegisterGuestViewModel : ViewModelBase, IDialogViewModel
  {
    private WorkItem WorkItem { get; }
    private Sync.JALTALOR.ICloudSyncService CloudSyncService { get; }
    private ISSOUserProfile UserProfileService { get; }

    public event EventHandler<bool?> CloseRequest = delegate { };
    public event EventHandler<Action> InvokeInUIThreadRequest = delegate { };

    public RegisterGuestViewModel(WorkItem wi, IntPtr ownerHandle)
    {
      WorkItem = wi;
      OwnerHandle = ownerHandle;
      CloudSyncService = WorkItem.RootWorkItem.Services.Get<Sync.JALTALOR.ICloudSyncService>();

      // The `as` cast gives null when the service is missing or of another type; Init then fails
      // inside its try, shows the error and requests close.
      UserProfileService = CloudSyncService?.GetUserProfileService() as ISSOUserProfile;

      _cts = new CancellationTokenSource();
      // Init is async void, so the constructor returns before the profile arrives and CanEdit
      // stays false until then.
      Init(_cts.Token);
    }

    private async void Init(CancellationToken token)
    {
      try
      {
        var profile = await UserProfileService.GetUserProfileAsync(token);
        Country = profile.Country;
        State = profile.State;
        Language = profile.Language;
        OtherCountry = profile.OtherCountry;

        CanEdit = true;
      }
      catch (OperationCanceledException) { }
      catch (Exception ex)
      {
        // Cancellation means the dialog closed, so it is ignored; any other failure shows the
        // exception text and closes the dialog with false.
        MessageBox.Show(ex.ToString());
        CloseRequest?.Invoke(this, false); return;
      }
    }

    #region Properties
    
    public string Email
    {
      get { return Get<string>(nameof(Email)); }
      set
      {
        // The command is re-queried only when Set reports a change, and so are the other editable
        // fields below.
        if (Set(value, nameof(Email)))
          RegisterGuestCommand.RaiseCanExecuteChanged();
      }
    }

    public string Password
    {
      get { return Get<string>(nameof(Password)); }
      set
      {
        if (Set(value, nameof(Password)))
          RegisterGuestCommand.RaiseCanExecuteChanged();
      }
    }
    public string FirstName
    {
      get { return Get<string>(nameof(FirstName)); }
      set
      {
        if (Set(value, nameof(FirstName)))
          RegisterGuestCommand.RaiseCanExecuteChanged();
      }
    }
    public string LastName
    {
      get { return Get<string>(nameof(LastName)); }
      set
      {
        if (Set(value, nameof(LastName)))
          RegisterGuestCommand.RaiseCanExecuteChanged();
      }
    }

    public string Country
    {
      get { return Get<string>(nameof(Country)); }
      // These four fields have private setters and are filled only from the loaded profile; they
      // are passed to registration unchanged.
      private set { Set(value, nameof(Country)); }
    }

    public string State
    {
      get { return Get<string>(nameof(State)); }
      private set { Set(value, nameof(State)); }
    }
    public string OtherCountry
    {
      get { return Get<string>(nameof(OtherCountry)); }
      private set { Set(value, nameof(OtherCountry)); }
    }
    public string Language
    {
      get { return Get<string>(nameof(Language)); }
      private set { Set(value, nameof(Language)); }
    }

    public bool CanEdit
    {
      get => Get<bool>(nameof(CanEdit));
      private set
      {
        if (Set(value, nameof(CanEdit)))
          RegisterGuestCommand.RaiseCanExecuteChanged();
      }
    }
    #endregion

    #region Commands

    private RelayCommand _registerGuestCommand;
    public RelayCommand RegisterGuestCommand => _registerGuestCommand ??
      (_registerGuestCommand = new RelayCommand(RegisterGuestExecute, RegisterGuestCanExecute));

    private CancellationTokenSource _cts;
    private const int MinPasswordLength = 8;

    private async void RegisterGuestExecute()
    {
      var token = _cts.Token;

      // Clearing CanEdit turns the command off, so another click cannot start a second
      // registration while this one awaits.
      CanEdit = false;
      try
      {
        await CloudSyncService.SSORegisterAsync(Email, FirstName, LastName, Password, null, Country, State, OtherCountry, Language, token);

        MessageBox.Show("You have successfully registered");

        CloseRequest?.Invoke(this, true);
      }
      catch (OperationCanceledException) { }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }

      // Reached after success, failure or cancellation, re-enabling the command.
      CanEdit = true;
    }

    private bool RegisterGuestCanExecute()
    {
      // Order matters: the whitespace check runs before Trim, so a null Email never reaches it.
      return CanEdit
        && !string.IsNullOrWhiteSpace(Email)
        && EmailValidationRule.IsEmailAddressValid(Email.Trim())
        && VerifyPassword(Password)
        && !string.IsNullOrWhiteSpace(FirstName)
        && !string.IsNullOrWhiteSpace(LastName);
    }

    /// <summary>
    /// Example: "Abcdefg1" passes. "abcdefg1" lacks an upper-case letter and "Abc1" is shorter than
    /// MinPasswordLength, so both fail. Null or whitespace fails at once.
    /// </summary>
    public static bool VerifyPassword(string pwd)
    {
      if (!string.IsNullOrWhiteSpace(pwd))
      {
        return pwd.Any(char.IsDigit)
          && pwd.Any(char.IsUpper)
          && pwd.Any(char.IsLower)
          && pwd.Length >= MinPasswordLength;
      }
      return false;
    }
    #endregion

    public IntPtr OwnerHandle { get; set; }
    public IntPtr Handle { get; set; }

    public void OnDialogShown() { }

    public void OnDialogClosed()
    {
      // Cancels a pending profile load or registration; the resulting OperationCanceledException
      // is swallowed by their catch blocks.
      _cts.Cancel();
    }
  }
}
