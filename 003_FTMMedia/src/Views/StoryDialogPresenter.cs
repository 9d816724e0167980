namespace FTM.Media.Views
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
    using System.Windows.Forms;


	using FTM.Data.Commands.CommandCreators;
	using FTM.Data.Commands.Media;
    using FTM.Shared;
    using FTM.UI.Common;

    using Microsoft.Practices.CompositeUI;
	using Microsoft.Practices.CompositeUI.EventBroker;
	using Microsoft.Practices.CompositeUI.SmartParts;
	using Microsoft.Practices.SmartClient.Library;

	using FTM.Data;
	using TaldaTor.Shared.Interfaces;

	/// <summary>
	/// Presenter for the StoryDialog part.
	/// </summary>
	public class StoryDialogPresenter : Presenter<IStoryDialog>
	{
		/// <summary>
		/// Event that is fired when the person edited in this dialog is changed.
		/// </summary>
		[EventPublication("PersonSelected", PublicationScope.WorkItem)]
		public event EventHandler<EventArgs<System.Tuple<IPerson, bool>>> PersonSelected;

		/// <summary>
		/// Event handler for when some media is added to the workitem. 
		/// </summary>
		/// <remarks>
		/// This is used to set the properties of the View for an existing story.
		/// </remarks>
		[EventSubscription( "MediaAdded", ThreadOption.UserInterface )]
		public void HandleMediaAdded( object sender, MediaEventArgs e )
		{
			// Only the first story file item in the event is taken as the story; when none is
			// present, Story keeps its previous value.
			if( e.Media.FirstOrDefault( b => string.Equals( System.IO.Path.GetExtension( b.Filename ), ".ftms", StringComparison.OrdinalIgnoreCase ) ) is IMedia story )
			{
				this.Story = story;
			}
		}


		/// <summary>
		/// Story media item being edited by this controller. 
		/// Null for a new story. 
		/// </summary>
		public IMedia Story { get; set; }

		/// <summary>
		/// The media container to which this story should belong. 
		/// </summary>
		public IMediaContainer MediaContainer { get; set; }

		/// <summary>
		/// An existing story opens with its saved RTF text, a new one with empty content.
		/// ReadAllText throws if the story file is missing from disk.
		/// </summary>
		internal FullRTFEditor GetEditor(CancellationToken ct)
		{
			string content = "";
			if (Story != null)
				content = System.IO.File.ReadAllText(Story.Filename);
            return new FullRTFEditor(content, WorkItem, ct);
		}

		// This set of event subscribers allows this controller to be informed when objects 
		// that are being inserted into the contents of this story editor are changed. 
		#region Story Editor Object Callbacks

		[EventSubscription("SourceCitationEdited", ThreadOption.UserInterface)]
		[EventSubscription("SourceCitationDeleted", ThreadOption.UserInterface)]
		[EventSubscription("PersonNotesDeleted", ThreadOption.UserInterface)]
		[EventSubscription("PersonNotesChanged", ThreadOption.UserInterface)]
		[EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
		[EventSubscription("FactChanged", ThreadOption.UserInterface)]
		public void UpdateEditor(object sender, EventArgs e)
		{
			//  The vast majority of these events are generated because data items are being loaded 
			//  when the content editor was first displayed. This check prevents the updates 
			//  from occurring before the dialog is ready. 
			if (!View.IsReady || WorkItem.Status != WorkItemStatus.Active)
			{
				return;
			}

			//  Do not update if the associated data item was deleted.
			if (e is EventArgs<IFact> fact)
			{
				if (fact.Data != null)
					View.UpdateFactField(fact.Data.ID);
				return;
			}
			if (e is EventArgs<INote> note)
			{
				if (note.Data != null)
					View.UpdateNoteField(note.Data.ID);
				return;
			}

            // Every other subscribed event, such as citation or place changes, refreshes all
            // fields at once.
            View.UpdateAllFields();
		}

		/// <summary>
		/// For an existing story the file is overwritten in place and the result is always true;
		/// for a new story the result comes from the import run.
		/// </summary>
		internal bool SaveReport(String rtf)
		{
			bool success = false;
			if (Story != null)
			{
				//  The story already exists in the data set. 
				System.IO.File.WriteAllText(Story.Filename, rtf);
				success = true;
				var mediaList = new List<IMedia> { Story };
				using (MediaCommandCreator.Create<CommandEditMedia>(mediaList, null, true, true)) 
				{
					// Changing the Date causes the Media list to be re-sorted via the Refresh mechanism
					var oldDate = Story.Date;
					// The date is restored before the edit command is disposed, so the stored date
					// ends up unchanged.
					Story.Date = DateTime.Now.ToString();
					Story.Date = oldDate;
				}
				
			}
			else
			{
				//  This is a new story added to the data set. 
				var freeFileName = CreateFileName();
				System.IO.File.WriteAllText(freeFileName, rtf);


                List<String> filesForController = new List<String>();
                filesForController.Add(freeFileName);

                var DataService = WorkItem.Services.Get<IDataService>();
                // A new story joins the given container, or the whole data service when none was
                // set.
                IMediaContainer MContainer = MediaContainer ?? DataService;

                // Running the SaveStoryController executes the Import command. 
                var saveStoryController = WorkItem.WorkItems.AddNew<ControlledWorkItem<SaveStoryController>>();
                saveStoryController.Controller.MediaContainer = MContainer;
                saveStoryController.Controller.SelectedFiles = filesForController;
                saveStoryController.Run();
				success = saveStoryController.Controller.SavedFiles;
				saveStoryController.Terminate();

				//  The file needs to be deleted if the save did not complete. 
				//  The user will still have the RTF dialog open and the file contents cached. 
				if (!success)
				{
					// The import reported failure, so the file written above is removed again.
					FileUtils.Delete(freeFileName);
				}
			}
			return success;
		}

		#endregion Story Editor Object Callbacks

		/// <summary>
		/// Create an unused file name for use in the story directory. 
		/// </summary>
		private String CreateFileName()
		{
			// The media directory might not be created at this point, so do it here if necessary.
			var DataService = WorkItem.Services.Get<IDataService>();
			if (!System.IO.Directory.Exists(DataService.MediaDirectory))
			{
				System.IO.Directory.CreateDirectory(DataService.MediaDirectory);
			}

			//  For the name of the story file at this point. 
			string name = (SelectedPerson == null) ? "" : SelectedPerson.ToString();
			// Example: a person shown as "Ann Lee" gives "Ann Lee" followed by the story text.
			// With no person, or a name that cleans to nothing, only the trimmed story text is
			// used.
			name = Utils.CleanFileName(name).Trim();
			name = (name == "") ? GlobalStrings.Story.Trim() : (name + GlobalStrings.Story);
            string freeFileName =
				Utils.FindNextAvailableFileName(DataService.MediaDirectory, name, ".ftms", "_", null, false, null);
			return freeFileName;
		}
		#region Tab Page "Options"

		private StoryOptionsPanel _storyOptionsPanel;

		internal StoryOptionsPanel GetOptionsPanel()
		{
			// The panel is created once per presenter and reused on later calls.
			if (_storyOptionsPanel == null)
			{
				_storyOptionsPanel = WorkItem.Items.AddNew<StoryOptionsPanel>();
			}
			return _storyOptionsPanel;
		}

		#endregion

		public IPerson SelectedPerson
		{
			get
			{
				// Falls back to the data service's current person. A null lookup result is looked
				// up again on every read.
				if (_selectedPerson == null)
				{
					IDataService DS = WorkItem.Services.Get<IDataService>();

					//  Because the dialog can be called from a person view, the Current Person
					//  might be set to the person instead of null. 
					_selectedPerson = DS.People.Get(DS.CurrentPerson);
				}
				return _selectedPerson;
			}
			set
			{
				_selectedPerson = value;
				// The value must not be null, because the label update reads its name. The event
				// also passes the person to the options presenter.
				this.OnPersonSelected(value);
			}
		}
		private IPerson _selectedPerson;

		/// <summary>
		/// Raise the current person event and then update the label. 
		/// </summary>
		private void OnPersonSelected(IPerson person)
		{
			PersonSelected.Raise(this, new EventArgs<System.Tuple<IPerson, bool>>(System.Tuple.Create(person, false)));
			View.UpdatePersonName(person.Name.ToString());
		}

		/// <summary>
		/// Fires an event to open the person picker. 
		/// </summary>
		internal void LaunchPersonIndexDialog()
		{
			// The picker is added under the active work item rather than under this dialog's own
			// work item.
			var dialogController = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
			dialogController.Controller.Person = SelectedPerson;
			dialogController.Run();
			// The setter runs only for a non-null pick that differs from the current person, so
			// cancelling or choosing the same person raises no event.
			if (dialogController.Controller.Person != null && (!dialogController.Controller.Person.Equals(_selectedPerson)))
			{
				SelectedPerson = dialogController.Controller.Person;
			}
		}
	}
}
