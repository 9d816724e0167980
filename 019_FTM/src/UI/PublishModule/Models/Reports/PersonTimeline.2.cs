/*
 * Builds a date-sorted list of timeline entries for one person. It takes the person's own facts
 * and the facts shared through that person's relationships, and can add historical events and the
 * birth, marriage and death events of parents, siblings, partners and children. The constructor
 * works out an estimated birth and death date, which later bound which family and historical
 * events are taken in. When only one of the two dates exists, or neither, the missing ends are
 * derived from DataChecker.DeathAgeQuestionable. Generate fills and sorts the list that
 * TimelineItems exposes. Every loop stops early once CancelReportGeneration is set, leaving a
 * partial list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using KinshipNames = FTM.Shared.GlobalStrings;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class PersonTimeline : BaseReportDocument 
    {
        /// <summary>
        /// The person whose timeline is built; when null, the constructor returns before setting
        /// either estimated date.
        /// </summary>
        readonly IPerson _selectedPerson;
        /// <summary>
        /// Report options that decide which facts and which event groups are included throughout.
        /// </summary>
        readonly TimelineReportOptions _tro;
        /// <summary>
        /// Lower end of the window used to filter family and historical events; taken from the
        /// birth fact or estimated, and null when nothing allows an estimate.
        /// </summary>
        IDate _selectedPersonEstBirthDate;
        /// <summary>
        /// Upper end of that window; only filled when family or historical events are requested.
        /// </summary>
        IDate _selectedPersonEstDeathDate;

        /// <summary>
        /// List of facts used in timeline
        /// </summary>
        readonly List<TimelineItem> _allTimelineItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonTimeline"/> class.
        /// </summary>
        /// <param name="selectedPerson">The selected person.</param>
        /// <param name="tro">The timeline report options.</param>
        public PersonTimeline(IPerson selectedPerson, TimelineReportOptions tro)
        {
            _selectedPerson = selectedPerson;
            _tro = tro;
            _selectedPersonEstBirthDate = null;
            _selectedPersonEstDeathDate = null;
            _allTimelineItems = new List<TimelineItem>();

            // With no person there is nothing to estimate, so both estimates stay null and the
            // list stays empty.
            if (_selectedPerson == null)
                return;

            // The birth date is kept even when neither family nor historical events are wanted, so
            // the estimated birth never depends on those options.
            if (_selectedPerson.Birth != null)
                _selectedPersonEstBirthDate = _selectedPerson.Birth.Date;

            // The full estimate, including a derived death date, is only needed to filter family
            // and historical events.
            if (_tro.IncludeImmediateFamilyEvents || tro.IncludeHistoricalEvents)
                InitPersonBirthDeathDates();
        }

        /// <summary>
        /// Inits the person birth/death dates.
        /// </summary>
        private void InitPersonBirthDeathDates()
        {
            if (_selectedPerson == null)
                return;

            // Re-reads the birth date and reads the death date; either is null when its fact is
            // missing.
            _selectedPersonEstBirthDate = _selectedPerson.Birth == null ? null : _selectedPerson.Birth.Date;
            _selectedPersonEstDeathDate = _selectedPerson.Death == null ? null : _selectedPerson.Death.Date;

            // if birthdate is not null and deathdate is null
            if (_selectedPersonEstBirthDate != null && _selectedPersonEstDeathDate == null)
            {
                // Only birth known: the death estimate keeps the birth's month, day and modifier
                // and moves the year forward by DataChecker.DeathAgeQuestionable, so birth year Y
                // gives a window from Y to Y plus that constant.
                _selectedPersonEstDeathDate = Date.CreateInstance(SDNDate.Encode(_selectedPersonEstBirthDate.Year + DataChecker.DeathAgeQuestionable,
                    _selectedPersonEstBirthDate.Month, _selectedPersonEstBirthDate.Day, _selectedPersonEstBirthDate.Modifier));
            }
            else if (_selectedPersonEstDeathDate != null && _selectedPersonEstBirthDate == null)  // if deathdate is not null and birthdate is null
            {
                // Only death known: the mirror case, moving the death year back by the same
                // constant to estimate birth.
                _selectedPersonEstBirthDate = Date.CreateInstance(SDNDate.Encode(_selectedPersonEstDeathDate.Year - DataChecker.DeathAgeQuestionable,
                    _selectedPersonEstDeathDate.Month, _selectedPersonEstDeathDate.Day, _selectedPersonEstDeathDate.Modifier));
            }
            else if (_selectedPersonEstBirthDate == null && _selectedPersonEstDeathDate == null)
            {
                // create a list of all the dates of items in the Timeline
                List<TimelineItem> events = GetEventListForPerson(_selectedPerson, null);
                // With neither date, the person's own and shared facts are gathered with no birth
                // date, since none is known, and their dates are collected.
                List<IDate> factDates = new List<IDate>(events.Count);
                foreach (TimelineItem item in events)
                {
                    if (CancelReportGeneration)
                        break;

                    // Undated facts are skipped so they carry no weight in the mean.
                    if (item.EventFact.Date != null)
                        factDates.Add(item.EventFact.Date);
                }

                // estimated dates lie half the questionable death age either side of the mean event date
                if (factDates.Count > 0)
                {
                    // Only Date instances take part in the mean; a null result leaves both
                    // estimates null.
                    IDate meanDate = SDNDate.CalculateMean(factDates.OfType<Date>().ToArray());
                    if (meanDate != null)
                    {
                        // Integer division halves the constant, so with an odd constant the
                        // remainder is dropped and the window is one year shorter than the
                        // constant itself.
                        _selectedPersonEstBirthDate = Date.CreateInstance(SDNDate.Encode(
                            meanDate.Year - DataChecker.DeathAgeQuestionable/2, meanDate.Month, meanDate.Day, meanDate.Modifier));
                        _selectedPersonEstDeathDate = Date.CreateInstance(SDNDate.Encode(
                            meanDate.Year + DataChecker.DeathAgeQuestionable/2, meanDate.Month, meanDate.Day, meanDate.Modifier));
                    }
                }
            }
        }

        /// <summary>
        /// Gets all timeline items.
        /// </summary>
        /// <value>All timeline items.</value>
        public ReadOnlyCollection<TimelineItem> TimelineItems { get { return _allTimelineItems.AsReadOnly(); } }

        /// <summary>
        /// Collects the person's facts whose type carries a date, then the dated-type facts of each
        /// relationship as shared events, applying the same date, preferred and privacy filters to
        /// both; birthDate is passed unchanged into every TimelineItem.
        /// </summary>
        private List<TimelineItem> GetEventListForPerson(IPerson person, IDate birthDate)
        {
            List<TimelineItem> tlItems = new List<TimelineItem>();
            // The as-cast yields null if FindAll does not return a List, and then nothing is
            // collected, not even shared facts.
            List<IFact> eventList = person.Facts.FindAll(FactTypeHasDate()) as List<IFact>;

            if (eventList != null)
            {
                // add the facts of this person
                foreach (IFact fact in eventList)
                {
                    if (CancelReportGeneration) break;
                    // With DateFactsOnly, facts of a dated type that have no actual date are
                    // dropped.
                    if (_tro.DateFactsOnly && fact.Date == null) continue;
                    // A fact is kept only if it is the preferred fact of its type, or the first
                    // of its type when none is marked preferred.
                    if (_tro.PreferredFactsOnly && fact.ID != (person.Facts.GetPreferred(fact.Type.ID) ?? person.Facts.Find(f => f.Type.ID == fact.Type.ID)).ID)
                        continue;

                    // Private facts appear only when the options allow them.
                    if (fact.IsPrivate && !_tro.IncludePrivateFacts)
                        continue;

                    // Own facts become Individual entries with an empty second label and no
                    // related person.
                    TimelineItem tlItem =
                        new TimelineItem(person,
                                         birthDate,
                                         fact,
                                         fact.Type.ToString(),
                                         string.Empty,
                                         TimelineEventType.Individual,
                                         null,
                                         _tro);
                    // Birth entries may get a parentage sentence appended, subject to options.
                    if (fact.Type.ID == FactTypeID.Birth)
                        IncludeParentageSentence(person, tlItem);
                    tlItems.Add(tlItem);
                }

                // add the shared facts from spouses
                foreach (IRelationship spouseRel in person.GetRelationships(false))
                {
                    // Relationships from GetRelationships(false) supply the shared facts; each one
                    // is filtered exactly like the person's own.
                    if (CancelReportGeneration) break;

                    foreach (IFact fact in spouseRel.Facts.FindAll(FactTypeHasDate()))
                    {
                        if (CancelReportGeneration) break;
                        if (_tro.DateFactsOnly && fact.Date == null) continue;
                        if (_tro.PreferredFactsOnly && fact.ID != (spouseRel.Facts.GetPreferred(fact.Type.ID) ?? spouseRel.Facts.Find(f => f.Type.ID == fact.Type.ID)).ID) continue;
                        if (fact.IsPrivate && !_tro.IncludePrivateFacts) continue;

                        // ok, we have to use this sharedfact
                        IPerson spouse = person.Equals(spouseRel.Primary) ? spouseRel.Secondary : spouseRel.Primary;
                        // The partner is whichever side of the relationship is not this person; a
                        // missing partner gives an empty label.
                        string spouseStr = spouse == null ? string.Empty : spouse.ToString();

                        // Shared entries carry the partner's name and the partner as the related
                        // person.
                        TimelineItem tlItem = new TimelineItem(person, birthDate, fact, fact.Type.ToString(), spouseStr, TimelineEventType.Shared, spouse, _tro);
                        tlItems.Add(tlItem);
                    }
                }
            }

            return tlItems;
        }

        /// <summary>
        /// Orders entries by fact date through DateComparer.Default, treating an entry without a
        /// fact as having a null date, and breaks ties by comparing event names with
        /// string.CompareTo.
        /// </summary>
        private static int CompareDates(TimelineItem x, TimelineItem y)
        {
            IDate xDate = x.EventFact != null ? x.EventFact.Date : null;
            IDate yDate = y.EventFact != null ? y.EventFact.Date : null;

            int compVal = DateComparer.Default.Compare(xDate, yDate);

            // in case of tie, compare the event items
            if (compVal == 0)
                compVal = x.EventName.CompareTo(y.EventName);

            return compVal;
        }

        /// <summary>
        /// Fills the list in a fixed order, own and shared facts, then historical events, then
        /// family events, and sorts it at the end. The list is not cleared here, so each call adds
        /// to whatever earlier calls left.
        /// </summary>
        public void Generate()
        {
            IDate birthDate = null;
            // The actual birth date, not the estimate, is passed on for the person's own entries.
            if (_selectedPerson.Birth != null && _selectedPerson.Birth.Date != null)
                birthDate = _selectedPerson.Birth.Date;

            List<TimelineItem> tlItems = GetEventListForPerson(_selectedPerson, birthDate);
            _allTimelineItems.AddRange(tlItems);

            // include historical events
            if (_tro.IncludeHistoricalEvents)
            {
                // Candidate historical facts come from a shared utility and are kept only when
                // they fit the estimated lifetime.
                var allHistoricalFacts = FTM.Shared.Utils.GetHistoricalFactListForPerson(_selectedPerson);
                foreach (HistoricalFact factHistorical in allHistoricalFacts)
                {
                    if (CancelReportGeneration) break;
                    if (CanIncludeHistoricalTimelineItemForPerson(factHistorical, _selectedPersonEstBirthDate, _selectedPersonEstDeathDate))
                    {
                        TimelineItem timelineItemHistorical = new TimelineItem(factHistorical, TimelineEventType.Historic, _tro);
                        // Age runs from the estimated birth to the historical event's date.
                        string age = new Age((SDNDate)_selectedPersonEstBirthDate, (SDNDate)timelineItemHistorical.EventFact.Date).ToString();
                        // An event on or before the estimated birth shows no age.
                        if (_selectedPersonEstBirthDate != null && _selectedPersonEstBirthDate.CompareTo(timelineItemHistorical.EventFact.Date) >= 0)
                            age = string.Empty;

                        // The label shows only the event's year, with month and day dropped,
                        // followed by the age on a new line.
                        Date dateYear = Date.CreateInstance(SDNDate.Encode(timelineItemHistorical.EventFact.Date.Year, null, null, DateModifier.None));
                        timelineItemHistorical.YearAndAge = dateYear + Environment.NewLine + age;
                        _allTimelineItems.Add(timelineItemHistorical);
                    }
                }
            }

            // include family events subreport
            if (_tro.IncludeImmediateFamilyEvents)
            {
                // Family events are filtered by the same estimated window as historical ones.
                var familyEvents = GetFamilyTimelineEventsForSelectedPerson(_selectedPerson, _selectedPersonEstBirthDate, _selectedPersonEstDeathDate);
                _allTimelineItems.AddRange(familyEvents);
            }

            // List.Sort is not stable, so entries equal in both date and name may come out in any
            // order.
            _allTimelineItems.Sort(CompareDates);
        }

        /// <summary>
        /// Walks each parent relationship for the parents' births and deaths, their marriage and,
        /// if enabled, the siblings. It then walks each of the person's relationships for the
        /// partner's birth and death and for the children. peopleUsed stops a parent found in two
        /// parent relationships, or a partner in two relationships, from being listed twice.
        /// siblingsUsed does the same for siblings and children, and both walks share it, so a
        /// child already listed as a sibling is not listed again.
        /// </summary>
        private IEnumerable<TimelineItem> GetFamilyTimelineEventsForSelectedPerson(IPerson selectedPerson, IDate startDate, IDate endDate)
        {
            List<TimelineItem> itemList = new List<TimelineItem>();

            List<PersonID> peopleUsed = new List<PersonID>();
            List<PersonID> siblingsUsed = new List<PersonID>();
            IList<IRelationship> parentsList = selectedPerson.GetParents();
            foreach (IRelationship parentRelationship in parentsList)
            {
                if (CancelReportGeneration) break;

                // Parents B/D/M events
                if (parentRelationship.Primary != null && !peopleUsed.Contains(parentRelationship.Primary.ID))
                {
                    peopleUsed.Add(parentRelationship.Primary.ID);
                    // The parent's kinship label is built from the parent and capitalised;
                    // Secondary below is handled the same way.
                    string kinship = FTM.Shared.Utils.GetParentKinship(parentRelationship.Primary).ToProper();
                    IEnumerable<TimelineItem> bdetiList = GetBDEventsForFamilyMember(selectedPerson, parentRelationship.Primary, startDate, endDate, kinship);
                    if (bdetiList != null && bdetiList.Count() > 0)
                        itemList.AddRange(bdetiList);
                }

                if (parentRelationship.Secondary != null && !peopleUsed.Contains(parentRelationship.Secondary.ID))
                {
                    peopleUsed.Add(parentRelationship.Secondary.ID);
                    string kinship = FTM.Shared.Utils.GetParentKinship(parentRelationship.Secondary).ToProper();
                    IEnumerable<TimelineItem> bdetiList = GetBDEventsForFamilyMember(selectedPerson, parentRelationship.Secondary, startDate, endDate, kinship);
                    if (bdetiList != null && bdetiList.Count() > 0)
                        itemList.AddRange(bdetiList);
                }

                // Parents relationship
                string relKinship = KinshipNames.Parents.ToProper();
                // The parents' marriage is a fact of the relationship itself, listed once per
                // parent relationship and labelled with both names.
                TimelineItem tliRelationship = GetEventForFamilyRelation(selectedPerson, parentRelationship, FactTypeID.Marriage, startDate, endDate, relKinship);
                if (tliRelationship != null)
                    itemList.Add(tliRelationship);

                // Siblings BMD events
                if (_tro.IncludeSiblingFacts)
                {
                    foreach (IChild siblingChild in parentRelationship.GetChildren(true))
                    {
                        if (CancelReportGeneration) break;
                        // The selected person is left out of their own siblings, and a sibling
                        // reached through a second parent relationship is skipped.
                        if (siblingChild != null && siblingChild.Person.ID != selectedPerson.ID && !siblingsUsed.Contains(siblingChild.Person.ID))
                        {
                            siblingsUsed.Add(siblingChild.Person.ID);
                            // The kinship code is chosen by sex, with a third code when sex is
                            // neither male nor female.
                            string siblingKinship = siblingChild.Person.Sex == Sex.Male ? "B".ToKinship().ToProper() : siblingChild.Person.Sex == Sex.Female ? "Z".ToKinship().ToProper() : "G".ToKinship().ToProper();
                            IEnumerable<TimelineItem> bdetiSiblingList = GetBMDEventsForFamilyChild(selectedPerson, siblingChild.Person, startDate, endDate, siblingKinship);
                            if (bdetiSiblingList != null && bdetiSiblingList.Count() > 0)
                                itemList.AddRange(bdetiSiblingList);
                        }
                    }
                }
            }

            // Spouse BD events
            peopleUsed.Clear();
            // peopleUsed was cleared just before this loop, so from here on it tracks partners
            // only.
            foreach (IRelationship spouseRelationship in selectedPerson.GetRelationships(false))
            {
                if (CancelReportGeneration) break;

                IPerson spouse = ReportUtils.GetSpouse(selectedPerson, spouseRelationship);
                if (spouse != null && !peopleUsed.Contains(spouse.ID))
                {
                    peopleUsed.Add(spouse.ID);
                    TimelineItem tliSpouse;
                    // The partner's kinship label comes from the nature of the relationship.
                    string kinship = RelationshipFormatInfo.Format(spouseRelationship.Nature).ToProper();
                    if (_tro.IncludeSpouseBirth)
                    {
                        // Passing null as the end date turns the window check off, so the
                        // partner's birth is listed whatever its date.
                        tliSpouse = GetEventForFamilyMember(selectedPerson, spouse, FactTypeID.Birth, startDate, null, kinship);
                        if (tliSpouse != null)
                        {
                            IncludeParentageSentence(spouse, tliSpouse);
                            itemList.Add(tliSpouse);
                        }
                    }

                    // The partner's death, unlike the birth, must fall inside the window.
                    tliSpouse = GetEventForFamilyMember(selectedPerson, spouse, FactTypeID.Death, startDate, endDate, kinship);
                    if (tliSpouse != null)
                        itemList.Add(tliSpouse);
                }

                // Children
                foreach (IChild childChild in spouseRelationship.GetChildren(true))
                {
                    // Each child's ID is recorded before the cancel check, so a child met again
                    // under another relationship is skipped.
                    if (childChild != null && !siblingsUsed.Contains(childChild.Person.ID))
                    {
                        siblingsUsed.Add(childChild.Person.ID);
                        if (CancelReportGeneration) break;
                        // The child's kinship code is chosen by sex in the same way as for
                        // siblings.
                        string childKinship = childChild.Person.Sex == Sex.Male ? "S".ToKinship().ToProper() : childChild.Person.Sex == Sex.Female ? "D".ToKinship().ToProper() : "C".ToKinship().ToProper();
                        IEnumerable<TimelineItem> bdetiChildList = GetBMDEventsForFamilyChild(selectedPerson, childChild.Person, startDate, endDate, childKinship);
                        if (bdetiChildList != null && bdetiChildList.Count() > 0)
                            itemList.AddRange(bdetiChildList);
                    }
                }
            }
            return itemList;
        }
        /// <summary>
        /// Returns the parent's birth entry, with a parentage sentence when enabled, and death
        /// entry when each passes GetEventForFamilyMember; the list may be empty but is never null.
        /// </summary>
        private IEnumerable<TimelineItem> GetBDEventsForFamilyMember(IPerson selectedPerson, IPerson familyMember, IDate startDate, IDate endDate, string kinship)
        {
            List<TimelineItem> tlItemList = new List<TimelineItem>();
            TimelineItem tli = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Birth, startDate, endDate, kinship);
            if (tli != null)
            {
                IncludeParentageSentence(familyMember, tli);
                tlItemList.Add(tli);
            }

            tli = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Death, startDate, endDate, kinship);
            if (tli != null)
                tlItemList.Add(tli);

            return tlItemList;
        }

        /// <summary>
        /// Like GetBDEventsForFamilyMember, but also adds a marriage entry and has a fallback for
        /// the birth.
        /// </summary>
        IEnumerable<TimelineItem> GetBMDEventsForFamilyChild(IPerson selectedPerson, IPerson familyMember, IDate startDate, IDate endDate, string kinship)
        {
            List<TimelineItem> tlItemList = new List<TimelineItem>();
            TimelineItem tli = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Birth, startDate, endDate, kinship);

            // if no birth event was found in range, include the preferred birth anyway
            if (tli == null)
            {
                // Fallback: the preferred birth is listed even when it lies outside the window or
                // has no year, though with DateFactsOnly it still needs a date; its name uses
                // GlobalStrings.Birth instead of the fact type.
                IFact factBirth = familyMember.Facts.GetPreferred(FactTypeID.Birth);
                if (factBirth != null && (!_tro.DateFactsOnly || factBirth.Date != null))
                {
                    string kinshipBirth = string.Format("{0} ({1})", GlobalStrings.Birth, kinship);
                    tli = new TimelineItem(selectedPerson, startDate, factBirth, kinshipBirth, 
                        familyMember.ToString(), TimelineEventType.Family, familyMember, _tro);
                }
            }
            
            if (tli != null)
            {
                IncludeParentageSentence(familyMember, tli);
                tlItemList.Add(tli);
            }

            // Marriage is looked up among the family member's own facts, not among any
            // relationship's facts.
            tli = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Marriage, startDate, endDate, kinship);
            if (tli != null)
                tlItemList.Add(tli);

            tli = GetEventForFamilyMember(selectedPerson, familyMember, FactTypeID.Death, startDate, endDate, kinship);
            if (tli != null)
                tlItemList.Add(tli);

            return tlItemList;
        }

        /// <summary>
        /// Returns an entry for the member's preferred fact of the given type. It returns null when
        /// there is no member or no such fact, when the fact is private and private facts are
        /// excluded, or when the fact lacks a date or year.
        /// </summary>
        private TimelineItem GetEventForFamilyMember(IPerson selectedPerson, IPerson familyMember, FactTypeID factType, IDate startDate, IDate endDate, string kinship)
        {
            TimelineItem item = null;
            if (familyMember != null)
            {
                IFact factEvent = familyMember.Facts.GetPreferred(factType);
                if (factEvent != null && !(factEvent.IsPrivate && !_tro.IncludePrivateFacts) && factEvent.Date != null && factEvent.Date.Year != null)
                {
                    // Check for date range for B-D-M events
                    if (startDate == null || endDate == null || (startDate.CompareTo(factEvent.Date) <= 0 && endDate.CompareTo(factEvent.Date) >= 0))
                    {
                        // Reached only when the date lies inside the window, ends included, or
                        // when either end is null; a 1850–1920 window keeps a 1920 event but not a
                        // 1921 one. The name reads as the fact type followed by the kinship in
                        // brackets.
                        string eventName = string.Format("{0} ({1})", factEvent.Type, kinship);
                        item = new TimelineItem(selectedPerson, startDate, factEvent, eventName, familyMember.ToString(), TimelineEventType.Family, familyMember, _tro);
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Same filters and window as GetEventForFamilyMember, but applied to a relationship's
        /// preferred fact, with both members' names as the label.
        /// </summary>
        TimelineItem GetEventForFamilyRelation(IPerson selectedPerson, IRelationship relationship, FactTypeID factType, IDate startDate, IDate endDate, string kinship)
        {
            TimelineItem item = null;
            if (relationship != null)
            {
                IFact factEvent = relationship.Facts.GetPreferred(factType);
                if (factEvent != null && !(factEvent.IsPrivate && !_tro.IncludePrivateFacts) && factEvent.Date != null && factEvent.Date.Year != null)
                {
                    // Check for date range for relationship events
                    if (startDate == null || endDate == null || (startDate.CompareTo(factEvent.Date) <= 0 && endDate.CompareTo(factEvent.Date) >= 0))
                    {
                        string eventName = string.Format("{0} ({1})", factEvent.Type, kinship);
                        string members = relationship.ToString();
                        // The entry's picture person is the first member with a photo, Primary
                        // before Secondary; when neither has one, Primary, or Secondary if Primary
                        // is null.
                        IPerson pictureOnlyPerson = relationship.Primary != null && relationship.Primary.Photo != null ? relationship.Primary : relationship.Secondary != null && relationship.Secondary.Photo != null ? relationship.Secondary : relationship.Primary ?? relationship.Secondary;
                        item = new TimelineItem(selectedPerson, startDate, factEvent, eventName, members, TimelineEventType.Family, pictureOnlyPerson, _tro);
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Appends the person's parentage sentence to the entry's EventDate text, with a space
        /// first when text already exists. It does nothing unless custom sentences and parentage
        /// are both enabled, and also does nothing when either argument is null or the sentence is
        /// empty.
        /// </summary>
        void IncludeParentageSentence(IPerson person, TimelineItem item)
        {
            if (!_tro.UseCustomFactSentences)
                return;

            if (!_tro.IncludeParentage)
                return;

            if (person == null)
                return;

            if (item == null)
                return;

            IncludedItemOptions iio = new IncludedItemOptions(person.Name.Type);
            // The sentence is built with names passed through ReportUtils.Privatize and formatted
            // for the person's name type.
            string parentageSentence = new FTM.Charting.Shared.Utilities.ParentageStringGenerator(new FTM.Charting.Shared.Utilities.NameStringGenerator(ReportUtils.Privatize, iio), true).GetParentageSentence(person);
            if (string.IsNullOrEmpty(parentageSentence))
                return;

            if (!string.IsNullOrEmpty(item.EventDate))
                item.EventDate += " ";
            item.EventDate += parentageSentence;
        }

        /// <summary>
        /// Returns false only when both bounds are null, and keeps every fact when exactly one
        /// bound is null. A ranged date is kept when it overlaps the window, so a 1900–1910 event
        /// fits a 1850–1920 life. A single date must fall inside the window, ends included.
        /// </summary>
        static bool CanIncludeHistoricalTimelineItemForPerson(IFact historicalFact, IDate startDate, IDate endDate)
        {
            if (startDate == null && endDate == null)
                return false;

            IRange<IDate> range = historicalFact.Date as IRange<IDate>;
            if (range != null)
            {
                return startDate == null || endDate == null
                    || (startDate.CompareTo(range.End) <= 0 && endDate.CompareTo(range.Begin) >= 0);
            }

            return startDate == null || endDate == null
                   || (startDate.CompareTo(historicalFact.Date) <= 0 && endDate.CompareTo(historicalFact.Date) >= 0);
        }

        /// <summary>
        /// Selects facts whose type has the HasDate flag; it tests the fact's type, not whether
        /// this particular fact holds a date.
        /// </summary>
        static Predicate<IFact> FactTypeHasDate()
        {
            return (fact) => (fact.Type.Info & FactTypeInfo.HasDate) != 0;
        }

    }
}
