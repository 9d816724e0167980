/*
 * Builds the ordered sequence of FormattableDataObject pieces that a biography or obituary
 * template compiles into prose about one person. Each piece is a plain text run, an insertable
 * data item that points at a fact or person, or a list control marker. GetPersonBioArray drives
 * the process in three stages: a genealogical summary (birth or name, parentage, siblings, death,
 * marriages), then a life story of the remaining public facts in chronological order, then
 * optional children lists for each relationship. Each fact is rendered to a sentence through its
 * type's sentence format and a CustomFactSentenceFormatInfo, and GetFormattableDataObjectsFromFact
 * splits that sentence into text and data items at the recorded element positions. The format
 * info's PersonTokenContext switches to Pronoun once the person has been named, so later sentences
 * refer back to the person instead of repeating the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Media.Properties;
using FTM.Shared;
using FTM.Shared.Controls.FullTextEditor;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.Common;
using ICSharpCode.SharpZipLib.Zip;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TXTextControl;

namespace FTM.Media.Views
{
    internal class PersonBiographyHelper
    {
        #region Utility And Supporting Methods
        /// <summary>
        /// Generates the array of difference items (either text or reference to fact) to compile for an Obituary or Biography template
        /// </summary>
        /// <param name="person"></param>
        /// <param name="includeParentage"></param>
        /// <returns></returns>
        internal static FormattableDataObject[] GetPersonBioArray(IPerson person, bool includeParentage, bool includeSiblings, bool includeSpouse, bool includeAllSpouses, bool includeChildren)
        {
            // Pieces are appended in reading order: summary, then life story, then children. The
            // caller receives them flattened into one array.
            var list = new List<FormattableDataObject>();

            IEnumerable<FormattableDataObject> gensum = GenerateGenealogicalSummary(person, includeParentage, includeSiblings, includeSpouse, includeAllSpouses);
            list.AddRange(gensum);

            IEnumerable<FormattableDataObject> stories = GenerateLifeStory(person, new List<IFact>());
            list.AddRange(stories);

            if (includeChildren)
            {
                // The children of the preferred relationship come first. With no preferred
                // relationship GetChildren yields nothing, so no separator is added.
                IRelationship r = person.GetPreferredRelationship();
                var children = GetChildren(person, r).ToList();
                if (children.Count() > 0)
                {
                    // A paragraph break separates the children section from the life story. It is
                    // only inserted when GetChildren produced at least one piece.
                    children.Insert(0, new FormattableDataObject("\n\n"));
                }

                if (includeAllSpouses)
                {
                    // Children from every other relationship follow in marriage-date order, but
                    // only when all spouses are included.
                    children.AddRange(GenerateOtherSpouseChildList(person));
                }

                list.AddRange(children);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Generates the initial series of text passages that can be inserted into a BioObit template
        /// </summary>
        /// <param name="Person"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> GenerateGenealogicalSummary(IPerson person, bool includeParentage, bool includeSiblings, bool includeSpouse, bool includeAllSpouses)
        {
            var list = new List<FormattableDataObject>();

            //the token context for the sentences relates to how person identities are defined
            //i.e.
            // Private for the first and subsequent: I was born on ..., My wife was...
            // Public for the first and subsequent: John Smith was born on ..., His wife was...
            // Private for the first and public for the subsequent: I was born..., His wife was...
            PersonTokenContext ptContext = PersonTokenContext.FormattedName;

            var birth = person.Facts.GetPreferred(FactTypeID.Birth);
            if (birth == null)
            {
                // Without a preferred birth fact, the preferred name fact stands in so the summary
                // can still open with the person's name.
                birth = person.Facts.GetPreferred(FactTypeID.Name);
            }

            // A missing or private opening fact suppresses the whole opening, including parentage
            // and siblings.
            if (birth != null && !birth.IsPrivate)
            {
                if (birth.Type.ID == FactTypeID.Birth)
                {
                    ptContext = PersonTokenContext.Pronoun;

                    var birthSentenceInfo = new CustomFactSentenceFormatInfo();
                    birthSentenceInfo.RootPerson = person;

                    // The birth fact's type supplies the sentence template, and birthSentenceInfo
                    // records where each element landed in the resulting string.
                    var sentence = birth.ToString(birth.Type.SentenceFormat, birthSentenceInfo);
                    var obj = GetFormattableDataObjectsFromFact(person, birth, sentence, birthSentenceInfo.FormattedElements);
                    list.AddRange(obj);
                    if (includeParentage)
                    {
                        // Parentage is inserted just before the last piece of the birth sentence.
                        // For example, with pieces [text, date, text, place, text] it lands before
                        // the final text. Math.Max keeps the index at 0 when the sentence produced
                        // no pieces.
                        list.InsertRange(System.Math.Max(list.Count - 1, 0), GetParentage(person, true));
                    }
                }
                else if (person.GetPreferredParents() != null)
                {
                    // With only a name fact, a line is written only when preferred parents exist:
                    // the name item, the parentage when requested, and a closing period.
                    ptContext = PersonTokenContext.Pronoun;

                    var bioPart = GetDataItem(birth, FormattedElementType.PersonName);

                    list.Add(new FormattableDataObject(bioPart));
                    if (includeParentage)
                    {
                        list.AddRange(GetParentage(person, true));
                    }
                    list.Add(new FormattableDataObject("."));
                }

                if (includeSiblings)
                {
                    // GetSiblings returns every child of the preferred parents, the person
                    // included, or null when there are none.
                    IEnumerable<IPerson> siblings = GetSiblings(person.GetPreferredParents());
                    if (siblings != null && siblings.Count() > 0)
                    {
                        // The context switches as soon as any child is found, even though
                        // GetSiblingObjects writes nothing when the person is the only child.
                        ptContext = PersonTokenContext.Pronoun;
                        list.AddRange(GetSiblingObjects(person, siblings));
                    }
                }
            }

            var death = person.Facts.GetPreferred(FactTypeID.Death);
            if (death != null && !death.IsPrivate)
            {
                var customInfo = new CustomFactSentenceFormatInfo();

                // The death sentence uses whatever context the opening left. It refers back by
                // pronoun after an opening line and uses the formatted name when nothing came
                // before.
                customInfo.PersonTokenContext = ptContext;
                customInfo.RootPerson = person;

                var sentence = death.ToString(death.Type.SentenceFormat, customInfo);
                var obj = GetFormattableDataObjectsFromFact(person, death, sentence, customInfo.FormattedElements);
                list.AddRange(obj);
            }

            if (includeAllSpouses)
            {
                // All relationships are walked in marriage-date order. Each one with a preferred
                // marriage fact gets its own marriage passage, and relationships without one
                // produce nothing.
                List<IRelationship> relationships = person.GetRelationships(false).ToList();
                relationships.Sort(relationshipComparer);
                foreach (IRelationship r in relationships)
                {
                    IFact marriageFact = GetFamilyFact(r);
                    if (marriageFact != null)
                    {
                        list.AddRange(FormatMarriageFact(person, marriageFact, ptContext));
                    }
                }
            }


            // The single preferred marriage is used only when the all-spouses option is off, so a
            // marriage is never written twice.
            if (includeSpouse && !includeAllSpouses)
            {
                IRelationship r = person.GetPreferredRelationship();
                if (r != null)
                {
                    IFact marriageFact = GetFamilyFact(r);
                    if (marriageFact != null)
                    {
                        list.AddRange(FormatMarriageFact(person, marriageFact, ptContext));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Generates the sequence of FTF constructs describing all the events, or Facts, in an individual's life
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> GenerateLifeStory(IPerson person, List<IFact> list)
        {
            var sentences = new List<FormattableDataObject>();

            // Facts of these types are already covered by the summary or the marriage sentences,
            // so they are left out of the story.
            var vitalFactList = new List<FactTypeID>() { FactTypeID.Name,
                                                         FactTypeID.Christening,
                                                         FactTypeID.Birth,
                                                         FactTypeID.Death,
                                                         FactTypeID.Marriage };
            if (person != null)
            {
                // Private facts are dropped. The Date ordering here is replaced by the
                // ChronologicalFactComparer sort below.
                var facts = from f in person.Facts.GetAll()
                            where !vitalFactList.Contains(f.Type.ID)
                                  && !f.IsPrivate
                            orderby f.Date
                            select f;

                // A "life story" needs at least one fact.
                if (facts.Count() == 0)
                {
                    return sentences;
                }

                // Work with the Genealogy Story ... the life story is separated by blank lines
                var factList = facts.ToList();


                // A blank line separates the story from the summary. It is only added once at
                // least one fact qualifies.
                sentences.Add(new FormattableDataObject("\n\n"));

                var customInfo = new CustomFactSentenceFormatInfo();
                
                // One format info is reused for the whole story, so the context set at the end of
                // each iteration carries into the next sentence.
                customInfo.RootPerson = person;

                var chronComparer = new ChronologicalFactComparer();
                factList.Sort(chronComparer);
                
                foreach (var fact in factList)
                {
                    var sentence = fact.ToString(fact.Type.SentenceFormat, customInfo);                  //get the sentence for the fact

                    // Skip facts that have no value that can be displayed.
                    if (string.IsNullOrEmpty(sentence)) continue;
                    
                    // The sentence is split at the element positions recorded by this rendering
                    // into text and fact items.
                    var obj = GetFormattableDataObjectsFromFact(person, fact, sentence, customInfo.FormattedElements);

                    sentences.AddRange(obj);

                    // After the first written sentence the person is referred to by pronoun. A
                    // skipped fact leaves the context unchanged, so the first non-empty sentence
                    // still uses the default.
                    customInfo.PersonTokenContext = PersonTokenContext.Pronoun;
                }
            }

            return sentences;
        }

        /// <summary>
        /// Orders relationships by the date of their marriage fact. Both the summary's all-spouses
        /// list and the other-spouse children list use it, so the two follow the same order.
        /// </summary>
        private static IComparer<IRelationship> relationshipComparer = new RelationshipDateComparer(FactTypeID.Marriage);

        /// <summary>
        /// Generates list of all children from other unions of this individual
        /// </summary>
        /// <param name="Person"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> GenerateOtherSpouseChildList(IPerson person)
        {
            var list = new List<FormattableDataObject>();

            IRelationship relationship = person.GetPreferredRelationship();
            List<IRelationship> relationships = person.GetRelationships(false).ToList();
            relationships.Sort(relationshipComparer);
            foreach (var childRelationship in relationships)
            {
                // The preferred relationship is excluded by reference, because GetPersonBioArray
                // has already listed its children.
                if (childRelationship != relationship)
                {
                    var children = GetChildren(person, childRelationship);
                    // GetChildren yields pieces for any non-null relationship (at least the
                    // relationship sentence and a children phrase), so each other relationship
                    // gets a newline followed by its block.
                    if (children.Count() > 0)
                    {
                        list.Add(new FormattableDataObject("\n"));
                        list.AddRange(children);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Retrieves the list of formattable data objects describing children of the submitted marriage
        /// e.g. "x and spouse had the following children ... ".
        /// </summary>
        /// <param name="person"></param>
        /// <param name="marriageRelationship"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> GetChildren(IPerson person, IRelationship marriageRelationship)
        {
            var list = new List<FormattableDataObject>();

            if (marriageRelationship != null)
            {
                // Maps element types to the literal strings that appear in the relationship
                // sentence, so their positions can be located in it afterwards.
                var elementTokens = new Dictionary<FormattedElementType, string>();

                var children = marriageRelationship.GetChildren(true);


                RelationshipFormatInfo rInfo = new RelationshipFormatInfo();
                // The relationship is rendered with the "G" format. The positions of the names
                // inside it are recovered by ExtractElementsFromString below.
                var relationshipSentence = rInfo.Format("G", marriageRelationship, rInfo);

                // Add the data object for the spouse's first and last name element
                if (person.Spouse != null)
                {
                    var spouseName = person.Spouse.Name.ToString();

                    // An empty spouse name is not registered, so no SpouseName element is searched
                    // for in the sentence.
                    if (!string.IsNullOrEmpty(spouseName))
                    {
                        elementTokens.Add(FormattedElementType.SpouseName, spouseName);
                    }
                }

                // Add the data object for the person's name element
                elementTokens.Add(FormattedElementType.PersonName, person.Name.ToString());

                var elementTypes = CustomFactSentenceFormatInfo.ExtractElementsFromString(elementTokens, relationshipSentence);

                // The relationship itself is passed as arg, so a SpouseName element resolves to
                // the other partner of this relationship.
                var listDataObjects = GetFormattableDataObjectsFromFact(person, marriageRelationship, relationshipSentence, elementTypes.ToList());
                list.AddRange(listDataObjects);

                if (children.Count() > 0)
                {
                    // With children, the phrase is followed by a bulleted list. Without children,
                    // the no-children phrase ends the block instead.
                    list.Add(new FormattableDataObject(GlobalStrings.HadTheFollowingChildren));

                    var tableParam = GetListFormatControlObject();

                    list.Add(new FormattableDataObject(tableParam));

                    // Add each child as a non-focusperson special blurb (i.e. the first part of the life story).
                    for (var idx = 0; idx < children.Count(); idx++)
                    {
                        IChild child = children[idx];

                        list.AddRange(GetNonFocusPersonBlurb(child.Person));
                        
                        list.Add(new FormattableDataObject("\n"));

                        // Repeat the list control after the first child
                        if (idx == 0)
                        {
                            list.Add(new FormattableDataObject(tableParam));
                        }
                    }

                    // Closes the list opened by the start control objects above.
                    list.Add(new FormattableDataObject(new SmartStoryControlObject() { TypeOfControl = SmartStoryControlType.EndList }));

                }
                else
                {
                    list.Add(new FormattableDataObject(GlobalStrings.HadNoChildren));
                }
            }

            return list;
        }

        /// <summary>
        /// Retrieves the list of formattable data objects describing the current fact
        /// </summary>
        /// <param name="fact"></param>
        /// <param name="sentence"></param>
        /// <param name="formattedElements"></param>
        /// <returns></returns>
        public static List<FormattableDataObject> GetFormattableDataObjectsFromFact(IPerson person, object arg, string customFactSentence, List<FormattedElementTypeInfo> formattedElements)
        {
            var objectes = new List<FormattableDataObject>();

            // index marks the first character of the sentence not yet emitted.
            int index = 0;
            // Sorting by start index lets the sentence be walked left to right. The sort reorders
            // the caller's list in place.
            formattedElements.Sort((q, r) => { return q.StartIndex.CompareTo(r.StartIndex); });
            foreach (var element in formattedElements)               //for each element create a formattabledataobject
            {
                // Text between the previous element's end and this element's start becomes a plain
                // text piece.
                if (element.StartIndex > index)
                {
                    var sentence = customFactSentence.Substring(index, (element.StartIndex - index));

                    FormattableDataObject strObject = new FormattableDataObject(sentence);
                    objectes.Add(strObject);

                    index = element.StartIndex;
                }

                // An element that starts before index, because it overlaps an earlier one, is
                // skipped entirely.
                if (index == element.StartIndex)
                {
                    InsertableDataItem p;
                    switch (element.FormattedElementType)
                    {
                        case FormattedElementType.PersonName: // the person's own name
                            // A PersonName element always points at the person's preferred name
                            // fact, whatever fact the sentence came from.
                            p = GetDataItem(person.Facts.GetPreferred(FactTypeID.Name), element.FormattedElementType);
                            break;

                        case FormattedElementType.SpouseName: // used for a first and last name of the spouse -- e.g. 'married Teri Jennings'
                            IRelationship spouseRelationship = null;
                            // The spouse is taken from the relationship itself or, when a fact is
                            // passed, from the relationship that owns that fact.
                            if (arg is IRelationship)
                            {
                                spouseRelationship = arg as IRelationship;
                            }
                            else if (arg is IFact)
                            {
                                // Get the relationship that owns the given fact.
                                var fact = arg as IFact;
                                spouseRelationship = (fact as IOwned).Owner as IRelationship;
                            }

                            p = GetSpouseNameDataItem(person, spouseRelationship);
                            break;

                        default: // otherwise an element of the fact itself -- e.g. its date or place
                            // Any other element refers to the fact being described, so in this
                            // case arg must be an IFact.
                            p = GetDataItem((IFact)arg, element.FormattedElementType);
                            break;
                    }

                    // An item without an object ID, such as the empty item GetSpouseNameDataItem
                    // returns when there is no partner, is dropped. Index still moves past the
                    // element, so its text does not appear either.
                    if (!string.IsNullOrEmpty(p.ObjectId))
                    {
                        FormattableDataObject dataObject = new FormattableDataObject(p);
                        objectes.Add(dataObject);
                    }
                    // For example, take a 30-character sentence with one element at StartIndex 10
                    // and Length 8. Text 0–9 is emitted first, then the item. Index becomes 18,
                    // and characters 18–29 are emitted below.
                    index = element.StartIndex + element.Length;
                }
            }

            // Emits any characters after the last element. When the last element reaches the end
            // of the sentence, nothing more is added.
            if (index <= customFactSentence.Length - 1)
            {
                var sentence = customFactSentence.Substring(index);                               //the remaining sentence
                FormattableDataObject strObject = new FormattableDataObject(sentence);
                objectes.Add(strObject);
            }
            return objectes;
        }

        /// <summary>
        /// Retrieves the parentage for a given person in FTF format.
        /// e.g. "She was The Daughter of Fathername and Mothername"
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        internal static FormattableDataObject[] GetParentage(IPerson person, bool isFocusPerson)
        {
            // Without preferred parents nothing is returned, not even the connecting words.
            if (person.GetPreferredParents() == null)
            {
                return new FormattableDataObject[] { };
            }

            var list = new List<FormattableDataObject>();

            if (isFocusPerson)
            {
                // For the focus person the lead-in depends on whether a birth fact exists: AsThe
                // when it does, WasThe otherwise.
                if (person.Birth != null)
                {
                    list.Add(new FormattableDataObject(GlobalStrings.AsThe));
                }
                else
                {
                    list.Add(new FormattableDataObject(GlobalStrings.WasThe));
                }

                var p = new InsertableDataItem();
                p.ObjectType = SmartStoryObjectType.ChildNumber;
                // The child-number item is keyed by the person's ID, not by a fact ID.
                p.ObjectId = person.ID.ToString();

                list.Add(new FormattableDataObject(p));
                // The focus person's kinship term for "C" is used ungendered. Other people get it
                // genderized by their sex.
                list.Add(new FormattableDataObject(string.Format(GlobalStrings.Of, "C".ToKinship())));
            }
            else
            {
                var kinship = KinshipRole.Genderize("C", person.Sex);
                string insertionContext = string.Format(GlobalStrings.Of, kinship.ToKinship());

                list.Add(new FormattableDataObject(insertionContext));
            }

            // The Primary parent's name fact is held in father and the Secondary's in mother. The
            // Primary's name is written first, and BioSentenceAnd joins the two only when both
            // exist.
            var motherPerson = person.GetPreferredParents() == null ? null : person.GetPreferredParents().Primary;
            var fatherPerson = person.GetPreferredParents() == null ? null : person.GetPreferredParents().Secondary;

            IFact father = null;
            if (motherPerson != null)
            {
                father = motherPerson.Facts.GetPreferred(FactTypeID.Name);
            }

            IFact mother = null;
            if (fatherPerson != null)
            {
                mother = fatherPerson.Facts.GetPreferred(FactTypeID.Name);
            }

            var parentage = new InsertableDataItem();
            if (father != null)
            {
                parentage = GetDataItem(father, FormattedElementType.PersonName);
                list.Add(new FormattableDataObject(parentage));
            }

            if (mother != null)
            {
                if (father != null)
                {
                    list.Add(new FormattableDataObject(GlobalStrings.BioSentenceAnd));
                }

                parentage = GetDataItem(mother, FormattedElementType.PersonName);
                list.Add(new FormattableDataObject(parentage));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Retrieves the InsertableDataItem constructed from the submitted fact
        /// </summary>
        /// <param name="f"></param>
        /// <param name="partType"></param>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public static InsertableDataItem GetDataItem(IFact f, FormattedElementType partType, string formatString = null)
        {
            // Every item points at the fact by its ID. The element type only chooses the default
            // format string.
            InsertableDataItem pdi =
                new InsertableDataItem
                {
                    ObjectId = f.ID.ToString(),
                    ObjectType = SmartStoryObjectType.Fact
                    
                };

            // A caller's formatString overrides the default letter. Element types other than these
            // four leave FormatString unset and ignore formatString.
            switch (partType)
            {
                //set the format string for date, place, part and name elements
                case FormattedElementType.Date:
                    pdi.FormatString = formatString ?? "d";
                    break;

                case FormattedElementType.Place:
                    pdi.FormatString = formatString ?? "p";
                    break;

                case FormattedElementType.Text:
                    pdi.FormatString = formatString ?? "t";
                    break;

                case FormattedElementType.PersonName:
                    pdi.FormatString = formatString ?? "G";
                    break;
            }

            // Set the citation IDs too, as we have them any time we have an InsertableDataItem
            pdi.citationIDs = GetCitationIDs(f);

            return pdi;
        }

        /// <summary>
        /// Collects the string IDs of the fact's citations in the container's order, or returns an
        /// empty array when there are none. The fact must also implement ICitationContainer.
        /// </summary>
        private static string[] GetCitationIDs(IFact f)
        {
            var citations = new List<string>();
            foreach (var cit in (f as ICitationContainer).Citations.GetAll())
            {
                citations.Add(cit.ID.ToString());
            }
            return citations.ToArray();
        }

        #endregion

        #region GetParentage and GetSiblingData
        /// <summary>
        /// Retrieves the preferred parents relationship of a given person
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        private static IRelationship GetFamilyGroup(IPerson person)
        {
            return person.GetPreferredParents();
        }

        /// <summary>
        /// Retrieves the sibling data array for a given person in FTF format
        /// e.g. "She had smartStoryObjectType, 'a sibling', namely the first sibling found;  y" "
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> GetSiblingObjects(IPerson person, IEnumerable<IPerson> siblings)
        {
            List<FormattableDataObject> list = new List<FormattableDataObject>();

            // The person is counted among the siblings, so more than one entry is needed before
            // anyone else exists.
            if (siblings != null && siblings.Count() > 1)
            {
                // The sentence subject is the upper-case pronoun for male or female, and the
                // reversed full name for any other sex.
                list.Add(new FormattableDataObject(string.Format(GlobalStrings.BioSentenceHad, person.Sex == Sex.Male ? GlobalStrings.BioSentenceHeUpper : person.Sex == Sex.Female ? GlobalStrings.BioSentenceSheUpper : person.Name?.FullNameReversed)));

                InsertableDataItem strPart = new InsertableDataItem();
                // The sibling-count item is keyed by the person's ID rather than by a fact ID.
                strPart.ObjectType = SmartStoryObjectType.SiblingCount;
                strPart.ObjectId = person.ID.ToString();

                //the dataobject send will contain the no of siblings
                //and the names of the siblings
                list.Add(new FormattableDataObject(strPart));
                // Because the entries include the person, a count above two means at least two
                // actual siblings, which takes the plural word.
                string noStr = siblings.Count() > 2 ? GlobalStrings.BioSentenceSiblings : GlobalStrings.BioSentenceSibling;
                list.Add(new FormattableDataObject(string.Format(GlobalStrings.BioSentenceNamely, noStr)));

                foreach (IPerson sibling in siblings)
                {
                    if (sibling.ID != person.ID)
                    {
                        IFact nameFact = sibling.Facts.GetPreferred(FactTypeID.Name);
                        // Sibling names use the "FM" format, replacing GetDataItem's "G" default.
                        // When the name reads as the unknown marker, an empty format is used
                        // instead.
                        string formatString = "FM";
                        // Skip the "unknown" name marker
                        if (nameFact.ToString(formatString) == GlobalStrings.PersonNameUnknown)
                        {
                            formatString = "";
                        }
                        var part = GetDataItem(nameFact, FormattedElementType.PersonName);
                        part.FormatString = formatString;
                        list.Add(new FormattableDataObject(part));
                        list.Add(new FormattableDataObject(", "));
                    }
                }

                // Drops the ", " that follows the last name.
                list.RemoveAt(list.Count - 1);

                if (siblings.Count() > 2)
                {
                    // For example, with the person plus two siblings A and B, the pieces [A, ", ",
                    // B] become [A, ", ", And, B]. With a single sibling no "and" is added.
                    list.Insert(list.Count - 1, new FormattableDataObject(GlobalStrings.BioSentenceAnd));
                }

                list.Add(new FormattableDataObject("."));
            }

            return list;
        }

        #endregion

        /// <summary>
        /// Retrieves the list of siblings from the parents of the submitted person
        /// </summary>
        /// <param name="parents"></param>
        /// <returns></returns>
        private static IEnumerable<IPerson> GetSiblings(IRelationship parents)
        {
            // Returns null when there are no parents or no children. Otherwise it returns a lazy
            // projection of the children's persons, the queried person included.
            IEnumerable<IPerson> siblings = null;

            if (parents != null)
            {
                var children = parents.GetChildren(true);
                if (children != null && 0 < children.Count)
                {
                    siblings = children.Select(c => c.Person);
                }
            }

            return siblings;
        }

        /// <summary>
        /// Returns the relationship's preferred marriage fact. Callers check the result for null.
        /// </summary>
        private static IFact GetFamilyFact(IRelationship marriage)
        {
            return marriage.Facts.GetPreferred(FactTypeID.Marriage);
        }

        /// <summary>
        /// Formats a 'marriage' Fact type within the constraints of the role of the focus person, e.g.
        /// For the focus person, 'I was married X' or 'I was remarried to X'.
        /// For a non-focus person, 'X was married to Y' (where I've ignored the wife's age).
        /// </summary>
        /// <param name="person"></param>
        /// <param name="marriageFact"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> FormatMarriageFact(IPerson person, IFact marriageFact, PersonTokenContext ptContext)
        {
            // The age intro exists only when the person has a dated birth fact. The marriage
            // pieces are appended after it.
            var list = FormatAgeIntro(person, marriageFact.ID);

            var customInfo = new CustomFactSentenceFormatInfo();
            customInfo.RootPerson = person;
            customInfo.PersonTokenContext = ptContext;

            var marriageSentence = marriageFact.ToString(marriageFact.Type.SentenceFormat, customInfo);
            // When the sentence is empty, only the age intro is returned.
            if (string.IsNullOrEmpty(marriageSentence)) return list;

            //lower-case the first char, the sentence follows the age intro
            marriageSentence = Char.ToLowerInvariant(marriageSentence[0]) + marriageSentence.Substring(1);

            var marriagePerson = new List<FormattableDataObject>();
            // A private marriage is emitted as plain text with no data items, so no spouse name
            // item exists and no spouse parentage is inserted.
            if (!marriageFact.IsPrivate)
            {
                marriagePerson = GetFormattableDataObjectsFromFact(person, marriageFact, marriageSentence, customInfo.FormattedElements);
            }
            else
            {
                marriagePerson.Add(new FormattableDataObject(marriageSentence));
            }
            // The other partner is whichever side of the owning relationship is not the person.
            // The marriage fact must be owned by an IRelationship.
            var otherPerson = ((marriageFact as IOwned).Owner as IRelationship).Primary == person
                                     ? ((marriageFact as IOwned).Owner as IRelationship).Secondary
                                     : ((marriageFact as IOwned).Owner as IRelationship).Primary;

            // The ID stays -1 when the relationship has no other partner.
            long otherPersonID = -1;
            if (otherPerson != null)
            {
                otherPersonID = (int)otherPerson.Facts.GetPreferred(FactTypeID.Name).ID;
            }

            int otherPersonIndex = -1;

            // Looks for the fact item whose ID equals the other partner's name fact ID. With
            // several matches, the last one wins.
            for (int i = 0; i < marriagePerson.Count; i++)
            {
                FormattableDataObject item = marriagePerson[i];
                if (item.DataItem is InsertableDataItem)
                {
                    InsertableDataItem obj = (InsertableDataItem)item.DataItem;
                    if (obj.ObjectType == FTM.UI.Common.SmartStoryObjectType.Fact)
                    {
                        if (otherPersonID.ToString() == obj.ObjectId)
                        {
                            otherPersonIndex = i;
                        }
                    }
                }
            }

            if (otherPersonIndex >= 0)
            {
                var parentageOfSpouse = GetParentage(otherPerson, false);
                if (parentageOfSpouse.Count() > 0)
                {
                    // For a spouse item at i, "," goes to i+1 and the parentage to i+2. The
                    // closing "," goes after the parentage, giving: spouse, ",", parentage…, ",".
                    marriagePerson.Insert(++otherPersonIndex, new FormattableDataObject(","));
                    marriagePerson.InsertRange(++otherPersonIndex, parentageOfSpouse);
                    marriagePerson.Insert(otherPersonIndex + parentageOfSpouse.Count(), new FormattableDataObject(","));
                }
            }

            list.AddRange(marriagePerson);
            return list;
        }

        /// <summary>
        /// Builds a new list-start control on each call, with hollow-dot bullets and a left indent
        /// of 400.
        /// </summary>
        private static SmartStoryControlObject GetListFormatControlObject()
        {
            var listFormatParam = new ListFormat();
            listFormatParam.Type = ListType.HollowDot;
            listFormatParam.LeftIndent = 400;

            var start = new SmartStoryControlObject
                {
                    TypeOfControl = SmartStoryControlType.StartListFormat,
                    ControlParameters = listFormatParam
                };
            
            return start;
        }

        /// <summary>
        /// Retrieves the nonfocus data array for a given person in FTF format
        /// e.g. "theFTF-dataobject george smith was born july... "
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        private static IEnumerable<FormattableDataObject> GetNonFocusPersonBlurb(IPerson person)
        {
            var list = new List<FormattableDataObject>();
            var birth = person.Birth;
            var death = person.Death;

            var relationships = person.GetRelationships(false);

            // We have to find the date of a fact (e.g. marriage), not just the relationship ...

            var marriageFacts = new List<IFact>();
            // Adds one entry per relationship. The entry is null when that relationship has no
            // preferred marriage fact.
            foreach (IRelationship rel in relationships)
            {
                marriageFacts.Add(rel.Facts.GetPreferred(FactTypeID.Marriage));
            }

            // Nulls, undated facts and any comparison exception count as equal, so only pairs of
            // dated marriage facts have a defined order.
            marriageFacts.Sort(
                (p, q) => 
                {
                    try
                    {
                        if (p == null || q == null) return 0;
                        if (p.Date == null || q.Date == null) return 0;
                        return p.Date.CompareTo(q.Date); 
                    }
                    catch
                    {
                        return 0;
                    }
                });

            // One format info serves the whole blurb. The first sentence uses the default context,
            // and each later one uses Pronoun.
            CustomFactSentenceFormatInfo sentenceInfo = new CustomFactSentenceFormatInfo();
            sentenceInfo.RootPerson = person;
            if (birth != null)
            {
                var birthSentence = birth.ToString(birth.Type.SentenceFormat, sentenceInfo);
                list.AddRange(GetFormattableDataObjectsFromFact(person, birth, birthSentence, sentenceInfo.FormattedElements));

                sentenceInfo.PersonTokenContext = PersonTokenContext.Pronoun;
            }
            else
            {
                // then just insert his name ...
                var nameFact = person.Facts.GetPreferred(FactTypeID.Name);
                // Without a birth fact, only the name is written, using the "FM" format. When the
                // name reads as the unknown marker, an empty format is used instead.
                string formatString = "FM";
                // Skip the "unknown" name marker and pass the formatString on to the InsertableDataItem.
                if (nameFact.ToString(formatString) == GlobalStrings.PersonNameUnknown)
                {
                    formatString = "";
                }

                list.Add(new FormattableDataObject(GetDataItem(nameFact, FormattedElementType.PersonName, formatString)));
                list.Add(new FormattableDataObject("."));

                sentenceInfo.PersonTokenContext = PersonTokenContext.Pronoun;
            }

            if (death != null)
            {
                var deathSentence = death.ToString(death.Type.SentenceFormat, sentenceInfo);
                list.AddRange(GetFormattableDataObjectsFromFact(person, death, deathSentence, sentenceInfo.FormattedElements));

                sentenceInfo.PersonTokenContext = PersonTokenContext.Pronoun;
            }

            foreach (var marriageFact in marriageFacts)
            {
                // Relationships without a marriage fact were kept as nulls in the list and are
                // skipped here.
                if (marriageFact != null)
                {
                    var marriageSentence = marriageFact.ToString(marriageFact.Type.SentenceFormat, sentenceInfo);
                    list.AddRange(GetFormattableDataObjectsFromFact(person,
                                        marriageFact,
                                        marriageSentence,
                                        sentenceInfo.FormattedElements));

                    sentenceInfo.PersonTokenContext = PersonTokenContext.Pronoun;
                }
            }

            return list;
        }

        public static InsertableDataItem GetSpouseNameDataItem(IPerson person, IRelationship r)
        {
            InsertableDataItem p = new InsertableDataItem();
            // With no relationship, the returned item has no ID, and
            // GetFormattableDataObjectsFromFact drops such items.
            if (r == null) return p;

            // The other partner is found by reference comparison with the person. An item with no
            // ID is returned when that side is empty.
            var preferredSpouse = r.Primary == person ? r.Secondary : r.Primary;
            if (preferredSpouse != null)
            {
                var nameFact = preferredSpouse.Facts.GetPreferred(FactTypeID.Name);
                // The item points at the partner's preferred name fact, carries its citations and
                // has no format string.
                p = new InsertableDataItem
                {
                    ObjectId = nameFact.ID.ToString(),
                    ObjectType = SmartStoryObjectType.Fact
                };

                p.citationIDs = GetCitationIDs(nameFact);

                return p;
            }
            return p;
        }

        /// <summary>
        /// Retrieves the list of formattable data objects used to format the age at the moment of a given fact in a person's life
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        private static List<FormattableDataObject> FormatAgeIntro(IPerson person, FactID factForAgeId)
        {
            List<FormattableDataObject> list = new List<FormattableDataObject>();
            IFact birthFact = person.Facts.GetPreferred(FactTypeID.Birth);
            // Nothing is produced unless the person has a preferred birth fact with a date, so
            // callers may receive an empty list.
            if (birthFact != null && birthFact.Date != null)
            {
                // Male gives BioSentenceHe, Unknown gives BioSentenceThisPerson, and any other
                // value gives BioSentenceShe.
                var personPronoun = person.Sex == Sex.Male ? GlobalStrings.BioSentenceHe : GlobalStrings.BioSentenceShe;
                if (person.Sex == Sex.Unknown)
                {
                    personPronoun = GlobalStrings.BioSentenceThisPerson;
                }
                var str = new FormattableDataObject(string.Format(GlobalStrings.BioSentenceWhen, personPronoun));
                list.Add(str);
                // The age item's ID joins the birth fact ID and the target fact ID with a colon.
                // For example, birth fact 12 and marriage fact 34 give "12:34".
                InsertableDataItem pdi = new InsertableDataItem
                {
                    ObjectType = SmartStoryObjectType.Age,
                    ObjectId = string.Format("{0}:{1}", birthFact.ID, factForAgeId)
                };
                list.Add(new FormattableDataObject(pdi));
                list.Add(new FormattableDataObject(", "));
            }
            return list;
        }
    }
}
