using System;

namespace FTM.Data
{
    /// <summary>
    /// Аргументы события связанные с персоной.
    /// </summary>
    public class PersonEventArgs : EventArgs
    {
        private readonly TaldaTor.Shared.Interfaces.PersonID _id;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="PersonEventArgs"/>.
        /// </summary>
        /// <param name="id">Идентификатор персоны.</param>
        public PersonEventArgs(TaldaTor.Shared.Interfaces.PersonID id)
        {
            // The ID is fixed at construction, so handlers all see the same person.
            _id = id;
        }

        /// <summary>
        /// Gets идентификатора персоны.
        /// </summary>
        public TaldaTor.Shared.Interfaces.PersonID ID
        {
            get { return _id; }
        }
    }
}
