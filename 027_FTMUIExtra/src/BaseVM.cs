using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace FTM.UI.Extra
{
    /// <summary>
    /// Encapsulate View's ViewModel, which purpose is to make binding with VIew. 
    /// ViewModel must be derived from this class.
    /// </summary>
    public abstract class BaseVM : INotifyPropertyChanged
    {
           
        #region INotifyPropertyChanged
        /// <summary>
        /// Set event PropertyChanged. If value changed, it is called and notify.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged raiser
        /// </summary>
        /// <param name="propertyName">Name of property which has been changed.</param>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the call into a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// PropertyChanged raiser
        /// </summary>
        /// <typeparam name="T">Type of property type</typeparam>
        /// <param name="property">Lambda return property</param>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            // The lambda body must be a direct member access, such as () => Title, which raises
            // "Title". Any other body yields no MemberExpression.
            var propertyInfo = property.Body as MemberExpression;
            RaisePropertyChanged(propertyInfo.Member.Name);
        }
        #endregion

    }
}
