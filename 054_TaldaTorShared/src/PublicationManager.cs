/*
 * A publication manager that filters publications by category with the base FindAll. It also
 * declares abstract members for read-only state and publication info.
 */
using System.Collections.Generic;
using System.Collections;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class PublicationManager : Manager2<PublicationID, IPublication, PublicationData>
    {
        #region Construction

        public PublicationManager(MyCache<IPublication> cache) : base(cache)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps each publication whose Category equals the argument.
        /// </summary>
        public virtual IList<IPublication> FindAll(PublicationCategory category)
        {
            return FindAll(delegate(IPublication p) { return p.Category == category; });
        }

        #endregion 

        #region Properties

        /// <summary>
        /// Each subclass states whether its publications can be changed.
        /// </summary>
        public abstract bool IsReadOnly
        {
            get;
        }

        public abstract IList<IPublicationInfo> GetAllInfo();

        public abstract IPublicationInfo GetInfo(PublicationID id);

        #endregion
    }
}
