using System;
using System.Collections.Generic;

using FTM.Shared;
using FTM.Shared.Commands;
using static FTM.Shared.Utils;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Diagnostics;

namespace FTM.Data
{
	public static class BusinessRules
	{
		public static ICitation CopyCitation(ICitationContainer container, ICitation citation)
		{
			// The copy is built from the citation's data. Media are then attached by reference,
			// while notes are created as new copies, so later edits to a note do not affect the
			// original citation.
			ICitation newCitation = container.Citations.Create(new CitationData(citation));

			if (newCitation != null)
			{
				// Make sure all media are attached and all notes are copied beneath the new citation, too.
				foreach (IMedia m in (citation as IMediaContainer).Media.GetAll())
				{
					(newCitation as IMediaContainer).Media.Attach(m);
				}

				foreach (INote n in (citation as INoteContainer).Notes.GetAll())
				{
					(newCitation as INoteContainer).Notes.Create(new NoteData(n));
				}
			}

			return newCitation;
		}

		public static class Facts
		{
			public static IFact CreateFact(IFactContainer container, FactData data)
			{
				// Proxy-event facts on a person are stored on the person's preferred spouse
				// relationship, and that relationship is created when none exists yet.
				if (data.Type.Info.HasFlag(FactTypeInfo.kProxyEvent) &&
					container is IPerson)
				{
					// move the event to the preferred E(vent) relationship
					var person = container as IPerson;
					var spouseRel = person.GetPreferredRelationship();
					if (spouseRel == null)
					{
						spouseRel = person.AddRelationship(KinshipRole.PreferredSpouse, null);
					}
					container = spouseRel;
				}
				return container.Facts.Create(data);
			}

			public static IFact EditFact(IFact fact, FactData data, FactMember mask, IDataService manager)
			{
				// A null data argument leaves the fact untouched. Otherwise only the members set
				// in the mask are copied.
				if (data == null) return fact;

				if ((mask & FactMember.kText) > 0)
				{
					// A missing text object and a text object with null content both clear the
					// fact's text.
					if (data.Text == null || data.Text.Text == null)
					{
						fact.Text = null;
					}
					else
					{
						fact.Text = data.Text.Text;
					}
				}

				if ((mask & FactMember.kDate) > 0)
					fact.Date = data.Date;

				if ((mask & FactMember.kPlace) > 0)
					fact.Place = data.Place;

				return fact;
			}

			public static FactData DeleteFact(IFact fact, IDataService manager)
			{
				var fc = (fact as IOwned).Owner as IFactContainer;

				// The reference count is read before the fact is deleted. After the delete, the
				// count would no longer include this fact, so a place with a count of 1 here
				// belongs to this fact alone.
				IPlace placeToDelete = null;
				if (fact.Place != null &&
					manager.Places.GetReferenceCount(fact.Place) == 1)
				{
					// Since this is the only fact referring to the place. Let's remove it.
					placeToDelete = fact.Place;
				}

				FactData data = null;
				// A fact whose owner is not a fact container is deleted through the data service,
				// and in that case null is returned instead of the deleted fact's data.
				if (fc != null)
				{
					data = fc.Facts.Delete(fact);
				}
				else
				{
					manager.Facts.Delete(fact);
				}

				// The place is deleted only after the fact is gone, so the place is never removed
				// while a fact still refers to it.
				if (placeToDelete != null)
				{
					manager.Places.Delete(placeToDelete);
				}

				return data;
			}

			#region EVALUATE FACT PLACE

