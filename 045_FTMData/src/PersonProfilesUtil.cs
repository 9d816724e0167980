using System.Globalization;
using System.IO;
using FTM.Shared;

namespace FTM.Data
{
    /// <summary>
    /// Where a person's profile picture (the saved crop, a PNG) is kept: a folder in the open
    /// tree's media folder (in the application data folder when no tree is open), one file per
    /// person ID.
    /// </summary>
    public static class PersonProfilesUtil
    {
        private const string PersonProfilesDirectoryName = "Person Profiles";

        public static string ConstructMediaPath(long personID)
        {
            var directory = Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath) ?? FileUtils.FtmApplicationData, PersonProfilesDirectoryName);
            return Path.Combine(directory, personID.ToString(CultureInfo.InvariantCulture) + ".png");
        }
    }
}
