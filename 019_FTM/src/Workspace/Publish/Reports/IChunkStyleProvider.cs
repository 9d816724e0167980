using FTM.BaseWPF.Reports.Document;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// Interface that returns the appropriate style for a given chunk type.
    /// </summary>
    public interface IChunkStyleProvider
    {
        /// <summary>
        /// Returns the report style ID for the given chunk type.
        /// </summary>
        /// <param name="type">chunk type</param>
        /// <returns>style ID</returns>
        RunStyleID StyleIDForChunkType(ChunkType type);
    }

}
