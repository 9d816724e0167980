/*
 * Builds the usage dialog's link list from the data service and forwards unlink requests to a
 * command. CreateLinksList gets the references to MediaItem and files each one under its owner's
 * type. When the owner is a fact, it goes one level up to the person or relationship that owns the
 * fact and keeps the fact with the link. The result is sorted by ItemToStringComparer. DeleteLinks
 * puts the media, the links and the delete flag into the active work item's state and runs the
 * "MediaUnlinkAllMedia" command.
 */
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Media.Views
{
	public class MediaUsageViewPresenter : Presenter<MediaUsageView>
	{
		#region Private Properties

		/// <summary>
		/// The Data Service.
		/// </summary>
		[ServiceDependency]
		public IDataService DataService { get; set; }

		/// <summary>
		/// The media item to show the usage for.
		/// </summary>
		internal IMedia MediaItem { get; set; }

		#endregion

		#region Internal Methods

		/// <summary>
		/// Iterate over the list of media references and generate
		/// the list of link objects.
		/// </summary>
		/// <returns>A list of link objects</returns>
		internal MediaLinkCollection CreateLinksList()
		{
			MediaLinkCollection links = new MediaLinkCollection();

			// With no media item, an empty collection is sorted and returned.
			if (MediaItem != null)
			{
				IList<IMedia> list = DataService.Media.GetReferences(MediaItem);

				foreach (IMedia media in list)
				{
					object owner = (media as IOwned).Owner;

					if (owner is IPerson)
					{
						links.AddPerson(owner as IPerson, null, media);
					}
					else if (owner is IRelationship)
					{
						links.AddRelationship(owner as IRelationship, null, media);
					}
					else if (owner is IFact)
					{
						IFact fact = owner as IFact;
						object personOrRelationObj = (fact as IOwned).Owner;

						// A fact owned by anything other than a person or relationship adds no
						// link.
						if (personOrRelationObj is IPerson)
						{
							links.AddPerson(personOrRelationObj as IPerson, fact, media);
						}
						else if (personOrRelationObj is IRelationship)
						{
							links.AddRelationship(personOrRelationObj as IRelationship, fact, media);
						}
					}
					else if (owner is ICitation)
					{
						links.AddCitation(owner as ICitation, media);
					}
					else if (owner is IMasterSource)
					{
						links.AddSource(owner as IMasterSource, media);
					}
				}
			}

			// Sorts by person family name, or by owner text for other types.
			links.Sort(new ItemToStringComparer());
			return links;
		}

		/// <summary>
		/// Unlink the selected items from the media
		/// </summary>
		/// <param name="collection">List of links to process</param>
		/// <param name="delete">true - delete the items (unlink)
		///                     false - delete links</param>
		internal void DeleteLinks(MediaLinkCollection collection, bool delete)
		{
			// Uses the active work item rather than the presenter's own, so the state and command
			// are taken from it.
			WorkItem workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;

			// The three state keys are written inside this scope, before Execute runs the command.
			using (new VolatileState(workItem.State))
			{
				// "SelectedMedia" holds a list of media, as read by MediaUsageViewController, so
				// the single item is wrapped in a one-element list.
				List<IMedia> mediaList = new List<IMedia>(1);

				mediaList.Add(MediaItem);

				workItem.State["SelectedMedia"] = mediaList;
				workItem.State["MediaLinksCollection"] = collection;
				workItem.State["MediaDeleteItems"] = delete;

				workItem.Commands["MediaUnlinkAllMedia"].Execute();
			}
		}
		#endregion
	}

	/// <summary>
	/// Orders links by family name for a person and by ToString for other owners, using
	/// culture-sensitive string.CompareTo. For example, a place "Boston" sorts before a person
	/// whose family name is "Smith".
	/// </summary>
	internal class ItemToStringComparer : IComparer<MediaLink>
	{
		public int Compare(MediaLink x, MediaLink y)
		{
			string firstString = string.Empty;
			string secondString = string.Empty;

			if (x.Owner is IPerson)
			{
				// A person with no family name falls back to the full name text.
				if ((x.Owner as IPerson).Name.FamilyName != null)
				{
					firstString = (x.Owner as IPerson).Name.FamilyName.ToString();
				}
				else
				{
					firstString = (x.Owner as IPerson).Name.ToString();
				}
			}
			else
			{
				firstString = x.Owner.ToString();
			}

			if (y.Owner is IPerson)
			{
				if ((y.Owner as IPerson).Name.FamilyName != null)
				{
					secondString = (y.Owner as IPerson).Name.FamilyName.ToString();
				}
				else
				{
					secondString = (y.Owner as IPerson).Name.ToString();
				}
			}
			else
			{
				secondString = y.Owner.ToString();
			}

			return firstString.CompareTo(secondString);
		}
	}
}
