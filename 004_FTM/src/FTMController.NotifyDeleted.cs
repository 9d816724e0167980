/*
 * Turns a database row deletion into typed event-broker notifications for the rest of the
 * application. OnNotifyDeleted dispatches on the kind of deleted object and rebuilds a data object
 * from the row's old values, reading each column by its index in args.OldValues. It can also look
 * up related people, places, facts or citations through IDataService. It then fires one or more
 * named event topics with the publishing WorkItem, scope and sender that the PublishBehavior
 * supplies.
 */
using System;
using System.Collections.Generic;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Data.DF.Utils;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;
using FTM.Import;
using Place = TaldaTor.Shared.Place;
using PlaceID = TaldaTor.Shared.Interfaces.PlaceID;
using NoteID = TaldaTor.Shared.Interfaces.NoteID;
using SourceID = TaldaTor.Shared.Interfaces.SourceID;
using RepositoryID = TaldaTor.Shared.Interfaces.RepositoryID;
using FactID = TaldaTor.Shared.Interfaces.FactID;
using RelationshipID = TaldaTor.Shared.Interfaces.RelationshipID;

namespace FTM
{
	public partial class FTMController : WorkItemController, IMsgLoopProcessor
	{
		/// <summary>
		/// The branches are tested in order and the first match wins; a deleted object that matches
		/// no branch fires nothing.
		/// </summary>
		private void OnNotifyDeleted(PublishBehavior behavior, DataEventArgs args)
		{
			// These defaults apply when no PublishBehavior is given: the controller's own
			// WorkItem, Global scope, and the controller as the sender.
			WorkItem comp = WorkItem;
			PublicationScope scope = PublicationScope.Global;
			object sender = this;
			if (behavior != null)
			{
				// A behavior with no Scope ends the method here, so nothing is published for this
				// deletion.
				if (behavior.Scope == null)
				{
					return;
				}
				comp = behavior.WorkItem;
				scope = behavior.Scope.Value;
				sender = behavior.Sender;
			}

			IDataService dataService = WorkItem.Services.Get<IDataService>(true);

			// No old values are read for a child relationship; Relationship_Updated carries a null
			// relationship, so receivers cannot tell from the payload which relationship changed.
			if (args.Data is IDbChildRelationship)
			{
				WorkItem.EventTopics["Relationship_Updated"].Fire(sender, new EventArgs<IRelationship>(null), comp, scope);
			}
			else if (args.Data is IDbFact)
			{
				object[] old = args.OldValues;
				// A null place column becomes place ID 0 before the lookup.
				IPlace place = dataService.Places.Get((PlaceID)((int?)old[7] ?? 0));
				IFactType type = dataService.FactTypes.Get((FactTypeID) (int) old[3]);
				FactData fd = new FactData
				{
					ID = (FactID) (int) old[0], 
					Type = new FactTypeData(type), 
					Date = DateExtensions.DecodeDate((string) old[6]), 
					Place = place, 
					Text = new Text((string) old[8] ?? string.Empty), 
					IsPrivate = (bool) old[4]
				};
				// Column 5 is passed as the third item of the event tuple.
				bool isRelationship = (bool) old[5];

				IFactContainer container = null;
				// Column 2 names the table the fact is linked to: the relationship link table
				// yields a relationship container; any other value is treated as a person ID.
				if ((int) old[2] != NextDbRelationshipMetaData.Table.LinkTableID)
				{
					container = dataService.People.Get((int) old[1]);
				}
				else
				{
					container = dataService.Relationships.Get((RelationshipID)((int) old[1]));
				}

				WorkItem.EventTopics["PersonFactDeleted"].Fire(sender, 
					new EventArgs<Tuple<FactData, IFactContainer, bool>>(Tuple.Create(fd, container, isRelationship)), 
					comp, scope);
			}
			else if (args.Data is IDbNote)
			{
				object[] old = args.OldValues;
				string typeStr = (string) old[3];
				// Research is kept only for a null or empty type string; Enum.TryParse assigns
				// type on every call and leaves the enum's default value if parsing fails.
				NoteType type = NoteType.Research;
				if (!string.IsNullOrEmpty(typeStr))
				{
					Enum.TryParse(typeStr, out type);
				}
				NoteData nd = new NoteData
				{
					ID = (NoteID) (int) old[0], 
					IsPrivate = (bool) old[6], 
					Text = (string) old[7], 
					Type = (NoteType) type
				};

				WorkItem.EventTopics["PersonNotesDeleted"].Fire(sender, 
					new EventArgs<NoteData>(nd), 
					comp, scope);
			}
			else if (args.Data is IDbMasterSource)
			{
				object[] old = args.OldValues;
				// Text columns that are null or not strings become empty strings, and a null
				// repository column becomes repository 0.
				MasterSourceData msd = new MasterSourceData
				                       	{
				                       		ID = (SourceID) (int) old[0],
				                       		PID = (SourceID) (old[9] as string ?? string.Empty),
				                       		Title = (old[1] as string) ?? string.Empty,
				                       		RepositoryID = (RepositoryID) (int) (old[6] ?? 0),
				                       		Author = (old[2] as string) ?? string.Empty,
				                       		CallNumber = (old[7] as string) ?? string.Empty,
				                       		Comment = (old[8] as string) ?? string.Empty,
				                       		PublishDate = (old[5] as string) ?? string.Empty,
				                       		PublisherLocation = (old[4] as string) ?? string.Empty,
				                       		PublisherName = (old[3] as string) ?? string.Empty
				                       	};
				WorkItem.EventTopics["MasterSourceDeleted"].Fire(sender, 
					new EventArgs<MasterSourceData>(msd),
					comp, scope);
			}
			else if (args.Data is IDbPerson)
			{
				object[] old = args.OldValues;
				// The row's values are read back typed (the person's GUID as a Guid), so nothing
				// needs unpatching.
				Dictionary<string, object> oldValues = new Dictionary<string, object>(args.OldValuesDictionary);
				// A null sex column falls back to the numeric string of Unknown, which
				// Enum.Parse accepts.
				PersonData data = new PersonData
									  {
										  ID = (PersonID) (int) old[0],
										  PID = (PersonID) (Guid) oldValues["PersonGUID"],
										  Sex = (Sex) Enum.Parse(typeof(Sex), ((string)old[4]) ?? ((int)Sex.Unknown).ToString()),
										  Name = new PersonName(old[26]?.ToString(), old[27]?.ToString(), old[28]?.ToString())
									  };
				// Both topics get the same PersonData instance, and the preview topic is fired
				// first.
				WorkItem.EventTopics["PreviewPersonDeleted"].Fire(sender, 
					new EventArgs<PersonData>(data),
					comp, scope);
				WorkItem.EventTopics["PersonDeleted"].Fire(sender, 
					new EventArgs<PersonData>(data), 
					comp, scope);
			}
			else if (args.Data is IDbPlace)
			{
				object[] old = args.OldValues;
				Place place = new Place
				              	{
				              		ID = (PlaceID) (int) old[0],
				              		Name = PlaceNameExtensions.DecodePlaceName((string) old[1] ?? string.Empty)
				              	};
				WorkItem.EventTopics["PlaceDeleted"].Fire(sender, 
					new EventArgs<IPlace>(place),
					comp, scope);
			}
			else if (args.Data is IDbRelationship)
			{
				// Null person columns become 0, and only IDs above 0 are looked up, so a one-sided
				// relationship gives a single non-null partner.
				int person1Id = (int)(((object[])args.OldValues)[1] ?? 0);
				int person2Id = (int)(((object[])args.OldValues)[2] ?? 0);
				IPerson person1 = person1Id > 0 ? dataService.People.Get(person1Id) : null;
				IPerson person2 = person2Id > 0 ? dataService.People.Get(person2Id) : null;
				PersonID currentPersonId = dataService.CurrentPerson;
				IPerson currentPerson = currentPersonId > 0 ? dataService.People.Get(currentPersonId) : null;

				// Selection is refreshed for the first of: partner 1 if current, partner 2 if
				// current, or the current person. For example, with current person 12 and partners
				// 5 and 12, person2 is reselected.
				if (person1 != null && person1.ID == currentPersonId)
				{
					WorkItem.EventTopics["PersonSelected"].Fire(sender, 
						new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(person1, true)), 
						comp, scope);
				}
				else if (person2 != null && person2.ID == currentPersonId)
				{
					WorkItem.EventTopics["PersonSelected"].Fire(sender,
						new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(person2, true)), 
						comp, scope);
				}
				else if (currentPerson != null) 
				{
					WorkItem.EventTopics["PersonSelected"].Fire(sender,
						new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(currentPerson, true)), 
						comp, scope);
				}
				else
				{
					// Relationship_Updated is fired only when no current person could be found.
					WorkItem.EventTopics["Relationship_Updated"].Fire(sender, 
						new EventArgs<IRelationship>(null), 
						comp, scope);
				}
			}
			else if (args.Data is IDbSource)
			{
				object[] old = args.OldValues;
				// Citation type is an integer containg the bit flags.
				CitationInfo info = (CitationInfo)Convert.ToInt32(old[4]);  
				info |= string.IsNullOrEmpty((string)old[5]) ? CitationInfo.NoFootnote : 0;
				info |= string.IsNullOrEmpty((string)old[6]) ? CitationInfo.NoAbbreviation : 0;

				// The event payload is an array holding one citation, built from the deleted row.
				CitationData[] citations = new[]
				                           	{
				                           		new CitationData
				                           			{
				                           				ID = (SourceID) (int) old[0],
				                           				PID = (SourceID) (old[8] as string ?? string.Empty),
				                           				Abbreviation = (old[6] as string) ?? string.Empty,
				                           				CitationText = (old[3] as string) ?? string.Empty,
				                           				Footnote = (old[5] as string) ?? string.Empty,
				                           				Info = info,
				                           				Location = (old[2] as string) ?? string.Empty,
				                           				MasterSourceID = (SourceID) (int) (old[1] ?? 0)
				                           			}
				                           	};

				WorkItem.EventTopics["SourceCitationDeleted"].Fire(sender, 
					new EventArgs<CitationData[]>(citations),
					comp, scope);
			}
			else if (args.Data is IDbSourceLink)
			{
				object[] old = args.OldValues;
				int factOrPersonId = (int)old[1];
				// A link ID of 0 or less fires no event.
				if (factOrPersonId > 0)
				{
					// Column 2 selects the owner: the person link table yields a person, and any
					// other value yields a fact. The as-cast gives null if the object found is not
					// an ICitationContainer.
					ICitationContainer item = ((int)old[2] == NextDbPersonMetaData.Table.LinkTableID
						? (object)dataService.People.Get(factOrPersonId)
						: dataService.Facts.Get((FactID)factOrPersonId)) as ICitationContainer;
					// Column 3 holds the citation ID; the lookup result is sent even if it is
					// null.
					ICitation citation = dataService.Citations.Get((SourceID)(int)old[3]);
					WorkItem.EventTopics["SourceLinkDeleted"].Fire(sender, 
						new EventArgs<Tuple<ICitationContainer, ICitation>>(Tuple.Create(item, citation)), 
						comp, scope);                    
				}
			}
			else if (args.Data is IDbTask)
			{
				object[] old = args.OldValues;
				// Convert.ToInt32 maps a null priority or due-date column to 0 before decoding,
				// while the created date is unboxed directly as an int.
				TaskData task = new TaskData
									{
										ID = (TaskID) (int) old[0],
										Priority = Convert.ToInt32(old[4]),
										CreateDate = NextDbUtil.DecodeDateTime((int) old[5]),
										DueDate = NextDbUtil.DecodeDateTime(Convert.ToInt32(old[6])),
										Complete = (bool) old[7],
										Text = (string) old[9] ?? string.Empty
									};
				WorkItem.EventTopics["TaskDeleted"].Fire(sender, 
					new EventArgs<TaskData>(task),
					comp, scope);
			}
			else if (args.Data is IDbTag)
			{
				// Only the tag's value from column 1 is sent, as text.
				string value = ((object[]) args.OldValues)[1].ToString();
				WorkItem.EventTopics["TagDeleted"].Fire(sender, 
					new EventArgs<string>(value),
					comp, scope);
			}
			else if (args.Data is DbTagLink)
			{
				// This test uses the concrete DbTagLink class. Only tag links on media files fire
				// an event; the media item is looked up by the ID in column 2 and published with
				// the flag false.
				if (((IDbLinkObject)args.Data).TableId == NextDbMediaFileMetaData.Table.LinkTableID)
				{
					int mediaId = (int)((object[])args.OldValues)[2];
					MediaEventArgs mea = new MediaEventArgs(MediaEventArgs.MediaToList(dataService.Media.Get((MediaID)mediaId)));
					WorkItem.EventTopics["MediaChanged"].Fire(sender, 
						new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(mea, false)), 
						comp, scope);
				}
			}
			else if (args.Data is IDbMediaFile)
			{
				// The deleted media is rebuilt from old values only, since the row no longer
				// exists to be looked up.
				IMedia media = new TaldaTor.Shared.Data.Media(new MediaData
											{
												ID = (MediaID)(int)((object[])args.OldValues)[0],
												Caption = ((string)((object[])args.OldValues)[2]) ?? string.Empty,
												Date = ((string)((object[])args.OldValues)[4]) ?? string.Empty,
												Description = ((string)((object[])args.OldValues)[3]) ?? string.Empty,
												Filename = (string)((object[])args.OldValues)[1],
												Thumbnail = ImageUtils.ImageFromBytes(((object[])args.OldValues)[17] as byte[]), // 17 == ThumbNail 
											}
										);

				MediaEventArgs mea = new MediaEventArgs(dataService, MediaEventArgs.MediaToList(media));

				// This topic always uses Global scope, whatever scope the behavior supplied, and
				// the payload is the MediaEventArgs itself rather than an EventArgs wrapper.
				WorkItem.EventTopics["MediaRemove"].Fire(sender, mea, comp, PublicationScope.Global);
			}
			else if (args.Data is IDbMediaLink)
			{
				// Media link handling is shared with other notifications; only the topic name
				// passed here marks it as a deletion.
				NotifyMediaLinkChanged(dataService, args.Data as IDbMediaLink, "MediaLinkDeleted");
			}
			else if (args.Data is IDbWebLink)
			{
				object[] old = args.OldValues;
				int linkTable = (int)old[2];
				int linkId = (int)old[1];

				// Links on people publish the deleted link itself. Links on sources republish the
				// owning citation as edited, and only if it still exists. Links on any other table
				// fire nothing.
				if (linkTable == NextDbPersonMetaData.Table.LinkTableID)
				{
					WebLinkData link = new WebLinkData
					{
						ID = (WebLinkID)(int)old[0],
						Name = (string)old[3],
						URL = (string)old[4]
					};
					WorkItem.EventTopics["WebLinkDeleted"].Fire(sender, 
						new EventArgs<WebLinkData>(link), 
						comp, scope);
				}
				else if (linkTable == NextDbSourceMetaData.Table.LinkTableID)
				{
					ICitation citation = dataService.Citations.Get((SourceID)linkId);
					if (citation != null)
					{
						WorkItem.EventTopics["SourceCitationEdited"].Fire(sender, 
							new EventArgs<ICitation>(citation),
							comp, scope);
					}
				}
			}
		}
	}
}
