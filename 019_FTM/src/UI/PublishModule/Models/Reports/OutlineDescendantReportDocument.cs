/*
 * Writes the outline descendant report as XML, one tabDescendant element per person. It starts at
 * the root person and goes depth-first through each sorted relationship, writing the spouse (or an
 * unknown-spouse placeholder) before that relationship's children. GenerateReportSpecificData
 * first picks the Name item options that every later row uses for names, then writes the root and
 * hands off to the recursive GetAndWriteDescendantInfo. WriteDescendant builds each row's text
 * from the formatted name, an optional birth–death span and the comma-joined fact string from
 * GatherFactsFormattedForPerson, which filters shared facts by relationship and sorts them
 * chronologically. The loops check CancelReportGeneration and stop early once it is set.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using InstallerLib;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Used to generate the Outline Descendant report.
    /// </summary>
    public sealed class OutlineDescendantReportDocument : BaseReportDocument
    {
        /// <summary>
        /// Describes person's name format.
        /// </summary>
        private IncludedItemOptions nameFormatOptions;
        /// <summary>
        /// The kinship manager.
        /// </summary>
        private IKinshipManager kinshipMgr;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="reportOptions">describes report's options</param>
        /// <param name="dbManager">to get data from db</param>
        [SuppressMessage("Microsoft.Globalization", "CA1301:AvoidDuplicateAccelerators", MessageId = "T")]
        public OutlineDescendantReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "OutlineDescendantReport";
            // These default options stay in use when the included items list has no Name entry, or
            // when cancellation ends the search first.
            nameFormatOptions = new IncludedItemOptions();
            // The data service must be a DataManager: for any other IDataService the as-cast
            // yields null and this line throws a NullReferenceException.
            kinshipMgr = (dbManager as DataManager).Kinship;
        }

        /// <summary>
        /// Generate Report specific Data, such as parsing the document for specific issues and then write
        /// as appropriate to the document.
        /// </summary>
        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var documentReportOptions = reportOptions as OutlineDescendantReportOptions;
            // Level is the value of the generation column; the root is generation 1 and each level
            // of children adds one.
            int level = 1;
            foreach (IncludedItemOptions opt in reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
				if (CancelReportGeneration)
					break;
                // Only the first Name entry is taken; the loop ends at it, so any later Name
                // entries are ignored.
                if ((int)opt.FactTypeID == (int)TaldaTor.Shared.FactType.Name)
                {
                    nameFormatOptions = opt;
                    break;
                }
            }

            // The first sorted relationship is passed for shared-fact filtering only when the root
            // has two or more relationships; with zero or one, null is passed, which
            // FilterSharedFactsNotAssociatedToRelationship treats as keeping every fact.
            var relationshipsSorted = ((FtmPerson)documentReportOptions.RootPerson).GetSortedRelationships();
            // Write Root Person
            WriteDescendant(reportOptions.RootPerson, 
                level, 
                false, 
                GatherFactsFormattedForPerson(relationshipsSorted.Count > 1 ? relationshipsSorted[0] : null, documentReportOptions.RootPerson, false), 
                nameFormatOptions, 
                documentReportOptions.StartingGenerationNumber, 
                documentReportOptions.IncludeBirthDeathInfo);
            // Descendants
            GetAndWriteDescendantInfo(documentReportOptions.RootPerson, level, documentReportOptions.StartingGenerationNumber);
        }

        /// <summary>
        /// Writes one tabDescendant row; a spouse row shows "+" instead of a number, and also
        /// carries the ID of the written person's own Spouse when one is set.
        /// </summary>
        private void WriteDescendant(IPerson person,
                                     int generation,
                                     bool isSpouse,
                                     string formattedFactsToAppend,
                                     IncludedItemOptions itemOptions,
                                     int displayNumber,
                                     bool includeBirthDeathInfo)
        {
            var personFormat = ReportUtils.PersonFormatInfoFactory(itemOptions);
            xmlWriter.WriteStartElement("tabDescendant");
            ReportUtils.WriteElement(xmlWriter, "colGeneration", generation.ToString());
            ReportUtils.WriteElement(xmlWriter, "colDisplayNumber", isSpouse ? "+" : displayNumber.ToString());
            ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());
            ReportUtils.WriteElement(xmlWriter, "isSpouse", isSpouse.ToString());
            if (isSpouse && person.Spouse != null)
            {
                ReportUtils.WriteElement(xmlWriter, "personSpouseId", person.Spouse.ID.ToString());
            }

            string personString = person.ToString(itemOptions.NameFormatString, personFormat);
            string birth = string.Empty;
            string death = string.Empty;

            // Example: a plain birth date with year 1850 and no death fact appends " (1850 - )" to
            // the name.
            if (includeBirthDeathInfo)
            {
                if (person.Birth != null)
                {
					// A private birth shows the Private label unless the options include private
					// facts; a birth fact with no date leaves this part empty.
					if (person.Birth.IsPrivate && !this.reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts)
						birth = GlobalStrings.Private;
					else if (person.Birth.Date != null)
                    {
                        // A date without a year falls back to the date's own ToString, because
                        // FormatDate builds its text from the year.
                        if (person.Birth.Date.Year == null)
                        {
                            birth = person.Birth.Date.ToString();
                        }
                        else
                        {
                            birth = FormatDate(person.Birth.Date);
                        }
                    }
                }

                if (person.Death != null)
                {
                    if (person.Death.IsPrivate && !this.reportOptions.ItemsToIncludeOptions.FactsIncludePrivateFacts)
                        death = GlobalStrings.Private;
					else if (person.Death.Date != null)
                    {
                        if (person.Death.Date.Year == null)
                        {
                            death = person.Death.Date.ToString();
                        }
                        else
                        {
                            death = FormatDate(person.Death.Date);
                        }
                    }
                }

                // The parentheses are added when at least one side has text, so a missing side
                // leaves an empty slot next to the dash.
                if (!string.IsNullOrEmpty(birth) || !string.IsNullOrEmpty(death))
                {
					personString += " (" + birth + " - " + death + ")";
                }
            }

            personString += formattedFactsToAppend;
            // Each blank line is a newline plus a space kept inside the person cell; for example,
            // a setting of 2 appends two such pairs.
            int blanksLinesBetweenIndividuals = ((OutlineDescendantReportOptions)reportOptions).NumberOfBlanksLinesBetweenIndividuals;
            for (int i = 0; i < blanksLinesBetweenIndividuals; i++)
				personString += Environment.NewLine + " ";

            ReportUtils.WriteElement(xmlWriter, "colPerson", personString);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Builds year-based text; a range becomes the localized "between" word, the range's Begin,
        /// the localized "and" and its End, each end using its own ToString.
        /// </summary>
        private static string FormatDate(IDate date)
        {
            string value;
			if (date is IRange<IDate>)
			{
				var range = (IRange<IDate>)date;
				value = PersonFormatUtilities.BioSentences.Between + " " + range.Begin + " " + GlobalStrings.AndString + " " + range.End;
			}
			else
			{
				// Each qualifier shows with the year only (this version's dates carry no From/To
				// variants). For example, About 1850 gives "about 1850".
				switch (date.Modifier)
				{
					case DateModifier.About:
						value = PersonFormatUtilities.BioSentences.About + " " + date.Year;
						break;
					
					case DateModifier.After:
						value = PersonFormatUtilities.BioSentences.After + " " + date.Year;
						break;
					
					case DateModifier.Before:
						value = PersonFormatUtilities.BioSentences.Before + " " + date.Year;
						break;
					
					default:
						value = date.Year.ToString();
						break;
				}
			}

        	return value;
        }

        private void GetAndWriteDescendantInfo(IPerson person, int level, int displayNumber)
        {
            // Level counts generations from 1 at the root, and displayNumber starts at the
            // starting generation number; both grow by one per recursion, so with a start of 5 a
            // grandchild shows level 3 and number 7.
            var outlineDescendantReportOptions = reportOptions as OutlineDescendantReportOptions;

            foreach (IRelationship relation in ((FtmPerson)person).GetSortedRelationships())
            {
				if (CancelReportGeneration)
					return;
                if (relation != null)
                {
                    IPerson spouse = ReportUtils.GetSpouse(person, relation);
                    // The children are fetched once per relationship and used both for the
                    // unknown-spouse check and for the descent below.
                    IList<IChild> children = relation.GetChildren(true);
                    // Can write and validate any person then check against specific options
                    if (outlineDescendantReportOptions.IncludeSpouses)
                    {
                        if (spouse != null)
                        {
                            WriteDescendant(spouse, level, true, GatherFactsFormattedForPerson(relation, spouse, true), nameFormatOptions, displayNumber, outlineDescendantReportOptions.IncludeBirthDeathInfo);
                        }
                        else if (0 < children.Count && level < outlineDescendantReportOptions.NumGenerations)
                        {
                            // Generate an unknown spouse
                            xmlWriter.WriteStartElement("tabDescendant");
                            // A placeholder spouse row is written only when this relationship has
                            // children that will be listed at this depth; it uses PersonID.None
                            // for both IDs and the unknown-spouse label as its text.
                            ReportUtils.WriteElement(xmlWriter, "colGeneration", level.ToString());
                            ReportUtils.WriteElement(xmlWriter, "colDisplayNumber", "+");
                            ReportUtils.WriteElement(xmlWriter, "colPersonID", PersonID.None.ToString());
                            ReportUtils.WriteElement(xmlWriter, "isSpouse", "true");
                            ReportUtils.WriteElement(xmlWriter, "personSpouseId", PersonID.None.ToString());
                            ReportUtils.WriteElement(xmlWriter, "colPerson", GlobalStrings.UnknownSpouseLabel);
                            xmlWriter.WriteEndElement();
                        }
                    }

					//Record Descendents
					if (level < outlineDescendantReportOptions.NumGenerations)
					{
						// Children are listed only while level is below NumGenerations; with 3
						// generations, for example, the root is 1, its children 2, grandchildren
						// 3, and nothing deeper is written.
						foreach (IChild child in children)
						{
							if (CancelReportGeneration)
								break;
							if (child != null)
							{
								//Process the number of generations to record
								bool recordPerson = true;
								bool descend = true;
								// With a DescendantID set, the walk is pruned. A child is written
								// only if kinshipMgr reports a descendant kinship between it and
								// that ID, or if it is that person. The walk goes below the child
								// only in the first case, so it stops at the target person.
								if (outlineDescendantReportOptions.DescendantID != (PersonID)null)
								{
									var kinship = kinshipMgr.CalculateKinship(child.Person.ID, outlineDescendantReportOptions.DescendantID);
									recordPerson = kinshipMgr.IsDescendant(kinship) || child.Person.ID == outlineDescendantReportOptions.DescendantID;
									descend = recordPerson && kinshipMgr.IsDescendant(kinship);
								}

								if (recordPerson)
								{
									// Child rows pass a null relationship, so the shared-fact
									// filter keeps all of their facts.
									WriteDescendant(child.Person, level + 1, false, GatherFactsFormattedForPerson(null, child.Person, false), nameFormatOptions, displayNumber + 1, outlineDescendantReportOptions.IncludeBirthDeathInfo);
								}
								if (descend)
								{
									GetAndWriteDescendantInfo(child.Person, level + 1, displayNumber + 1);
								}

							}
						}
					}
				}
            }
        }

        /// <summary>
        /// Returns the facts as one string with a leading space so it can follow the name directly;
        /// when no fact passes, the result is an empty string.
        /// </summary>
        private string GatherFactsFormattedForPerson(IRelationship relationship, IPerson person, bool isSpouse)
        {
            var factInfo = (FactFormatInfo)FactFormatInfo.Default.Clone();
            if (reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName)
            {
                factInfo.PlaceFormat = "DN";
            }
            var factsString = new StringBuilder(" ");

            List<IFact> factsTemp = new List<IFact>(ReportUtils.GetFactListForFactContainer(person, reportOptions.ItemsToIncludeOptions, dbManager, relationship));

            //filter out shared facts that don't belong to this relationship
            factsTemp = FilterSharedFactsNotAssociatedToRelationship(relationship, factsTemp);
            // Facts are ordered with CompareFactTypesChronologically before they are joined.
            factsTemp = new List<IFact>(factsTemp.OrderBy(x => x, new CompareFactTypesChronologically()));

            foreach (IFact factTemp in factsTemp)
            {
				if (CancelReportGeneration)
					break;
                // && binds tighter than ||, so wedding dates are kept only on spouse rows and name
                // facts are never kept, since the row already shows the name.
                if (isSpouse && factTemp.Type.ID == TaldaTor.Shared.FactType.WeddingDate ||
                    factTemp.Type.ID != TaldaTor.Shared.FactType.WeddingDate && 
                    factTemp.Type.ID != TaldaTor.Shared.FactType.Name)
                {
                    // includedItemsLookup supplies the formatting options for each fact type,
                    // indexed by the fact type ID.
                    AppendFactInfo(factsString, factTemp, includedItemsLookup[(int)factTemp.Type.ID]);
                }
            }
            string returnString = factsString.ToString();
            // Every fact ends with ", ", so TrimEnd drops the trailing space and the next step the
            // comma: " Born 1850, Died 1900, " becomes " Born 1850, Died 1900".
            returnString = returnString.TrimEnd();
            if (returnString.Length > 0 && returnString[returnString.Length - 1] == ',')
                returnString = returnString.Remove(returnString.Length - 1, 1);
            return returnString;
        }

		/// <summary>
		/// if the factsref a shared fact but think they are for a different relationship, they are not returned in this list. if there is no relationship, the fact list is returned as is
		/// </summary>
		/// <param name="relationship"></param>
		/// <param name="facts"></param>
		/// <returns></returns>
	    private static List<IFact> FilterSharedFactsNotAssociatedToRelationship(IRelationship relationship, List<IFact> facts)
	    {
		    // A new list is always returned: null facts give an empty list, and a null
		    // relationship copies the facts unchanged.
		    List<IFact> retList = new List<IFact>();
			if (relationship == null || facts == null) // doesnt have a relationship
			{
				if(facts != null)
					retList.AddRange(facts);
				return retList;
			}
			IList<IFact> relFacts = relationship.Facts.GetAll();
			// Dictionary.Add throws if the relationship lists the same fact ID twice.
			Dictionary<FactID, IFact> relFactsDict = new Dictionary<FactID, IFact>(relFacts.Count);
			foreach (IFact factTemp in relFacts)
			{
				relFactsDict.Add(factTemp.ID, factTemp);
			}

		    foreach (IFact factTemp in facts)
		    {
			    bool isShared = Utils.IsSharedFact(factTemp);
			    // Non-shared facts always pass; shared ones pass only when their ID is among this
			    // relationship's own facts.
			    if(isShared && relFactsDict.ContainsKey(factTemp.ID) || !isShared) // fact is shared but belongs to this relationship or isnt shared
					retList.Add(factTemp);
		    }
		    return retList;
	    }

        private void AppendFactInfo(StringBuilder sb, IFact fact, IncludedItemOptions item)
        {
            string factInfo = ReportUtils.FormatFact(item, fact, reportOptions.ItemsToIncludeOptions.FactsUseShortPlaceName);

            //When you are in the starter edition do not allow include the birth date and death date and the wedding date.
			if (RegistryManager.IsStarterEdition)
            {
				if (Utils.CurrentLangIsEnglish("de"))
				{
						//fact = Birth date
						if (fact.Type.ID == TaldaTor.Shared.FactType.BirthDate ||
							//fact = Wedding date
							fact.Type.ID == TaldaTor.Shared.FactType.WeddingDate ||
							//fact = Death date
							fact.Type.ID == TaldaTor.Shared.FactType.DeathDate)
						{
							//replace the char : that we dont need to be present on the reports when in the starter edition
							factInfo = factInfo.Replace(":", string.Empty);
						}
				}
            }
            // Every fact is followed by ", ", which GatherFactsFormattedForPerson removes after
            // the last one.
            sb.Append(factInfo + ", ");
        }
    }
}
