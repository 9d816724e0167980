/*
 * Orders facts by FactDateComparer. Date ties are broken by comparing the type IDs' string forms.
 * Two different facts of the same type that are still tied are ordered by whether the container
 * owning x prefers one of them.
 */
using System;
using System.Collections.Generic;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class PreferredPrecedentFactDateComparer : IComparer<IFact>
    {
        private readonly FactDateComparer factDateComparer;

        public PreferredPrecedentFactDateComparer()
        {
            this.factDateComparer = new FactDateComparer();
        }

        public int Compare(IFact x, IFact y)
        {
            int comparison = this.factDateComparer.Compare(x, y);
            if (comparison == 0 && x != null && y != null)
            {
                string typeXName = x.Type.ID.ToString();
                string typeYName = y.Type.ID.ToString();
                comparison = typeXName.CompareTo(typeYName);
            }

            if (comparison == 0 && x != null && y != null && x.Type.ID == y.Type.ID &&
                x.ID != y.ID)
            {
                // Only x's owner is consulted. When neither fact is preferred there, or x has no
                // container owner, the tie remains 0.
                if (x is IOwned ownedX && ownedX.Owner is IFactContainer container)
                {
                    if (Utils.FactIsPreferred(container, x))
                    {
                        comparison = -1;
                    }
                    else if (Utils.FactIsPreferred(container, y))
                    {
                        comparison = 1;
                    }
                    else
                    {
                        comparison = 0;
                    }
                }
            }

            return comparison;
        }
    }
}
