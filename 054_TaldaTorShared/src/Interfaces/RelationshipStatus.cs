using System.ComponentModel;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines the state or status of a family. This is aimed at separating the "living together" tag
    /// from the nature (<seealso cref="RelationshipNature"/>) of the family. There are many reasons
    /// why people are involved in relationships and situations change. For example, a natural union
    /// of spouses (<see cref="RelationshipNature.Natural"/> and <see cref="RelationshipNature.Spouse"/>) might
    /// arise from a social event such as a wedding. If the relationship then ends in divorce
    /// such as would be sanctioned by courts (<see cref="RelationshipStatus.Divorced"/>), the nature
    /// of the relationship should not change to say, "Single" or null. Thus, these two are orthogonal. Using the common
    /// gay, single, and divorced horse joke, we might say: A gay man rode a horse. A single woman also rode a horse.
    /// Later, the gay man divorced his wife and later still the single woman married man but the horse was dead.
    /// </summary>
    [TypeConverter(typeof(LocalizedRelationshipStatusConverter))]
    public enum RelationshipStatus : short
    {
        /// <summary>
        /// Unknown is 0, so it is the default for an uninitialised field, and it adds nothing to
        /// the OR that builds Any.
        /// </summary>
        Unknown = 0,
        Ongoing = 1,
        Divorced = 2,
        Deceased = 3,
        Separated = 4,
        Annulled = 5,
        Private = 6,
        Other = 7,
        None = 8,
        /// <summary>
        /// Any is the bitwise OR of the values 0 through 8, which is 15 (7 | 8 = 15). It is not a
        /// bit set, because the members are sequential numbers rather than flags. Any therefore
        /// matches no single status and has to be tested for explicitly. The underlying type is
        /// short, so values persisted elsewhere must stay within that range.
        /// </summary>
        Any = Unknown | Ongoing | Divorced | Deceased | Separated | Annulled | Private | Other | None,
        /// <summary>
        /// Public is the status a new relationship starts with. It has its own number (the
        /// status converter needs one text per value) and is not part of Any.
        /// </summary>
        Public = 9,
        /// <summary>
        /// The statuses the calendar report leaves out of anniversaries besides Divorced; like
        /// Public they have their own numbers and are not part of Any.
        /// </summary>
        Engaged = 10,
        DivorcedSubMax = 11
    }
}