			private const bool Y = true;
			private const bool N = false;
			private const int TRUTH = 0;
			private const int FALSITY = 1;
			/// <summary>
			/// Decision table indexed as [truth side, condition, rule]. Index 0 is read when the
			/// condition is true and index 1 when it is false. Each of the 15 rule columns must
			/// line up with the entry at the same index in the action array.
			/// </summary>
			private static bool[,,] decision =
			{
				// Left side;
				{
					//       C0    C1    C2    C3    C4
					{ Y, Y, Y, Y, Y, Y, Y, Y, Y, N, N, N, N, N, N }, // !F, !N, !B
					{ Y, Y, Y, N, N, N, N, N, N, N, N, N, N, N, N }, // !F, !N,  B
					{ Y, N, N, Y, Y, N, N, N, N, Y, Y, N, N, N, N }, // !F,  N, !B
					{ Y, Y, N, Y, Y, Y, Y, N, N, Y, Y, Y, Y, N, N }, // !F,  N,  B
					{ Y, Y, Y, Y, N, Y, N, Y, N, Y, N, Y, N, Y, N }  //  F,  N,  B
				},

				// Right side;
				{
          //        R0    R1    R2    R3    R4    R5    R6    R7    R8    R9    R10  R11   R12   R13   R14
					{ Y, Y, Y, N, N, N, N, N, N, Y, Y, Y, Y, Y, Y }, // !F, !N, !B
					{ N, N, N, Y, Y, Y, Y, Y, Y, Y, Y, Y, Y, Y, Y }, // !F, !N,  B
					{ N, Y, Y, N, N, Y, Y, Y, Y, N, N, Y, Y, Y, Y }, // !F,  N, !B
					{ Y, N, Y, Y, Y, N, N, Y, Y, Y, Y, N, N, Y, Y }, // !F,  N,  B
					{ Y, Y, Y, N, Y, N, Y, N, Y, N, Y, N, Y, N, Y }  //  F,  N,  B
				}
			};

