using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The sex a tree file's sex text stands for: the number of a Sex value, as the sex fact
        /// stores it; anything else is Unknown.
        /// </summary>
        public static Sex TranslateSex(this string sex)
        {
            int value;
            return int.TryParse(sex, out value) && System.Enum.IsDefined(typeof(Sex), value) ? (Sex)value : Sex.Unknown;
        }

        /// <summary>
        /// What other is to person (for example "Father"), or the no-relationship text when they
        /// are not related.
        /// </summary>
        public static string GetRelationship(IDataService dataManager, IPerson person, IPerson other)
        {
            IKinship kinship = dataManager.Kinship.CalculateKinship(person.ID, other.ID);
            return kinship != null ? kinship.ToString() : GlobalStrings.NoRelationship;
        }

        /// <summary>
        /// The nature of the link between the two people: the child's link to the parent when one
        /// is the other's parent, else their couple's nature; Unknown when they are not linked.
        /// </summary>
        public static string GetRelationshipNature(IPerson person, IPerson other, out RelationshipNature nature)
        {
            IRelationship couple;
            if (!GetChildNature(person, other, out nature) && !GetChildNature(other, person, out nature))
                nature = (couple = GetCouple(person, other)) != null ? couple.Nature : RelationshipNature.Unknown;
            return RelationshipFormatInfo.Format(RelationshipFormatInfo.Nature, nature);
        }

        /// <summary>
        /// The status of the two people's couple; Unknown when they are not a couple.
        /// </summary>
        public static string GetRelationshipStatus(IPerson person, IPerson other, out RelationshipStatus status)
        {
            IRelationship couple = GetCouple(person, other);
            status = couple != null ? couple.Status : RelationshipStatus.Unknown;
            return RelationshipFormatInfo.Format(RelationshipFormatInfo.Status, status);
        }

        private static bool GetChildNature(IPerson child, IPerson parent, out RelationshipNature nature)
        {
            foreach (IRelationship parents in child.GetParents())
            {
                bool isFather = parents.Primary != null && parents.Primary.ID == parent.ID;
                if (!isFather && (parents.Secondary == null || parents.Secondary.ID != parent.ID))
                    continue;
                IChild link = parents.GetChildren(false).FirstOrDefault(c => c.Person != null && c.Person.ID == child.ID);
                if (link != null)
                {
                    nature = (isFather ? link.RelationshipWithFather : link.RelationshipWithMother).Nature;
                    return true;
                }
            }
            nature = RelationshipNature.Unknown;
            return false;
        }

        private static IRelationship GetCouple(IPerson person, IPerson other)
        {
            return person.GetRelationships().FirstOrDefault(r =>
                (r.Primary != null && r.Primary.ID == other.ID) || (r.Secondary != null && r.Secondary.ID == other.ID));
        }
    }
}
