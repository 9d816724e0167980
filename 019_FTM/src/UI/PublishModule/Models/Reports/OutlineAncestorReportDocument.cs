/*
 * Builds the XML data for an outline ancestor report by walking from the root person up through
 * parents and writing one "tabAncestor" element per row. GenerateReportSpecificData first picks
 * the name-format options from the included items, then starts the recursive walk.
 * GetAndWriteAncestorInfo writes the person, then optionally spouses ("+") and children ("-"),
 * then recurses into each parent until NumGenerations is reached. Each row's text is the formatted
 * name, optional birth–death years and a comma-separated, chronologically sorted list of facts.
 * The shared CancelReportGeneration flag is checked inside the loops so a cancelled report stops
 * early.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared;
using FTM.Shared;
using System.Linq;
using FTM.UI.PublishModule.Models.Reports;
using FTM.Data;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;
namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Used to generate an Outline Ancestor Report
    /// </summary>
    public sealed class OutlineAncestorReportDocument : BaseReportDocument
    {
        /// <summary>
        /// Starts as an empty IncludedItemOptions and is replaced by the Name item's options before
        /// the walk begins; every written row takes its name format from here.
        /// </summary>
        private IncludedItemOptions _nameFormatOptions;

        /// <summary>
        /// Cast reportOptions to type OutlineAncestorReportOptions
        /// </summary>
        private OutlineAncestorReportOptions _oaro { get { return (OutlineAncestorReportOptions)reportOptions; } }

        private readonly IKinshipManager _kinshipMgr;
        /// <summary>
        /// Initializes new instance of the OutlineAncestorReportDocument class
        /// </summary>
        /// <param name="reportOptions"></param>
        /// <param name="dbManager"></param>
        public OutlineAncestorReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "OutlineAncestorReport";
            _nameFormatOptions = new IncludedItemOptions();
            // The constructor requires dbManager to be a DataManager; any other IDataService makes
            // this cast throw InvalidCastException.
            _kinshipMgr = ((DataManager)dbManager).Kinship;
        }

        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Only the first included item whose fact type is Name is used; if none exists the
            // default options from the constructor stay in place.
            foreach (IncludedItemOptions options in _oaro.ItemsToIncludeOptions.IncludedItemsList)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                if (options.FactTypeID == FactTypeID.Name)
                {
                    _nameFormatOptions = options;
                    break;
                }
            }

            // Level 1 counts generations against NumGenerations, while the display number starts
            // at StartingGenerationNumber; e.g. a start number of 5 shows the root as "5" and its
            // parents as "6".
            GetAndWriteAncestorInfo(_oaro.RootPerson, 1, _oaro.StartingGenerationNumber);
        }

        /// <summary>
        /// Writes one row: generation, display number, person ID, spouse flag and the finished text
        /// line, all inside a single tabAncestor element.
        /// </summary>
        private void WriteAncestor(IPerson person, int generation, bool isSpouse, string formattedFactsToAppend,
            IncludedItemOptions itemOptions, string displayNumber)
        {
            PersonFormatInfo info = ReportUtils.PersonFormatInfoFactory(itemOptions);

            xmlWriter.WriteStartElement("tabAncestor");
            ReportUtils.WriteElement(xmlWriter, "colGeneration", generation.ToString());
            ReportUtils.WriteElement(xmlWriter, "colDisplayNumber", displayNumber);
            ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());
            ReportUtils.WriteElement(xmlWriter, "isSpouse", isSpouse.ToString());

            // The spouse ID is written only for spouse rows whose person has a Spouse; other rows
            // omit the element.
            if (isSpouse && person.Spouse != null)
            {
                ReportUtils.WriteElement(xmlWriter, "personSpouseId", person.Spouse.ID.ToString());
            }

            // The format string comes from the Name item options, while the PersonFormatInfo comes
            // from itemOptions; every call in this class passes _nameFormatOptions for both.
            string name = person.ToString(_nameFormatOptions.NameFormatString, info);
            string birthStr = string.Empty;
            string deathStr = string.Empty;

            if (_oaro.IncludeBirthDeathInfo)
            {
                if (person.Birth != null)
                {
                    // A private birth shows the Private label unless private facts are included; a
                    // birth with no date leaves the string empty.
                    if (person.Birth.IsPrivate && !reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts)
                    {
                        birthStr = GlobalStrings.Private;
                    }
                    else if (person.Birth.Date != null)
                    {
                        // Dates with a year go through FormatDate; dates without one fall back to
                        // the date's own ToString.
                        birthStr = person.Birth.Date.Year.HasValue ? FormatDate(person.Birth.Date) : person.Birth.Date.ToString();
                    }
                }

                if (person.Death != null)
                {
                    if (person.Death.IsPrivate && !reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts)
                    {
                        deathStr = GlobalStrings.Private;
                    }
                    else if (person.Death.Date != null)
                    {
                        deathStr = person.Death.Date.Year.HasValue ? FormatDate(person.Death.Date) : person.Death.Date.ToString();
                    }
                }

                // The bracket is added when either side is known, so a birth of 1850 with no death
                // gives " (1850 - )".
                if (!string.IsNullOrEmpty(birthStr) || !string.IsNullOrEmpty(deathStr))
                {
                    name += string.Format(" ({0} - {1})", birthStr, deathStr);
                }
            }

            name += formattedFactsToAppend;
            // Each blank line adds a newline followed by a space; e.g. a setting of 2 appends two
            // such pairs after the facts.
            for (int i = 0; i < _oaro.NumberOfBlanksLinesBetweenIndividuals; i++)
            {
                name = name + Environment.NewLine + " ";
            }

            ReportUtils.WriteElement(xmlWriter, "colPerson", name);

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Reduces a date to a short year-based phrase: ranges become "between X and Y", and About,
        /// After and Before become the matching word plus the year.
        /// </summary>
        private static string FormatDate(IDate date)
        {
            string retValue;

            if (date is IRange<IDate>)
            {
                IRange<IDate> dt = (IRange<IDate>)date;
                // Both ends of the range are written with their own ToString, not reduced to
                // years.
                retValue = PersonFormatUtilities.BioSentences.Between + " " + dt.Begin + " " + GlobalStrings.AndString + " " + dt.End;
            }
            else
            {
                // Uncertainty in date (this version's dates carry no estimated or inferred
                // modifiers; a calculated one is the Calculated bit)
                switch (date.Modifier)
                {
                    // Each modifier is matched with and without the Calculated bit so calculated
                    // dates read the same as plain ones.
                    case DateModifier.About:
                    case DateModifier.About | DateModifier.Calculated:
                        retValue = PersonFormatUtilities.BioSentences.About + " " + date.Year;
                        break;

                    // After
                    case DateModifier.After:
                    case DateModifier.After | DateModifier.Calculated:
                        retValue = PersonFormatUtilities.BioSentences.After + " " + date.Year;
                        break;

                    // Before
                    case DateModifier.Before:
                    case DateModifier.Before | DateModifier.Calculated:
                        retValue = PersonFormatUtilities.BioSentences.Before + " " + date.Year;
                        break;

                    // Any other modifier combination, including none, prints only the year; e.g.
                    // an exact date in 1850 gives "1850".
                    default:
                        retValue = date.Year.ToString();
                        break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Recursive depth-first walk: the whole line of the first parent is written before the
        /// second parent's line.
        /// </summary>
        private void GetAndWriteAncestorInfo(IPerson person, int level, int displayNumber)
        {
            IRelationship relationship;
            string formattedFacts;
            // When an ancestor is chosen, a person who is neither the root, the chosen ancestor,
            // nor passes IsAncestor on the kinship from this person to that ancestor is skipped;
            // returning here also prunes all of that person's parents.
            if (_oaro.AncestorID != PersonID.None)
            {
                var k = _kinshipMgr.CalculateKinship(person.ID, _oaro.AncestorID);
                if (person.ID != _oaro.RootPerson.ID && person.ID != _oaro.AncestorID && !_kinshipMgr.IsAncestor(k))
                {
                    return;
                }
            }
            // The person's own facts are gathered with the preferred relationship, so shared facts
            // from other relationships are filtered out.
            relationship = person.GetPreferredRelationship();
            formattedFacts = GatherFactsFormattedForPerson(relationship, person, false);
            WriteAncestor(person, level, false, formattedFacts, _nameFormatOptions, displayNumber.ToString());

            //Should all spouses and children for this person be included in the report?
            if (_oaro.IncludeSpouses)
            {
                // iterate the relationships
                var rels = ((FtmPerson)person).GetSortedRelationships();
                // The cast requires the person to be an FtmPerson.
                foreach (IRelationship r in rels)
                {
                    if (CancelReportGeneration)
                    {
                        break;
                    }

                    IPerson s = Utils.GetSpouse(person, r);

                    // Get this person's spouses' children. 
                    IList<IChild> children = r.GetChildren(true);
                    // A known spouse is written at the same level as the person, marked "+".
                    if (s != null)
                    {
                        //Get and print spouse info
                        formattedFacts = GatherFactsFormattedForPerson(r, s, true);
                        WriteAncestor(s, level, true, formattedFacts, _nameFormatOptions, "+");
                    }
                    else if (_oaro.IncludeChildren && 0 < children.Count)
                    {
                        xmlWriter.WriteStartElement("tabAncestor");
                        ReportUtils.WriteElement(xmlWriter, "colGeneration", level.ToString());
                        ReportUtils.WriteElement(xmlWriter, "colDisplayNumber", "+");
                        ReportUtils.WriteElement(xmlWriter, "colPersonID", PersonID.None.ToString());
                        ReportUtils.WriteElement(xmlWriter, "isSpouse", "true");
                        ReportUtils.WriteElement(xmlWriter, "personSpouseId", PersonID.None.ToString());
                        ReportUtils.WriteElement(xmlWriter, "colPerson", GlobalStrings.UnknownSpouseLabel);
                        xmlWriter.WriteEndElement();
                    }

                    // Children go one level deeper and are marked "-"; they pass isSpouse as true,
                    // so their marriage facts are included too.
                    if (_oaro.IncludeChildren)
                    {
                        foreach (IChild c in children)
                        {
                            if (CancelReportGeneration)
                            {
                                break;
                            }

                            if (c != null && c.Person != null)
                            {
                                // Children always use the standard format
                                formattedFacts = GatherFactsFormattedForPerson(null, c.Person, true);
                                WriteAncestor(c.Person, level + 1, true, formattedFacts, _nameFormatOptions, "-");
                            }
                        }
                    }
                }
            }

            //Get ancestors (if we are not at the limit of generations)
            //If there is only one parent known, we don't seek to find the second.
            foreach (IRelationship parentRel in person.GetParents())
            {
                // Both parents of each parent relationship are followed while level is below
                // NumGenerations; e.g. with 3 generations the root is level 1, parents 2,
                // grandparents 3, and the walk stops there.
                if (CancelReportGeneration)
                {
                    break;
                }

                if (parentRel != null)
                {
                    if (parentRel.Primary != null && level < _oaro.NumGenerations)
                    {
                        // The display number rises by one per generation, so every person in the
                        // same generation shares the same number.
                        GetAndWriteAncestorInfo(parentRel.Primary, level + 1, (displayNumber + 1));
                    }

                    if (parentRel.Secondary != null && level < _oaro.NumGenerations)
                    {
                        GetAndWriteAncestorInfo(parentRel.Secondary, level + 1, (displayNumber + 1));
                    }
                }
            }
        }

        /// <summary>
        /// For the given person, grab the list of facts that should be included in the report and format them appropriate for output in the Outline Ancestor Report.
        /// </summary>
        /// <param name="person">IPerson object</param>
        /// <returns>Sorted list of formatted facts</returns>
        private string GatherFactsFormattedForPerson(IRelationship relationship, IPerson person, bool isSpouse)
        {
            FactFormatInfo fif = (FactFormatInfo)FactFormatInfo.Default.Clone();

            if (_oaro.ItemsToIncludeOptions.FactsUseShortPlaceName)
            {
                fif.PlaceFormat = "DN";
            }

            // The builder starts with a space so the facts are separated from the name they are
            // appended to.
            StringBuilder sb = new StringBuilder(" ");
            // The cast requires the returned fact list to be a List<IFact>.
            List<IFact> factList = (List<IFact>)ReportUtils.GetFactListForFactContainer(person, _oaro.ItemsToIncludeOptions, dbManager, relationship);
            factList = FilterSharedFactsNotAssociatedToRelationship(relationship, factList);

            // Facts are reordered with CompareFactTypesChronologically before being appended.
            factList = new List<IFact>(factList.OrderBy(x => x, new CompareFactTypesChronologically()));

            foreach (IFact fact in factList)
            {
                if (CancelReportGeneration)
                {
                    break;
                }

                // skip the name fact since we already included the person's preferred name above 
                // marriage facts are only included for spouses
                if ((isSpouse && fact.Type.ID == FactTypeID.Marriage)
                    || (fact.Type.ID != FactTypeID.Marriage && fact.Type.ID != FactTypeID.Name))
                {
                    AppendFactInfo(sb, fact, includedItemsLookup[(int)fact.Type.ID]);
                }
            }

            // Each fact ends with ", ", so trimming and removing the last comma turns " b. 1850,
            // d. 1900, " into " b. 1850, d. 1900"; with no facts the single space trims to an
            // empty string.
            string str = sb.ToString();
            str = str.TrimEnd();
            if (str.Length > 0 && str[str.Length - 1] == ',')
            {
                str = str.Remove(str.Length - 1, 1);
            }


            return str;
        }

        /// <summary>
        /// With a relationship, non-shared facts are always kept and shared facts only when their
        /// ID belongs to that relationship's facts; with no relationship every fact is kept, and a
        /// null list gives an empty one.
        /// </summary>
        private static List<IFact> FilterSharedFactsNotAssociatedToRelationship(IRelationship relationship, List<IFact> facts)
        {
            List<IFact> filteredList = new List<IFact>();
            if (relationship != null && facts != null)
            {
                List<IFact> relFacts = (List<IFact>)relationship.Facts.GetAll();
                Dictionary<FactID, IFact> dictionary = new Dictionary<FactID, IFact>(relFacts.Count);
                foreach (IFact fact in relFacts)
                {
                    // Dictionary.Add throws ArgumentException if the relationship holds two facts
                    // with the same ID.
                    dictionary.Add(fact.ID, fact);
                }

                foreach (IFact fact in facts)
                {
                    bool isSharedFact = Utils.IsSharedFact(fact);
                    if (isSharedFact && dictionary.ContainsKey(fact.ID) ||
                        !isSharedFact)
                    {
                        filteredList.Add(fact);
                    }
                }
            }
            else if (facts != null)
            {
                filteredList.AddRange(facts);
            }

            return filteredList;
        }

        private void AppendFactInfo(StringBuilder sb, IFact fact, IncludedItemOptions item)
        {
            string factStr = ReportUtils.FormatFact(item, fact, _oaro.ItemsToIncludeOptions.FactsUseShortPlaceName);
            // Under this edition and language check, colons are removed from birth, death and
            // marriage text only.
            if (InstallerLib.RegistryManager.IsStarterEdition && Utils.CurrentLangIsEnglish("de"))
            {
                if (FactTypeID.Birth == fact.Type.ID || FactTypeID.Death == fact.Type.ID || FactTypeID.Marriage == fact.Type.ID)
                {
                    // We currently only do this for English.
                    factStr = factStr.Replace(":", string.Empty);
                }
            }

            // Every fact is followed by ", "; the caller removes the trailing separator.
            sb.Append(factStr + ", ");
        }
    }
}
