/*
 * Reacts to the data layer's save events for FTMController. Database_Saving runs before a write:
 * it raises PersonDeleting for a person about to be removed. When no command boundary is open and
 * the manager's writes need recording, it also pushes a default command boundary. Database_Saved
 * puts the saved record's ID in place of a zero ID after a create. Database_PostSaved, only while
 * the current boundary asks for notification, sorts the write into edit, delete or create and
 * passes it to the matching OnNotify method, which fires a work-item event topic chosen by the
 * record's type.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DB;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Shared.Commands;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM
{
	public partial class FTMController : WorkItemController, IMsgLoopProcessor
	{
		private void Database_Saving(object sender, DataEventArgs e)
		{
			object value;
			// A person delete shows as old values with no new values. The person is looked up
			// here, before the row is removed, so PersonDeleting listeners still get the full
			// object.
			if (sender is IDbPersonManager && ((IDictionary<string, object>)e.OldValuesDictionary) != null && ((IDictionary<string, object>)e.NewValuesDictionary) == null && ((IDictionary<string, object>)e.OldValuesDictionary).TryGetValue("ID", out value) && value != null)
			{
				PersonDeleting?.Invoke(this, new EventArgs<TaldaTor.Shared.Interfaces.IPerson>(_dbManager?.People.Get(Convert.ToInt32(value))));
			}
			// The delete notice above fires even inside a running command. A boundary is pushed
			// only when no boundary is open and no command is executing, so the write is never
			// wrapped twice.
			if (CommandBoundary.Current != null || CommandManager.Executing)
			{
				return;
			}
			if (CommandBoundary.IgnoreRequired)
			{
				return;
			}
			// The cast throws if the sender is not an IDbDataManager, so every caller past this
			// point must be a data manager.
			IDbDataManager dbDataManager = (IDbDataManager)sender;
			CommandManager service = WorkItem.Services.Get<CommandManager>(true);
			if (dbDataManager is IDbSettingsManager)
			{
				return;
			}
			if (dbDataManager is IDbHistoryListManager)
			{
				return;
			}
			if (dbDataManager is IDbPublicationManager)
			{
				return;
			}
			if (dbDataManager is IDbPersonExternalManager)
			{
				return;
			}
			string title;
			// For a person edit, the listed column indexes are turned into names and handed to
			// DbRecord.AreDifferent. If it reports no difference, the edit gets no boundary of its
			// own.
			if (dbDataManager is IDbPersonManager && e.OldValues != null && e.NewValues != null)
			{
				Dictionary<int, string> columnNames = GetColumnNames(dbDataManager, new int[1] { 19 });
				bool flag = DbRecord.AreDifferent(e.OldValues, e.NewValues, e.OldValuesDictionary, e.NewValuesDictionary, columnNames);
				if (!flag)
				{
					return;
				}
			}
			if (dbDataManager is IDbMediaFileManager && e.OldValues != null && e.NewValues != null)
			{
				// Same check as for persons, with five column indexes for media files.
				Dictionary<int, string> columnNames = GetColumnNames(dbDataManager, new int[5] { 17, 8, 9, 5, 14 });
				bool flag = DbRecord.AreDifferent(e.OldValues, e.NewValues, e.OldValuesDictionary, e.NewValuesDictionary, columnNames);
				if (!flag)
				{
					return;
				}
			}
			if (dbDataManager is IDbContactManager || dbDataManager is IDbContactDetailManager)
			{
				return;
			}
			(string, string) defaultTitleAndDescription = FTM.Data.Commands.CommandCreators.CommandCreatorHelper.GetDefaultTitleAndDescription();
			title = defaultTitleAndDescription.Item1;
			string text = defaultTitleAndDescription.Item2;
			CommandBoundary.PushDefault(title, text);
		}

		private static Dictionary<int,string> GetColumnNames(IDbDataManager manager, IList<int> ignoreColumns)
		{
			// Maps each index to its column name in the manager's table metadata. A repeated index
			// just writes the same key again.
			Dictionary<int, string> result = new Dictionary<int, string>();
			foreach (int ignoreColumn in ignoreColumns)
			{
				result[ignoreColumn] = manager.ObjectMetaData.Table.Columns[ignoreColumn].Name;
			}
			return result;
		}

		private void Database_Saved(object sender, DataEventArgs e)
		{
			if (!IsDbManagerAvailable)
			{
				return;
			}
			IDbDataManager dbDataManager = (IDbDataManager)sender;
			if (WorkItem.Services.Get<IDataService>() == null)
			{
				return;
			}
			if (dbDataManager is IDbHistoryListManager)
			{
				return;
			}
			// The operation is read from the value dictionaries. If both are null, it stays
			// Edited.
			Operation operation = Operation.Edited;
			if (((IDictionary<string, object>)e.OldValuesDictionary) != null && ((IDictionary<string, object>)e.NewValuesDictionary) != null)
			{
				operation = Operation.Edited;
			}
			else if (((IDictionary<string, object>)e.OldValuesDictionary) != null && ((IDictionary<string, object>)e.NewValuesDictionary) == null)
			{
				operation = Operation.Deleted;
			}
			else if (((IDictionary<string, object>)e.NewValuesDictionary) != null && ((IDictionary<string, object>)e.OldValuesDictionary) == null)
			{
				operation = Operation.Created;
				// A zero ID in the first new value is replaced with the saved record's ID, so later
				// listeners see the real ID.
				int num = IntegralUnboxing.ToInt32(e.NewValues[0]);
				if (num == 0)
				{
					e.NewValues[0] = e.Data.ID;
					((IDictionary<string, object>)e.NewValuesDictionary)["ID"] = e.Data.ID;
				}
			}
			// The database records the write itself (TransactionCommandCreator: a CommandTransaction
			// joins the open boundary), so it is not recorded here a second time.
		}

		private void Database_PostSaved(object sender, DataEventArgs e)
		{
			if (WorkItem.Services.Get<IDataService>() == null)
			{
				return;
			}
			// Unlike Database_Saved, this reads the value arrays rather than the dictionaries. For
			// example, OldValues null and NewValues set gives Created. Both null falls back to
			// Edited.
			Operation operation = Operation.Edited;
			if (e.OldValues != null && e.NewValues != null)
			{
				operation = Operation.Edited;
			}
			else if (e.OldValues != null && e.NewValues == null)
			{
				operation = Operation.Deleted;
			}
			else if (e.NewValues != null && e.OldValues == null)
			{
				operation = Operation.Created;
			}
			CommandBoundary current;
			// Notifications go out only while a boundary is open and has Notify set. Writes
			// outside a boundary, or under a silent one, publish nothing here.
			if ((current = CommandBoundary.Current) != null && current.Notify)
			{
				switch (operation)
				{
				default:
					return;
				case Operation.Edited:
					OnNotifyEdited(PublishBehavior.Current, e);
					return;
				case Operation.Deleted:
					OnNotifyDeleted(PublishBehavior.Current, e);
					return;
				case Operation.Created:
					break;
				}
				OnNotifyCreated(PublishBehavior.Current, e);
			}
		}

		private void OnNotifyCreated(PublishBehavior behavior, DataEventArgs args)
		{
			WorkItem workItem = base.WorkItem;
			// The defaults are this controller's work item, global scope and the controller as
			// sender. A behavior replaces all three. A behavior without a scope stops publishing
			// entirely.
			PublicationScope scope = PublicationScope.Global;
			object sender = this;
			if (behavior != null)
			{
				if (!behavior.Scope.HasValue)
				{
					return;
				}
				workItem = behavior.WorkItem;
				scope = behavior.Scope.Value;
				sender = behavior.Sender;
			}
			IDataService dataService = base.WorkItem.Services.Get<IDataService>(true);
			// Type checks run in order and the first match wins. Each created record raises at
			// most one topic, always through base.WorkItem.EventTopics, with workItem and scope as
			// the target.
			if (args.Data is IDbFact)
			{
				IFact fact = dataService.Facts.Get((FactID)args.Data.ID);
				// A fact is announced only when its type ID is not 48 and its second new value is
				// non-zero.
				if ((int)fact.Type.ID != 48 && IntegralUnboxing.ToInt32(args.NewValues[1]) != 0)
				{
					base.WorkItem.EventTopics["PersonFactAdded"].Fire(sender, new EventArgs<IFact>(fact), workItem, scope);
				}
			}
            else if (args.Data is IDbNote)
            {
                INote note = dataService.Notes.Get((NoteID)args.Data.ID);
                // Like facts, a note is announced only when its second new value is non-zero.
                if ((int)args.NewValues[1] != 0)
                {
                    base.WorkItem.EventTopics["PersonNotesAdded"].Fire(sender, new EventArgs<INote>(note), workItem, scope);
                }
            }
            else if (args.Data is IDbMasterSource)
			{
				IMasterSource masterSource = dataService.MasterSources.Get((SourceID)args.Data.ID);
				base.WorkItem.EventTopics["MasterSourceAdded"].Fire(sender, new EventArgs<IMasterSource>(masterSource), workItem, scope);
			}
			else if (args.Data is IDbPerson)
			{
				IPerson person = dataService.People.Get(args.Data.ID);
				base.WorkItem.EventTopics["PersonAdded"].Fire(sender, new EventArgs<IPerson>(person), workItem, scope);
			}
			else if (args.Data is IDbPlace)
			{
				IPlace place = dataService.Places.Get((PlaceID)args.Data.ID);
				base.WorkItem.EventTopics["PlaceAdded"].Fire(sender, new EventArgs<IPlace>(place), workItem, scope);
			}
			else if (!(args.Data is IDbRelationship))
			{
				if (args.Data is IDbChildRelationship)
				{
					// A child link is reported as an update of its parent relationship, and only
					// when the relationship ID is positive.
					RelationshipID relationshipId = (RelationshipID)((IDbChildRelationship)args.Data).RelationshipId;
					if ((int)relationshipId > 0)
					{
						IRelationship relationship = dataService.Relationships.Get(relationshipId);
						base.WorkItem.EventTopics["Relationship_Updated"].Fire(sender, new EventArgs<IRelationship>(relationship), workItem, scope);
					}
				}
				else if (args.Data is IDbSource)
				{
					ICitation citation = dataService.Citations.Get((SourceID)args.Data.ID);
					base.WorkItem.EventTopics["SourceCitationAdded"].Fire(sender, new EventArgs<ICitation>(citation), workItem, scope);
				}
				else if (args.Data is IDbSourceLink)
				{
					object[] newValues = args.NewValues;
					// For a source link, the second new value is the fact ID and the fourth is the
					// source ID. Nothing fires unless the fact ID is positive. The event carries a
					// one-element list pairing the fact with the citation.
					int num = (int)newValues[1];
					if (num > 0)
					{
						ICitationContainer obj = dataService.Facts.Get((FactID)num) as ICitationContainer;
						ICitation item = obj.Citations.Get((SourceID)(int)newValues[3]);
						base.WorkItem.EventTopics["SourceLinkAdded"].Fire(sender, new EventArgs<IList<Tuple<ICitationContainer, ICitation>>>(new Tuple<ICitationContainer, ICitation>[1] { Tuple.Create(obj, item) }), workItem, scope);
					}
				}
				else if (args.Data is IDbTask)
				{
					ITask task = dataService.Tasks.Get((TaskID)args.Data.ID);
					base.WorkItem.EventTopics["TaskAdded"].Fire(sender, new EventArgs<ITask>(task), workItem, scope);
				}
				else if (args.Data is IDbTag)
				{
					// The tag's second new value is sent as its text.
					string obj2 = args.NewValues[1].ToString();
					base.WorkItem.EventTopics["TagAdded"].Fire(sender, new EventArgs<string>(obj2), workItem, scope);
				}
				else if (args.Data is DbTagLink)
				{
					// Only tag links on the media link table are handled. The third new value is
					// the media ID. MediaChanged is fired with false as the tuple's second item.
					if (((IDbLinkObject)args.Data).TableId == NextDbMediaFileMetaData.Table.LinkTableID)
					{
						int mediaId = (int)args.NewValues[2];
						MediaEventArgs arg = new MediaEventArgs(MediaEventArgs.MediaToList(dataService.Media.Get((MediaID)mediaId)));
						base.WorkItem.EventTopics["MediaChanged"].Fire(sender, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(arg, false)), workItem, scope);
					}
				}
                else if (args.Data is IDbMediaFile)
                {
                    IMedia media = dataService.Media.Get((MediaID)args.Data.ID);
                    // This topic always uses global scope, whatever scope a behavior supplied.
                    base.WorkItem.EventTopics["MediaAdded"].Fire(sender, new MediaEventArgs((IMediaContainer)dataService, MediaEventArgs.MediaToList(media)), workItem, PublicationScope.Global);
                }
                else if (args.Data is IDbMediaLink)
				{
					// Media links are handed to NotifyMediaLinkChanged with the topic name.
					NotifyMediaLinkChanged(dataService, args.Data as IDbMediaLink, "MediaLinkAdded");
				}
				else if (args.Data is IDbWebLink)
				{
					object[] newValues2 = args.NewValues;
					// The third new value names the owner's link table and the second is the
					// owner's ID. The chosen event depends on the owner's type.
					int num2 = (int)newValues2[2];
					int iD = (int)newValues2[1];
					if (num2 == NextDbPersonMetaData.Table.LinkTableID)
					{
						IPerson person2 = dataService.People.Get(iD);
						// The event is fired only if the owning person is found. The new web link
						// is then read from that person's WebLinks by the record's ID.
						if (person2 != null)
						{
							IWebLink content = (person2 as IWebLinkContainer).WebLinks.Get((WebLinkID)args.Data.ID);
							base.WorkItem.EventTopics["WebLinkAdded"].Fire(sender, new EventArgs<IWebLink>(content), workItem, scope);
						}
					}
					else if (num2 == NextDbSourceMetaData.Table.LinkTableID)
					{
						// A web link added to a source is reported as an edit of the citation, not
						// as WebLinkAdded.
						ICitation citation2 = dataService.Citations.Get((SourceID)iD);
						if (citation2 != null)
						{
							base.WorkItem.EventTopics["SourceCitationEdited"].Fire(sender, new EventArgs<ICitation>(citation2), workItem, scope);
						}
					}
				}
			}
        }
    }
}
