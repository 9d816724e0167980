using System.Collections.Generic;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// Orders the children of a family by the date of one fact type of each child (birth, to put
    /// the eldest first), by the rules of PersonDateComparer.
    /// </summary>
    public class ChildDateComparer : IComparer<IChild>
    {
        private readonly PersonDateComparer _comparer;

        public ChildDateComparer(FactTypeID factTypeID)
        {
            _comparer = new PersonDateComparer(factTypeID);
        }

        public int Compare(IChild x, IChild y)
        {
            return _comparer.Compare(x?.Person, y?.Person);
        }
    }
}
