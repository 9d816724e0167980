/*
 * Transcript view that is told when program settings change.
 */
using FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.Media.Views
{
	public interface IMediaDetailsAlbumWalkTranscriptView
	{
		void PreferencesChanged(SettingsChanged info);
	}
}
