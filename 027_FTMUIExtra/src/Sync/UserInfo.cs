/*
 * Holds the reporter's e-mail and names as bindable properties and validates them through
 * IDataErrorInfo. Each field check also calls FuncValidateProperty, which SendSyncReportPresenter
 * replaces to re-validate the whole form and refresh its buttons.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using FTM.Shared;
using FTM.UI.Extra.Registration.ViewModels;

namespace FTM.UI.Extra.Sync
{
    public class UserInfo: BaseVM, IUserInfo, IDataErrorInfo
    {
        private string _email;
        private string _firstName;
        private string _lastName;
        private string _error;


        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        public string FirstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                RaisePropertyChanged(() => FirstName);
            }
        }

        public string LastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                RaisePropertyChanged(() => LastName);
            }
        }

        public string Error
        {
            // Returns the message from the most recent field check, not a summary of all fields.
            get {  return _error; }
        }

        public string this[string columnName]
        {
            get { return ValidationMessage(columnName); }
        }

        private string ValidationMessage(String field)
        {
            // Reset on every call, so a field that passes clears the previous message.
            _error = null;
            switch (field)
            {
                case nameof(Email):
                    // Only null or empty counts as missing; a whitespace-only address goes on to
                    // the format check and gets the format hint.
                    if (string.IsNullOrEmpty(Email))
                    {
                        _error = GlobalStrings.EmailCouldNotBeEmpty;
                    }
                    else
                    {
                        if (!RegistrationVM.CorrectMailFormat(Email))
                        {
                            _error = GlobalStrings.EmailHint;
                        }
                    }
                    break;
                case nameof(FirstName):
                    // Names are checked with IsNullOrWhiteSpace, so "  " yields the first-name
                    // hint.
                    if (string.IsNullOrWhiteSpace(FirstName))
                    {
                        _error = GlobalStrings.FirstNameHint;
                    }
                    break;
                case nameof(LastName):
                    if (string.IsNullOrWhiteSpace(LastName))
                    {
                        _error = GlobalStrings.LastNameHint;
                    }
                        break;
                default:
                    break;
            }
            // Called for every field name, including unknown ones. Its return value is ignored, so
            // only its side effects matter.
            FuncValidateProperty(field);
            return _error;
        }

        /// <summary>
        /// The default returns its argument and has no effect until a presenter replaces it.
        /// </summary>
        public Func<string, string> FuncValidateProperty = (args) => args;
    }
}
