using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.UI.Common;
using static FTM.Shared.Utils;

namespace FTM.Media.Views
{
	/// <summary>
	/// Presenter of the MediaViewer: holds the media shown and its zoom, opens it in its program and
	/// tells the other media views when it went missing or changed.
	/// </summary>
	public class MediaViewerPresenter : Presenter<IMediaViewer>
	{
		[ServiceDependency]
		public IDataService DataService { get; set; }

		/// <summary>
		/// The media item shown in the viewer.
		/// </summary>
		public IMedia Media { get; set; }

		/// <summary>
		/// The zoom the viewer shows the media at: one of the named fits or a percentage.
		/// </summary>
		public string MediaSize { get; set; } = GlobalStrings.ImageZoomFitImage;

		[EventPublication("MediaMissing", PublicationScope.Global)]
		public event EventHandler<EventArgs<IMedia>> MediaMissing;

		[EventPublication("MediaChanged", PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

		/// <summary>
		/// The shown media's file is not on disk.
		/// </summary>
		public void MediaObjectMissing()
		{
			MediaMissing?.Invoke(this, new EventArgs<IMedia>(Media));
		}

		/// <summary>
		/// The shown media item changed (e.g. its file was found elsewhere).
		/// </summary>
		public void MediaObjectChanged()
		{
			OnMediaChanged(false);
		}

		/// <summary>
		/// The shown media's file content changed (rotated, edited in the darkroom).
		/// </summary>
		public void MediaObjectContentChanged()
		{
			OnMediaChanged(true);
		}

		/// <summary>
		/// Opens the shown media in its program.
		/// </summary>
		public void OpenMedia()
		{
			if (Media == null)
			{
				return;
			}

			InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)EventTypes.Media, "Media.Open");
			using (new VolatileState(WorkItem.State))
			{
				WorkItem.State["SelectedMedia"] = new List<IMedia> { Media };
				WorkItem.Commands["MediaOpenMedia"].Execute();
			}
		}

		private void OnMediaChanged(bool contentChanged)
		{
			if (Media == null)
			{
				return;
			}

			MediaChanged?.Invoke(this, new EventArgs<Tuple<MediaEventArgs, bool>>(
				Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(Media)), contentChanged)));
		}
	}
}
