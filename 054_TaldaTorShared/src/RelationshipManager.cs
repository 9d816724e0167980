/*
 * Declares RelationshipData, a field bag holding one relationship's id, its two people, its
 * nature, its status and a living-person flag. It also declares an abstract relationship manager
 * over that data, which adds a lookup by a pair of person ids.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    #region RelationshipData
    public class RelationshipData
    {
        public RelationshipID ID;
        public IPerson Primary;
        public IPerson Secondary;
        public RelationshipNature Nature;
        public RelationshipStatus Status;
        public bool IsLivingPersonInRelationship;

        public RelationshipData()
        {
        }

        /// <summary>
        /// Copies every field from the given relationship, so the argument must not be null.
        /// </summary>
        public RelationshipData(IRelationship r)
        {
            ID = r.ID;
            Primary = r.Primary;
            Secondary = r.Secondary;
            Nature = r.Nature;
            Status = r.Status;
            IsLivingPersonInRelationship = r.IsLivingPersonInRelationship;
        }
    }
    #endregion

    public abstract class RelationshipManager : Manager2<RelationshipID, IRelationship, RelationshipData>
    {
        /// <summary>
        /// Each subclass finds the relationship between two people; the shown code does not say
        /// whether argument order matters.
        /// </summary>
        public abstract IRelationship Get(PersonID p1, PersonID p2);

        public RelationshipManager(MyCache<IRelationship> cache)
            : base(cache)
        {
        }
    }
}
