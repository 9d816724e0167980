/*
 * Renames the first selected media file through a rename dialog and announces the change. Run
 * takes the selection from its own work item's state and falls back to the root work item's. It
 * stops with an error if the file is missing. On OK it calls BusinessRules.Media.Rename inside a
 * command object from MediaCommandCreator. On success it raises the global MediaChanged event, and
 * on failure it shows an error with the current and requested names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Shared;
using FTM.Shared.Constants;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.Commands.Media;
using FTM.Data.Commands.CommandCreators;


namespace FTM.Media.Controllers
{
	public class RenameMediaController : WorkItemController
	{
		[EventPublication(EventTopicNames.MediaChanged, PublicationScope.Global)]
		public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

		[ServiceDependency]
		public IDataService DataService { get; set; }

		public RenameMediaController()
		{

		}
		
		public override void Run()
		{
			// The local selection wins. The root work item is read only when the local list is
			// null or empty.
			IList<IMedia> selected = WorkItem.State[StateMemberNames.SelectedMedia] as IList<IMedia>;
			if (selected == null || selected.Count == 0)
				selected = WorkItem.RootWorkItem.State[StateMemberNames.SelectedMedia] as IList<IMedia>;
			if (selected != null && selected.Count > 0 && !string.IsNullOrEmpty(selected[0].Filename))
			{
				if (!File.Exists(selected[0].Filename))
				{
					MessageBox.Show(GlobalStrings.RenamingMissingMediaFile, GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				RenameFileDialog dialog = new RenameFileDialog(selected[0].Filename, false);
				using (dialog)
				{
					if (dialog.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
					{
						IMedia renameItem = selected[0];
						string filename = dialog.FileName;
						// The rename, the event raise and the error message all run inside this
						// command object's using scope.
						using (MediaCommandCreator.Create<CommandRenameMedia>(new List<IMedia> { renameItem }, null, true, true))
						{
							if (BusinessRules.Media.Rename(renameItem, filename))
								MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(
									Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(renameItem)), false)));
							else
								MessageBox.Show(string.Format(GlobalStrings.RenameMediaFileErrorFormat, renameItem.Filename, filename),
									GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
				}
			}
		}
	}
}
