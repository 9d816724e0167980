using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models.Reports
{
	/// <summary>
	/// Creates reports showing the fact timeline of a selected person,
	/// and, optionally, immediate family members and historical events.
	/// </summary>
	public sealed class PersonTimeline : BaseReportDocument
	{
		private readonly IPerson _selectedPerson;
		private readonly ITimelineReportOptions _tro;

		/// <summary> The estimated birth date of the selected person. </summary>
		private IDate _selectedPersonEstBirthDate;

		/// <summary> The estimated death date of the selected person. </summary>
		private IDate _selectedPersonEstDeathDate;

		/// <summary> All TimelineItem objects. </summary>
		private readonly List<TimelineItem> _allTimelineItems;

		/// <summary>
		/// Initializes a new instance of the <see cref="PersonTimeline"/> class.
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="tro">The timeline report options.</param>
		public PersonTimeline(IPerson selectedPerson, ITimelineReportOptions tro)
		{
			_selectedPerson = selectedPerson;
			_tro = tro;
			_selectedPersonEstBirthDate = null;
			_selectedPersonEstDeathDate = null;
			_allTimelineItems = new List<TimelineItem>();

			// A null person leaves both dates null and the item list empty.
			if (null == _selectedPerson)
			{
				return;
			}

			if (_selectedPerson.Birth != null)
			{
				_selectedPersonEstBirthDate = _selectedPerson.Birth.Date;
			}
			
			// Missing dates are estimated only when family or historical events need a lifespan
			// window. Otherwise the estimated death date stays null and only the recorded birth
			// date is kept.
			if (_tro.IncludeImmediateFamilyEvents || tro.IncludeHistoricalEvents)
			{
				InitPersonBirthDeathDates();
			}
		}

		private void InitPersonBirthDeathDates()
		{
			if (null == _selectedPerson)
			{
				return;
			}

			_selectedPersonEstBirthDate = _selectedPerson.Birth != null ? _selectedPerson.Birth.Date : null;
			_selectedPersonEstDeathDate = _selectedPerson.Death != null ? _selectedPerson.Death.Date : null;

			// If only birth date, add max life into death,
			// If only death date, subtract max life from birth,
			// else if neither, estimate using persons facts.
			if (null != _selectedPersonEstBirthDate && null == _selectedPersonEstDeathDate)
			{
				// With only a birth date, the death is assumed DeathAgeQuestionable years later,
				// keeping the same month, day and modifier.
				_selectedPersonEstDeathDate =
					Date.CreateInstance(
						SDNDate.Encode(_selectedPersonEstBirthDate.Year + DataChecker.DeathAgeQuestionable,
						_selectedPersonEstBirthDate.Month,
						_selectedPersonEstBirthDate.Day,
						_selectedPersonEstBirthDate.Modifier));
			}
			else if (null != _selectedPersonEstDeathDate && null == _selectedPersonEstBirthDate)
			{
				_selectedPersonEstBirthDate =
					Date.CreateInstance(
						SDNDate.Encode(_selectedPersonEstDeathDate.Year - DataChecker.DeathAgeQuestionable,
						_selectedPersonEstDeathDate.Month,
						_selectedPersonEstDeathDate.Day,
						_selectedPersonEstDeathDate.Modifier));
			}
			else if (null == _selectedPersonEstBirthDate && null == _selectedPersonEstDeathDate)
			{
				// With neither date known, the lifespan is centred on the mean of the person's own
				// dated events, half of DeathAgeQuestionable on each side. For example, with a
				// value of 100 and a mean in 1880, the window is 1830 to 1930. Integer division
				// drops a year from the window when the value is odd.
				var fullList = GetEventListForPerson(_selectedPerson, null);
				var dateList = new List<IDate>(fullList.Count);

				foreach (var item in fullList)
				{
					if (CancelReportGeneration) break;

					if (null != item.EventFact.Date)
					{
						dateList.Add(item.EventFact.Date);
					}
				}

				if (dateList.Count > 0)
				{
					// Only Date instances reach the mean. If none remain or the mean is null, both
					// estimates stay null and no historical events are included.
					var mean = SDNDate.CalculateMean(dateList.OfType<Date>().ToArray());
					if (null != mean)
					{
						_selectedPersonEstBirthDate =
							Date.CreateInstance(SDNDate.Encode(mean.Year - (DataChecker.DeathAgeQuestionable / 2),
							mean.Month,
							mean.Day,
							mean.Modifier));

						_selectedPersonEstDeathDate =
							Date.CreateInstance(SDNDate.Encode(mean.Year + (DataChecker.DeathAgeQuestionable / 2),
							mean.Month,
							mean.Day,
							mean.Modifier));
					}
				}
			}
		}

		/// <summary> Provides access to the TimelineItems list. </summary>
		public ReadOnlyCollection<TimelineItem> TimelineItems
		{
			// This wraps the live list rather than taking a snapshot, so items added by Generate
			// later are visible through it.
			get { return _allTimelineItems.AsReadOnly(); }
		}

		/// <summary>
		/// Gets a list of TimelineItem objects for the person.
		/// </summary>
		/// <param name="person">The person.</param>
		/// <param name="birthDate">The birth date of selected person.</param>
		/// <returns>List{TimelineItem}.</returns>
		private List<TimelineItem> GetEventListForPerson(IPerson person, IDate birthDate)
		{
			var result = new List<TimelineItem>();
			// If FindAll does not return a List<IFact>, the cast yields null. The method then
			// returns an empty list and also skips shared facts, because that loop sits inside
			// this check.
			var allFacts = person.Facts.FindAll(FactTypeHasDate()) as List<IFact>;
			if (null != allFacts)
			{
				foreach (var fact in allFacts)
				{
					if (CancelReportGeneration) break;

					if (!_tro.DateFactsOnly || fact.Date != null)
					{
						// Falls back to the first fact of the same type, so PreferredFactsOnly
						// keeps exactly one fact per type even when none is marked preferred.
						var preferredFact = person.Facts.GetPreferred(fact.Type.ID);
						if (null == preferredFact)
						{
							preferredFact = person.Facts.Find(f => f.Type.ID == fact.Type.ID);
						}

						if (null != preferredFact)
						{
							if ((!_tro.PreferredFactsOnly || fact.ID == preferredFact.ID))
							{
								if ((fact.IsPrivate && _tro.IncludePrivateFacts) || !fact.IsPrivate)
								{
									var item = new TimelineItem(person, birthDate, fact, fact.Type.ToString(), string.Empty, TimelineEventType.Individual, null, _tro);
									if (fact.Type.ID == FactTypeID.Birth)
									{
										IncludeParentageSentence(person, item);
									}

									result.Add(item);
								}
							}
						}
					}
				}

				// include shared facts (marriage, divorce, etc)...
				foreach (var relationship in person.GetRelationships(false))
				{
					if (CancelReportGeneration) break;

					var sharedFacts = relationship.Facts.FindAll(FactTypeHasDate());
					foreach (var fact in sharedFacts)
					{
						if (CancelReportGeneration) break;

						if (!_tro.DateFactsOnly || fact.Date != null)
						{
							var preferredFact = relationship.Facts.GetPreferred(fact.Type.ID) ?? sharedFacts.FirstOrDefault(f => f.Type.ID == fact.Type.ID);
							if (!_tro.PreferredFactsOnly || (preferredFact != null && fact.ID == preferredFact.ID))
							{
								if ((fact.IsPrivate && _tro.IncludePrivateFacts) || !fact.IsPrivate)
								{
									// the spouse will be the person other than the subject person.
									var spouse = person.Equals(relationship.Primary) ? relationship.Secondary : relationship.Primary;
									// A relationship with no other partner gives an empty subject
									// name.
									var spouseName = spouse == null ? string.Empty : spouse.ToString();

									var item = new TimelineItem(person, birthDate, fact, fact.Type.ToString(), spouseName, TimelineEventType.Shared, spouse, _tro);
									result.Add(item);
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Compares the dates.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns>System.Int32.</returns>
		private static int CompareDates(TimelineItem x, TimelineItem y)
		{
			var f1 = x.EventFact != null ? x.EventFact.Date : null;
			var f2 = y.EventFact != null ? y.EventFact.Date : null;
			// Items with equal dates are ordered by event name, so same-day events get a
			// repeatable order. List.Sort is not stable.
			var result = DateComparer.Default.Compare(f1, f2);
			if (result == 0)
			{
				result = (x.EventName.CompareTo(y.EventName));
			}

			return result;
		}

		/// <summary>
		/// Generates the report.
		/// </summary>
		public void Generate()
		{
			IDate primaryPersonBirthDate = null;
			// Personal events receive the recorded birth date for ages, not the estimate. Items
			// therefore get a null birth date when no birth date is recorded.
			if (_selectedPerson.Birth != null && _selectedPerson.Birth.Date != null)
			{
				primaryPersonBirthDate = _selectedPerson.Birth.Date;
			}

			var list = GetEventListForPerson(_selectedPerson, primaryPersonBirthDate);
			_allTimelineItems.AddRange(list);

			// historical facts pertaining to lifetime of person...
			if (_tro.IncludeHistoricalEvents)
			{
				var histFacts = Utils.GetHistoricalFactListForPerson(_selectedPerson);
				foreach (HistoricalFact hFact in histFacts)
				{
					if (CancelReportGeneration) break;

					var canInclude = CanIncludeHistoricalTimelineItemForPerson(hFact, _selectedPersonEstBirthDate, _selectedPersonEstDeathDate);
					if (false == canInclude) continue;

					var item = new TimelineItem((IFact)hFact, TimelineEventType.Historic, _tro);
					// Age is measured from the estimated birth date, so it can be an estimate when
					// no birth is recorded.
					var age = new Age((SDNDate)_selectedPersonEstBirthDate, (SDNDate)item.EventFact.Date);

					var ageString = age.ToString();
					// no age for events that occurred before birth. (1799? year/b4 bob)...
					if (_selectedPersonEstBirthDate != null && _selectedPersonEstBirthDate.CompareTo(item.EventFact.Date) >= 0)
					{
						ageString = string.Empty;
					}

					// The label shows the year only, then the age on a second line, or nothing
					// when the event precedes birth.
					var yearOnlyDate = Date.CreateInstance(SDNDate.Encode(item.EventFact.Date.Year, null, null, default(DateModifier)));
					item.YearAndAge = yearOnlyDate + System.Environment.NewLine + ageString;
					_allTimelineItems.Add(item);
				}
			}

			// immediate family facts pertaining to lifetime of person (parents, spouse, siblings)...
			if (_tro.IncludeImmediateFamilyEvents)
			{
				var famList = GetFamilyTimelineEventsForSelectedPerson(_selectedPerson, _selectedPersonEstBirthDate, _selectedPersonEstDeathDate);
				_allTimelineItems.AddRange(famList);
			}

			// Sorting runs once, after every source has been appended, so personal, historical and
			// family items interleave by date.
			_allTimelineItems.Sort(CompareDates);
		}



		/// <summary>
		/// Gets the family timeline events for selected person.
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <returns>IEnumerable{TimelineItem}.</returns>
		private IEnumerable<TimelineItem> GetFamilyTimelineEventsForSelectedPerson(IPerson selectedPerson, IDate startDate, IDate endDate)
		{
			var result = new List<TimelineItem>();

			// A parent shared by several parent relationships is added once.
			var familyMemberIds = new List<PersonID>();
			var siblingIds = new List<PersonID>();

			foreach (var relationship in selectedPerson.GetParents())
			{
				if (CancelReportGeneration) break;

				if (relationship.Primary != null && !familyMemberIds.Contains(relationship.Primary.ID))
				{
					familyMemberIds.Add(relationship.Primary.ID);
					var kinship = Utils.GetParentKinship(relationship.Primary).ToProper();
					var tilist = GetBDEventsForFamilyMember(selectedPerson, relationship.Primary, startDate, endDate, kinship);
					if (tilist != null && 0 < tilist.Count())
					{
						result.AddRange(tilist);
					}
				}

				if (relationship.Secondary != null && !familyMemberIds.Contains(relationship.Secondary.ID))
				{
					familyMemberIds.Add(relationship.Secondary.ID);
					var kinship = Utils.GetParentKinship(relationship.Secondary).ToProper();
					var tilist = GetBDEventsForFamilyMember(selectedPerson, relationship.Secondary, startDate, endDate, kinship);
					if (tilist != null && 0 < tilist.Count())
					{
						result.AddRange(tilist);
					}
				}

				// The parents' marriage is labelled with the Parents string rather than one
				// parent's kinship.
				var parentsString = GlobalStrings.Parents.ToProper();
				var item = GetEventForFamilyRelation(selectedPerson, relationship, FactTypeID.Marriage, startDate, endDate, parentsString);
				if (item != null)
				{
					result.Add(item);
				}

				// include siblings birth/events...
				if (_tro.IncludeSiblingFacts)
				{
					foreach (var child in relationship.GetChildren(true))
					{
						if (CancelReportGeneration) break;

						// Skips the selected person and any child already listed through another
						// parent relationship, so a half sibling reached through two parent sets
						// appears once.
						if (child == null || child.Person.ID == selectedPerson.ID || siblingIds.Contains(child.Person.ID))
							continue;

						siblingIds.Add(child.Person.ID);
						string kinship;
						// The kinship code is chosen by sex. Any sex other than male or female
						// falls to the third code.
						if (child.Person.Sex == Sex.Male)
						{
							kinship = "B".ToKinship().ToProper();
						}
						else if (child.Person.Sex == Sex.Female)
						{
							kinship = "Z".ToKinship().ToProper();
						}
						else
						{
							kinship = "G".ToKinship().ToProper();
						}

						var tilist = GetBMDEventsForFamilyChild(selectedPerson, child.Person, startDate, endDate, kinship);
						if (tilist != null && 0 < tilist.Count())
						{
							result.AddRange(tilist);
						}
					}
				}
			}

			// Parent IDs are cleared so spouses are deduplicated on their own. siblingIds is kept,
			// so a child already listed as a sibling is not listed again as a child.
			familyMemberIds.Clear();
			foreach (var relationship in selectedPerson.GetRelationships(false))
			{
				if (CancelReportGeneration) break;

				var spouse = ReportUtils.GetSpouse(selectedPerson, relationship);
				if (spouse != null && !familyMemberIds.Contains(spouse.ID))
				{
					familyMemberIds.Add(spouse.ID);
					TimelineItem item;
					var typeString = RelationshipFormatInfo.Format(relationship.Nature).ToProper();
					if (_tro.IncludeSpouseBirth)
					{
						// Passing a null end date disables the range check in
						// GetEventForFamilyMember, so a spouse's birth is shown even if it falls
						// outside the selected person's lifespan.
						item = GetEventForFamilyMember(selectedPerson, spouse, FactTypeID.Birth, startDate, null, typeString);
						if (item != null)
						{
							IncludeParentageSentence(spouse, item);
							result.Add(item);
						}
					}

					// Unlike the birth lookup, the spouse's death is kept only inside the selected
					// person's lifespan window.
					item = GetEventForFamilyMember(selectedPerson, spouse, FactTypeID.Death, startDate, endDate, typeString);
					if (item != null)
					{
						result.Add(item);
					}
				}

				foreach (var child in relationship.GetChildren(true))
				{
					if (child == null || siblingIds.Contains(child.Person.ID))
						continue;

					siblingIds.Add(child.Person.ID);

					if (CancelReportGeneration) break;

					string kinship;
					if (child.Person.Sex == Sex.Male)
					{
						kinship = "S".ToKinship().ToProper();
					}
					else if (child.Person.Sex == Sex.Female)
					{
						kinship = "D".ToKinship().ToProper();
					}
					else
					{
						kinship = "C".ToKinship().ToProper();
					}

					var tilist = GetBMDEventsForFamilyChild(selectedPerson, child.Person, startDate, endDate, kinship);
					if (tilist != null && 0 < tilist.Count())
					{
						result.AddRange(tilist);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the birth and, if in date range, the death family timeline events for selected person's family member.
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="familyMember">The family member.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="kinship">The kinship.</param>
		/// <returns>IEnumerable{TimelineItem}.</returns>
		private IEnumerable<TimelineItem> GetBDEventsForFamilyMember(IPerson selectedPerson,
			IPerson familyMember,
			IDate startDate, IDate endDate, string kinship)
		{
			var itemList = new List<TimelineItem>();

			var relatedPersonBirthEvent = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Birth, startDate, endDate, kinship);
			if (relatedPersonBirthEvent != null)
			{
				IncludeParentageSentence(familyMember, relatedPersonBirthEvent);
				itemList.Add(relatedPersonBirthEvent);
			}

			relatedPersonBirthEvent = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Death, startDate, endDate, kinship);
			if (relatedPersonBirthEvent != null)
			{
				itemList.Add(relatedPersonBirthEvent);
			}

			return itemList;
		}

		/// <summary>
		/// Gets the birth-marriage-death facts for family member 
		/// who is a child of selected person.
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="familyMember">The family member.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="kinship">The kinship.</param>
		/// <returns>IEnumerable{TimelineItem}.</returns>
		private IEnumerable<TimelineItem> GetBMDEventsForFamilyChild(IPerson selectedPerson, 
				IPerson familyMember, IDate startDate, IDate endDate, string kinship)
		{
			var itemList = new List<TimelineItem>();

			// relate children births as NOT private...
			var item = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Birth, startDate, endDate, kinship);
			// When the windowed lookup yields nothing, the preferred birth is still shown,
			// ignoring privacy and the lifespan window. This way an older sibling born before the
			// selected person still appears. Only the DateFactsOnly option can suppress it.
			if (item == null)
			{
				var fact = familyMember.Facts.GetPreferred(FactTypeID.Birth);
				if (fact != null)
				{
					if (!_tro.DateFactsOnly || fact.Date != null)
					{
						var eventName = string.Format("{0} ({1})", GlobalStrings.Birth, kinship);
						item = new TimelineItem(selectedPerson, startDate, fact, eventName, familyMember.ToString(), TimelineEventType.Family, familyMember, _tro);
					}
				}
			}

			if (item != null)
			{
				IncludeParentageSentence(familyMember, item);
				itemList.Add(item);
			}

			// get spouse info...
			var timelineItems = GetRelationshipFactsForFamilyMember(selectedPerson, familyMember, startDate, endDate, kinship);
			if (timelineItems != null)
			{
				itemList.AddRange(timelineItems);
			}

			// relate children deaths as NOT private...
			item = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Death, startDate, endDate, kinship);
			if (item != null)
			{
				itemList.Add(item);
			}

			return itemList;
		}

		/// <summary>
		/// Gets the event for family member...
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="familyMember">The family member.</param>
		/// <param name="factType">Type of the fact.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="kinship">The kinship.</param>
		/// <returns>TimelineItem.</returns>
		private TimelineItem GetEventForFamilyMember(IPerson selectedPerson, 
				IPerson familyMember, FactTypeID factType, IDate startDate, IDate endDate, string kinship)
		{
			TimelineItem result = null;

			if (familyMember != null)
			{
				var fact = familyMember.Facts.GetPreferred(factType);
				if (fact != null)
				{
					if ((fact.IsPrivate && _tro.IncludePrivateFacts) || !fact.IsPrivate)
					{
						if (fact.Date != null && fact.Date.Year != null)
						{
							// Both bounds are inclusive. A null bound on either side turns
							// filtering off.
							if (startDate == null || endDate == null || (startDate.CompareTo(fact.Date) <= 0 && endDate.CompareTo(fact.Date) >= 0))
							{
								var eventName = string.Format("{0} ({1})", fact.Type.ToString(), kinship);
								result = new TimelineItem(selectedPerson, startDate, fact, eventName, familyMember.ToString(), TimelineEventType.Family, familyMember, _tro);
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the relationship facts family member.
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="familyMember">The family member.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="kinship">The kinship.</param>
		/// <returns>IReadOnlyList{TimelineItem}.</returns>
		private IReadOnlyList<TimelineItem> GetRelationshipFactsForFamilyMember(IPerson selectedPerson, 
				IPerson familyMember, IDate startDate, IDate endDate, string kinship)
		{
			// Returns null rather than an empty list when nothing matches. Callers check for null.
			if (familyMember == null)
				return null;

			List<TimelineItem> result = null;
			var relationships = familyMember.GetRelationships(false);
			foreach (var relationship in relationships)
			{
				var relationshipFacts = relationship.Facts.FindAll(FactTypeHasDate());
				foreach (var relFact in relationshipFacts)
				{
					if (CancelReportGeneration) break;

					if (!_tro.DateFactsOnly || relFact.Date != null)
					{
						var preferred = relationship.Facts.GetPreferred(relFact.Type.ID) ?? relationshipFacts.FirstOrDefault(f => f.Type.ID == relFact.Type.ID);
						if (_tro.PreferredFactsOnly && (preferred == null || relFact.ID != preferred.ID))
						{
							continue;
						}

						if (relFact != null)
						{
							if ((relFact.IsPrivate && _tro.IncludePrivateFacts) || !relFact.IsPrivate)
							{
								if (relFact.Date != null && relFact.Date.Year != null)
								{
									if (startDate == null || endDate == null || (startDate.CompareTo(relFact.Date) <= 0 && endDate.CompareTo(relFact.Date) >= 0))
									{
										var eventName = string.Format("{0} ({1})", relFact.Type.ToString(), kinship);
										var item = new TimelineItem(selectedPerson, startDate, relFact,
											eventName, familyMember.ToString(), TimelineEventType.Family, familyMember, _tro);
										if (result == null)
											result = new List<TimelineItem>() {item};
										else result.Add(item);
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the event for family subject...
		/// </summary>
		/// <param name="selectedPerson">The selected person.</param>
		/// <param name="relationship"> relationship </param>
		/// <param name="factType">Type of the fact.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <param name="kinship">The kinship.</param>
		/// <returns>TimelineItem.</returns>
		private TimelineItem GetEventForFamilyRelation(IPerson selectedPerson, 
				IRelationship relationship, FactTypeID factType, IDate startDate, IDate endDate, string kinship)
		{
			TimelineItem result = null;

			if (relationship != null)
			{
				var fact = relationship.Facts.GetPreferred(factType);
				if (fact != null)
				{
					if ((fact.IsPrivate && _tro.IncludePrivateFacts) || !fact.IsPrivate)
					{
						if (fact.Date != null && fact.Date.Year != null)
						{
							if (startDate == null || endDate == null || (startDate.CompareTo(fact.Date) <= 0 && endDate.CompareTo(fact.Date) >= 0))
							{
								var eventName = string.Format("{0} ({1})", fact.Type.ToString(), kinship);
								var subject = relationship.ToString();
								IPerson aFamilyMember;
								// Get family member photo
								if (relationship.Primary != null && relationship.Primary.Photo != null)
									aFamilyMember = relationship.Primary;
								else if (relationship.Secondary != null && relationship.Secondary.Photo != null)
									aFamilyMember = relationship.Secondary;
								else
									aFamilyMember = relationship.Primary ?? relationship.Secondary;
								result = new TimelineItem(selectedPerson, startDate, fact,
									eventName, subject, TimelineEventType.Family, aFamilyMember, _tro);
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Includes the parentage sentence.
		/// </summary>
		/// <param name="person">The person.</param>
		/// <param name="item">The item.</param>
		private void IncludeParentageSentence(IPerson person, TimelineItem item)
		{
			// A parentage sentence is added only when custom fact sentences and parentage are both
			// enabled.
			if (!_tro.UseCustomFactSentences)
				return;

			if (!_tro.IncludeParentage)
				return;

			if (person == null)
				return;

			if (item == null)
				return;

			var includeOptions = new IncludedItemOptions(((IFact)person.Name).Type.ID);
			var psg = new ParentageStringGenerator(new NameStringGenerator(ReportUtils.Privatize, includeOptions), true);
			var parentString = psg.GetParentageSentence(person);
			if (string.IsNullOrEmpty(parentString))
				return;

			// The space separates existing text from the sentence without adding a leading space
			// to an empty EventDate.
			if (!string.IsNullOrEmpty(item.EventDate))
			{
				item.EventDate += " ";
			}

			item.EventDate += parentString;
		}

		/// <summary>
		/// Determines whether this instance can include the specified person historical fact item.
		/// </summary>
		/// <remarks>
		/// If both person dates are unknown the historical event is not included.
		/// </remarks>
		/// <param name="historicalFact">The historical event item.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		/// <returns>
		///   <c>true</c> if this instance can include the specified person historical fact item; otherwise, <c>false</c>.
		/// </returns>
		private static bool CanIncludeHistoricalTimelineItemForPerson(IFact historicalFact, IDate startDate, IDate endDate)
		{
			// InitPersonBirthDeathDates always sets both bounds or neither, so this check decides
			// whether any historical events appear.
			if (startDate == null && endDate == null)
			{
				return false;
			}

			bool canAdd;
			// A ranged historical date is kept when it overlaps the lifespan at all. For example,
			// an event spanning 1861 to 1865 is kept for a person born in 1864.
			var historicalFactDateAsRange = historicalFact.Date as IRange<IDate>;
			if (null != historicalFactDateAsRange)
			{
				canAdd = endDate == null || startDate == null ||
					(startDate.CompareTo(historicalFactDateAsRange.End) <= 0 && endDate.CompareTo(historicalFactDateAsRange.Begin) >= 0);
			}
			else
			{
				canAdd = endDate == null || startDate == null ||
					(startDate.CompareTo(historicalFact.Date) <= 0 && endDate.CompareTo(historicalFact.Date) >= 0);
			}

			return canAdd;
		}

		/// <summary>
		/// Gets a predicate that returns true for any fact type that has Date as its attribute (has date).
		/// </summary>
		/// <returns>Predicate{IFact}.</returns>
		private static Predicate<IFact> FactTypeHasDate()
		{
			// A fact passes when its type's Info flags include the Date attribute bit.
			return fact => (fact.Type.Info & FactTypeInfo.HasDate) > 0;
		}
	}
}
