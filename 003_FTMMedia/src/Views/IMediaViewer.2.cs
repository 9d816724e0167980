/*
 * Contract for a media viewer that takes focus, shows a media object or its caption, and reacts to
 * preference changes and selection.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common;

namespace FTM.Media.Views
{
    public interface IMediaViewer
    {
        void Focus();
		void DisplayMediaObject(IMedia media);
        void DisplayImageCaption(IMedia media);
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settingsInfo);

        void MediaSelected(IMedia media);
    }
}
