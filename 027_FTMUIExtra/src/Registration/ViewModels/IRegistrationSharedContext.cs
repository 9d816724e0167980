using System;
using InstallerLib.Registration;

namespace FTM.UI.Extra.Registration.ViewModels
{
    /// <summary>
    /// What the registration dialog shares with its steps: navigation between steps, the
    /// credentials typed so far and whether they may be saved, and the requests to close the
    /// dialog or to show an alert.
    /// </summary>
    public interface IRegistrationSharedContext
    {
        void Go(RegistrationSteps nextStep);

        void Back();

        bool IsManualRegistration { get; set; }

        bool Register { get; set; }

        string FenberaLogin { get; set; }

        string FenberaPassword { get; set; }

        bool AllowToSaveFenberaCredentials { get; set; }

        string FamilySearchLogin { get; set; }

        string FamilySearchPassword { get; set; }

        bool AllowToSaveFamilySearchCredentials { get; set; }

        string TreeVaultLogin { get; set; }

        string TreeVaultPassword { get; set; }

        bool AllowToSaveTreeVaultCredentials { get; set; }

        event Action CloseDialogView;

        event Action<string> ShowAlert;

        bool OnDialogViewClosing();
    }
}
