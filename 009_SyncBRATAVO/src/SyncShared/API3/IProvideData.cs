using FTM.Sync.Data;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The data a tree reader or writer works on: a sync project, the file it is written to or
    /// read from, and the online tree's answer it came with.
    /// </summary>
    public interface IProvideData
    {
        /// <summary>
        /// The project to write, or the one being read (null until read).
        /// </summary>
        Project Project { get; }

        /// <summary>
        /// The file the project is written to or read from (empty when none).
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// The online tree's answer the data came with (a downloaded tree, a created tree), or null.
        /// </summary>
        BaseResponse Response { get; }
    }
}
