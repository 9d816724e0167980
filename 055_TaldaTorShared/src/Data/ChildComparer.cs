/*
 * Treats two children as equal when both have a person and the two persons' IDs are equal, so
 * children can be matched in hashed collections.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

#endregion

namespace TaldaTor.Shared.Data
{
    public sealed class ChildComparer : EqualityComparer<IChild>
    {
        #region EqualityComparer<IChild> Members

        public override bool Equals(IChild x, IChild y)
        {
            // Any null child or null person makes the pair unequal, even when two nulls are
            // compared with each other.
            bool blnReturn = false;

            if (x != null && y != null)
            {
                if (x.Person != null && y.Person != null)
                {
                    if (x.Person.ID.Equals(y.Person.ID))
                    {
                        blnReturn = true;
                    }
                }
            }

            return blnReturn;
        }

        public override int GetHashCode(IChild obj)
        {
            // A null child or null person hashes to 0, which never conflicts with Equals because
            // such values never compare equal.
            int hashX = (obj == null || obj.Person == null) ? 0 : obj.Person.ID.GetHashCode();
            return hashX;
        }

        #endregion
    }
}