			/// <summary>
			/// The entries here are indexed by the rule column picked from the decision table, so
			/// adding, removing or reordering an entry shifts every rule after it.
			/// </summary>
			private static Func<IFact, IPlaceName, PlaceManager, IFact>[] action =
			{
				// ROW 0: Returns the Fact unmodified.
				(fact, placeName, places) => {
					// do Nothing to fact
					return fact;
				},
				// ROW 1: Attach placeName to fact
				(fact, placeName, places) => {
					var hostPlace = places.Find(placeName);
					fact.Place = hostPlace;
					return fact;
				},
				// ROW 2: Create a new Thing with placeName and attach to fact
				(fact, placeName, places) => {
					var hostPlace = places.Create(placeName);
					fact.Place = hostPlace;
					return fact;
				},
				// ROW 3: Remove this fact from the place (remove the place)
				(fact, placeName, places) => {
					var originalPlace = fact.Place;
					// All referring facts, including this one, are cleared before the delete, so
					// no fact keeps a reference to the removed place.
					var referredFacts = places.GetReferences(fact.Place);
					foreach (IFact item in referredFacts)
					{
						item.Place = null;
					}
					places.Delete(originalPlace);
					return fact;
				},
				// ROW 4: Remove the place from every fact that refers to it and delete the place
				(fact, placeName, places) => {
					// remove this fact from the place (remove the place)
					var originalPlace = fact.Place;
					var referredFacts = places.GetReferences(originalPlace);
					foreach (IFact item in referredFacts)
					{
						item.Place = null;
					}
					places.Delete(originalPlace);
					return fact;
				},
				// ROW 5: Reset fact's place and all placeholders
				(fact, placeName, places) => {
					var originalPlace = fact.Place;
					var selectedPlace = places.Find(placeName);
					// Places are compared by ID. This means a name that resolves to the fact's own
					// place leaves everything unchanged and deletes nothing.
					if (originalPlace.ID != selectedPlace.ID)
					{
						// Reset this fact's and placeholders' places reference to the matching place; this
						// will allow the references to be updated if update-all is triggered.
						var referredFacts = places.GetReferences(originalPlace);
						// Every fact that referred to the old place is moved to the selected place
						// before the old place is deleted, so no fact is left pointing at a
						// deleted place.
						foreach (IFact item in referredFacts)
						{
							item.Place = selectedPlace;
						}
						// remove current reference
						places.Delete(originalPlace);
					}
					return fact;
				},
				// ROW 6: Change this fact's and all placeholders place to the matching place.
				(fact, placeName, places) => {
					var originalPlace = fact.Place;
					var selectedPlace = places.Find(placeName);
					if (originalPlace.ID != selectedPlace.ID)
					{
						// Reset this fact's and placeholders' places reference to the matching place; this
						// will allow the references to be updated if update-all is triggered.
						var referredFacts = places.GetReferences(originalPlace);
						foreach (IFact item in referredFacts)
						{
							item.Place = selectedPlace;
						}
						// remove current reference
						places.Delete(originalPlace);
					}
					return fact;
				},
				// ROW 7:  Change the name on this reference
				(fact, placeName, places) => {
					// This renames the shared place object itself, so every fact that refers to
					// the same place shows the new name.
					fact.Place.Name = placeName;
					return fact;
				},
				// ROW 8:  Change the name on this reference; referred placeholders must be updated, too
				(fact, placeName, places) => {
					fact.Place.Name = placeName;
					return fact;
				},
				// ROW 9: Remove place reference from this fact and delete place
				(fact, placeName, places) => {
					// The place is captured before the reference is cleared, because the fact's
					// Place is null once the next line runs.
					var originalPlace = fact.Place;
					fact.Place = null;
					places.Delete(originalPlace);
					return fact;
				},
				// ROW 10: Remove place reference from this fact
				(fact, placeName, places) => {
					fact.Place = null;
					return fact;
				},
				// ROW 11: Remove this fact's place and use/create a different place
				(fact, placeName, places) => {
					// The new place is attached before the old place is deleted, so the fact
					// always holds a place reference.
					var originalPlace = fact.Place;
					var selectedPlace = places.Find(placeName);
					fact.Place = selectedPlace;
					if (originalPlace.ID != selectedPlace.ID)
						places.Delete(originalPlace);
					return fact;
				},
				// ROW 12: Attach the matching place to this fact
				(fact, placeName, places) => {
					var selectedPlace = places.Find(placeName);
					fact.Place = selectedPlace;
					return fact;
				},
				// ROW 13: create a new place for this fact and delete the original place
				(fact, placeName, places) => {
					var originalPlace = fact.Place;
					var newPlace = places.Create(new Place{ Name = (PlaceName)placeName });
					fact.Place = newPlace;
					places.Delete(originalPlace);
					return fact;
				},
				// ROW 14 create a new place for this fact and only this fact
				(fact, placeName, places) => {
					var newPlace = places.Create(new Place{ Name = (PlaceName)placeName });
					fact.Place = newPlace;
					return fact;
				}
			};

			private static bool[] CalculateConditions(IFact f, IPlaceName newPlaceName, PlaceManager places, bool changeAll)
			{
				// Condition order must match the row order of the decision table: change-all, fact
				// has no place, new name empty, a place with the new name exists, and the fact's
				// place is referenced at most once.
				var condition = new bool[] {
					changeAll,
					f.Place == null,
					newPlaceName == null || String.IsNullOrEmpty(newPlaceName.ToString()),
					(!(newPlaceName == null || String.IsNullOrEmpty(newPlaceName.ToString())) && (places.Find(newPlaceName as IPlaceName) != null)),
					(f.Place != null) && (places.GetReferenceCount(f.Place) <= 1)
				};
				return condition;
			}

			private static int GetRuleIndex(bool[] rule)
			{
				// Returns the lowest index that is still true, or -1 if every rule was ruled out.
				for (int i = 0; i < rule.Length; i++)
				{
					if (rule[i])
					{
						return i;
					}
				}
				// it's not clear how this could happen
				return -1;
			}

			private static bool[] EvaluateRule(bool[] condition)
			{
				// conditions have 2 dimensions (true, false) each of which is a list of bools
				// we evaluate an AND operation across D1 forming a list of bools
				// the cardinality of that list becomes the rule length we are evaluating

				bool[] rule = new bool[] { true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };
				// Each condition picks a row from either the true side or the false side of the
				// table, and that row is ANDed into every rule column. The columns left true are
				// the rules whose conditions all match.
				for (int d0 = 0; d0 < condition.Length; d0++)
				{
					int idx = (condition[d0]) ? TRUTH : FALSITY;
					for (int d1 = 0; d1 < rule.Length; d1++)
						rule[d1] &= decision[idx, d0, d1];
				}

				return rule;
			}

