/*
 * Viewer that shows a media object (optionally as a refresh) or its caption, and responds to
 * settings changes.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	public interface IMediaViewer
	{
		void Focus();
		
		void DisplayMediaObject(IMedia media, bool isRefresh = false);
		void DisplayImageCaption(IMedia media);
		void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settingsInfo);
		void MediaSelected(IMedia media);
	}
}
