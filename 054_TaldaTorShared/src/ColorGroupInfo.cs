using System.Collections.Generic;
using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// One colour of a person with the groups of that colour the person belongs to.
    /// </summary>
    public class ColorGroupInfo : IColorGroupInfo
    {
        public ColorGroupInfo(Color color, IPerson person, List<IPersonGroupInfo> groups)
        {
            Color = color;
            PersonID = person.ID;
            PersonGroups = groups;
        }

        public long PersonID { get; }

        public Color Color { get; }

        public List<IPersonGroupInfo> PersonGroups { get; }
    }
}