			/// <summary>
			/// Resolves a place edit on a fact by turning the current state into five conditions,
			/// finding the first rule that matches, and running the action for that rule.
			/// </summary>
			public static IFact EditFactPlace(IFact fact, IPlaceName newPlaceName, PlaceManager places, bool changeAll)
			{
				var parent = (fact as IOwned).Owner;
				var condition = CalculateConditions(fact, newPlaceName, places, changeAll);
				var rule = EvaluateRule(condition);
				// The first true column wins, so when several rules match, the lower index takes
				// precedence. A result of -1, where no column matched, would make the action
				// lookup below throw IndexOutOfRangeException.
				var index = GetRuleIndex(rule);
				var factOp = action[index];
				var result = factOp(fact, newPlaceName, places);
				return result;
			}

			#endregion EVALUATE FACT PLACE

			/// <summary>
			/// Adds the description to the text of this fact, or of every fact that refers to the
			/// same place when changeAll is set. A new text becomes "old/description", or just the
			/// description when the old text is empty. A fact without a place is returned
			/// unchanged.
			/// </summary>
			public static IFact MovePlaceToDescription(bool changeAll, String description, IFact fact, IDataService dbManager)
			{
				Utils.InstrumentationTracer.TraceEvent(
					TraceEventType.Information,
					(int)InstrumentationMsg.PLACES_MOVE_TO_DESCRIPTION,
					"Places.MoveToDescription");

				// Make sure the reference isn't already empty.
				if (fact.Place != null)
				{
					if (changeAll)
					{
						// update all places - this requires some logic to be helpful if the fact type
						// is marked to show only in repository/report formats that use flags (ref numbers, flags, vitalflags).

						var processedFacts = new List<int>();

						var facts = dbManager.Places.GetReferences(fact.Place);
						if (facts != null)
						{
							foreach (var item in facts)
							{
								if (item is IFact)
				                {
									IFact currentFact = item as IFact;

									String editedText;

				                    if (String.IsNullOrEmpty(currentFact.Text))
				                    {
				                        // simple: just the description on its own
				                        editedText = description;
				                    }
				                    else
				                    {
				                        // simple: concatenate the two with a /
				                        editedText = currentFact.Text + "/" + description;
				                    }

									currentFact = EditFact(
										currentFact,
										new FactData { Text = new Text(editedText) },
										FactMember.kText,
										dbManager);

									// The flag is set once for each fact type. For example, three
									// referring births of the same type update the type's info
									// only once.
									if (!processedFacts.Contains((int)currentFact.Type.ID))
									{
										// flag this fact type so only certain report formats (using flags) will show it.
										currentFact.Type.Info |= FactTypeInfo.kShowInEventFact;
										processedFacts.Add((int)currentFact.Type.ID);
									}
								}
							}
						}
					}
					else
					{
						// just move the place text into the description field on its own
                        String editedText;

                        if (String.IsNullOrEmpty(fact.Text))
                        {
                            // simple: just the description on its own
                            editedText = description;
                        }
                        else
                        {
                            // simple: concatenate the two with a /
                            editedText = fact.Text + "/" + description;
                        }

                        fact = EditFact(
                            fact,
                            new FactData { Text = new Text(editedText) },
                            FactMember.kText,
							dbManager);

						// flag this fact type so only certain report formats (using flags) will show it.
						fact.Type.Info |= FactTypeInfo.kShowInEventFact;
                    }
                }

                return fact;
			}

			#region MOVE FACT

