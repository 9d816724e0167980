using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace FTM.Shared.ViewModels
{
    /// <summary>
    /// Base of view models: keeps property values by name and raises PropertyChanged when one
    /// changes.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A property never set gives the default of its type.
        /// </summary>
        protected T Get<T>([CallerMemberName] string propertyName = null)
        {
            return _values.TryGetValue(propertyName, out var value) ? (T)value : default(T);
        }

        /// <summary>
        /// Returns false, and raises nothing, when the value equals the one held.
        /// </summary>
        protected bool Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            if (_values.TryGetValue(propertyName, out var old) && EqualityComparer<T>.Default.Equals((T)old, value))
                return false;
            _values[propertyName] = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Builds the command of a command property and keeps it under that property's name, so
        /// that the property's Get finds it on the next read.
        /// </summary>
        protected RelayCommand CreateCommand(Action execute, Func<bool> canExecute = null, [CallerMemberName] string propertyName = null)
        {
            var command = new RelayCommand(execute, canExecute);
            _values[propertyName] = command;
            return command;
        }

        /// <summary>
        /// The same for a command that can always run, kept under the name given.
        /// </summary>
        protected RelayCommand CreateCommand(Action execute, string propertyName)
        {
            return CreateCommand(execute, null, propertyName);
        }

        /// <summary>
        /// The same for a command that takes a parameter of type T.
        /// </summary>
        protected RelayCommand<T> CreateCommand<T>(Action<T> execute, [CallerMemberName] string propertyName = null)
        {
            var command = new RelayCommand<T>(execute);
            _values[propertyName] = command;
            return command;
        }

        /// <summary>
        /// Gives properties their first values without raising PropertyChanged.
        /// </summary>
        protected void Initialize(IDictionary<string, object> values)
        {
            foreach (var pair in values)
                _values[pair.Key] = pair.Value;
        }

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
