using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class FactTypeManager : Manager2<FactTypeID, IFactType, FactTypeData>
    {
        public FactTypeManager(MyCache<IFactType> cache) : base(cache)
        {
        }

        /// <summary>
        /// The fact types that have every flag of info.
        /// </summary>
        public virtual IList<IFactType> FindAll(FactTypeInfo info)
        {
            return FindAll(delegate(IFactType ft) { return (ft.Info & info) == info; });
        }
    }
}
