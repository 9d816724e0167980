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
