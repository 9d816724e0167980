using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// A color-coded group that is either rooted at one person or custom-named.
    /// </summary>
    public interface IPersonGroupInfo
    {
        long RootPersonID { get; }

        GroupType Type { get; }

        long PersonsCount { get; }

        long GroupID { get; }

        Color GroupColor { get; }

        string CustomGroupName { get; }

        /// <summary>
        /// 1 to 4 for the paternal father, paternal mother, maternal father and maternal mother
        /// line; 0 otherwise.
        /// </summary>
        int ColorIndex { get; }

        /// <summary>
        /// The only settable member. It is filled in for display after loading.
        /// </summary>
        string PersonName { get; set; }
    }
}
