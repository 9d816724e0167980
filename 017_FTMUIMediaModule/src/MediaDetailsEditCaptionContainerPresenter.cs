/*
 * Supplies the edit caption container with a single media edit view, created lazily on the work
 * item, and forwards program-settings changes to that container.
 */
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.MediaModule
{
    public class MediaDetailsEditCaptionContainerPresenter : Presenter<IMediaDetailsEditCaptionContainer>
    {
        MediaDetailsEditMediaView _mediaDetailsEditMediaView;

        internal MediaDetailsEditMediaView CreateEditMediaView()
        {
            // The first call creates and caches the view; later calls return the same instance.
            if (_mediaDetailsEditMediaView == null)
            {
                _mediaDetailsEditMediaView = WorkItem.Items.AddNew<MediaDetailsEditMediaView>();
            }

            return _mediaDetailsEditMediaView;
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }
    }
}
