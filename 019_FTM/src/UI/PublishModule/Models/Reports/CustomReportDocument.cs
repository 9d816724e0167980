/*
 * Produces a custom report of selected people in two forms: per-fact XML elements written through
 * the shared xmlWriter, and CSV text built by GenerateCSV. GenerateCSV first walks the
 * included-item options once to lay out the header and fix a start column for each fact type and
 * custom item, then appends note columns after them. It then sorts the selected people and, for
 * each one, builds that person's included facts, spreads repeated facts of one type over extra
 * rows, and joins every row into comma-separated text. The row pass reads the column maps the
 * header pass built, so both share one layout, and NormalizeCSVData quotes any field holding a
 * comma or quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TaldaTor.Shared;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Class CustomReportDocument
    /// </summary>
    public sealed class CustomReportDocument : SelectedIndividualsReportDocument
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomReportDocument"/> class.
        /// </summary>
        /// <param name="reportOptions">The report options.</param>
        /// <param name="dbManager">The data service.</param>
        public CustomReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "CustomReport";

        }

        /// <summary>
        /// Generates the report specific data.
        /// NOTE: You should check cancel flag in each individual loop
        /// in case the user cancelled generation
        /// The fact list will already be built at this time.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
        }
        /// <summary>
        /// Writes the fact.
        /// </summary>
        /// <param name="person">The IPerson.</param>
        /// <param name="factType">Type of the IFactType.</param>
        /// <param name="fact">The IFact.</param>
        private void WriteCustomReportFact(IPerson person, IFactType factType, IFact fact, IPlace place, IncludedItemOptions item, IncludedItemOptions nameFactOptions)
        {
            // Works on a clone of the fact's formatter when there is a fact, or on a new default
            // one otherwise, so ffi is never null when its place format is read below.
            FactFormatInfo ffi = null;
            if (fact != null)
            {
                ffi = (FactFormatInfo)fact.Formatter.Clone();
            }
            else
            {
                ffi = new FactFormatInfo();
            }
            if (reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName == true)
            {
                // When short place names are requested, the place format becomes the "DN" code,
                // which place.ToString reads further down.
                ffi.PlaceFormat = "DN";
            }
            xmlWriter.WriteStartElement("tabIndividualFact");
            ReportUtils.WriteElement(xmlWriter, "colID", (person.ID).ToString());
            ReportUtils.WriteElement(xmlWriter, "colPerson", ReportUtils.FormatPersonName(person, nameFactOptions));
            if (factType.ID != FactTypeID.Name)     // so all attributes will always be in the same order
                ReportUtils.WriteElement(xmlWriter, "colType", factType.ToString());
            // With no fact, the element carries only the ID, person and type columns and no
            // colData.
            if (fact != null)
            {
                string factStr = "";

                if (fact.Date != null && item.FactOptionsIncludeDate)
                {
                    factStr += fact.Date;
                }

                // Joining example: date D and place P with "in" on give "D in P"; when no date was
                // written or "in" is off, a single space goes before the place, so a place-only
                // value starts with a space.
                if (place != null && (item.FactOptionsIncludePlace == true))
                {
                    if (!(String.IsNullOrEmpty(factStr)) && (item.FactOptionsIncludeIn == true))
                    {
                        factStr = factStr + " " + GlobalStrings.In + " ";
                    }
                    else
                    {
                        factStr += " ";
                    }
                    factStr += place.ToString(ffi.PlaceFormat);
                }

                // The description follows a "; " separator only when a date or place came before
                // it.
                if (!string.IsNullOrEmpty(fact.Text) && item.FactOptionsIncludeDescription == true)
                {
                    if (!String.IsNullOrEmpty(factStr))
                        factStr += "; ";
                    factStr += fact.Text.ToString();

                }
                // A Sex fact discards everything built above and shows the person's formatted sex
                // instead.
                if (FactTypeID.Sex == factType.ID)
                {
                    factStr = SexFormatInfo.Format(person.Sex);
                }
                ReportUtils.WriteElement(xmlWriter, "colData", factStr);
            }
            xmlWriter.WriteEndElement();


        }

        #region GenerateCSV




        /// <summary>
        /// Returns the header line followed by one or more lines per selected person, each line
        /// preceded by a line break, so the text does not end with one; column 0 always holds the
        /// person's name.
        /// </summary>
        public string GenerateCSV()
        {
            StringBuilder csvText = new StringBuilder();

            IFactType nameFact = dbManager.FactTypes.Get(FactTypeID.Name);
            IncludedItemOptions nameItemOptions = ReportUtils.GetNameOptions(reportOptions.ItemsToIncludeOptions.IncludedItemsList);

            // csvColumn counts the columns laid out so far; in the row pass it is reused as the
            // start column of the fact being written.
            int csvColumn = 0;
            FactFormatInfo ffi = null;
            // Add throws on a second entry for the same key, so each fact type and each custom
            // type may appear only once in the included items list.
            Dictionary<FactTypeID, IncludedItemOptions> factListDict = new Dictionary<FactTypeID, IncludedItemOptions>();
            // factCount tracks, per person, how many facts of each type have been placed, which
            // picks the row for the next one of that type.
            Dictionary<FactTypeID, int> factCount = new Dictionary<FactTypeID, int>();
            Dictionary<FactTypeID, int> factColumn = new Dictionary<FactTypeID, int>();
            Dictionary<CustomItemTypes, IncludedItemOptions> customListDict = new Dictionary<CustomItemTypes, IncludedItemOptions>();
            Dictionary<CustomItemTypes, int> customColumn = new Dictionary<CustomItemTypes, int>();

            factCount.Add(FactTypeID.Name, 0);
            factColumn.Add(FactTypeID.Name, csvColumn++);
            csvText.Append(NormalizeCSVData(nameFact.ToString()));

            // check to see if a custom fact was included, if so add a special header for that.
            foreach (IncludedItemOptions iio in reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
                // Custom items with no fact type take exactly one column each, titled by their
                // custom type; a custom type not listed in the switch gets an empty header.
                if (iio.IsCustom && iio.FactTypeID == FactTypeID.Undefined)
                {
                    customListDict.Add(iio.CustomType, iio);
                    customColumn.Add(iio.CustomType, csvColumn);
                    csvColumn++;
                    string headerText = String.Empty;
                    switch (iio.CustomType)
                    {

                        case CustomItemTypes.Spouses:
                            headerText = GlobalStrings.SpouseName;
                            break;
                        case CustomItemTypes.Father:
                            headerText = GlobalStrings.FatherName;
                            break;
                        case CustomItemTypes.Mother:
                            headerText = GlobalStrings.MotherName;
                            break;
                        case CustomItemTypes.Children:
                            headerText = GlobalStrings.NumberOfChildren;
                            break;
                        case CustomItemTypes.AgeAtDeath:
                            headerText = GlobalStrings.AgeAtDeath;
                            break;
                        case CustomItemTypes.AgeAtFirstMarriage:
                            headerText = GlobalStrings.AgeAtFirstMarriage;
                            break;
                        case CustomItemTypes.AgeAtFirstChild:
                            headerText = GlobalStrings.AgeAtBirthOfFirstChild;
                            break;
                        case CustomItemTypes.AgeAtLastChild:
                            headerText = GlobalStrings.AgeAtBirthOfLastChild;
                            break;
                    }
                    csvText.Append("," + NormalizeCSVData(headerText));


                }
                else if (iio.FactTypeID > FactTypeID.Undefined)
                {
                    // Every chosen fact type is remembered for the row pass, but Name gets no new
                    // column because it already owns column 0.
                    factListDict.Add(iio.FactTypeID, iio);

                    if (iio.FactTypeID != FactTypeID.Name)
                    {
                        IFactType factType = dbManager.FactTypes.Get(iio.FactTypeID);
                        factCount.Add(iio.FactTypeID, 0);
                        // A part is kept only when the option asks for it and the fact type
                        // supports it.
                        var hasDate = (factType.Info & FactTypeInfo.HasDate) == FactTypeInfo.HasDate;
                        var includeDate = (iio.FactOptionsIncludeDate && hasDate);
                        var hasPlace = (factType.Info & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace;
                        var includePlace = (iio.FactOptionsIncludePlace && hasPlace);
                        var hasDesc = (factType.Info & FactTypeInfo.HasDescription) == FactTypeInfo.HasDescription;
                        var includeDesc = (iio.FactOptionsIncludeDescription && hasDesc);
                        // The type's columns start at the current count and take one column per
                        // kept part, in date, place, description order, or a single column when no
                        // part is kept; with csvColumn 3 and date and place kept, the type owns
                        // columns 3 and 4 and csvColumn becomes 5.
                        factColumn.Add(iio.FactTypeID, csvColumn);

                        if (includeDate)
                        {
                            csvColumn++;
                        }
                        if (includePlace)
                        {
                            csvColumn++;
                        }
                        if (includeDesc)
                        {
                            csvColumn++;
                        }
                        if (!includeDate && !includePlace && !includeDesc)
                        {
                            csvColumn++;
                            csvText.Append("," + NormalizeCSVData(factType.ToString()));
                        }

                        if (includeDate)
                        {
                            csvText.Append("," + NormalizeCSVData(String.Concat(factType.ToString(), " ", GlobalStrings.Date)));
                        }
                        if (includePlace)
                        {
                            csvText.Append("," + NormalizeCSVData(String.Concat(factType.ToString(), " ", GlobalStrings.Place)));
                        }
                        // A type with neither date nor place titles its description column with
                        // the bare type name.
                        if (includeDesc && (hasDate || hasPlace))
                        {
                            csvText.Append("," + NormalizeCSVData(String.Concat(factType.ToString(), " ", GlobalStrings.Description)));
                        }
                        else if (includeDesc)
                            csvText.Append("," + NormalizeCSVData(factType.ToString()));
                    }
                }
            }

            int max = csvColumn;
            // Setup report data


            Dictionary<FGSNoteType, int> noteColumn = new Dictionary<FGSNoteType, int>();
            // Each enabled note kind adds a header and one column, in fact, person, relationship,
            // research order.
            if (reportOptions.ItemsToIncludeOptions.NotesFactInclude == true)
            {
                csvText.Append("," + Resources.CSVFactNotesHeader);
                max++;
                // noteColumn stores a 1-based number, so it is read with -1 later: with max 5
                // before notes, the fact-notes header sits at index 5 but is stored as 6.
                noteColumn[FGSNoteType.Fact] = max;

            }
            if (reportOptions.ItemsToIncludeOptions.NotesPersonInclude == true)
            {
                csvText.Append("," + Resources.CSVPersonNotesHeader);
                max++;
                noteColumn[FGSNoteType.Person] = max;
            }
            if (reportOptions.ItemsToIncludeOptions.NotesRelationshipInclude == true)
            {
                csvText.Append("," + Resources.CSVRelationshipNotesHeader);
                max++;
                noteColumn[FGSNoteType.Relationship] = max;
            }
            if (reportOptions.ItemsToIncludeOptions.NotesResearchInclude == true)
            {
                csvText.Append("," + Resources.CSVResearchNotesHeader);
                max++;
                noteColumn[FGSNoteType.Research] = max;
            }

            // Add throws if the sorted list yields one person twice; only the keys are read later,
            // and rows are written in this dictionary's enumeration order.
            Dictionary<IPerson, string> personList = new Dictionary<IPerson, string>(((SelectedIndividualReportOptions)reportOptions).PersonList.Count);

            SelectedIndividualReportOptions sro = (SelectedIndividualReportOptions)reportOptions;

            MultiSortReportItemList sortedPersons = new MultiSortReportItemList(sro.PersonList, reportOptions.ItemsToIncludeOptions, sro.ItemsToIncludeOptions.PrimarySortField, sro.ItemsToIncludeOptions.SecondarySortField, dbManager, reportOptions.FontOptions);
            sortedPersons.Init();

            foreach (SortableReportItem sri in sortedPersons)
            {
                personList.Add(sri.Person, ReportUtils.FormatPersonName(sri.Person, nameItemOptions));

            }


            // Build CSV Data

            foreach (var p in personList)
            {
                IPerson person = p.Key;

                // Each person gets a fresh fact list, and its contents and notes are read only
                // after BuildIncludedItemsData has run.
                PersonIncludedItemsFactList pifl = new PersonIncludedItemsFactList(person, reportOptions.ItemsToIncludeOptions, dbManager, reportOptions.FontOptions);

                pifl.BuildIncludedItemsData();

                // csvLines holds this person's rows; row 0 always exists and is the only row that
                // receives the name and the custom values.
                var csvLines = new List<List<string>>();
                var csvLine = PrePopulateCSVLine(max);
                csvLines.Add(csvLine);

                csvLine[0] = NormalizeCSVData(ReportUtils.FormatPersonName(person, nameItemOptions));

                // reset fact counter
                foreach (FactTypeID ft in factColumn.Keys)
                {
                    // Counts restart for every person; Name starts at 1 because row 0 already
                    // holds the name.
                    factCount[ft] = 0;
                }
                // always get the name
                factCount[FactTypeID.Name] = 1;

                // A null here means no fact or custom value touched a row yet. The notes loop then
                // uses the first row.
                csvLine = null;
                IncludedItemOptions factOptions;
                int temp = 0;
                int dateColumn = -1;
                int placeColumn = -1;
                int descColumn = -1;
                int customColumnIndex = -1;

                foreach (PersonIncludedItemsFactList.IncludedItemFactContents iifc in pifl.IncludedItemsFactsContents)
                {
                    if (iifc.IsCustom)
                    {
                        // Custom values always go to row 0, in the single column laid out for
                        // their custom type; the indexer throws if a custom type in the person's
                        // contents had no column.
                        if (customColumn != null && customColumn.Count > 0)
                        {
                            csvLine = csvLines[0];

                            customColumnIndex = customColumn[iifc.ItemOptions.CustomType];
                            csvLine[customColumnIndex] = NormalizeCSVData(iifc.CustomValue);


                        }
                        continue;
                    }
                    IFact fact = iifc.Fact;

                    IFactType factType = fact.Type;

                    // Facts with no type, Name facts and types not chosen in the options are
                    // passed over.
                    if (factType != null && factType.ID != FactTypeID.Name && factListDict.TryGetValue(factType.ID, out factOptions))
                    {

                        if (!factColumn.TryGetValue(factType.ID, out csvColumn))
                        {
                            csvColumn = -1;
                            continue;
                        }

                        if (!factCount.TryGetValue(factType.ID, out temp))
                        {
                            continue;
                        }

                        // The nth fact of a type goes to row n-1, with a new row added when it
                        // exceeds the rows so far; three Residence facts and one Birth put
                        // Residence in rows 0, 1 and 2 and Birth in row 0, giving three lines for
                        // that person.
                        factCount[factType.ID] = ++temp;
                        if (temp <= csvLines.Count)
                        {
                            csvLine = csvLines[temp - 1];
                        }
                        else
                        {
                            csvLine = PrePopulateCSVLine(max);
                            csvLines.Add(csvLine);
                        }
                        // The row is chosen before the private check, so a skipped private fact
                        // still takes its row slot and leaves its cells empty.
                        if (fact.IsPrivate && reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts == false)
                        {
                            continue;
                        }


                        var hasDate = (factType.Info & FactTypeInfo.HasDate) == FactTypeInfo.HasDate;
                        var includeDate = (factOptions.FactOptionsIncludeDate && hasDate);
                        var hasPlace = (factType.Info & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace;
                        var includePlace = (factOptions.FactOptionsIncludePlace && hasPlace);
                        var hasDesc = (factType.Info & FactTypeInfo.HasDescription) == FactTypeInfo.HasDescription;
                        var includeDesc = (factOptions.FactOptionsIncludeDescription && hasDesc);

                        ffi = (FactFormatInfo)fact.Formatter.Clone();
                        if (reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName == true)
                        {
                            ffi.PlaceFormat = "DN";
                        }

                        // Starting one below the type's first column and pre-incrementing places
                        // the kept parts in the same date, place, description order the header
                        // used.
                        temp = csvColumn - 1;
                        dateColumn = -1;
                        placeColumn = -1;
                        descColumn = -1;

                        if (includeDate)
                        {
                            dateColumn = ++temp;
                        }
                        if (includePlace)
                        {
                            placeColumn = ++temp;
                        }
                        if (includeDesc)
                        {
                            descColumn = ++temp;
                        }

                        if (dateColumn > -1)
                        {
                            // En dashes in the date text become hyphens before quoting.
                            csvLine[dateColumn] = fact.Date != null ? NormalizeCSVData(NormalizeDateString(fact.Date.ToString())) : string.Empty;
                        }
                        if (placeColumn > -1)
                        {
                            csvLine[placeColumn] = fact.Place != null ? NormalizeCSVData(fact.Place.ToString(ffi.PlaceFormat)) : string.Empty;
                        }
                        if (descColumn > -1)
                        {
                            csvLine[descColumn] = NormalizeCSVData(GenerateCSVFactText(person, factType, fact));
                        }
                        if (descColumn == -1 && placeColumn == -1 && dateColumn == -1)
                        {
                            // even if no fact items are selected, output some indication that the fact existed
                            // and provide an empty column. This ensures that all the values end up in the
                            // right column.
                            csvLine[csvColumn] = string.Empty;
                        }

                    }

                }
                // Notes go to csvLine, the last row a fact or custom value touched, or row 0 when
                // none did; each note is appended after a space with trailing line breaks removed,
                // so several notes of one type share a cell, and every note type returned needs a
                // column in noteColumn.
                foreach (var i in pifl.Notes)
                {
                    if (csvLine == null)
                    {
                        csvLine = csvLines[0];
                    }
                    string rtfText = RTFUtils.GetTextFromRtf(i.NoteText);
                    csvLine[noteColumn[i.NoteType] - 1] += " " + TrimNewLines(rtfText);

                }
                // Quoting runs once per note cell after all notes are joined, so commas or quotes
                // are escaped on the combined text; a null csvLine here means the person had no
                // facts, custom values or notes.
                if (csvLine != null)
                {
                    foreach (int noteCol in noteColumn.Values)
                    {
                        csvLine[noteCol - 1] = NormalizeCSVData(csvLine[noteCol - 1]);
                    }
                }

                // Write out csvData
                foreach (List<string> data in csvLines)
                {
                    // The leading line break also ends the header line; every later cell is
                    // preceded by a comma, so each row has exactly max fields.
                    for (int i = 0; i < max; i++)
                    {
                        if (i == 0)
                        {
                            csvText.AppendLine();
                            csvText.Append(data[0]);
                        }
                        else
                            csvText.Append("," + data[i]);
                    }
                }



            }

            return csvText.ToString();

        }

        /// <summary>
        /// Only trailing line feeds and carriage returns are removed; leading and inner ones stay.
        /// </summary>
        static char[] trimChars = new char[] {'\n', '\r'};

        private static string TrimNewLines(string text)
        {
            return text.TrimEnd(trimChars);
        }
        /// <summary>
        /// Builds the pre-populated CSV line.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <returns>List<System.String>.</returns>
        private List<string> PrePopulateCSVLine(int length)
        {
            // Every cell starts as an empty string, so cells never written still appear as empty
            // fields between commas.
            var csvdata = new List<string>(length);
            for (int i = 0; i < length; i++)
            {
                csvdata.Add(string.Empty);

            }

            return csvdata;
        }



        private string NormalizeDateString(string data)
        {
            if (data.IndexOf('–') > -1)
            {
                data = data.Replace('–', '-');
            }
            return data;
        }

        /// <summary>
        /// Null or empty input becomes an empty field; text with a comma or double quote is wrapped
        /// in quotes with each quote doubled, so a"b,c becomes "a""b,c"; other text, including text
        /// with line breaks, is returned unchanged.
        /// </summary>
        private string NormalizeCSVData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return "";
            }
            if (data.IndexOf(',') > -1)
            {
                return "\"" + data.Replace("\"", "\"\"") + "\"";
            }
            if (data.IndexOf('"') > -1)
            {
                return "\"" + data.Replace("\"", "\"\"") + "\"";
            }
            return data;
        }

        /// <summary>
        /// Sex facts yield the person's formatted sex and other facts their text, trimmed;
        /// fact.Type is what is compared, while factType is only checked for null.
        /// </summary>
        private string GenerateCSVFactText(IPerson person, IFactType factType, IFact fact)
        {
            string factText = "";
            if (fact == null || factType == null)
                return factText;
            if (FactTypeID.Sex == fact.Type.ID)
            {
                factText = SexFormatInfo.Format(person.Sex);
            }
            else if (!string.IsNullOrEmpty(fact.Text))
            {
                factText = fact.Text.ToString();
            }
            return factText.Trim();
        }

        #endregion
    }
}
