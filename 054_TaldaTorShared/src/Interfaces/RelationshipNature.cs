using System.ComponentModel;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines the nature (how the relationship came about, or legal custody) of a relationship.
    /// The nature of the relationship is based on the concept of a family. See <code>RelationshipStatus</code> for
    /// the state/status of the relationship.
    /// </summary>
    [TypeConverter(typeof(LocalizedRelationshipNatureConverter))]
    public enum RelationshipNature : short
    {
        /// <summary>
        /// Natural is 0, so it is the default value of an unset RelationshipNature.
        /// </summary>
        Natural = 0,
        Adopted = 1,
        Step = 2,
        Foster = 3,
        Related = 4,
        Guardian = 5,
        Sealed = 6,
        Spouse = 7,
        Partner = 8,
        Friend = 9,
        Single = 10,
        Private = 11,
        Other = 12,
        Unknown = 13,
        /// <summary>
        /// Any is 31, set apart from the sequential range 0 to 13. New natures can be added up to
        /// 30 without colliding with it. The underlying type is short.
        /// </summary>
        Any = 31
    }
}
