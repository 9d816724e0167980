using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// This class is used to create an individual report document.
    /// </summary>
    public sealed class IndividualReportDocument : BaseReportDocument
    {
        private bool noteWritten;

        private List<SourceID> sourceXref = new List<SourceID>();

        /// <summary>
        /// This constructor initializes the reportOptions and dbManager objects.
        /// </summary>
        /// <param name="reportOptions">A BaseReportOptions to set</param>
        /// <param name="dbManager">An IDataService to set</param>
        public IndividualReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "IndividualReport";
        }

        /// <summary>
        /// Create Individual Report including its notes.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Name rows look up includedItemsLookup by fact type, so a default entry with general
            // "G" formats is added when the user did not include Name; without it the lookup would
            // throw.
            if (!includedItemsLookup.ContainsKey((int)FactTypeID.Name))
            {
                var item = new IncludedItemOptions
                {
                    FactTypeID = FactTypeID.Name,
                    FactFormatString = "G",
                    NameFormatString = "G"
                };
                includedItemsLookup.Add((int)FactTypeID.Name, item);
            }

            TextOptions textOptions;
            // TryGetValue leaves the options null when the key is missing, and later calls read
            // their font and colour without checking.
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);

            TextOptions sourceTextOptions;
            reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Sources, out sourceTextOptions);

            var nameOptions = ReportUtils.GetNameOptions(reportOptions.ItemsToIncludeOptions.IncludedItemsList);
            var personFormatInfo = ReportUtils.PersonFormatInfoFactory(nameOptions);
            //// write details

            sourceXref = new List<SourceID>();
            WritePersonInfo(reportOptions.RootPerson, nameOptions);

            // The flag is reset after the person info is written and before any note writer runs,
            // so the "no notes" row reflects only notes written in this pass.
            noteWritten = false;
            WritePersonNotes(textOptions);

            if (reportOptions.ItemsToIncludeOptions.NotesRelationshipInclude)
            {
                WriteRelationshipNotes(textOptions);
            }

            WriteFactsAndFactNotes(nameOptions, textOptions);
            WriteRelationshipsAndRelationshipNotes(nameOptions, textOptions, personFormatInfo);

            // Relationship notes written by WriteRelationshipNotes do not set the flag, so a
            // report holding only those still gets the "no notes" row.
            if (!noteWritten)
            {
                WriteNote(null, GlobalStrings.NotePersonGeneralNoteLabel, GlobalStrings.Publsih_NoNotes, textOptions);
            }

            // Sources are skipped when the report is privatized, even though fact rows may still
            // carry their superscript numbers.
            if (reportOptions.ItemsToIncludeOptions.CitationsInclude && !privatized)
            {
                //// write sources
                if (0 != sourceXref.Count)
                {
                    // Each id in sourceXref is written once, in first-cited order, so the list
                    // position matches the superscript numbers already written.
                    foreach (SourceID id in sourceXref)
                    {
                        // Cancelling stops here and leaves the source list cut short.
                        if (CancelReportGeneration)
                            return;

                        var citation = dbManager.Citations.Get(id);
                        ReportUtils.WriteSource(xmlWriter, citation, sourceTextOptions);
                    }
                }
                else
                {
                    ReportUtils.WriteSourceCustom(xmlWriter, GlobalStrings.Publish_NoSources, sourceTextOptions);
                }
            }
        }

        /// <summary>Arrange Facts</summary>
        private static List<IFact> ArrangePreferredFactsToBeFirst(List<IFact> facts, IFactContainer factContainer)
        {
            var factList = new List<IFact>();
            var factComparer = new IndividualReportFactComparer(factContainer);
            // The list must not be empty: facts[0] is read before the loop, and callers only pass
            // lists with at least one fact.
            int currentFactTypeId = (int)facts[0].Type.ID;
            var individualTypeList = new List<IFact>();

            // Facts of one type are gathered only while they are next to each other, so the input
            // must already be grouped by type; a type that shows up again later forms a second
            // group.
            foreach (IFact fact in facts)
            {
                // Keeping adding as long as it's the same type
                if ((int)fact.Type.ID == currentFactTypeId)
                {
                    individualTypeList.Add(fact);
                    continue;
                }

                //// If we have a different type now, then
                //// We have all of the previous type in the list
                //// So sort it and add it to the factList
                //// Then start over with a new list which we put the new one in
                individualTypeList.Sort(factComparer);
                factList.AddRange(individualTypeList);
                individualTypeList = new List<IFact> { fact };
                currentFactTypeId = (int)fact.Type.ID;
            }

            // The last group is never closed by a type change inside the loop, so it is sorted and
            // added here.
            individualTypeList.Sort(factComparer);
            factList.AddRange(individualTypeList);

            return factList;
        }

        /// <summary>
        /// This function takes all of the necessary info for a fact and places it in our XmlDocument
        /// </summary>
        private void AppendFact(TextOptions textOptions, List<IFact> factList, IncludedItemOptions item, IFactType factType, IFact fact)
        {
            List<int> sourceXrefList = null;
            if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
            {
                sourceXrefList = GetFactSourceXref(ref sourceXref, fact);
            }

            // The sort index is the fact's position in the arranged list; IndexOf gives the first
            // match, so the same fact listed twice shares one index.
            WriteIndividualReportFact(this.reportOptions.RootPerson, null, factType, fact, item.NameFormatString, sourceXrefList, textOptions, item, 0, factList.IndexOf(fact), null);
        }

        /// <summary>
        /// The function writes all user notes for the root person in a report.
        /// </summary>
        /// <param name="textOptions">A TextOptions to set</param>
        private void WritePersonNotes(TextOptions textOptions)
        {
            var notesContainer = reportOptions.RootPerson as INoteContainer;
            if (notesContainer == null)
            {
                return;
            }

            foreach (INote note in notesContainer.Notes.GetAll())
            {
                if (CancelReportGeneration)
                    return;

                if (note == null)
                {
                    continue;
                }

                if (note.IsPrivate && !reportOptions.ItemsToIncludeOptions.NotesPrivateInclude)
                {
                    continue;
                }

                // Bibliography notes count as person notes and share the general-note label.
                bool isPersonNote = note.Type == NoteType.General || note.Type == NoteType.Bibliography;
                string label = isPersonNote ? GlobalStrings.NotePersonGeneralNoteLabel : GlobalStrings.NoteResearchNoteLabel;

                // A research note is written only when research notes are included; any note type
                // outside the three tested here is never written.
                if ((isPersonNote && reportOptions.ItemsToIncludeOptions.NotesPersonInclude) ||
                    (note.Type == NoteType.Research && reportOptions.ItemsToIncludeOptions.NotesResearchInclude))
                {
                    noteWritten = true;
                    WriteNote(null, label, note.Text, textOptions);
                }
            }
        }

        private void WriteRelationshipNotes(TextOptions textOptions)
        {
            //// Get Relationship Notes
            foreach (IRelationship relation in reportOptions.RootPerson.GetRelationships(false))
            {
                if (CancelReportGeneration)
                    return;

                var notesContainer = relation as INoteContainer;
                if (notesContainer == null)
                {
                    continue;
                }

                foreach (INote note in notesContainer.Notes.GetAll())
                {
                    // Break only leaves this relationship's notes; the outer loop checks the flag
                    // again and returns.
                    if (CancelReportGeneration)
                        break;

                    if (note == null)
                    {
                        continue;
                    }

                    // If the private person is private write the note either we are including private or not
                    // If not include private and the person is not private then include the note
                    if ((note.IsPrivate && reportOptions.ItemsToIncludeOptions.NotesPrivateInclude) ||
                        (!note.IsPrivate && reportOptions.ItemsToIncludeOptions.NotesPersonInclude))
                    {
                        // Use a general note heading for relationship notes.
                        string heading = GlobalStrings.Relationship + " " + GlobalStrings.Notes;
                        WriteNote(null, heading, note.Text, textOptions);
                    }
                }
            }
        }

        private void WriteFactsAndFactNotes(IncludedItemOptions nameOptions, TextOptions textOptions)
        {
            //// Get person facts    
            var facts = (List<IFact>)ReportUtils.GetFactListForFactContainer(reportOptions.RootPerson, reportOptions.ItemsToIncludeOptions, dbManager, null);

            if (0 < facts.Count)
            {
                if (((IndividualReportOptions)this.reportOptions).UseChronologicalOrder)
                {
                    facts.Sort(new PreferredPrecedentFactDateComparer());
                }
                else
                {
                    facts = ArrangePreferredFactsToBeFirst(facts, reportOptions.RootPerson);
                }

                foreach (IFact fact in facts)
                {
                    if (CancelReportGeneration)
                        return;

                    bool sharedFact = Utils.IsSharedFact(fact);

                    // shared facts are written in a later loop. Also checking this here prevents the inclusion of notes on shared facts in an individual report
                    if (!sharedFact && !ReportUtils.FactIsPreferredNameFact(reportOptions.RootPerson, fact) && fact.Type.ID != FactTypeID.Sex)
                    {
                        // Indexing the lookup throws if the fact type has no included-item entry;
                        // only Name is given a fallback in GenerateReportSpecificData.
                        AppendFact(textOptions, facts, this.includedItemsLookup[(int)fact.Type.ID], fact.Type, fact);
                    }

                    // Notes are still written for the preferred name and gender facts even though
                    // their rows are left out here.
                    if (!sharedFact && reportOptions.ItemsToIncludeOptions.NotesFactInclude)
                    {
                        WriteFactNote(fact, textOptions);
                    }
                }
            }
            else
            {
                //// no facts
                WriteIndividualReportFactCustom(this.reportOptions.RootPerson, null, string.Empty, GlobalStrings.Publish_NoFacts, textOptions, nameOptions, 0, int.MaxValue, null, null);
            }
        }

        private void WriteRelationshipsAndRelationshipNotes(IncludedItemOptions nameOptions, TextOptions textOptions, PersonFormatInfo personFormatInfo)
        {
            // The cast ties this report to FtmPerson roots; another IPerson type throws
            // InvalidCastException.
            IList<IRelationship> relationships = ((FtmPerson)this.reportOptions.RootPerson).GetSortedRelationships();
            IPerson spouse = null;

            if (null != relationships && 0 != relationships.Count)
            {
                var relationshipId = 0;
                //// loop through all relationships of the root person
                foreach (IRelationship relationship in relationships)
                {
                    // relationshipId starts at 1 for the first relationship, because 0 means "no
                    // relationship" and leaves the relationshipId element out of the row.
                    relationshipId++;

                    //// get spouse
                    string spouseName = GlobalStrings.UnknownSpouseLabel;
                    spouse = ReportUtils.GetSpouse(this.reportOptions.RootPerson, relationship);
                    if (null != spouse)
                    {
                        spouseName = spouse.ToString(nameOptions.NameFormatString, personFormatInfo);
                    }

                    //// get facts for spouse
                    var facts = (List<IFact>)ReportUtils.GetFactListForFactContainer(null, reportOptions.ItemsToIncludeOptions, dbManager, relationship);
                    if (0 < facts.Count)
                    {
                        if (((IndividualReportOptions)this.reportOptions).UseChronologicalOrder)
                        {
                            facts.Sort(new PreferredPrecedentFactDateComparer());
                        }
                        else
                        {
                            facts = ArrangePreferredFactsToBeFirst(facts, relationship);
                        }
                    }

                    //// loop through relationship facts
                    foreach (IFact fact in facts)
                    {
                        // Facts whose type does not show in publish (with no type flag at all) are left out, along with their
                        // notes, but they still count toward facts.Count.
                        if (null != fact.Type && 0 != (fact.Type.Info & FactTypeInfo.All))
                        {
                            List<int> sourceXrefList = null;
                            if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
                            {
                                sourceXrefList = GetFactSourceXref(ref sourceXref, fact);
                            }

                            WriteIndividualReportFact(
                                this.reportOptions.RootPerson,
                                spouseName,
                                fact.Type,
                                fact,
                                includedItemsLookup[(int)fact.Type.ID].NameFormatString,
                                sourceXrefList,
                                textOptions,
                                this.includedItemsLookup[(int)fact.Type.ID],
                                relationshipId,
                                facts.IndexOf(fact), 
                                spouse); // pass spouse so its ID can be used to identify the fact.

                            if (reportOptions.ItemsToIncludeOptions.NotesInclude)
                            {
                                var notesContainer = fact as INoteContainer;
                                if (null == notesContainer)
                                {
                                    // continue skips to the next fact, which is all right only
                                    // because nothing follows the note loop for this fact.
                                    continue;
                                }

                                foreach (INote note in notesContainer.Notes.GetAll())
                                {
                                    if (CancelReportGeneration)
                                        break;

                                    if (null == note)
                                    {
                                        continue;
                                    }

                                    if (note.IsPrivate && !reportOptions.ItemsToIncludeOptions.NotesPrivateInclude)
                                    {
                                        continue;
                                    }

                                    // Unlike personal facts, notes on relationship facts also need
                                    // NotesInclude, which is checked above.
                                    if (reportOptions.ItemsToIncludeOptions.NotesFactInclude)
                                    {
                                        noteWritten = true;
                                        WriteNote(fact, fact.Type.ToString(Thread.CurrentThread.CurrentUICulture) + " " + GlobalStrings.Notes, note.Text, textOptions);
                                    }
                                }
                            }
                        }
                    }

                    //// check if no facts for spouse were added
                    if (0 == facts.Count)
                    {
                        WriteIndividualReportFactCustom(this.reportOptions.RootPerson, spouseName, string.Empty, GlobalStrings.Publish_NoFacts, textOptions, nameOptions, relationshipId, int.MaxValue, spouse, null);
                    }

                    bool childrenWritten = false;
                    bool showBlendFamilies = ((IndividualReportOptions)this.reportOptions).ShowBlendedFamilies;

                    //// process children of this spouse
                    IList<IChild> children = relationship.GetChildren(true);
                    foreach (IChild child in children)
                    {
                        if (showBlendFamilies)
                        {
                            //// Get blended family child owner type and display it.
                            var childType = ReportUtils.GetBlendedChildOwnerType(child, relationship.Primary,
                                                                                 relationship.Secondary, relationship);

                            // Only the first child row carries the "Children:" label; later rows
                            // leave it empty so the label appears once per relationship.
                            WriteIndividualReportFactCustom(this.reportOptions.RootPerson, spouseName, !childrenWritten ? GlobalStrings.Children + ":" : string.Empty, child.Person.ToString(nameOptions.NameFormatString, personFormatInfo), textOptions, nameOptions, relationshipId, int.MaxValue, spouse, child, childType);
                        }
                        else
                        {
                            WriteIndividualReportFactCustom(this.reportOptions.RootPerson, spouseName, !childrenWritten ? GlobalStrings.Children + ":" : string.Empty, child.Person.ToString(nameOptions.NameFormatString, personFormatInfo), textOptions, nameOptions, relationshipId, int.MaxValue, spouse, child);
                        }

                        childrenWritten = true;
                    }

                    //// Write blended family rows
                    if(showBlendFamilies && spouse != null)
                    {
                        // ChildComparer decides which children count as equal, so ExceptWith
                        // removes the couple's own children even when they are separate IChild
                        // instances.
                        var otherSpouseChildren = new HashSet<IChild>(spouse.GetChildren(), new ChildComparer());
                        otherSpouseChildren.ExceptWith(children);
                        // Blended rows do not set childrenWritten, so the label logic depends only
                        // on rows written by the loop above.
                        foreach(IChild child in otherSpouseChildren)
                        {
                            var childType = ReportUtils.GetBlendedChildOwnerType(child, child.Person.Father,
                                                                                 child.Person.Mother,
                                                                                 relationship);
                            WriteIndividualReportFactCustom(reportOptions.RootPerson, spouseName,
                                                            !childrenWritten ? GlobalStrings.Children + ":" : string.Empty,
                                                            child.Person.ToString(nameOptions.NameFormatString, personFormatInfo), textOptions,
                                                            nameOptions, relationshipId, int.MaxValue, spouse, child, childType);
                        }
                    }

                    //// check if no children were added
                    if (0 == children.Count)
                    {
                        string childrenWith;
                        // spouseName always starts as the unknown-spouse label and is replaced by
                        // the spouse's formatted name, so the first branch is taken only when that
                        // name is empty.
                        if (string.IsNullOrEmpty(spouseName))
                        {
                            childrenWith = GlobalStrings.Publish_NoChildren;
                        }
                        else
                        {
                            childrenWith = string.Format(GlobalStrings.Publish_NoChildrenWith, spouseName);
                        }

                        WriteIndividualReportFactCustom(this.reportOptions.RootPerson, spouseName, GlobalStrings.Children + ":", childrenWith, textOptions, nameOptions, relationshipId, int.MaxValue, spouse, null);
                    }
                }
            }
            else
            {
                //// No relationships : Get information out of included items that can apply 
                //// to spouse information
                var spouseName = GlobalStrings.UnknownSpouseLabel;
                // With no relationships and blank facts turned on, an empty row is written for
                // each included fact type that shows in publish, so the report keeps its layout.
                if (reportOptions.ItemsToIncludeOptions.FactsIncludeBlankFacts)
                {
                    var i = 0;
                    foreach (IncludedItemOptions item in reportOptions.ItemsToIncludeOptions.IncludedItemsList)
                    {
                        if (CancelReportGeneration)
                            break;

                        var factType =
                            dbManager.FactTypes.Get((FactTypeID)item.FactTypeID);

                        // i still goes up for skipped items, so each row's sort index matches its
                        // item's position in the included list.
                        if ((null == factType) || ((factType.Info & FactTypeInfo.All) == 0))
                        {
                            i++;
                            continue;
                        }

                        //// Make Dummy Fact
                        var factTypeData = new FactTypeData(factType);
                        var factData = new FactData { Type = factTypeData };
                        // A dummy fact holds only a type, with no date, place, text or citations,
                        // so the row shows just the label.
                        IFact fact = new Fact(null, factData);

                        WriteIndividualReportFact(
                            this.reportOptions.RootPerson,
                            spouseName,
                            factType,
                            fact,
                            this.includedItemsLookup[(int)item.FactTypeID].NameFormatString,
                            null,
                            textOptions,
                            this.includedItemsLookup[(int)item.FactTypeID],
                            0,
                            i,
                            spouse);
                        i++;
                    }
                }
                else
                {
                    //// no facts
                    WriteIndividualReportFactCustom(this.reportOptions.RootPerson, spouseName, string.Empty, GlobalStrings.Publish_NoFacts, textOptions, nameOptions, 0, int.MaxValue, spouse, null);
                }

                //// no children
                WriteIndividualReportFactCustom(this.reportOptions.RootPerson, spouseName, GlobalStrings.Children, GlobalStrings.Publish_NoChildren, textOptions, nameOptions, 0, int.MaxValue, spouse, null);
            }
        }

        /// <summary>
        /// This function takes a note heading and note text in rtf format and sends it to be
        /// placed in the xml doc - OR - if a fact is provided, it appends rtf
        /// data to the rtf note supplied and places that into the xml document.
        /// </summary>
        /// <param name="fact">IFact to set</param>
        /// <param name="noteLabel">A string to set</param>
        /// <param name="noteRtf">A string to set</param>
        /// <param name="textOptions">A TextOptions to set</param>
        private void WriteNote(IFact fact, string noteLabel, string noteRtf, TextOptions textOptions)
        {
            // A privatized report writes no notes of any kind, but callers still set noteWritten.
            if (privatized)
            {
                return;
            }

            string note = noteRtf;
            if (fact != null)
            {
                using (var rtbFactDate = new RichTextBox())
                {
                    string factDescription = fact.ToString();
                    // With no fact description the plain note RTF is used, with no prefix.
                    if (!string.IsNullOrEmpty(factDescription))
                    {
                        // The fact text goes in parentheses before the note, e.g. "(Birth 1900) "
                        // and then the note body.
                        rtbFactDate.Text = "(" + factDescription + ") ";
                        rtbFactDate.AppendTextToRtb2(noteRtf, textOptions.TextFont, Color.FromName(textOptions.TextColor));

                        // The trailing paragraph tag is removed so the joined note does not end
                        // with an extra blank line.
                        note = rtbFactDate.Rtf.RemoveLastParagraphTag();
                    }
                }
            }
            xmlWriter.WriteStartElement("tabNote");
            ReportUtils.WriteElement(xmlWriter, "colNoteLabel", noteLabel);
            ReportUtils.WriteElement(xmlWriter, "colNote", ReportUtils.ApplyReportBodyFormattingToNote(textOptions, note, null));

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// The function writes the user-defined notes for a fact.
        /// </summary>
        /// <param name="fact">An IFact to set</param>
        /// <param name="textOptions">A TextOptions to set</param>
        private void WriteFactNote(IFact fact, TextOptions textOptions)
        {
            var notesContainer = fact as INoteContainer;
            if (notesContainer == null)
            {
                return;
            }

            foreach (INote note in notesContainer.Notes.GetAll())
            {
                if (CancelReportGeneration)
                    return;

                if (note == null)
                {
                    continue;
                }

                if (note.IsPrivate && !reportOptions.ItemsToIncludeOptions.NotesPrivateInclude)
                {
                    continue;
                }

                // This duplicates the caller's check so the method also works when called without
                // it.
                if (!reportOptions.ItemsToIncludeOptions.NotesFactInclude)
                {
                    continue;
                }

                // Notes on preferred name and gender facts set the flag too, even though those
                // facts got no row of their own.
                noteWritten = true;
                WriteNote(fact, fact.Type.ToString(Thread.CurrentThread.CurrentUICulture) + " " + GlobalStrings.Notes, note.Text, textOptions);
            }
        }

        /// <summary>
        /// This function takes all of the necessary info for a fact and places it in our XmlDocument
        /// </summary>
        /// <param name="person">The person in the report</param>
        /// <param name="spouseName">A string to set</param>
        /// <param name="factType">The fact type of the fact being added</param>
        /// <param name="fact">The fact being added</param>
        /// <param name="nameFormat"> The format string for the person's name</param>
        /// <param name="sourceXrefList"> List of source reference numbers for this fact</param>
        /// <param name="textOptions">A TextOptions to set</param>
        /// <param name="item">An IncludedItemOptions to set</param>
        /// <param name="relationshipId">An Integer to set</param>
        /// <param name="sortIndex">An Integer to set</param>
        /// <param name="spouse">IPerson to set</param>
        private void WriteIndividualReportFact(IPerson person, string spouseName, IFactType factType, IFact fact, string nameFormat, List<int> sourceXrefList, TextOptions textOptions, IncludedItemOptions item, int relationshipId, int sortIndex, IPerson spouse)
        {
            // Clone the fact format info so that the format info can be changed based on needs.
            // For example: long place name or label.
            var factFormatInfo = (FactFormatInfo)fact.Formatter.Clone();

            // Format short place name if it is set. 
            if (reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
            {
                // "DN" is the format used whenever short place names are requested; the same value
                // is set in WritePersonInfo.
                factFormatInfo.PlaceFormat = "DN";
            }

            //// Create start tag
            if (spouseName == null)
            {
                xmlWriter.WriteStartElement("tabIndividualFact");
            }
            else
            {
                xmlWriter.WriteStartElement("tabSharedFact");
            }

            if (0 != relationshipId)
            {
                ReportUtils.WriteElement(xmlWriter, "relationshipId", relationshipId.ToString());
            }

            //// Add ID
            ReportUtils.WriteElement(xmlWriter, "colID", person.ID.ToString());

            //// Add Person
            ReportUtils.WriteElement(xmlWriter, "colPerson", person.ToString());

            //// Add Spouse (Can be null / not set)
            if (null != spouseName)
            {
                ReportUtils.WriteElement(xmlWriter, "colSpouse", spouseName);
            }

            //// Add SpouseID (Can be null / not set)
            if (null != spouse)
            {
                ReportUtils.WriteElement(xmlWriter, "colSpouseID", spouse.ID.ToString());
            }

            //// Add Type
            var type = ReportUtils.GetFormattedFactLabel(fact, item, 
                reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName);
            ReportUtils.WriteElement(xmlWriter, "colType", type);

            ////Formatting using rich text box
            // Markers for start of image with source reference & end of image with source reference
            // Resulted image format e.g [SprScrptLft,1,2,3SprScrptRt] Use these markers to convert the 
            // source references to small superscript characters.

            string data = string.Empty;
            using (var rtbForFormatAndXref = new RichTextBox() )
            {
                rtbForFormatAndXref.Font = textOptions.TextFont;
                rtbForFormatAndXref.ForeColor = Color.FromName(textOptions.TextColor);
                // The fact is formatted without its label, since the label goes in colType.
                rtbForFormatAndXref.Text += ReportUtils.FormatFactWithoutLabel(fact, item, factFormatInfo);
                int textLength = rtbForFormatAndXref.Text.Length;

                if (null != sourceXrefList)
                {
                    string sourceReference = Utils.GetSourceXRefString(sourceXrefList);
                    if (!String.IsNullOrEmpty(sourceReference))
                    {
                        // The markers wrap the reference numbers so
                        // SetSuperscriptForDelimitedRegion can find the span to superscript.
                        string tempXrefString = string.Format("{0}{1}{2}",
                                                              "[SprScrptLft",
                                                              sourceReference,
                                                              "SprScrptRt]");
                        rtbForFormatAndXref.Text += tempXrefString;
                        rtbForFormatAndXref.Select(textLength, tempXrefString.Length);
                        rtbForFormatAndXref.SetSuperscriptForDelimitedRegion( "[SprScrptLft",
                                                               "SprScrptRt]");
                    }
                }
                // Rtf is read before the control is disposed; the markers are still in it and are
                // stripped below.
                data = rtbForFormatAndXref.Rtf;
            }            
            
            // Remove leftover markers from rtf.
            data = data.Replace("[SprScrptLft", string.Empty);
            data = data.Replace("SprScrptRt]", string.Empty);
            
            // Replace the original alignment with the option selected by the user.
            data = RTFUtils.ReplaceTextAlignment(data, textOptions.TextAlignment);

            //// Add Data
            ReportUtils.WriteElement(xmlWriter, "colData", data);

            //// Add Date 
            if (null != fact.Date)
            {
                ReportUtils.WriteElement(xmlWriter, "colDate", fact.Date.ToString());
            }

            //// Add Place
            if (null != fact.Place)
            {
                ReportUtils.WriteElement(xmlWriter, "colPlace", fact.Place.ToString(factFormatInfo.PlaceFormat));
            }

            // Add Description 
            if (null != fact.Text)
            {
                //// Handle Description attribute for Name and Gender
                string description = fact.Text;
                // The description is replaced only when fact.Text is not null; a name fact with
                // null text gets no description at all.
                if ((int)FactTypeID.Name == (int)factType.ID)
                {
                    //// Handles names with prefix or suffix
                    description = ((IPersonName) fact).ToString(nameFormat);
                }
                else if ((int) FactTypeID.Sex == (int) factType.ID)
                {
                    // The gender description comes from the person's sex, not from the fact's own
                    // text.
                    description = SexFormatInfo.Format(person.Sex);
                }

                ReportUtils.WriteElement(xmlWriter, "colDescription", description);
            }

            ReportUtils.WriteElement(xmlWriter, "colSortIndex", sortIndex.ToString());

            //// End Form
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// This function takes all of the custom info for a row and places it in our XmlDocument
        /// The only fields this will place into the row are:
        /// ColType, ColData and SortIndex
        /// <param name="person">The person in the report</param>
        /// <param name="spouseName">A string to set</param>
        /// <param name="type">Column Type Type</param>
        /// <param name="data">Column Data</param>
        /// <param name="textOptions">A TextOptions to set</param>
        /// <param name="item">An IncludedItemOptions to set</param>
        /// <param name="relationshipId">An Integer to set</param>
        /// <param name="sortIndex">Custom Sort Index</param>
        /// <param name="spouse">IPerson to set</param>
        /// </summary>
        private void WriteIndividualReportFactCustom(IPerson person, string spouseName, string type, string data, TextOptions textOptions, IncludedItemOptions item, int relationshipId, int sortIndex, IPerson spouse, IChild child)
        {
            //// Create start tag
            if (spouseName == null)
            {
                xmlWriter.WriteStartElement("tabIndividualFact");
            }
            else
            {
                xmlWriter.WriteStartElement("tabSharedFact");
            }

            // Both custom-row overloads share this body; only the blended overload adds the child
            // owner type after it.
            AwfulGuts(relationshipId, person, item, spouseName, spouse, child, type, textOptions, data, sortIndex);

            //// End Form
            xmlWriter.WriteEndElement();
        }

        private void AwfulGuts(int relationshipId, IPerson person, IncludedItemOptions item, string spouseName, IPerson spouse, IChild child, string type, TextOptions textOptions, string data,
                                    int sortIndex)
        {
            // The person's name uses the given item's name format, while WriteIndividualReportFact
            // uses person.ToString() with no format.
            PersonFormatInfo personFormatInfo = ReportUtils.PersonFormatInfoFactory(item);

            if (0 != relationshipId)
            {
                ReportUtils.WriteElement(xmlWriter, "relationshipId", relationshipId.ToString());
            }

            //// Add ID
            ReportUtils.WriteElement(xmlWriter, "colID", person.ID.ToString());

            //// Add Person
            ReportUtils.WriteElement(xmlWriter, "colPerson", person.ToString(item.NameFormatString, personFormatInfo));

            //// Add Spouse (Can be null / not set)
            if (null != spouseName)
            {
                ReportUtils.WriteElement(xmlWriter, "colSpouse", spouseName);
            }

            //// Add SpouseID (Can be null / not set)
            if (null != spouse)
            {
                ReportUtils.WriteElement(xmlWriter, "colSpouseID", spouse.ID.ToString());
            }

            if (null != child)
            {
                ReportUtils.WriteElement(xmlWriter, "colChildID", child.Person.ID.ToString());
            }

            //// Add Type
            ReportUtils.WriteElement(xmlWriter, "colType", type);

            //// Add Data
            ReportUtils.WriteElement(xmlWriter, "colData", ReportUtils.ApplyFormattingToNonUserEditableRichText(textOptions, data));

            //// Add Sort Index
            ReportUtils.WriteElement(xmlWriter, "colSortIndex", sortIndex.ToString());
        }

        /// <summary>
        /// This function takes all of the custom info for a row and places it in our XmlDocument
        /// The only fields this will place into the row are:
        /// ColType, ColData and SortIndex
        /// <param name="person">The person in the report</param>
        /// <param name="spouseName">A string to set</param>
        /// <param name="type">Column Type Type</param>
        /// <param name="data">Column Data</param>
        /// <param name="textOptions">A TextOptions to set</param>
        /// <param name="item">An IncludedItemOptions to set</param>
        /// <param name="relationshipId">An Integer to set</param>
        /// <param name="sortIndex">Custom Sort Index</param>
        /// <param name="spouse">IPerson to set</param>
        /// <param name="child">IChild to set</param>
        /// <param name="blendedFamilyChildOwner">Indicates Blended Family Child Owner Type</param>
        /// </summary>
        private void WriteIndividualReportFactCustom(IPerson person, string spouseName, string type, string data, TextOptions textOptions, IncludedItemOptions item, int relationshipId, int sortIndex, IPerson spouse, IChild child, BlendedFamilyChildOwner blendedFamilyChildOwner)
        {
            //// Create start tag
            if (spouseName == null)
            {
                xmlWriter.WriteStartElement("tabIndividualFact");
            }
            else
            {
                xmlWriter.WriteStartElement("tabSharedFact");
            }

            AwfulGuts(relationshipId, person, item, spouseName, spouse, child, type, textOptions, data, sortIndex);

            // blendedChildType is written only when there is a child row, so the owner type is
            // never sent alone.
            if (null != child) 
            {
                //// Add blendedChildType (Can be null / not set)
                ReportUtils.WriteElement(xmlWriter, "blendedChildType", blendedFamilyChildOwner.ToString());
            }
        
            //// End Form
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// This function takes a person and writes all of the person fields into our xml document.
        /// This Report has a table to store this info.
        /// </summary>
        /// <param name="person">The person in the report</param>
        /// <param name="nameOptions">The name options</param>
        private void WritePersonInfo(IPerson person, IncludedItemOptions nameOptions)
        {
            //// Write XmlStart
            xmlWriter.WriteStartElement("tabPerson");

            FactFormatInfo factFormatInfo;

            if (person != null)
            {
                if (person.Birth != null)
                {
                    factFormatInfo = (FactFormatInfo)person.Birth.Formatter.Clone();
                }
                else
                {
                    factFormatInfo = new FactFormatInfo();
                }

                if (reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
                {
                    factFormatInfo.PlaceFormat = "DN";
                }

                //// ID
                ReportUtils.WriteElement(xmlWriter, "colID", privatized ? string.Empty : person.ID.ToString());
                ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());

                //// Person Name
                string personName = string.Empty;
                IFact preferredNameFact = person.Facts.GetPreferred(FactTypeID.Name);
                if (null != preferredNameFact)
                {
                    // A private preferred name is blanked unless private facts are included; the
                    // else-if covers every other case.
                    if (!reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts && preferredNameFact.IsPrivate)
                    {
                        personName = string.Empty;
                    }
                    else if ((reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts && preferredNameFact.IsPrivate) || (!preferredNameFact.IsPrivate))
                    {
                        personName = ReportUtils.FormatPersonName(person, nameOptions);
                    }
                }
                else
                {
                    personName = ReportUtils.FormatPersonName(person, nameOptions);
                }
                TextOptions tmpTextOptions;
                reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out tmpTextOptions);
                // tmpTextOptions must exist for the body text; a missing key leaves it null and
                // this throws.
                using(var tmpRtb = new RichTextBox {Font = tmpTextOptions.TextFont, ForeColor = Color.FromName(tmpTextOptions.TextColor), Text = personName})
                {
                    if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
                    {
                        // With citations on, the name is built again with the plain string and
                        // superscripts, and the control made here is not used.
                        personName = AppendSourcesForFact(tmpTextOptions, personName, person.Facts.GetPreferred(FactTypeID.Name));
                    }
                    else
                    {
                        personName = tmpRtb.Rtf;
                        // The trailing paragraph tag is removed so the name fits inline in its
                        // cell.
                        personName = personName.RemoveLastParagraphTag();
                    }
                }
                personName = ReportUtils.ApplyFormattingToNonUserEditableRichText(tmpTextOptions, personName);
                ReportUtils.WriteElement(this.xmlWriter, "colName", personName);

                //// Compute Person Lifespan
                string birthDate = person.Birth != null && person.Birth.Date != null
                                    ? person.Birth.Date.ToString("DMY")
                                    : "[unknown]";

                string deathDate = person.Death != null && person.Death.Date != null
                                    ? person.Death.Date.ToString("DMY")
                                    : "[unknown]";

                // A missing date shows as "[unknown]", e.g. "1 Jan 1900 - [unknown]" when only the
                // birth date is known.
                string lifespan = string.Format("{0} - {1}", birthDate, deathDate);

                //// Lifespan
                ReportUtils.WriteElement(this.xmlWriter, "colLifespan", lifespan);                

                // Gender
                var genderFact = person.Facts.GetPreferred(FactTypeID.Sex);
                if (null != genderFact)
                {
                    var factFormatInfoT = (FactFormatInfo)genderFact.Formatter.Clone();
                    if (this.reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
                    {
                        factFormatInfoT.PlaceFormat = "DN";
                    }
                    string genderValue = genderFact.ToString(factFormatInfoT);
                    
                    TextOptions tmpTextOptions2;
                    reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out tmpTextOptions2);
                    // This control is disposed only in the else branch below; when citations are
                    // on it is left for the garbage collector.
                    var rtbForGender = new RichTextBox {Font = tmpTextOptions2.TextFont, ForeColor = Color.FromName(tmpTextOptions2.TextColor), Text = genderValue};
                    if (reportOptions.ItemsToIncludeOptions.CitationsInclude)
                    {
                        // Gender citations are numbered right after the name's, so they come
                        // before any from the fact list.
                        genderValue = AppendSourcesForFact(tmpTextOptions2, genderValue, person.Facts.GetPreferred(FactTypeID.Sex));
                    }
                    else
                    {
                        genderValue = rtbForGender.Rtf;
                        rtbForGender.Dispose();
                        genderValue = genderValue.RemoveLastParagraphTag();
                    }
                    genderValue = ReportUtils.ApplyFormattingToNonUserEditableRichText(tmpTextOptions2, genderValue);
                    ReportUtils.WriteElement(this.xmlWriter, "colGender", genderValue);

                    // Unlike Name, gender has no fallback added to the lookup, so a fresh default
                    // options object is used for the label.
                    var genderInfo = includedItemsLookup.ContainsKey((int)FactTypeID.Sex)
                                         ? includedItemsLookup[(int)FactTypeID.Sex]
                                         : new IncludedItemOptions();
                    ReportUtils.WriteElement(this.xmlWriter, "colGenderType", ReportUtils.GetFormattedFactLabel(genderFact, genderInfo, 
                        reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName));
                }

                //// Birth
                ReportUtils.WriteFactDateAndPlace(this.xmlWriter, person.Birth, "colBirth", "colBirthDate", "colBirthPlace", factFormatInfo);

                //// Marriage
                if (null != person.Marriage)
                {
                    // factFormatInfo is set again for each event so that each one uses its own
                    // formatter.
                    factFormatInfo = (FactFormatInfo)person.Marriage.Formatter.Clone();
                }
                else
                {
                    factFormatInfo = new FactFormatInfo();
                }

                if (this.reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
                {
                    factFormatInfo.PlaceFormat = "DN";
                }

                //// Marriage
                ReportUtils.WriteFactDateAndPlace(this.xmlWriter, person.Marriage, "colMarriage", "colMarriageDate", "colMarriagePlace", factFormatInfo);

                //// Spouse Name
                if (null != person.Spouse)
                {
                    ReportUtils.WriteElement(this.xmlWriter, "colSpouse", ReportUtils.FormatPersonName(person.Spouse, nameOptions));
                }

                //// Death
                if (null != person.Death)
                {
                    factFormatInfo = (FactFormatInfo)person.Death.Formatter.Clone();
                }
                else
                {
                    factFormatInfo = new FactFormatInfo();
                }

                if (this.reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
                {
                    factFormatInfo.PlaceFormat = "DN";
                }

                ReportUtils.WriteFactDateAndPlace(this.xmlWriter, person.Death, "colDeath", "colDeathDate", "colDeathPlace", factFormatInfo);

                //// Parent Info
                IRelationship parents = person.GetPreferredParents();
                // Primary goes in the father columns and Secondary in the mother columns, with no
                // check of sex.
                if (null != parents)
                {
                    //// Father
                    if (null != parents.Primary)
                    {
                        ReportUtils.WriteElement(xmlWriter, "colFather", ReportUtils.FormatPersonName(parents.Primary, nameOptions));
                        ReportUtils.WriteElement(xmlWriter, "colFatherID", parents.Primary.ID.ToString());
                    }

                    //// Mother
                    if (null != parents.Secondary)
                    {
                        ReportUtils.WriteElement(xmlWriter, "colMother", ReportUtils.FormatPersonName(parents.Secondary, nameOptions));
                        ReportUtils.WriteElement(xmlWriter, "colMotherID", parents.Secondary.ID.ToString());
                    }
                }
            }
            else
            {
                // A null root person gives only the "none" ID and an empty name, and no other
                // columns.
                ReportUtils.WriteElement(xmlWriter, "colID", PersonID.None.ToString());
                ReportUtils.WriteElement(xmlWriter, "colName", string.Empty);
            }

            //// Write XmlEnd
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// This function is for writing superscript images for sources of the given fact
        /// To its associated factText.
        /// </summary>
        /// <param name="textOptions">TextOptions</param>
        /// <param name="factText">The text of the fact</param>
        /// <param name="fact">Fact</param>
        /// <returns>Fact text with an image of the source superscripts added</returns>
        private string AppendSourcesForFact(TextOptions textOptions, string factText, IFact fact)
        {
            string factTextToWrite = string.Empty;

            using (var factTextRichTextControl = new RichTextBox())
            {
                factTextRichTextControl.Font = textOptions.TextFont;
                factTextRichTextControl.ForeColor = Color.FromName(textOptions.TextColor);
                // The text is trimmed so the length used for the selection matches what the
                // RichTextBox holds; otherwise the superscript span would be shifted.
                factText = factText.Trim();//in some cases RichTextBox text is not same as stored string, e.g a space at start and end. So ensure they are the same by trimming
                factTextRichTextControl.Text = factText;
                int textLength = factTextRichTextControl.Text.Length;

                // This adds the fact's citations to the shared list, so calling it changes the
                // numbering of every citation that comes later.
                List<int> sourceXrefList = GetFactSourceXref(ref sourceXref, fact);
                if ((null != sourceXrefList))
                {
                    string sourceReference = Utils.GetSourceXRefString(sourceXrefList);
                    if (!String.IsNullOrEmpty(sourceReference))
                    {
                        string tempXrefString = string.Format("{0}{1}{2}",
                                                              "[SprScrptLft",
                                                              sourceReference,
                                                              "SprScrptRt]");
                        factTextRichTextControl.Text += tempXrefString;
                        factTextRichTextControl.Select(textLength, tempXrefString.Length);
                        factTextRichTextControl.SetSuperscriptForDelimitedRegion("[SprScrptLft", "SprScrptRt]");
                    }
                }
                factTextToWrite = factTextRichTextControl.Rtf;
            }


            // Remove leftover markers from rtf.
            factTextToWrite = factTextToWrite.Replace("[SprScrptLft", string.Empty);
            factTextToWrite = factTextToWrite.Replace("SprScrptRt]", string.Empty);
            
            //Remove last paraagrah tag
            factTextToWrite = factTextToWrite.RemoveLastParagraphTag();

            return factTextToWrite;
        }

        /// <summary>
        /// Maintain a list of citation xref that are unique across various funtions called accross
        /// the document generation. Every source of the fact is tied to the sourceXrefList.
        /// </summary>
        /// <param name="sourceXref">Citation xref list</param>
        /// <param name="fact">Fact</param>
        /// <returns>List of source id if any or else null</returns>
        public static List<int> GetFactSourceXref(ref List<SourceID> sourceXref, IFact fact)
        {
            var citations = ((ICitationContainer)fact).Citations.GetAll();
            var sourceXrefList = new List<int>(citations.Count);
            foreach (ICitation citation in citations)
            {
                // The linear Contains and IndexOf keep first-seen order, which is the order the
                // sources are later written in.
                if (!sourceXref.Contains(citation.ID))
                {
                    sourceXref.Add(citation.ID);
                }
                // The reference number is the citation's one-based position in the report-wide
                // list, so a citation first met third is printed as 3 everywhere it recurs, and
                // the numbered source list at the end uses that same order.
                sourceXrefList.Add(sourceXref.IndexOf(citation.ID) + 1);
            }

            // Sorting puts the superscript numbers in ascending order, e.g. a fact cited by
            // entries 5 and 2 shows "2,5"; a citation listed twice on one fact adds its number
            // twice.
            sourceXrefList.Sort();

            return sourceXrefList;
        }
    }
}
