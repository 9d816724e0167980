/*
 * Shared enums and a struct used by the provider interfaces.
 */
using System;
using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Members without a value take the previous value plus one: Fact is 2, MasterSource 10,
    /// MediaLink 14, SourceLink 17, Deleted 23 and TagLink 27. Values such as 11, 15 and 24 have no
    /// name.
    /// </summary>
    public enum TableIndexes
    {
        ChildRelationship = 1,
        Fact,
        FactType,
        Note,
        Person,
        Place,
        Relationship,
        Setting,
        Task,
        MasterSource,
        Repository = 12,
        MediaFile,
        MediaLink,
        Source = 16,
        SourceLink,
        Publication = 21,
        HistoryList,
        Deleted,
        WebLink = 25,
        Tag,
        TagLink,
        PersonExternal = 31,
    }

    public enum PersonGroupType
    {
        Custom,
        SinglePerson,
        Ancestors,
        Descenders,
        FourColorAncestors,
        FourColorSubgroups,
        // Other names the callers use for the same groups.
        Self = SinglePerson,
        /// <summary>
        /// Each alias shares its base member's value. A switch therefore cannot list an alias and
        /// its base name as separate cases, and ToString on a shared value may return any of its
        /// names.
        /// </summary>
        CommonGroup = SinglePerson,
        Ancestor = Ancestors,
        AncestorsGroup = Ancestors,
        Descendant = Descenders,
        DescendantsGroup = Descenders,
        DescendantsColorGroup = Descenders,
        FourColor = FourColorAncestors,
        FourColorGroup = FourColorAncestors,
        FourColorAncestorGroup = FourColorAncestors
    }
    /// <summary>
    /// A struct, so a PersonGroup read out of a List&lt;PersonGroup&gt; is an independent copy. Its
    /// Type is GroupType, not PersonGroupType.
    /// </summary>
    public struct PersonGroup
    {
        public long RootPersonID;
        public GroupType Type;
        public long PersonsCount;
        public long GroupID;
        public Color? groupColor;
        public string Name;
    }
    public enum SortDescriptorSortOrder
    {
        Default,
        ForceCaseInsensetive,
    }
}
