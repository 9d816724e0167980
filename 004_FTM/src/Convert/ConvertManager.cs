using System.Windows.Forms;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;
using FTM.Shared;

namespace FTM
{
    /// <summary>
    /// Updates a tree file of an older format before it opens (FTMController.OpenFtmDatabase),
    /// handing it to the converters of the conversion program (convert.exe).
    /// </summary>
    internal static class ConvertManager
    {
        /// <summary>
        /// The file is updated in place, the converter offering a backup first (not for a file
        /// just restored from one), its sync mappings file with it; the older sync database is
        /// then to be migrated. False, after telling the user, when no converter leads from the
        /// file's format to the current one: the file is not opened.
        /// </summary>
        public static bool TryConvert(UpdateFileFormatViewModel tag, FileDescriptor fileDescriptor, string filename, bool fromRestoreController)
        {
            FileConverter converter = DbProviderFactory.GetConverter(fileDescriptor, DbProviderFactory.Default.FileDescriptor);
            if (converter == null)
            {
                MessageBox.Show(string.Format(GlobalStrings.NoConverterForFile, filename), GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            converter.SyncFilename = FileUtils.GetSyncMappingsDbFilePath(filename);
            converter.Convert(filename, fromRestoreController ? FileConverter.ActionBeforeConvert.UseDefaultOptions : FileConverter.ActionBeforeConvert.AskBackupNotify);
            tag.Filename = filename;
            tag.migrateSyncDb = true;
            return true;
        }
    }
}
