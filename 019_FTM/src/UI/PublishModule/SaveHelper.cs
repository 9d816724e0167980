/*
 * Checks whether a name for a saved chart or story is free, against the publication list and media
 * directory given to the constructor.
 */
using System.Collections.Generic;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    public class SaveHelper
    {
        private IList<IPublication> _existingReports;
        private string _mediaDirectory;

        public SaveHelper(IList<IPublication> existingReports, string mediaDirectory)
        {
            _existingReports = existingReports;
            _mediaDirectory = mediaDirectory;
        }
        public IPublication ExistingPublication { get; private set; }
        public bool IsChartNameUnique(string reportName)
        {
            // A clash is also kept in ExistingPublication, which is null when the name is unique,
            // so callers can read the conflicting publication afterward.
            ExistingPublication = SavedPublicationAssistant.FindNonBookItemWithSameName(_existingReports, reportName, true);
            if (ExistingPublication != null)
            {               
                return false;
            }
            return true;
        }
        public bool IsStoryNameUnique(string storyName)
        {
            var outp = Utils.FindNextAvailableFileName(_mediaDirectory, storyName, ".ftms", "_", null, false, null);

            var tmp = Utils.FileNameWithoutExtension(outp) ;

            // The story name counts as free only when the next available ".ftms" file name in the
            // media directory leaves it unchanged.
            return tmp == storyName;
        }
    }
}
