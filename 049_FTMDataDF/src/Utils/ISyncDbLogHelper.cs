/*
 * Copies the sync database to a destination file path given by the caller.
 */
namespace FTM.Data.DF.Utils
{
    public interface ISyncDbLogHelper
    {
        void CopySyncDbTo(string destinationFile);
    }
}
