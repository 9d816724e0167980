/*
 * Backs the DNA registration step, which offers a regionally localized order page and a button
 * that moves on to the FamilySearch screen. OrderNow opens the page chosen by GetLocalized in the
 * default browser, and any failure to launch it is discarded so the step stays usable.
 */
using FTM.Shared;
using InstallerLib.Registration;
using System;
using System.Diagnostics;

namespace FTM.UI.Extra.Registration.ViewModels
{

    public class LinkToDNA_VM : RegistrationBaseVM
    {
        public LinkToDNA_VM(IRegistrationSharedContext ctx):base(ctx)
        {
        }

        public override RegistrationSteps ImplementedStep =>
            RegistrationSteps.DNAScreen;

        public override void Show()
        {
        }

        public override void Hide()
        {
        }

        private RelayCommand _goNextStepCommand;
        public RelayCommand GoNextStepCommand
        {
            get
            {
                return _goNextStepCommand ?? (_goNextStepCommand = new RelayCommand(GoNextStepExecute));
            }
        }

        void GoNextStepExecute()
        {
            _sharedContext.Go(RegistrationSteps.FamilySearchScreen);
        }

        private RelayCommand _orderNowCommand;
        public RelayCommand OrderNowCommand
        {
            get
            {
                return _orderNowCommand ?? (_orderNowCommand = new RelayCommand(OrderNowExecute));
            }
        }
        void OrderNowExecute()
        {
            try
            {
                // Any exception from starting the browser is discarded, so a failed launch leaves
                // the screen as it was.
                Process.Start(GetLocalized().AbsoluteUri);
            }
            catch
            {
            }
        }

        Uri GetLocalized()
        {
            // The configured language LCID selects one of four regional pages; any other language
            // falls back to the same page as US English.
            var languageLCID = Settings.Default.LanguageLCID;

            if (languageLCID == (int)LangLocales.English_US)
            {
                return new Uri("https://www.vendor-site.example/affiliation/us/rallanix/");
            }
            if (languageLCID == (int) LangLocales.English_Canada)
            {
                return new Uri("https://www.vendor-site.example/affiliation/ca/rallanix/");
            }
            if (languageLCID == (int)LangLocales.English_UK)
            {
                return new Uri("https://www.vendor-site.example/affiliation/uk/rallanix/");
            }
            if (languageLCID == (int)LangLocales.English_Australia)
            {
                return new Uri("https://www.vendor-site.example/affiliation/au/rallanix/");
            }
            return new Uri("https://www.vendor-site.example/affiliation/us/rallanix/");
        }
    }
}