			/// <summary>
			/// The fact is detached from the source and then re-attached, so the same object moves
			/// to the destination rather than being copied.
			/// </summary>
			public static IFact MoveFact(IFact fact, IFactContainer source, IFactContainer destination)
			{
				var detached = source.Facts.Detach(fact);
				return destination.Facts.Attach(detached);
			}

			#endregion MOVE FACT
		}

		public static class Relationships
		{
			/// <summary>
			///  Create a family with a focus person who is a child when
			///  there are no primary/secondary roles assigned with
			///  the union provided by the parameter data .
			///  * DOES NOT modify the object referenced by data.
			/// </summary>
			public static FamilyInfo CreateRelationship(FamilyInfo family, string role, IDataService dataManager)
			{
				// The caller's FamilyInfo is cloned so that changes stay on the copy, which is
				// then returned.
				FamilyInfo data = (FamilyInfo)family.Clone();
				if (data.Parents == null)
				{
					// Create an unassigned union
					data.Union = dataManager.Relationships.Create(new RelationshipData());
					// Attach the focus (as person) role
					data = AttachSpouse(data, data.FocusPerson, KinshipRole.Genderize(KinshipRole.PreferredSpouse, data.FocusPerson.Sex), dataManager);
				}
				return data;
			}

			/// <summary>
			///  Attach a parent to a family who is then a child when there are no
			///  primary/secondary roles assigned to a relationship.
			///  * DOES NOT modify the object referenced by data.
			/// </summary>
			public static FamilyInfo AttachParent(FamilyInfo family, string role, IPerson parent, IDataService dataManager)
			{
				FamilyInfo data = (FamilyInfo)family.Clone();

				//If this parent has any unassociated spouses
				//use the first one we find.

				foreach (IRelationship relationship in parent.GetRelationships())
				{
					// When no parents exist yet, the first relationship of the new parent that
					// still has an open spouse slot becomes the child's parents.
					if (family.Parents == null)
					{
						//The new parent has a relationship we can use to list parents
						if (relationship.Primary == null || relationship.Secondary == null)
						{
							data = new FamilyInfo();
							data.FocusPerson = family.FocusPerson;
							data.Union = relationship;
							return AttachChild(data, family.FocusPerson, dataManager);
						}
					}
					else
					{
						// if swap/mirror it to the previous relationship, just update the focus person link and attach the child

						// This is a swap/mirror IF new parent is ONE but NOT BOTH of the current parents AND the anchor parent
						// is in both relationships. OR this is a parent-child swap; the new parent already has a different parent
						// role in this relationship AND the anchor is in both.

						// new parent's partner MATCHES ONE OF THE OLD PARENTS
						if ((relationship.Secondary == parent && relationship.Primary != null && relationship.Primary == family.Parents.Primary) ||
							(relationship.Secondary == parent && relationship.Primary != null && relationship.Primary == family.Parents.Secondary) ||
							(relationship.Primary == parent && relationship.Secondary != null && relationship.Secondary == family.Parents.Secondary) ||
							(relationship.Primary == parent && relationship.Secondary != null && relationship.Secondary == family.Parents.Primary))
						{
							data = new FamilyInfo();
							data.Union = relationship;
							data.FocusPerson = family.FocusPerson;
							if (family.Parents != null)
							{
								family.Parents.DetachChild(family.FocusPerson, dataManager);
							}
							return AttachChild(data, family.FocusPerson, dataManager);
						}
					}
				}

				//If the new parent was specified in its child role assume we need to create

				bool newSpouse = false;
				// If the new parent is already a child of the current parents, a separate parent
				// relationship is created for it.
				if (family.Parents != null)
				{
					foreach (IChild child in family.Parents.GetChildren(true))
					{
						if (child.Person.Equals(parent))
						{
							newSpouse = true;
							break;
						}
					}
				}

				//Create a new relationship
				if (((family.Parents != null) &&
					((role.Equals(KinshipRole.Father) && family.Parents.Primary != null) ||
					(role.Equals(KinshipRole.Mother) && family.Parents.Secondary != null))) ||
					(family.Parents == null) || newSpouse)
				{
					data.Parents = dataManager.Relationships.Create(new RelationshipData());
					data.Parents.AddChild(family.FocusPerson);
					if (newSpouse)
					{
						// The single existing parent of the old relationship is copied into the
						// new one in the role that is still free.
						IPerson primary = family.Parents.Primary;
						IPerson secondary = family.Parents.Secondary;
						if (primary == null && secondary != null)
						{
							dataManager.Kinship.AttachSpouse(KinshipRole.Wife, secondary, data.Parents);
						}
						if (secondary == null && primary != null)
						{
							dataManager.Kinship.AttachSpouse(KinshipRole.Husband, primary, data.Parents);
						}
					}
				}

				parent = dataManager.Kinship.AttachSpouse(KinshipRole.Genderize(KinshipRole.PreferredSpouse, KinshipRole.GetSex(role)), parent, data.Parents);
				//  A set of parents objects is 'preferred' when it is the first set of parents.  If the focus person does NOT have a preferred set yet, set this relationship
				//	as preferred.  If they ALREADY have a different, preferred set of parents, then we are leaving it alone - it's already preferred.
				//
				//	I agree, the person setting the parents is a sleazy way to set something on the relationship, but the filter on the other side is a person.
				//	This is the 'add a new set of parents' pathway in the editor on the focus person's page.   The data for this method is loaded with a family
				//	structure all external to the database - there's no way to make a set of parents preferred other than to set it on the person.
				if (family.FocusPerson.GetPreferredParents() == null)
				{
					family.FocusPerson.SetPreferredParents(data.Parents);
				}

				return data;
			}

