/*
 * Keeps a small media navigation view in step with global media events. Handlers run on the UI
 * thread. They record the current sorted list and the selected media, and refresh the view only
 * while the work item is active; activating the work item also refreshes the view. A change of
 * selection is announced as a global MediaSelected event. Command availability is published as
 * MediaCommandStateChanged, built from the data service, the list count and whether the selected
 * file exists on disk.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using System.IO;
using TaldaTor.Shared.Extensions;
using FTM.Shared;
using FTM.Data.Sort;

namespace FTM.UI.MediaModule
{
	public class MediaDetailsMiniNavPresenter : Presenter<IMediaDetailsMiniNav>
	{
		#region Properties
		[ServiceDependency]
		public TaldaTor.Shared.Interfaces.IDataService DataService { get; set; }

		internal IFtmMediaSortedList SortedMediaList { get; private set; }
		internal IMedia SelectedMedia { get; private set; }

		internal Boolean IsPrivateFile { get; private set; } 
		#endregion

		#region Constructor
		public MediaDetailsMiniNavPresenter(): base() { }
		#endregion

		#region Event Handlers
		public override void OnBuiltUp(string id)
		{
			WorkItem.Activated += WorkItem_Activated;
		}

		public override void OnTearingDown()
		{
			// Removes the handler attached in OnBuiltUp, so activations after teardown no longer
			// reach this presenter.
			WorkItem.Activated -= WorkItem_Activated;
		}

		private void WorkItem_Activated(object sender, EventArgs args)
		{
			View.UpdateCollection();
		}
		#endregion

		#region Event Subscription Handlers
		[EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
		public void OnMediaCollectionLoad(
			object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, Boolean>> args)
		{
			if (args.Data == null) { return; }
			IFtmMediaSortedList mediaList = args.Data.Item1;
			IList<IMedia> selectedMedia = args.Data.Item2;
			Boolean resetIndex = args.Data.Item3;

			// The list is stored before the selection check, so an empty or missing selection
			// still replaces the previous list.
			SortedMediaList = mediaList;
			if (mediaList != null && mediaList.Count > 0 && selectedMedia != null && selectedMedia.Count > 0)
			{
				IMedia media = selectedMedia[0];
				// MediaSelected is raised only when nothing was selected before. The first load
				// announces its pick; later loads change the selection without raising
				// MediaSelected.
				SelectMedia(media, SelectedMedia == null);
			}
			else if (resetIndex)
			{ SelectedMedia = null; }

			if (WorkItem.Status == WorkItemStatus.Active) { View.UpdateCollection(); }
		}

		[EventSubscription("MediaSelected", ThreadOption.UserInterface)]
		public void OnMediaSelected(object sender, MediaEventArgs args)
		{
			Boolean refreshed = false;

			if (args.HasMedia == true)
			{
				if (0 < args.Media.Count)
				{
					// Compared by reference. SelectMedia gets false so the selection just received
					// is not raised again as a new MediaSelected event.
					if (SelectedMedia != args.Media[0])
					{
						SelectMedia(args.Media[0], false);
						refreshed = true;
					}
				}
			}
			else
			{
				SelectedMedia = null;
			}

			// The view and command state refresh only when the selection actually changed.
			// Clearing the selection in the no-media branch updates nothing on screen.
			if (refreshed == true && WorkItem.Status == WorkItemStatus.Active)
			{
				OnMediaCommandStateChanged();
				View.SelectMedia(SelectedMedia);
			}
		}

		[EventSubscription("MediaAdded", ThreadOption.UserInterface)]
		public async void MediaAdded(object sender, MediaEventArgs args)
		{
			// An added item is always announced globally; with no media, the selection is cleared
			// and nothing is raised.
			if (args.HasMedia == true) { SelectMedia(args.Media[0], true); }
			else { SelectMedia(null, true); }

			if (WorkItem.Status == WorkItemStatus.Active)
			{
				// The sorted list is awaited before the redraw, so the view reads the updated
				// contents.
				await SortedMediaList.Update();
				View.UpdateCollection();
			}
		}

		[EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
		public async void OnMediaDeleted(object sender, MediaEventArgs args)
		{
			SelectedMedia = null;

			if (WorkItem.Status == WorkItemStatus.Active)
			{
				await SortedMediaList.Update();
				View.UpdateCollection();
				// Runs after the update, so HasMedia reflects the new count.
				OnMediaCommandStateChanged();
			}
		}

		[EventSubscription("MediaChanged", ThreadOption.UserInterface)]
		public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, Boolean>> args)
		{
			// Only the view's highlight moves here; SelectedMedia itself is left unchanged.
			if (WorkItem.Status == WorkItemStatus.Active &&
				args.Data.Item1 != null && args.Data.Item1.Media != null && 0 < args.Data.Item1.Media.Count)
			{ View.SelectMedia(args.Data.Item1.Media[0]); }
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> args)
		{
			if (args.Data.IsFlagSet(SettingsChanged.WriteIptcTags) == true)
			{
				// Flips the flag each time the WriteIptcTags bit appears in a change set, then
				// republishes command state.
				IsPrivateFile = !IsPrivateFile;
				OnMediaCommandStateChanged();
			}

			View.PreferencesChanged(args.Data);
		}
		#endregion

		internal void FindMediaDialog()
		{
			// The keys below are written while the VolatileState over WorkItem.State is open; it
			// is disposed when the method leaves this block.
			using (VolatileState displayState = new VolatileState(WorkItem.State))
			{
				// SelectedMedia is cleared first so that, after the command, a non-null list can
				// only have come from the find dialog.
				WorkItem.State["SelectedMedia"] = null;
				WorkItem.State["SelectedPerson"] = null;
				WorkItem.State["MediaImagesOnly"] = false;

				object checkViewByObject = WorkItem.RootWorkItem.State["MediaViewByObject"];
				object checkSelectedCategories = WorkItem.RootWorkItem.State["SelectedCategories"];

				WorkItem.Commands["MediaFindMedia"].Execute();

				IList<IMedia> mediaList = WorkItem.State["SelectedMedia"] as IList<IMedia>;
				if (mediaList != null)
				{
					object viewByObject = WorkItem.RootWorkItem.State["MediaViewByObject"];
					object selectedCategories = WorkItem.RootWorkItem.State["SelectedCategories"];
					if (checkViewByObject != viewByObject || checkSelectedCategories != selectedCategories)
					{ OnMediaCategorySelected(viewByObject, selectedCategories); }

					MediaSelected.Raise(this, new MediaEventArgs(mediaList));
				}
			}
		}

		internal void SelectMedia(IMedia media, Boolean sendMessage = true)
		{
			// Selecting the item that is already selected neither stores it again nor raises an
			// event.
			if (SelectedMedia != media)
			{
				SelectedMedia = media;

				if (sendMessage == true)
				{ MediaSelected.Raise(this, new MediaEventArgs(MediaCollection.MediaToList(media))); }
			}
		}

		[EventPublication("MediaSelected", PublicationScope.Global)]
		public event EventHandler<MediaEventArgs> MediaSelected;
		private void OnMediaCommandStateChanged()
		{
			// Nothing is built when there are no subscribers.
			if (MediaCommandStateChanged != null)
			{
				MediaCommandStateEventArgs args = new MediaCommandStateEventArgs();
				args.IsReadOnly = DataService.IsReadOnly;
				args.HasMedia = SortedMediaList.Count > 0;
				args.HasSelected = SelectedMedia != null;
				args.HasMultipleSelected = false;
				// Short-circuits when nothing is selected, so Filename is never read from a null
				// SelectedMedia.
				args.HasMissingMedia = args.HasSelected == true && File.Exists(SelectedMedia.Filename) == false;

				MediaCommandStateChanged(this, new EventArgs<MediaCommandStateEventArgs>(args));
			}
		}
		[EventPublication("MediaCommandStateChanged", PublicationScope.Global)]
		public event EventHandler<EventArgs<MediaCommandStateEventArgs>> MediaCommandStateChanged;
		private void OnMediaCategorySelected(object viewBy, object selectedIndex)
		{
			// Convert.ToInt32 turns a null value into 0; a value it cannot convert throws.
			MediaCategorySelected.Raise(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(
				Convert.ToInt32(viewBy), Convert.ToInt32(selectedIndex))));
		}
		[EventPublication("MediaCategorySelected", PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<int, int>>> MediaCategorySelected;
	}
}
