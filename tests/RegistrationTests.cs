using System;
using System.Collections.Generic;
using FTM.UI.Extra.Registration.ViewModels;
using InstallerLib.Registration;
using Xunit;

namespace FTM.Tests
{
    [Collection("InstallRegistry")]
    public class RegistrationTests
    {
        /// <summary>The registration dialog as its steps see it: records where they send it.</summary>
        private class StepsContext : IRegistrationSharedContext
        {
            public readonly List<RegistrationSteps> Steps = new List<RegistrationSteps>();
            public void Go(RegistrationSteps nextStep) { Steps.Add(nextStep); }
            public void Back() { }
            public bool IsManualRegistration { get; set; }
            public bool Register { get; set; }
            public string FenberaLogin { get; set; }
            public string FenberaPassword { get; set; }
            public bool AllowToSaveFenberaCredentials { get; set; }
            public string FamilySearchLogin { get; set; }
            public string FamilySearchPassword { get; set; }
            public bool AllowToSaveFamilySearchCredentials { get; set; }
            public string TreeVaultLogin { get; set; }
            public string TreeVaultPassword { get; set; }
            public bool AllowToSaveTreeVaultCredentials { get; set; }
            public event Action CloseDialogView { add { } remove { } }
            public event Action<string> ShowAlert { add { } remove { } }
            public bool OnDialogViewClosing() { return true; }
        }

        [Fact]
        public void FamilySearchStepPutOffTwiceIsStoredAsNotInterestedAndEndsTheDialog()
        {
            InstallerTests.UseMemoryRegistry();
            var context = new StepsContext();
            var step = new FSLoginVM(context, null);

            step.RemindMeLaterCommand.Execute(null);
            Assert.Equal(FSRegistrationResult.Login, RegistrationTools.FamilySearchRegistrationResult);

            step.RemindMeLaterCommand.Execute(null);
            Assert.Equal(FSRegistrationResult.RememberLater, RegistrationTools.FamilySearchRegistrationResult);
            Assert.Equal(RegistrationSteps.EnterTreeVaultCode, RegistrationDialogOptions.Instance.OnStartup);
            Assert.Equal(new[] { RegistrationSteps.CloseDialog, RegistrationSteps.CloseDialog }, context.Steps.ToArray());
        }
    }
}
