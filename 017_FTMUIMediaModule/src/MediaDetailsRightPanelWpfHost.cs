/*
 * Hosts the right panel view and its view model as a smart part. It focuses the view on the
 * FocusMediaDetailsEditView event and passes media to both child view models through SetMedia.
 */
using System;
using System.Linq;
using FTM.Shared;
using FTM.Shared.Controls.WPFUtils;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
	[SmartPart]
	public class MediaDetailsRightPanelWpfHost : WpfHostWrapper<MediaDetailsRightPanelView, MediaDetailsRightPanelVM>
	{
		public MediaDetailsRightPanelWpfHost(MediaDetailsRightPanelVM vm)
			: base(vm)
		{
		}

		[EventSubscription("FocusMediaDetailsEditView", ThreadOption.UserInterface)]
		public void OnFocusMediaDetailsEditView(object sender, EventArgs args)
		{
			base.View.Focus();
		}

		public void SetMedia(params IMedia[] medias)
		{
			// Only the first image is used; when there is no image or no argument, both view
			// models get null.
			IMedia iMedia = medias.FirstOrDefault((IMedia b) => b.FileType == FileTypeEnum.Image);
			base.ViewModel.MediaInfo.Media = iMedia;
			base.ViewModel.NoteEditor.Media = iMedia;
		}
	}
}