			/// <summary>
			/// Attach the child to the family unit.  When the family unit does not have a union or spouses, it sets the union and designates the
			/// current child as the parent in the union in place; this is the 'single' case.
			/// * DOES NOT modify the object referenced by data.
			/// </summary>
			public static FamilyInfo AttachChild(FamilyInfo family, IPerson child, IDataService dataManager)
			{
				FamilyInfo data = (FamilyInfo)family.Clone();

				if (data.Union == null)
				{
					// Create an unassigned union
					data.Union = dataManager.Relationships.Create(new RelationshipData());
					if (data.FocusPerson != null)
					{
						// Attach to focus person (as person)
						data = AttachSpouse(data, data.FocusPerson, KinshipRole.Genderize(KinshipRole.PreferredSpouse, data.FocusPerson.Sex), dataManager);
					}
				}
				dataManager.Kinship.AttachChild(child, data.Union);
				return data;
			}

			/// <summary>
			/// Attach spouse with the specified role as long as the role doesn't already exist.
			/// * DOES NOT modify the object referenced by data.
			/// </summary>
			public static FamilyInfo AttachSpouse(FamilyInfo family, IPerson spouse, string role, IDataService dataManager)
			{
				FamilyInfo data = (FamilyInfo)family.Clone();
				// if 'person' and we have a union reference, see if a spouse exists.
				if (role.Equals(KinshipRole.PreferredSpouse))
				{
					// When the union has one open slot, the role becomes whatever fills that slot:
					// Wife if Primary is taken, Husband otherwise.
					if (data.Union != null &&
						(data.Union.Primary == null || data.Union.Secondary == null))
					{
						role = (data.Union.Primary != null) ? KinshipRole.Wife : KinshipRole.Husband;
					}
					else
					{
						// Well, here's an objection to using sex as the default value, but it's the best we have.  The fall back of 'wife' is probably the better answer.
						role = KinshipRole.Genderize(role, data.FocusPerson.Sex.Reverse());
						// If the genderized role still equals PreferredSpouse, it falls back to
						// Wife.
						if (role.Equals(KinshipRole.PreferredSpouse))
							role = KinshipRole.Wife;
					}
				}
				if (data.Union != null)
				{
					// if this is focus person and this role already exists, clear the union and detach
					// from child. This is needed if we are marking a role as 'single' - detach the old union.
					if ((role.Equals(KinshipRole.Husband) && data.Union.Primary != null) ||
						(role.Equals(KinshipRole.Wife) && data.Union.Secondary != null))
					{
						data.Child = null;
						data.Union = null;
					}
				}

				// Create an unassigned union
				if (data.Union == null)
				{
					// if the union is null, attach new relationship - otherwise we are changing the spouse
					data.Union = dataManager.Relationships.Create(new RelationshipData());
					// In a new union, the focus person takes the opposite-gender role of the
					// spouse being attached.
					if (data.Union != null)
						dataManager.Kinship.AttachSpouse(KinshipRole.ReverseGender(role), data.FocusPerson, data.Union);
				}
				// Attach spouse
				if (data.Union != null)
				{
					dataManager.Kinship.AttachSpouse(role, spouse, data.Union);
				}

				return data;
			}
		}

