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
        /// The fact types that have any flag of info (All gives every type).
        /// </summary>
        public virtual IList<IFactType> FindAll(FactTypeInfo info)
        {
            return FindAll(delegate(IFactType ft) { return (ft.Info & info) != 0; });
        }

        /// <summary>
        /// A new (custom) fact type with the given flags and label.
        /// </summary>
        public IFactType Create(FactTypeInfo info, string label)
        {
            return Create(new FactTypeData { Info = info, Label = label });
        }
    }
}
