/*
 * Orders persons by the text of one kind of fact using a FactTextComparer, optionally reversed.
 * The fact is taken from the Birth, Death or Marriage property for those types, and from the
 * person's preferred fact of that type otherwise.
 */
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PersonTextComparer : IComparer<IPerson>
    {
        FactTypeID _factTypeID;
        FactTextComparer _comparer;

        public PersonTextComparer(FactTypeID factTypeID) : this(factTypeID, false)
        {
        }

        public PersonTextComparer(FactTypeID factTypeID, bool reverse)
        {
            _factTypeID = factTypeID;
            _comparer = new FactTextComparer(reverse);
        }

        #region IComparer Members

        public int Compare(IPerson x, IPerson y)
        {
            IFact fx;
            IFact fy;

            switch (_factTypeID)
            {
                case FactTypeID.Birth:
                    // A null person gives a null fact; how it sorts is left to the
                    // FactTextComparer.
                    fx = x?.Birth;
                    fy = y?.Birth;
                    break;
                case FactTypeID.Death:
                    fx = x?.Death;
                    fy = y?.Death;
                    break;
                case FactTypeID.Marriage:
                    fx = x?.Marriage;
                    fy = y?.Marriage;
                    break;
                default:
                    // When the person is null, the null-conditional yields null without calling
                    // GetPreferred.
                    fx = x?.Facts.GetPreferred(_factTypeID);
                    fy = y?.Facts.GetPreferred(_factTypeID);
                    break;
            }

            return _comparer.Compare(fx, fy);
        }

        #endregion
    }
}