		public static class Media
		{
			private static bool success;

			public static IList<IMedia> Add(IMediaContainer mediaContainer, IList<String> fileList)
			{
				// default to NO categories
				return Add(mediaContainer, fileList, null);
			}

			public static IList<IMedia> Add(IMediaContainer mediaContainer, IList<String> fileList, IList<String> categoryList)
			{
				return Add(mediaContainer, fileList, categoryList, 0);
			}

			/// <summary>
			/// The files are added into the media folder of that id (0: the top).
			/// </summary>
			public static IList<IMedia> Add(IMediaContainer mediaContainer, IList<String> fileList, IList<String> categoryList, int folderId)
			{
				var newDatas = new List<MediaData>();
				foreach (var f in fileList)
				{
					newDatas.Add(new MediaData() { Caption = String.Empty, Date = DateTime.Now.ToString(), Description = String.Empty, Filename = f, ParentID = folderId });
				}

				return Add(mediaContainer, newDatas, categoryList);
			}

			/// <summary>
			/// One media record (a file, or a folder or album that holds others); null when none was made.
			/// </summary>
			public static IMedia Add(IMediaContainer mediaContainer, MediaData data, IList<String> categoryList)
			{
				var result = Add(mediaContainer, new List<MediaData> { data }, categoryList);
				return result.Count > 0 ? result[0] : null;
			}

			public static IList<IMedia> Add(IMediaContainer mediaContainer, IList<MediaData> dataList, IList<String> categoryList)
			{
				var result = new List<IMedia>();
				if (mediaContainer != null && dataList != null && dataList.Count > 0)
				{
					// create
					var fileNames = new List<String>(dataList.Count);
					foreach (var m in dataList)
					{
						fileNames.Add(m.Filename);
					}
					// Notifications are turned off only while the file-restore command runs, and
					// then turned back on.
					CommandManager.Current.DoNoSendNotification = true;
					CommandManager.Current.Execute(new Commands.CommandRestoreFiles(fileNames));
					CommandManager.Current.DoNoSendNotification = false;

					// All media records are created in one transaction, which is completed only
					// after every item has been added.
					using (var ts = new FtmTransactionScope())
					{
						foreach (var d in dataList)
						{
							IMedia media = mediaContainer.Media.Create(d);
							if (categoryList != null && categoryList.Count > 0)
							{
								foreach (String c in categoryList)
								{
									// Duplicate category names are skipped, so each category
									// appears on a media item at most once.
									if (!media.Categories.Contains(c))
									{
										media.Categories.Add(c);
									}
								}
							}
							result.Add(media);
						}

						ts.Complete();
					}
				}
				return result;
			}

			public static void Delete(IDataService dataService, IMediaContainer mediaContainer, IList<IMedia> mediaList)
			{
				Delete(dataService, mediaContainer, mediaList, false);
			}

			public static void Delete(IDataService dataService, IMediaContainer mediaContainer, IList<IMedia> mediaList, bool recycleItems)
			{
				Delete(dataService, mediaContainer, mediaList, null, recycleItems, System.Threading.CancellationToken.None, null);
			}

