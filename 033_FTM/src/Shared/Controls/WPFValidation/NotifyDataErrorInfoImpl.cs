/*
 * Stores validation messages per property for an INotifyDataErrorInfo owner, and raises the
 * owner's ErrorsChanged through the supplied delegate on each add or removal. A null property name
 * is mapped to an empty string, so whole-object errors share one key. A key exists only while it
 * holds at least one message, which is what HasErrors counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace FTM.Shared.Controls.WPFValidation
{
    public class NotifyDataErrorInfoImpl
    {
        private readonly EventHandler<DataErrorsChangedEventArgs> _errorChanged;
        private readonly Dictionary<string, ICollection<string>> _validationErrors = new Dictionary<string, ICollection<string>>();

        public NotifyDataErrorInfoImpl(EventHandler<DataErrorsChangedEventArgs> errorChanged)
        {
            _errorChanged = errorChanged;
        }

        private void OnErrorsChanged(string propertyName)
        {
            // The sender passed is this helper, not the owning object.
            _errorChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public bool HasErrors => _validationErrors.Any();

        public void ClearAllErrors()
        {
            if (_validationErrors.Any())
            {
                // Keys are copied before clearing so that events fire after the data is empty. A
                // handler calling GetErrors for any of them then gets an empty sequence.
                List<string> propertyNames = _validationErrors.Keys.ToList();
                _validationErrors.Clear();
                foreach (string propertyName in propertyNames)
                {
                    OnErrorsChanged(propertyName);
                }
            }
        }

        private static string CorrectPropertyName(string propertyName)
        {
            return propertyName ?? "";
        }

        public void ClearError(string propertyName)
        {
            propertyName = CorrectPropertyName(propertyName);
            // Remove returns false for an unknown name, so clearing a property with no errors
            // raises no event.
            if (_validationErrors.Remove(propertyName))
            {
                OnErrorsChanged(propertyName);
            }
        }

        public void AddError(string propertyName, string message)
        {
            propertyName = CorrectPropertyName(propertyName);
            if (!_validationErrors.ContainsKey(propertyName))
            {
                _validationErrors.Add(propertyName, new List<string>());
            }
            // Duplicates are kept: adding the same message twice stores two entries and raises two
            // events.
            _validationErrors[propertyName].Add(message);
            OnErrorsChanged(propertyName);
        }

        public IEnumerable GetErrors(string propertyName)
        {
            propertyName = CorrectPropertyName(propertyName);
            if (_validationErrors.ContainsKey(propertyName))
            {
                // The stored list itself is returned, so later AddError calls show up in it.
                return _validationErrors[propertyName];
            }
            return Enumerable.Empty<string>();
        }
    }
}
