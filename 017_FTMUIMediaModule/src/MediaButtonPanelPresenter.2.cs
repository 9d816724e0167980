/*
 * Drives the media button panel: it records the current media selection and filter context from
 * event-broker topics, and turns the view's button actions into either command executions or
 * published report events. Selection events store the media list in SelectedMedia and ask the view
 * to refresh its buttons while the work item is active; filter events set or clear the person
 * container later handed to the add-media command. Command-backed actions place their inputs in
 * WorkItem.State under fixed keys before executing a named command, which reads them from there.
 * Report actions raise events carrying the first selected item and, when sharing, the caller's
 * send flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using System.Diagnostics;

namespace FTM.UI.MediaModule
{
	public class MediaButtonPanelPresenter : Presenter<IMediaButtonPanel>
	{
		/// <summary>
		/// Person chosen in the media filter, kept only when it is also an IMediaContainer; a
		/// category, plain filter or master source selection clears it, so ShowAddMediaDialog
		/// targets a person only while that person filter is current.
		/// </summary>
		private IMediaContainer _selectedPersonMediaContainer;

		/// <summary>
		/// The broker links these events to subscribers by topic string, so a renamed topic
		/// silently stops delivery.
		/// </summary>
		[EventPublication("Publish_MediaItemReport")]
		public event EventHandler<EventArgs<IMedia>> Publish_MediaItemReport;

		[EventPublication("Publish_MediaUsageReport")]
		public event EventHandler<EventArgs<IMedia>> Publish_MediaUsageReport;

		[EventPublication("Publish_MediaErrorReport")]
		public event EventHandler<System.EventArgs> Publish_MediaErrorReport;

		[EventPublication("Publish_Share_MediaItemReport")]
		public event EventHandler<EventArgs<Tuple<IMedia, bool>>> Publish_Share_MediaItemReport;

		[EventPublication("Publish_Share_MediaUsageReport")]
		public event EventHandler<EventArgs<Tuple<IMedia, bool>>> Publish_Share_MediaUsageReport;

		[EventPublication("Publish_Share_MediaErrorReport")]
		public event EventHandler<EventArgs<bool>> Publish_Share_MediaErrorReport;

		[ServiceDependency]
		public IDataService DataService { get; set; }

		/// <summary>
		/// Set from MediaSelected and MediaAdded arguments and reset to null on MediaDeleted; it
		/// may hold an empty list or a null first entry.
		/// </summary>
		internal IList<IMedia> SelectedMedia { get; private set; }

		/// <summary>
		/// True only when the list exists, has at least one entry and its first entry is non-null;
		/// a list holding just one null gives false. Actions that read SelectedMedia[0] test this
		/// first so they never index an empty list.
		/// </summary>
		internal bool HasSelectedMedia
		{
			get
			{
				var ret = SelectedMedia != null && SelectedMedia.Count > 0;
				if (ret)
					ret = SelectedMedia[0] != null;

				return ret;
			}
		}

		#region Constructors

		public MediaButtonPanelPresenter() { }

		#endregion

		/// <summary>
		/// Button state is refreshed before the base call so the view starts in step with any
		/// selection received before it was shown.
		/// </summary>
		public override void OnViewReady()
		{
			View.UpdateButtonState();

			base.OnViewReady();
		}


		#region Subscriptions

		/// <summary>
		/// Both topics share one handler, and ThreadOption.UserInterface has the broker call it on
		/// the UI thread so the view can be touched directly. The selection is stored even when the
		/// work item is inactive; only the view refresh is skipped.
		/// </summary>
		[EventSubscription("MediaSelected", ThreadOption.UserInterface)]
		[EventSubscription("MediaAdded", ThreadOption.UserInterface)]
		public void OnMediaSelected(object sender, MediaEventArgs args)
		{
			SelectedMedia = args.Media;
			if (WorkItemStatus.Active == WorkItem.Status)
				View.UpdateButtonState();
		}

		[EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
		public void OnMediaDeleted(object sender, MediaEventArgs args)
		{
			SelectedMedia = null;
			if (WorkItemStatus.Active == WorkItem.Status)
				View.UpdateButtonState();
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args)
		{
			View.PreferencesChanged(args.Data);
		}

		[EventSubscription("MediaFilterPersonSelected", ThreadOption.UserInterface)]
		public void OnMediaFilterPersonSelected(object sender, EventArgs<IPerson> args)
		{
			if (args.Data != null)
			{
				// The 'as' cast yields null for a person that is not a media container, leaving
				// the field null just as the else branch does.
				var container = args.Data as IMediaContainer;
				_selectedPersonMediaContainer = container;
			}
			else
			{
				_selectedPersonMediaContainer = null;
			}
		}

		[EventSubscription("MediaFilterCategorySelected", ThreadOption.UserInterface)]
		[EventSubscription("MediaFilterSelected", ThreadOption.UserInterface)]
		public void OnMediaFilterSelected(object sender, EventArgs<string> args)
		{
			_selectedPersonMediaContainer = null;
		}

		[EventSubscription("MediaFilterMasterSourceSelected", ThreadOption.UserInterface)]
		public void OnMediaFilterMasterSourceSelected(object sender, EventArgs<IMasterSource> args)
		{
			_selectedPersonMediaContainer = null;
		}
		#endregion Subscriptions

		#region Media Actions

		/// <summary>
		/// Hands the whole selection to the delete command through WorkItem.State; unlike the print
		/// path, the entry is set outside a VolatileState scope.
		/// </summary>
		internal void DeleteMediaObject()
		{
			if (WorkItemStatus.Active == WorkItem.Status && HasSelectedMedia)
			{
				InstrumentationTracer.TraceEvent(TraceEventType.Information, 
					3, 
					"Media.Delete");

				WorkItem.State["SelectedMedia"] = SelectedMedia;
				WorkItem.Commands["MediaDeleteMedia"].Execute();
			}
		}

		internal void PrintMediaItem()
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				InstrumentationTracer.TraceEvent(TraceEventType.Information, 
					3, 
					"Media.Print");

				// The state entry is set and the command executed inside this VolatileState scope,
				// so the command reads it during Execute.
				using (new VolatileState(WorkItem.State))
				{
					WorkItem.State["SelectedMedia"] = SelectedMedia;
					WorkItem.Commands["MediaPrintMedia"].Execute();
				}
			}
		}

		/// <summary>
		/// Report actions publish only the first selected item, even when several are selected.
		/// </summary>
		internal void PrintMediaItemReport()
		{
			if (WorkItemStatus.Active == WorkItem.Status && HasSelectedMedia)
			{
				Publish_MediaItemReport.Raise(this, new EventArgs<IMedia>(SelectedMedia[0]));
			}
		}

		internal void PrintMediaUsageReport()
		{
			if (WorkItemStatus.Active == WorkItem.Status && HasSelectedMedia)
			{
				Publish_MediaUsageReport.Raise(this, new EventArgs<IMedia>(SelectedMedia[0]));
			}
		}

		/// <summary>
		/// The send flag travels with the item in a tuple so one subscriber can handle both sharing
		/// modes.
		/// </summary>
		internal void ShareMediaItemReport(bool send)
		{
			if (WorkItemStatus.Active == WorkItem.Status && HasSelectedMedia)
			{
				Publish_Share_MediaItemReport.Raise(this, new EventArgs<Tuple<IMedia, bool>>(Tuple.Create(SelectedMedia[0], send)));
			}
		}

		internal void ShareMediaUsageReport(bool send)
		{
			if (WorkItemStatus.Active == WorkItem.Status && HasSelectedMedia)
			{
				Publish_Share_MediaUsageReport.Raise(this, new EventArgs<Tuple<IMedia, bool>>(Tuple.Create(SelectedMedia[0], send)));
			}
		}

		internal void UploadToFenbera()
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				using (new VolatileState(WorkItem.State))
				{
					WorkItem.State["SelectedMedia"] = SelectedMedia;
					WorkItem.Commands["UploadToFenbera"].Execute();
				}
			}
		}

		internal void ShowAddMediaDialog()
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				InstrumentationTracer.TraceEvent(TraceEventType.Information,
					3,
					"Media.Add");

				using (new VolatileState(WorkItem.State))
				{
					// The command starts with no preselected files, and its container is the
					// filtered person, or null when no person filter is current.
					WorkItem.State["SelectedMediaFiles"] = null;
					WorkItem.State["SelectedMediaContainer"] = _selectedPersonMediaContainer;
					WorkItem.Commands["MediaNewMedia"].Execute();
				}
			}
		}

		internal void ShowScanImageDialog()
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				InstrumentationTracer.TraceEvent(TraceEventType.Information,
					3,
					"Media.Scan");

				using (new VolatileState(WorkItem.State))
				{
					// Scan and story commands get a null container whatever person filter is
					// active.
					WorkItem.State["SelectedMediaContainer"] = null;
					WorkItem.Commands["MediaScanImage"].Execute();
				}
			}
		}

		internal void LaunchStoryDialog()
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				InstrumentationTracer.TraceEvent(TraceEventType.Information,
					3,
					"Media.NewSmartStory");

				using (new VolatileState(WorkItem.State))
				{
					WorkItem.State["SelectedMediaContainer"] = null;
					WorkItem.Commands["LaunchStoryDialog"].Execute();
				}
			}
		}

		/// <summary>
		/// Error report events carry no item, so these two actions need only an active work item,
		/// not a selection.
		/// </summary>
		internal void PrintMediaErrorReport()
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				Publish_MediaErrorReport.Raise(this, System.EventArgs.Empty);
			}
		}

		internal void ShareMediaErrorReport(bool send)
		{
			if (WorkItemStatus.Active == WorkItem.Status)
			{
				Publish_Share_MediaErrorReport.Raise(this, new EventArgs<bool>(send));
			}
		}

		#endregion Media Actions
	}
}
