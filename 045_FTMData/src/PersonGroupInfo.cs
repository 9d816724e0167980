using System.Drawing;
using FTM.Data.DF.DataObjectProvider;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// A colour group of the tree file as the views show it: the group row, and the name of its root
    /// person when the group has one (custom groups have none).
    /// </summary>
    internal class PersonGroupInfo : IPersonGroupInfo
    {
        private readonly PersonGroup _group;

        public PersonGroupInfo(PersonGroup group)
        {
            _group = group;
        }

        public PersonGroupInfo(PersonGroup group, IPerson root)
            : this(group)
        {
            PersonName = root.Name?.Text;
        }

        public long RootPersonID => _group.RootPersonID;

        public GroupType Type => _group.Type;

        public long PersonsCount => _group.PersonsCount;

        public long GroupID => _group.GroupID;

        public Color GroupColor => _group.groupColor ?? Color.Empty;

        public string CustomGroupName => _group.Name;

        // The four-colour quarters FF, FM, MF, MM are the paternal father, paternal mother,
        // maternal father and maternal mother lines.
        public int ColorIndex => _group.Type >= GroupType.FourColorSubgroupFF && _group.Type <= GroupType.FourColorSubgroupMM
            ? _group.Type - GroupType.FourColorSubgroupFF + 1 : 0;

        public string PersonName { get; set; }
    }
}
