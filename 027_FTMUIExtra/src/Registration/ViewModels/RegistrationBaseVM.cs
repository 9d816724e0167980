/*
 * Base for each step of the registration wizard. Each step holds the shared context that the
 * dialog passes in and reports the step it implements. The dialog calls Show when a step becomes
 * current and Hide when it is left. Back and Done are lazily created commands that pass the
 * request to the context. IDataErrorInfo is answered through Validate, which reports no error
 * unless a step overrides it.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using FTM.UI.Extra.Properties;
using FTM.UI.Extra.Registration.Views;
using InstallerLib.Registration;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public abstract class RegistrationBaseVM : BaseVM, IDataErrorInfo
    {
        protected readonly IRegistrationSharedContext _sharedContext;
        private bool _dialogEnabled = true;
        public abstract RegistrationSteps ImplementedStep { get; }

        protected RegistrationBaseVM(IRegistrationSharedContext ctx)
        {
            _sharedContext = ctx;
        }

        /// <summary>
        /// Steps turn this off during blocking work, such as a login, to disable the dialog's
        /// controls.
        /// </summary>
        public virtual bool DialogEnabled
        {
            get =>
                _dialogEnabled;
            set
            {
                _dialogEnabled = value;
                RaisePropertyChanged(() => DialogEnabled);
            }
        }

        public abstract void Show();

        public virtual string Title => Resources.Title;

        /// <summary>
        /// Do Back action
        /// </summary>
        private RelayCommand _backCommand;
        public RelayCommand BackCommand => _backCommand ?? (_backCommand = new RelayCommand(BackExecute));

        /// <summary>
        /// The context decides where Back goes. The dialog returns to the step shown before the
        /// current one, and nothing happens when there is none.
        /// </summary>
        protected virtual void BackExecute()
        {
            _sharedContext.Back();
        }

        public abstract void Hide();

        /// <summary>
        /// Do Done action
        /// </summary>
        private RelayCommand _doneCommand;
        public RelayCommand DoneCommand => _doneCommand ?? (_doneCommand = new RelayCommand(DoneExecute));

        /// <summary>
        /// The dialog either closes or shows the thank-you step first, depending on what has
        /// already been shown.
        /// </summary>
        protected virtual void DoneExecute()
        {
            _sharedContext.Go(RegistrationSteps.Done);
        }

        public string Error => String.Empty;

        /// <summary>
        /// An empty string from Validate means the bound property has no error.
        /// </summary>
        public string this[string columnName] => Validate(columnName);

        protected virtual string Validate(string propertyName) => String.Empty;
    }
}
