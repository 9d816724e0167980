/*
 * Checks proposed names against saved publications and against story files in the media directory.
 */
namespace FTM.UI.PublishModule
{
	using System.Collections.Generic;
	using TaldaTor.Shared.Interfaces;
	using FTM.Charting.Shared.Utilities;
	using FTM.Shared;

	public class SaveHelper
	{
		IList<IPublication> _existingReports;
		string _mediaDirectory;

		public SaveHelper(IList<IPublication> existingReports, string mediaDirectory )
		{
			_existingReports = existingReports;
			_mediaDirectory = mediaDirectory;
		}

		public IPublication ExistingPublication { get; private set; }

		public bool IsChartNameUnique(string reportName)
		{
			// Also records the matching publication, or null, in ExistingPublication for the
			// caller.
			ExistingPublication = SavedPublicationAssistant.FindNonBookItemWithSameName(_existingReports, reportName, true);
			return ExistingPublication == null;
		}

		public bool IsStoryNameUnique(string storyName)
		{
			// The name counts as unique when the next available .ftms file name in the media
			// directory is the story name itself.
			return Utils.FileNameWithoutExtension(Utils.FindNextAvailableFileName(_mediaDirectory, storyName, ".ftms")) == storyName;
		}
	}
}
