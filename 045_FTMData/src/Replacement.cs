namespace FTM.Data
{
    /// <summary>
    /// Replacement of one instance by another.
    /// </summary>
    internal class Replacement<T>
    {
        #region Constructors
        /// <summary>
        /// A constructor of object of this class
        /// </summary>
        /// <param name="oldItem">Original item.</param>
        /// <param name="newItem">New item (replacment).</param>
        public Replacement(T oldItem, T newItem)
        {
            _old = oldItem;
            _new = newItem;
        }
        #endregion

        #region Private
        T _old;
        T _new;
        #endregion

        #region Public Properties
        /// <summary>
        /// Original item
        /// </summary>
        public T Old
        {
            get
            {
                return _old;
            }
        }

        /// <summary>
        /// New item.
        /// </summary>
        public T New
        {
            get
            {
                return _new;
            }
        }
        #endregion

    }
}
