/*
 * Supplies the media edit view to the caption container and forwards program-settings changes to
 * it. The edit view is created lazily in the work item's item collection and cached, so repeated
 * calls return the same instance.
 */
#region

using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.ObjectBuilder;

#endregion

namespace FTM.UI.MediaModule
{
    public class MediaDetailsEditCaptionContainerPresenter : Presenter<IMediaDetailsEditCaptionContainer>
    {
        private MediaDetailsEditMediaView _mediaDetailsEditMediaView;

        internal MediaDetailsEditMediaView CreateEditMediaView()
        {
            if (_mediaDetailsEditMediaView == null)
            {
                _mediaDetailsEditMediaView = WorkItem.Items.AddNew<MediaDetailsEditMediaView>();
            }

            return _mediaDetailsEditMediaView;
        }

        #region Event Subscriptions

        /// <summary>
        /// The subscription runs on the UI thread, so the view can recolour its controls directly.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        #endregion
    }
}
