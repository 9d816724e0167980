/*
 * Builds the dialog that offers three ways to settle sync conflicts: by hand, by keeping local
 * values, or by keeping remote values. When the dialog is created, each conflict's journal record
 * is routed by table name to a lookup method. That method finds the affected tree objects through
 * the data service and turns them into sorted ConflictDescription rows. The Continue command can
 * run only once one of the three choice flags is set. It then either opens the manual resolution
 * window with the prepared rows, or calls AutoResolve on every conflict and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Sync.SMK.Merge;

namespace FTM.UI.Extra.Sync.JALTALOR
{
	public class AutoResolveConflictViewModel : CloseableViewModel
	{
		/// <summary>
		/// Held as a list made in the constructor, so the Count call and the later AutoResolve loop
		/// both walk the same items without re-running the caller's sequence.
		/// </summary>
		private readonly IEnumerable<Conflict> _conflicts;
		private readonly IDataService _dataManager;
		private string _itemDescription;
		private bool _isResolveConflictManually;
		private bool _isResolveConflictUsingLocal;
		private bool _isResolveConflictUsingRemote;
		/// <summary>
		/// Sorted rows built once in the constructor; the manual resolution view model receives
		/// this same list.
		/// </summary>
		private readonly IEnumerable<ConflictDescription> _conflictDescriptions;
		
		#region ctor

		public AutoResolveConflictViewModel(IEnumerable<Conflict> conflicts, IDataService dataManager)
		{
			// Materialize first so the count and GetConflictDescriptions each iterate a stable
			// copy.
			_conflicts = conflicts.ToList();
			_dataManager = dataManager;
			// Shows the number of conflicts, for example "Item (3)" when three conflicts are
			// passed in.
			ItemDescription = string.Format("Item ({0})", _conflicts.Count());
			Help = new RelayCommand(OnHelp, OnCanHelp);
			Continue = new RelayCommand(OnContinue, OnCanContinue);
			Cancel = new RelayCommand(OnCancel, OnCanCancel);
			// ToList forces the lazy iterator here, so every data-service lookup for every
			// conflict runs during construction rather than when the view binds.
			_conflictDescriptions = GetConflictDescriptions(_conflicts).OrderBy(x => x.Group).ThenBy(x => x.Description).ThenBy(x => x.Item).ToList();
		}
		
		#endregion

		#region Properties

		public static ImageSource ConflictImage
		{
			// Converts the GDI resource to a WPF ImageSource on each get; nothing is cached.
			get { return ImageUtils.GdiBitmapToImageSource(GlobalResources.sync_conflict); }
		}

		public string ItemDescription
		{
			get { return _itemDescription; }
			set
			{
				_itemDescription = value; 
				RaisePropertyChanged("ItemDescription");
			}
		}

		public IEnumerable<ConflictDescription> ConflictDescriptionsList
		{
			get { return _conflictDescriptions;}
		}

		public bool IsResolveConflictManually
		{
			get { return _isResolveConflictManually; }
			set 
			{
				_isResolveConflictManually = value;
				RaisePropertyChanged("IsResolveConflictManually");
				(Continue as RelayCommand)?.RaiseCanExecuteChanged();
			}
		}

		public bool IsResolveConflictUsingLocal
		{
			get { return _isResolveConflictUsingLocal; }
			set 
			{
				_isResolveConflictUsingLocal = value;
				RaisePropertyChanged("IsResolveConflictUsingLocal");
				(Continue as RelayCommand)?.RaiseCanExecuteChanged();
			}
		}

		public bool IsResolveConflictUsingRemote
		{
			get { return _isResolveConflictUsingRemote; }
			set 
			{
				_isResolveConflictUsingRemote = value;
				RaisePropertyChanged("IsResolveConflictUsingRemote");
				(Continue as RelayCommand)?.RaiseCanExecuteChanged();
			}
		}

		#endregion

		#region Generate ConflictDescriptions

		/// <summary>
		/// Conflicts whose table has no extractor are skipped and add no rows. Each produced row is
		/// tagged with its source conflict so the resolution view can trace it back.
		/// </summary>
		private IEnumerable<ConflictDescription> GetConflictDescriptions(IEnumerable<Conflict> conflicts)
		{
			foreach (var conflict in conflicts)
			{
				var id = GetIdFromRecord(conflict.Resolved.Record);
				var conflictDescriptionsExtracter = GetConflictDescriptionsExtracter(conflict.Resolved.Record.TableName);
				// GetIdFromRecord always returns a value here, so whether a row appears depends on
				// the extractor and on what it finds.
				if (id != null && conflictDescriptionsExtracter!=null)
					foreach (var description in conflictDescriptionsExtracter(id.Value, conflict))
					{
						description.Conflict = conflict;
						yield return description;
					}
			}
		}

		/// <summary>
		/// Signature shared by all per-table extractors: the record id plus the conflict, whose
		/// ConflictKeys some extractors turn into rows.
		/// </summary>
		private delegate IEnumerable<ConflictDescription> GetConflictDescriptionsById(int recordId, Conflict conflict);
		/// <summary>
		/// Maps a journal table name to its extractor. An unknown name returns null, which makes
		/// GetConflictDescriptions skip the conflict.
		/// </summary>
		private GetConflictDescriptionsById GetConflictDescriptionsExtracter(string tableName)
		{
			switch (tableName)
			{
				case "Fact": return GetConflictDescriptionByFact;
				case "Place": return GetConflictDescriptionByPlace;
				case "PersonExternal": return GetConflictDescriptionByPersonExternal;
				case "PersonGroup": return GetConflictDescriptionByPersonGroup;
				case "Note": return GetConflictDescriptionsByNote;
				case "Relationship": return GetConflictDescriptionByRelation;
				case "ChildRelationship": return GetConflictDescriptionByChildRelation;
				case "WebLink": return GetConflictDescriptionByWebLink;
				case "Task": return GetConflictDescriptionByTask;
				case "MediaFile": return GetConflictDescriptionByMediaFile;
				case "Tag": return GetConflictDescriptionByTag;
				case "MasterSource": return GetConflictDescriptionByMasterSource;
				case "Source": return GetConflictDescriptionBySource;
				case "Repository": return GetConflictDescriptionByRepository;
				case "Setting": return GetConflictDescriptionBySetting;
				case "Person": return GetConflictDescriptionByPerson;
			}
			return null;
		}

		/// <summary>
		/// Optional mapping from a raw field name to the text shown for it.
		/// </summary>
		private delegate string FieldNameToDisplayText(string fieldName);
		/// <summary>
		/// Creates one row per field name. Every row shares the same group and object, and its
		/// Change is the field name, or the converter's text when a converter is given. For
		/// example, a master source with keys Title and PublishDate gives two rows, with the text
		/// from TitleOfSource and Date.
		/// </summary>
		private IEnumerable<ConflictDescription> ByFields(ConflictGroup group, 
			object groupFtmObject, IEnumerable<string> fields, FieldNameToDisplayText converter=null)
		{
			return fields.Select(field => new ConflictDescription
			{
				Group = group,
				GroupFtmObject = groupFtmObject,
				Change = converter!=null?converter(field):field
			});
		}

		private int? GetIdFromRecord(JournalRecord record)
		{
			// Casts the record id to int; the result is never null.
			return (int)record.Id;
		}

		private int? GetIdFromValues(Dictionary<string, object> values)
		{
			object value;
			return (!values.TryGetValue("ID", out value))
				?(int?)null
				:value.ToInt32();
		}

		/// <summary>
		/// Yields one Person row for each person linked to the fact. Change is the fact type label
		/// with the suffix added, so a label Birth with suffix ".Place" gives "Birth.Place". If the
		/// people manager does not implement the merge interface, nothing is yielded.
		/// </summary>
		private IEnumerable<ConflictDescription> GetConflictDescriptionByFact(IFact fact, string suffix="")
		{
			var personsForFact = (_dataManager.People as IFtmPersonManagerForMerge)?.GetPersonsByFactId((int)fact.ID).ToList();
			if (personsForFact != null && personsForFact.Any())
				foreach (var person in personsForFact)
					yield return new ConflictDescription{ Group = ConflictGroup.Person, GroupFtmObject=person, Change=fact.Type.Label+suffix};
		}

		/// <summary>
		/// Unlisted note types throw ArgumentOutOfRangeException.
		/// </summary>
		private string NoteTypeToString(NoteType noteType)
		{
			switch (noteType)
			{
				case NoteType.General: return GlobalStrings.Notes;
				case NoteType.ResearchNote: return GlobalStrings.ResearchNote;
				case NoteType.Unknown: return GlobalStrings.Unknown;
				default: throw new ArgumentOutOfRangeException("noteType", noteType, null);
			}
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByFact(int factId, Conflict conflict)
		{
			// A missing fact gives no rows.
			var fact = _dataManager.Facts.Get(factId);
			return fact != null
				?GetConflictDescriptionByFact(fact)
				:Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByPlace(int placeId, Conflict conflict)
		{
			// Every fact at the place is reported against its people with the ".Place" suffix. If
			// the fact manager lacks the merge interface, nothing is yielded.
			var facts = (_dataManager.Facts as IFtmFactManagerForMerge)?.GetFactsByPlaceId(placeId);
			if (facts == null) yield break;
				foreach (var description in facts.SelectMany(fact => GetConflictDescriptionByFact(fact, ".Place")))
					yield return description;
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByPersonExternal(int personExternalId, Conflict conflict)
		{
			var person = (_dataManager.People as IFtmPersonManagerForMerge)?.GetPersonByPersonExternalId(personExternalId);
			if (person == null) yield break;
			yield return new ConflictDescription { Group = ConflictGroup.Person, GroupFtmObject = person, Change = "External identificator" };
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByPersonGroup(int dynamicFilterId, Conflict conflict)
		{
			// The id is used as a dynamic filter id. Every person in that group gets a "Color"
			// row.
			foreach (var person in _dataManager.DynamicFilter.GetPersonsForGroup(dynamicFilterId).Select(x=>_dataManager.People.Get((int)x)))
				yield return new ConflictDescription { Group = ConflictGroup.Person, GroupFtmObject = person, Change = "Color" };
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByRelation(int realtionId, Conflict conflict)
		{
			// One Relationship row per conflicting key, or none if the relationship is not found.
			var relation = _dataManager.Relationships.Get(realtionId);
			return relation != null
				?ByFields(ConflictGroup.Relationship, relation, conflict.ConflictKeys)
				:Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByChildRelation(int childRelationId, Conflict conflict)
		{
			// Child relationships are read through IManagersProvider and grouped under
			// Relationship, the same as ordinary relationships.
			var childRelation = (_dataManager as IManagersProvider)?.FtmChildRelationshipManager.Get(childRelationId);
			return childRelation != null
				?ByFields(ConflictGroup.Relationship, childRelation, conflict.ConflictKeys)
				:Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByWebLink(int webLinkId, Conflict conflict)
		{
			// People linked to the web link take priority. Citations are checked only when no
			// person is found.
			var personsOfWebLink = (_dataManager.People as IFtmPersonManagerForMerge)?.GetPersonsByWebLinkId(webLinkId).ToList();
			if (personsOfWebLink != null && personsOfWebLink.Any())
			{
				foreach (var person in personsOfWebLink)
					yield return new ConflictDescription { Group = ConflictGroup.Person, GroupFtmObject = person, Change = GlobalStrings.WebLink };
			}
			else
			{
				var citationsOfWebLink = (_dataManager.Citations as IFtmCitationManagerForMerge)?.GetCitationsByWebLinkId(webLinkId).ToList();
				if (citationsOfWebLink!=null && citationsOfWebLink.Any())
				{
					foreach (var citation in citationsOfWebLink)
						yield return new ConflictDescription { Group = ConflictGroup.SourceCitation, GroupFtmObject = citation, Change = GlobalStrings.WebLink };
				}
			}
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByTask(int taskId, Conflict conflict)
		{
			var task = _dataManager.Tasks.Get(taskId);
			if (task == null) yield break;
			// The owner decides the grouping. A tree-level task (owned by the data service) gives
			// one Task row per key. A person's task gives a single Person row. Any other owner
			// gives nothing.
			var owner = (task as IOwned)?.Owner;
			if (owner is IDataService)
			{
				foreach (var description in ByFields(ConflictGroup.Task, task, conflict.ConflictKeys))
					yield return description;
			}
			else
			if (owner is IPerson){
					yield return new ConflictDescription  {Group = ConflictGroup.Person, GroupFtmObject = owner, Change = GlobalStrings.Task };
			}
				
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByMediaFile(int mediaId, Conflict conflict)
		{
			var media = _dataManager.Media.Get(mediaId);
			return media != null
				?ByFields(ConflictGroup.Media, media, conflict.ConflictKeys)
				:Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByTag(int tagId, Conflict conflict)
		{
			// Tries media, then tasks, then people. The first kind that has matches is reported,
			// and the later kinds are not queried.
			var mediasOfTag = (_dataManager.Media as IFtmMediaManagerForMerge)?.GetMediaByTagId(tagId).ToList();
			if (mediasOfTag != null && mediasOfTag.Any())
			{
				foreach (var media in mediasOfTag)
					yield return new ConflictDescription { Group = ConflictGroup.Media, GroupFtmObject = media, Change = GlobalStrings.Category};
			}
			else
			{
				var tasksOfTag = (_dataManager.Tasks as IFtmTaskManagerForMerge)?.GetTasksByTagId(tagId).ToList();
				if (tasksOfTag != null && tasksOfTag.Any())
				{
					foreach (var task in tasksOfTag)
						yield return new ConflictDescription { Group = ConflictGroup.Task, GroupFtmObject = task, Change = GlobalStrings.Category};
				}
				else
				{
					var personsOfTag = (_dataManager.People as IFtmPersonManagerForMerge)?.GetPersonsByTagId(tagId).ToList();
					if (personsOfTag != null && personsOfTag.Any())
					{
						foreach (var person in personsOfTag)
							yield return new ConflictDescription { Group = ConflictGroup.Person, GroupFtmObject = person, Change = "Bookmark" };
					}
				}
			}
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionsByNote(int noteId, Conflict conflict)
		{
			var note = _dataManager.Notes.Get(noteId);
			// A missing note or an unrecognised owner type leaves owner as null or unmatched, so
			// no row is produced.
			var owner = (note as IOwned)?.Owner;
			if (owner is IPerson)
			{
				yield return new ConflictDescription {Group = ConflictGroup.Person, GroupFtmObject = owner, Change = NoteTypeToString(note.Type) };
			}
			else
			if (owner is IRelationship)
			{
				var relation = owner as IRelationship;
				// A relationship note is reported against both partners, skipping whichever side
				// is null.
				foreach (var person in new[] { relation.Primary, relation.Secondary }.Where(x => x != null))
				{
					yield return new ConflictDescription {Group = ConflictGroup.Person, GroupFtmObject = person, Change = "Relationship." + GlobalStrings.Notes};
				}
			}
			else
			if (owner is IFact)
			{
				// Fact notes are reported against each person on the fact, with a suffix of "."
				// followed by the Notes text.
				foreach (var description in GetConflictDescriptionByFact(owner as IFact, "."+GlobalStrings.Notes))
					yield return description;
			}
			else
			if (owner is IMedia)
			{
				var media = owner as IMedia;
				yield return new ConflictDescription { Group = ConflictGroup.Media, GroupFtmObject = media, Change = GlobalStrings.Notes };
			}
			else
			if (owner is ICitation)
			{
				var citation = owner as ICitation;
				yield return new ConflictDescription { Group = ConflictGroup.SourceCitation, GroupFtmObject = citation, Change = GlobalStrings.Notes };
			}
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByMasterSource(int masterSourceId, Conflict conflict)
		{
			var masterSource = _dataManager.MasterSources.Get(masterSourceId);
			return masterSource != null
				?ByFields(ConflictGroup.MasterSource, masterSource, conflict.ConflictKeys, GetMasterSourceFieldAsDisplayText)
				:Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionBySource(int sourceId, Conflict conflict)
		{
			// Source records are looked up in the citation manager and shown under SourceCitation.
			var citation = _dataManager.Citations.Get(sourceId);
			return citation != null
				?ByFields(ConflictGroup.SourceCitation, citation, conflict.ConflictKeys, GetSourceFieldAsDisplayText)
				:Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionByRepository(int repositoryId, Conflict conflict)
		{
			var repositiory = _dataManager.Repositories.Get(repositoryId);
			return repositiory != null
				? ByFields(ConflictGroup.Repository, repositiory, conflict.ConflictKeys, GetRepositoryFieldAsDisplayText)
				: Enumerable.Empty<ConflictDescription>();
		}

		private IEnumerable<ConflictDescription> GetConflictDescriptionBySetting(int settingId, Conflict conflict)
		{
			// Settings are read through IManagersProvider. A missing provider or setting gives no
			// rows; otherwise there is a single "Value" row.
			var setting = (_dataManager as IManagersProvider)?.NextDB.DbSettingsManager.Get(settingId);
			if (setting == null) yield break;
			yield return new ConflictDescription { Group = ConflictGroup.Setting, GroupFtmObject = setting, Change = "Value" };
		}

		private static IEnumerable<ConflictDescription> GetConflictDescriptionByPerson(int recordid, Conflict conflict)
		{
			// Person records produce an empty sequence, so they add no rows.
			yield break;
		}

		#endregion

		#region GetDisplayText
		
		private static string GetRepositoryFieldAsDisplayText(string field)
		{
			// Field names not in the switch leave the result empty.
			string result = string.Empty;
			switch (field)
			{
				case "Name": result = GlobalStrings.Name; break;
				case "Address": result = GlobalStrings.Address; break;
				case "Phone": result = GlobalStrings.Phone; break;
				case "Email": result = GlobalStrings.Email; break;
				case "Contact": result = GlobalStrings.CallNumber; break;
			}
 			// Trims colons and spaces from both ends of the text after ToProper.
 			return result.ToProper().Trim(':', ' ');
		}

		private static string GetMasterSourceFieldAsDisplayText(string field)
		{
			string result = string.Empty;
			switch (field)
			{
				case "Author": result = GlobalStrings.AuthorOriginator; break;
				case "CallNumber": result = GlobalStrings.CallNumber; break;
				case "Comments": result = GlobalStrings.Notes; break;
				case "PublishDate": result = GlobalStrings.Date; break;
				case "PublisherName": result = GlobalStrings.Publisher; break;
				case "PublisherLocation": result = GlobalStrings.PublisherLocation; break;
				case "Title": result = GlobalStrings.TitleOfSource; break;
			}
 			// Only trailing colons are removed here. Unknown fields give an empty string.
 			return result.ToProper().TrimEnd(':');
		}

		private static string GetSourceFieldAsDisplayText(string field)
		{
			string result = string.Empty;
			switch (field)
			{
				case "Comment": result = GlobalStrings.CitationText; break;
				case "PageNumber": result = GlobalStrings.CitationDetail; break;
				case "Abbreviated": result = "Abbreviated"; break;
				case "Footnote": result = "Footnote"; break;
			}
 			// No trimming is applied. The last two cases use fixed English text rather than
 			// GlobalStrings.
 			return result.ToProper();
		}

		#endregion

		#region Help Command

		public ICommand Help { get; set; }

		private bool OnCanHelp()
		{
			return true;
		}

		private void OnHelp()
		{
            // Opens the conflict-resolution topic in the application's help file.
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, @"z_CS_Help\Resolve_Conflicts.htm");
		}

		#endregion

		#region Continue Command

		public ICommand Continue { get; set; }

		private bool OnCanContinue()
		{
			// Continue is enabled when at least one of the three choice flags is set.
			return IsResolveConflictManually || IsResolveConflictUsingLocal || IsResolveConflictUsingRemote;
		}

		private void OnContinue()
		{
			if (IsResolveConflictManually)
			{
				// Hides this dialog while the manual window is open, so only one of the two is
				// shown at a time.
				OnHideRequest();
				var conflictResolutionViewModel = new SyncConflictResolutionViewModel(_conflictDescriptions, _dataManager);
				var conflictResolutionWindow = new SyncConflictResolutionWindow{DataContext = conflictResolutionViewModel};
				// Makes the first open Windows Forms window the owner of the WPF window, or no
				// owner when that form has no handle.
				new WindowInteropHelper(conflictResolutionWindow).Owner = Application.OpenForms[0]?.Handle ?? IntPtr.Zero;
				// Accepting the manual window closes this dialog with a true result. Any other
				// outcome shows this dialog again so the user can choose once more.
				if (conflictResolutionWindow.ShowDialog() == true)
					OnClosingRequest(true);
				else
					OnShowDialogRequest();
			}
			else
			{
				foreach (var conflict in _conflicts)
				{
					// Passes true when Local is chosen and false otherwise. When Local is not set,
					// Remote must be set, because Continue requires one flag.
					conflict.AutoResolve(IsResolveConflictUsingLocal);	
				}
				// Closes with a true result only after every conflict has been auto-resolved.
				OnClosingRequest(true);
			}
		}

		#endregion

		#region Cancel Command

		public ICommand Cancel { get; set; }

		private bool OnCanCancel()
		{
			return true;
		}

		private void OnCancel()
		{
			// Closes with a false result and leaves the conflicts unresolved.
			OnClosingRequest(false);
		}
		
		#endregion
	}
}
