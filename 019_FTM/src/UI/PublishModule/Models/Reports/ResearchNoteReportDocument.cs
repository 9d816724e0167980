/*
 * Writes one tabResearchNote element for each note of type Note on each selected person, with
 * people sorted by family name and then given name. When the report is privatized, only people
 * with a Death fact are included. Private notes are written only when ShowPrivateNotes is set.
 */
using System;
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class ResearchNoteReportDocument : SelectedIndividualsReportDocument
    {
        public ResearchNoteReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            this.reportName = "ResearchNoteReport";
        }

        /// <summary>
        /// The cancellation token is not consulted; the loops always run to completion.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            TextOptions textOptions;
            // Text options under the body text key format the note body; if the key is missing, null is
            // passed on.
            this.reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);

            ResearchNoteReportOptions reportOpts = this.reportOptions as ResearchNoteReportOptions;
            List<IPerson> PersonList = reportOpts.SortablePersonList;
            // Sorts the options' own list in place, so the new order stays on SortablePersonList
            // after the call.
            PersonList.Sort(CompareLastNameAlphabetically);

            foreach (IPerson tempPerson in PersonList)
            {
                INoteContainer noteContainer = tempPerson as INoteContainer;
                // Equivalent to: include the person unless privatized and the Death fact is null.
                if ((this.privatized && tempPerson.Death != null) || !this.privatized)
                {
                    foreach (INote note in noteContainer.Notes.GetAll())
                    {
                        if (NoteType.Note == note.Type)
                        {
                            // Notes of other types are skipped, and private notes need
                            // ShowPrivateNotes.
                            if (!note.IsPrivate || reportOpts.ShowPrivateNotes)
                                WriteResearchNote(this.xmlWriter, tempPerson, note.Text, textOptions, this.reportOptions.ItemsToIncludeOptions.IncludedItemsList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares persons. Choses first on family name first, and second on given name.
        /// </summary>
        static int CompareLastNameAlphabetically(IPerson x, IPerson y)
        {
            // A null family name sorts before any non-null one. Equal family names fall back to
            // given names, and two null family names compare equal without checking given names.
            if (x.Name.FamilyName == null)
            {
                if (y.Name.FamilyName == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y.Name.FamilyName == null)
                {
                    return 1;
                }
                else
                {
                    // Uses string.CompareTo, which compares using the current culture.
                    int result = x.Name.FamilyName.CompareTo(y.Name.FamilyName);
                    if (result == 0)
                    {
                        result = CompareFirstNamesAlphabetically(x.Name.GivenName, y.Name.GivenName);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Compares two strings that are the names. 
        /// </summary>
        private static int CompareFirstNamesAlphabetically(string xGivenName, string yGivenName)
        {
            // Same null-first rule as for family names. For example, a null given name sorts
            // before "Ann".
            if (xGivenName == null)
            {
                if (yGivenName == null)
                    return 0;
                else
                    return -1;
            }
            else
            {
                if (yGivenName == null)
                    return 1;
                else
                    return xGivenName.CompareTo(yGivenName);
            }
        }


        /// <summary>
        /// This method writes a ResearchNote section for a person and one of their notes.
        /// </summary>
        private static void WriteResearchNote(System.Xml.XmlWriter xmlWriter, IPerson person, string note, TextOptions textOptions, IList<IncludedItemOptions> items)
        {
            // Name options are looked up again for each note written.
            IncludedItemOptions nameOptions = ReportUtils.GetNameOptions(items);

            xmlWriter.WriteStartElement("tabResearchNote");
            ReportUtils.WriteElement(xmlWriter, "colPerson", ReportUtils.FormatPersonName(person, nameOptions));
            ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());

            // "?" stands in when a fact is missing or its preferred fact is private. For example,
            // a private birth and no death give "? - ?".
            string birth = "?";
            string death = "?";

            if (person.Birth != null && !ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Birth))
            {
                birth = person.Birth.ToString("d");
            }
            if (person.Death != null && !ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Death))
            {
                death = person.Death.ToString("d");
            }

            ReportUtils.WriteElement(xmlWriter, "colBirthDeath", string.Format("{0} - {1}", birth, death));
            // Passes null as the third argument, and the text options may be null if the body key
            // was absent.
            ReportUtils.WriteElement(xmlWriter, "colResearchNote", ReportUtils.ApplyReportBodyFormattingToNote(textOptions, note, null));
            xmlWriter.WriteEndElement();
        }
    }
}