			/// <summary>
			/// Deletes the media one by one, reporting each (its number from 1, the count, its file)
			/// before it goes, until the token is cancelled; a tap file's album walk data is released
			/// from the pool. Returns the media deleted.
			/// </summary>
			public static IList<IMedia> Delete(IDataService dataService, IMediaContainer mediaContainer, IList<IMedia> mediaList, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool tapFilePool,
				bool recycleItems, System.Threading.CancellationToken cancellationToken, Action<int, int, string> progress)
			{
				var deleted = new List<IMedia>();
				if (mediaContainer != null && mediaList != null && mediaList.Count > 0)
				{
					var fileNames = new List<String>(mediaList.Count);
					foreach (var media in mediaList)
					{
						if (cancellationToken.IsCancellationRequested)
							break;
						progress?.Invoke(deleted.Count + 1, mediaList.Count, media.Filename);
						tapFilePool?.Clear(media.Filename);
						if (dataService != null)
						{
							dataService.Media.Delete(media);
						}

						if (mediaContainer is ISource ||
							mediaContainer is ICitation ||
							mediaContainer is IPerson ||
							mediaContainer is IFact ||
							mediaContainer is IRelationship)
						{
							// The media item is removed from the container only when the container
							// still holds it.
							var mci = mediaContainer.Media.Get(media.ID);
							if (mci != null)
							{
								mediaContainer.Media.Delete(media);
							}
						}

						fileNames.Add(media.Filename);
						deleted.Add(media);
					}

					// Files are sent to the file-delete command only when recycling is requested.
					// Otherwise only the database records are removed.
					if (recycleItems)
					{
						CommandManager.Current.DoNoSendNotification = true;
						CommandManager.Current.Execute(new Commands.CommandDeleteFiles(fileNames));
						CommandManager.Current.DoNoSendNotification = false;
					}
				}
				return deleted;
			}

			public static void Link(IMediaContainer mediaContainer, IList<IMedia> mediaList)
			{
				if (mediaContainer != null && mediaList != null && mediaList.Count > 0)
				{
					foreach (var media in mediaList)
					{
						mediaContainer.Media.Attach(media);
					}
				}
			}

			public static void Unlink(IMediaContainer mediaContainer, IList<IMedia> mediaList)
			{
				if (mediaContainer != null && mediaList != null && mediaList.Count > 0)
				{
					foreach (var media in mediaList)
					{
						IMediaContainer mc = mediaContainer;
						// special case: Citations contained in a Fact
						if (mediaContainer is IFact && media is IOwned && (media as IOwned).Owner is ICitation)
						{
							mc = (media as IOwned).Owner as IMediaContainer;
						}
						mc.Media.Detach(media);
					}
				}
			}

			public static bool Rename(IMedia mediaItem, String newName)
			{
				// this is the Rename FILE method, not just media item
				// returns success/failure
				try
				{
					if (mediaItem != null && !String.IsNullOrEmpty(newName))
					{
						// The shared success flag is reset before the command runs. The failure
						// handler clears it, and the media's filename changes only when the rename
						// succeeds.
						success = true;
						CommandManager.Current.DoNoSendNotification = true;
						CommandManager.Current.CommandFailed += new EventHandler<EventArgs<Exception>>(ReportCommandFailure);
						CommandManager.Current.Execute(new Commands.CommandRenameFile(mediaItem.Filename, newName));
						CommandManager.Current.CommandFailed -= new EventHandler<EventArgs<Exception>>(ReportCommandFailure);
						CommandManager.Current.DoNoSendNotification = false;
						if (success)
							mediaItem.Filename = newName;
					}
				}
				catch (Exception)
				{
					return false;
				}
				// This returns true even when the arguments are invalid or the command reports a
				// failure. False is returned only when an exception is thrown.
				return true;
			}

			private static void ReportCommandFailure(object sender, EventArgs<Exception> args)
			{
				success = false;
				System.Windows.Forms.MessageBox.Show(args.Data.Message, GlobalStrings.EditMediaFileErrorTitle);
			}
		}
	}
}
