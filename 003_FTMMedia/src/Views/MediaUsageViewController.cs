using FTM.Data;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Media.Views
{
	/// <summary>
	/// Controller to display which type of object a media item is linked to.
	/// </summary>
	public class MediaUsageViewController : WorkItemController
	{
		#region Private Data Members

		// Instance of the dialog box.
		// Reused for every call of this dialog service.
		private MediaUsageView usageDialog;
		#endregion

		#region Public Properties
		/// <summary>
		/// List of media items to use.
		/// </summary>
		[State("SelectedMedia")]
		public IList<IMedia> MediaList
		{
			get;
			set;
		}

		/// <summary>
		/// Flag to allow unlinking of the media from the objects that use it.
		/// </summary>
		[State("MediaAllowLinking")]
		public bool AllowUnlinking
		{
			get;
			set;
		}

		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		public MediaUsageViewController() : base() { }

		/// <summary>
		/// Run
		/// </summary>
		public override void Run()
		{
			if (null != MediaList && MediaList.Count > 0)
			{
				// The dialog is created once and reused, so each property below must be set again
				// on every run.
				if (usageDialog == null)
					usageDialog = WorkItem.Items.AddNew<MediaUsageView>();

				usageDialog.AllowUnlinking = AllowUnlinking;
				// Only the first selected media item is shown, even when more are selected.
				usageDialog.MediaItem = MediaList[0];
				// Restores the size saved the last time the dialog was resized.
				usageDialog.Size = FTM.Shared.Settings.Default.MediaUsageViewSize;

				usageDialog.ShowDialog();
			}
		}
	}
}
