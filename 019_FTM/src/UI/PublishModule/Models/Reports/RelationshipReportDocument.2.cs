/*
 * Writes the XML data for a relationship report between two people: a relationship sentence, civil
 * and canon degree values, a tabPerson and a tabSpouse element for the top of the path and that
 * person's partner, and one tabPersonPair row per step. GenerateReportSpecificData resolves the
 * two people and their kinship. It splits the kinship steps at the apex into an up list and a down
 * list, then walks both lists side by side, calling WritePerson and WritePersonPair to write the
 * elements. The fields _ancestor, _ancestorSpouse and _kinship, the two Hide flags and the base
 * class's xmlWriter are shared between these methods. SetupSavedElements restores FromPerson and
 * ToPerson on saved options, and generation then reads them.
 */
using System.Collections.Generic;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting.DrawingLite;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using InstallerLib;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// This class creates/writes the temporary XML file that is used to populate our 
    /// <see cref="RelationshipXtraReport">XtraReport</see> containing all the data for
    /// our Relationship report.
    /// </summary>
    public sealed class RelationshipReportDocument : BaseReportDocument
    {
        /// <summary>
        /// Person at the top of the path, taken from the kinship apex or pivot. Stays null when
        /// there is no apex, when the role is empty, or when the apex is neither a person nor a
        /// relationship.
        /// </summary>
        IPerson _ancestor;
        /// <summary>
        /// Partner of _ancestor, taken from the other side of the chosen relationship; null when
        /// there is none.
        /// </summary>
        IPerson _ancestorSpouse;
        /// <summary>
        /// Kinship from the options when given, otherwise computed from the two people; null when
        /// they are unrelated or either person is missing.
        /// </summary>
        IKinship _kinship;
        /// <summary>
        /// Set to true when the up list comes out empty or the people are unrelated. Reset to false
        /// at the start of each generation.
        /// </summary>
        public bool HideUplist { get; set; }
        public bool HideDownlist { get; set; }

        /// <summary>
        /// This constructor is just calling its base classes constructor.
        /// </summary>
        public RelationshipReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            this.reportName = "RelationshipReport";
        }

        /// <summary>
        /// Resolves both people and their kinship, then writes the relationship sentence, the
        /// degrees, the ancestor pair and the paired rows, in that order. Stops writing rows early
        /// if CancelReportGeneration becomes true.
        /// </summary>
        protected override void GenerateReportSpecificData()
        {
            // Resets flags and fields so that values from an earlier call do not carry over, since
            // the early return below skips the later assignments.
            this.HideDownlist = false;
            this.HideUplist = false;
            _ancestor = null;
            _ancestorSpouse = null;

            FactFormatInfo ffi = new FactFormatInfo();

            RelationshipReportOptions options = this.reportOptions as RelationshipReportOptions;

            // If no included item has the Name fact type, a default IncludedItemOptions is used.
            // The search also stops early on cancellation, which leaves the default in place.
            IncludedItemOptions nameOptions = new IncludedItemOptions();
            foreach (IncludedItemOptions opts in this.reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
                if (CancelReportGeneration)
                    break;
                if (opts.FactTypeID == FactTypeID.Name)
                {
                    nameOptions = opts;
                    break;
                }
            }

            // Place format is changed only when short names are requested; otherwise the
            // FactFormatInfo default stands.
            if (options.UseShortPlaceNames)
                ffi.PlaceFormat = "DN";

            IPerson fromPerson = options.FromPerson;
            IPerson toPerson = options.ToPerson;
            IKinshipManager kMngr = ((DataManager)this.dbManager).Kinship;

            // With no explicit from person, the home person of the data service is used.
            if (fromPerson == null)
                fromPerson = this.dbManager.People.Get(this.dbManager.HomePerson);

            // A kinship supplied in the options overrides both people: its Ego and Other become
            // the from and to people.
            if (options.Kinship == null)
            {
                if (fromPerson != null && toPerson != null)
                    _kinship = kMngr.CalculateKinship(fromPerson.ID, toPerson.ID);
            }
            else
            {
                _kinship = options.Kinship;
                fromPerson = _kinship.Ego as IPerson;
                toPerson = _kinship.Other as IPerson;
            }

            // If either person is still missing, nothing at all is written, not even the
            // relationship sentence.
            if (fromPerson != null && toPerson != null)
            {
                // The sentence is written before the kinship check, so an unrelated pair still
                // gets its RelationshipType element.
                this.WriteRelationshipText(fromPerson, toPerson, nameOptions, _kinship);

                // Unrelated people have no kinship, so only the relationship text is written.
                if (_kinship == null)
                {
                    this.HideUplist = true;
                    this.HideDownlist = true;
                    return;
                }

                List<IKinship> uplist = new List<IKinship>();
                List<IKinship> downlist = new List<IKinship>();
                string uplistHeading = string.Empty;
                _ancestor = null;

                // A non-empty role means the path is split at an apex. An empty role takes the
                // else branch, which builds single-entry lists.
                if (_kinship.Role != "")
                {
                    // When no apex exists, the pivot is used as the split point instead.
                    object apex = kMngr.GetKinshipApex(_kinship);
                    if (apex == null)
                        apex = kMngr.GetKinshipPivot(_kinship);
                    IKinship[] steps = kMngr.GetKinshipSteps(_kinship, includePath: true);

                    if (apex != null)
                    {
                        // The apex may be a single person or a relationship; each case sets
                        // _ancestor and _ancestorSpouse differently.
                        if (apex is IPerson)
                        {
                            _ancestor = apex as IPerson;
                            // Starts from the preferred relationship, and the loop below may
                            // replace it.
                            IRelationship apexRelationship = _ancestor.GetPreferredRelationship();
                            IRelationship[] partnerships = _ancestor.GetRelationships(true);
                            // Picks the first of the ancestor's relationships whose other partner
                            // has a kinship apex with the from person or the to person. That
                            // partner lies on the path, so it is shown as the spouse. If no
                            // partner matches, the preferred relationship stays.
                            foreach (var partner in partnerships)
                            {
                                PersonID partnerID = PersonID.None;
                                // The partner is whichever side of the relationship is not the
                                // ancestor. If neither side qualifies, partnerID remains
                                // PersonID.None.
                                if (partner.Primary == _ancestor && partner.Secondary != null)
                                {
                                    partnerID = partner.Secondary.ID;
                                }
                                else if (partner.Secondary == _ancestor && partner.Primary != null)
                                {
                                    partnerID = partner.Primary.ID;
                                }
                                IKinship partnerKinToFrom = kMngr.CalculateKinship(partnerID, fromPerson.ID);
                                if (kMngr.GetKinshipApex(partnerKinToFrom) != null)
                                {
                                    apexRelationship = partner;
                                    break;
                                }
                                IKinship partnerKinToTo = kMngr.CalculateKinship(partnerID, toPerson.ID);
                                if (kMngr.GetKinshipApex(partnerKinToTo) != null)
                                {
                                    apexRelationship = partner;
                                    break;
                                }
                            }
                            // Spouse is the side of the chosen relationship opposite the ancestor.
                            if (apexRelationship != null)
                            {
                                _ancestorSpouse = apexRelationship.Primary == _ancestor ? apexRelationship.Secondary : apexRelationship.Primary;
                            }
                        }
                        else if (apex is IRelationship)
                        {
                            IRelationship apexRelationship = apex as IRelationship;
                            // Primary is preferred as the ancestor, and the spouse is the other
                            // side. If Primary is null, the ancestor is Secondary and the spouse
                            // comes out null.
                            _ancestor = apexRelationship.Primary ?? apexRelationship.Secondary;
                            _ancestorSpouse = apexRelationship.Primary == _ancestor ? apexRelationship.Secondary : apexRelationship.Primary;
                        }

                        // Walks from the first step up to the step that reaches the apex,
                        // inserting each step at the front so the up list reads from the apex
                        // downward. Example: steps [A, B, C(apex), D, E] give uplist [B, A], and
                        // C's text becomes the heading.
                        for (int i = 0; i < steps.Length; i++)
                        {
                            if (CancelReportGeneration)
                                break;
                            if (steps[i].Other == apex)
                            {
                                uplistHeading = steps[i].ToString().ToProper();
                                break;
                            }
                            else
                                uplist.Insert(0, steps[i]);
                        }
                        // Walks backwards from the last step to the step that reaches the apex,
                        // inserting at the front so path order is kept. With the same example,
                        // downlist is [D, E].
                        for (int i = steps.Length - 1; i >= 0; i--)
                        {
                            if (CancelReportGeneration)
                                break;
                            if (steps[i].Other == apex)
                                break;
                            else
                                downlist.Insert(0, steps[i]);
                        }

                    }
                    else
                        for (int i = 0; i < steps.Length; i++)
                        {
                            if (CancelReportGeneration)
                                break;
                            // Without an apex every step goes to the down list in path order. The
                            // up list stays empty, so HideUplist is set below.
                            downlist.Add(steps[i]);
                        }
                }
                else
                {
                    // Empty role: the up list holds the from person's kinship to itself, and the
                    // down list holds the whole kinship as one entry.
                    uplist.Add(kMngr.CalculateKinship(fromPerson.ID, fromPerson.ID));
                    downlist.Add(_kinship);
                }

                // Either list can be empty, for example when the apex is the first step or when
                // there is no apex.
                if (uplist.Count == 0)
                    this.HideUplist = true;
                if (downlist.Count == 0)
                    this.HideDownlist = true;

                int civil = kMngr.GetCivilDegree(_kinship);
                int canon = kMngr.GetCanonDegree(_kinship);

                // A civil degree of 0 is written as "-", and any other value as a Roman numeral.
                // For example, 3 gives "III". The canon degree is always written as a plain
                // integer.
                this.xmlWriter.WriteElementString("Civil", civil != 0 ? RomanNumerals.FromInteger(civil) : "-");
                this.xmlWriter.WriteElementString("Canon", canon.ToString());

                // Both elements are always written, even when _ancestor or _ancestorSpouse is
                // null; WritePerson then writes PersonID.None and an empty name. Both carry the up
                // list heading.
                WritePerson(xmlWriter, _ancestor, uplistHeading, nameOptions, ffi, false);
                WritePerson(xmlWriter, _ancestorSpouse, uplistHeading, nameOptions, ffi, isSpouse: true);

                // Rows run to the longer list, and the shorter side is padded with null. Example:
                // uplist of 3 and downlist of 1 give 3 rows, and rows 2 and 3 have an empty right
                // side.
                for (int i = 0; i < Math.Max(uplist.Count, downlist.Count); i++)
                {
                    if (CancelReportGeneration)
                        break;
                    string generalUp1 = string.Empty, generalDn1 = string.Empty;
                    IPerson pUp1 = null, pDn1 = null;

                    IKinship uplistItem1 = i < uplist.Count ? uplist[i] : null;
                    if (uplistItem1 != null)
                    {
                        // A step whose Other is a relationship is shown by its Primary person, or
                        // by Secondary when Primary is null.
                        if (uplistItem1.Other is IPerson)
                        {
                            pUp1 = uplistItem1.Other as IPerson;
                        }
                        else if (uplistItem1.Other is IRelationship)
                        {
                            IRelationship rel = uplistItem1.Other as IRelationship;
                            pUp1 = rel.Primary ?? rel.Secondary;
                        }
                        generalUp1 = uplistItem1.ToString().ToProper();
                    }

                    IKinship downlistItem1 = i < downlist.Count ? downlist[i] : null;
                    if (downlistItem1 != null)
                    {
                        if (downlistItem1.Other is IPerson)
                        {
                            pDn1 = downlistItem1.Other as IPerson;
                        }
                        else if (downlistItem1.Other is IRelationship)
                        {
                            IRelationship rel = downlistItem1.Other as IRelationship;
                            pDn1 = rel.Primary ?? rel.Secondary;
                        }
                        generalDn1 = downlistItem1.ToString().ToProper();
                    }

                    // Writes one row, with the up list step on side 1 and the down list step at
                    // the same index on side 2.
                    WritePersonPair(pUp1, generalUp1, pDn1, generalDn1, nameOptions, ffi);
                }

            }
        }

        /// <summary>
        /// Rebuilds FromPerson from the saved person ID. ToPerson is set to the root person. Both
        /// are done before the base class restores its own elements.
        /// </summary>
        public override void SetupSavedElements()
        {
            RelationshipReportOptions options = this.reportOptions as RelationshipReportOptions;
            if (options != null)
            {
                options.FromPerson = this.dbManager.People.Get(options.RelationshipFromPersonId);
                options.ToPerson = options.RootPerson;
            }
            base.SetupSavedElements();
        }

        /// <summary>
        /// Writes the RelationshipType element. The related form passes the to person, the kinship
        /// and the from person to the format string. The self and unrelated forms pass the from
        /// person first.
        /// </summary>
        private void WriteRelationshipText(IPerson fromPerson, IPerson toPerson, IncludedItemOptions nameOptions, IKinship kinship)
        {
            string txt = string.Empty;
            // The sentence is built only when not IsStarterEdition or when either language check
            // passes. Otherwise the element is still written, but left empty.
            if (!RegistryManager.IsStarterEdition || Utils.CurrentLangIsEnglish("en") ||
                Utils.CurrentLangIsEnglish("de"))
            {
                // Same ID counts as self even when a kinship exists; a null kinship then means
                // unrelated.
                if (fromPerson.ID == toPerson.ID)
                    txt = string.Format(GlobalStrings.RelationshipReport_TypeSelf,
                                ReportUtils.FormatPersonName(fromPerson, nameOptions),
                            ReportUtils.FormatPersonName(toPerson, nameOptions));
                else if (kinship == null)
                    txt = string.Format(GlobalStrings.RelationshipReport_TypeUnrelated,
                                ReportUtils.FormatPersonName(fromPerson, nameOptions),
                                ReportUtils.FormatPersonName(toPerson, nameOptions));
                else
                    txt = string.Format(GlobalStrings.RelationshipReport_TypeRelated,
                                ReportUtils.FormatPersonName(toPerson, nameOptions), kinship,
                                ReportUtils.FormatPersonName(fromPerson, nameOptions));
            }
            xmlWriter.WriteElementString("RelationshipType", txt);

        }

        /// <summary>
        /// Writes one tabPersonPair element whose columns end in 1 and 2 for the two sides. A null
        /// side gets PersonID.None and an empty name, so each row has both ID and name columns.
        /// </summary>
        private void WritePersonPair(IPerson person1, string general1, IPerson person2, string general2, IncludedItemOptions nameOptions, FactFormatInfo ffi)
        {
            xmlWriter.WriteStartElement("tabPersonPair");

            if (person1 != null)
            {
                // colID and colPersonID both receive the person ID.
                ReportUtils.WriteElement(xmlWriter, "colID1", person1.ID.ToString());

                ReportUtils.WriteElement(xmlWriter, "colPersonID1", person1.ID.ToString());
                ReportUtils.WriteElement(xmlWriter, "colName1", ReportUtils.FormatPersonName(person1, nameOptions));
                // Each of the sex, birth, marriage and death facts is skipped when the person's
                // preferred fact of that type is private.
                if (!ReportUtils.PreferredFactIsPrivate(person1, FactTypeID.Sex))
                {
                    ReportUtils.WriteElement(xmlWriter, "colGender1", SexFormatInfo.Format(person1.Sex));
                }
                if (!ReportUtils.PreferredFactIsPrivate(person1, FactTypeID.Birth))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person1.Birth, "colBirth1", "colBirthDate1",
                        "colBirthPlace1", ffi);
                }
                if (!ReportUtils.PreferredFactIsPrivate(person1, FactTypeID.Marriage))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person1.Marriage, "colMarriage1", "colMarriageDate1",
                        "colMarriagePlace1", ffi);
                }
                // Spouse, photo and parent columns are written only when the value exists. Father
                // is taken from Primary and mother from Secondary of the preferred parents.
                if (person1.Spouse != null)
                    ReportUtils.WriteElement(xmlWriter, "colSpouse1", ReportUtils.FormatPersonName(person1.Spouse, nameOptions));
                if (!ReportUtils.PreferredFactIsPrivate(person1, FactTypeID.Death))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person1.Death, "colDeath1", "colDeathDate1",
                        "colDeathPlace1", ffi);
                }
                if (person1.Photo != null)
                    ReportUtils.WriteElement(xmlWriter, "colPhoto1", person1.Photo.Filename);

                IRelationship parents = person1.GetPreferredParents();
                if (parents != null)
                {
                    if (parents.Primary != null)
                        ReportUtils.WriteElement(xmlWriter, "colFather1", ReportUtils.FormatPersonName(parents.Primary, nameOptions));
                    if (parents.Secondary != null)
                        ReportUtils.WriteElement(xmlWriter, "colMother1", ReportUtils.FormatPersonName(parents.Secondary, nameOptions));
                }

                // The step text uses the same edition and language condition as the relationship
                // sentence and is omitted when empty.
                if ((!RegistryManager.IsStarterEdition || Utils.CurrentLangIsEnglish("en") || Utils.CurrentLangIsEnglish("de")) && !string.IsNullOrEmpty(general1))
                    ReportUtils.WriteElement(xmlWriter, "colGeneral1", general1);
            }
            else
            {
                ReportUtils.WriteElement(xmlWriter, "colID1", PersonID.None.ToString());
                ReportUtils.WriteElement(xmlWriter, "colName1", "");
            }

            // Side 2 follows the same rules as side 1 with the 2-suffixed column names.
            if (person2 != null)
            {
                ReportUtils.WriteElement(xmlWriter, "colID2", person2.ID.ToString());

                ReportUtils.WriteElement(xmlWriter, "colPersonID2", person2.ID.ToString());

                ReportUtils.WriteElement(xmlWriter, "colName2", ReportUtils.FormatPersonName(person2, nameOptions));
                if (!ReportUtils.PreferredFactIsPrivate(person2, FactTypeID.Sex))
                {
                    ReportUtils.WriteElement(xmlWriter, "colGender2", SexFormatInfo.Format(person2.Sex));
                }
                if (!ReportUtils.PreferredFactIsPrivate(person2, FactTypeID.Birth))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person2.Birth, "colBirth2", "colBirthDate2",
                        "colBirthPlace2", ffi);
                }
                if (!ReportUtils.PreferredFactIsPrivate(person2, FactTypeID.Marriage))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person2.Marriage, "colMarriage2", "colMarriageDate2",
                        "colMarriagePlace2", ffi);
                }
                if (person2.Spouse != null)
                    ReportUtils.WriteElement(xmlWriter, "colSpouse2", ReportUtils.FormatPersonName(person2.Spouse, nameOptions));
                if (!ReportUtils.PreferredFactIsPrivate(person2, FactTypeID.Death))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person2.Death, "colDeath2", "colDeathDate2",
                        "colDeathPlace2", ffi);
                }
                if (person2.Photo != null)
                    ReportUtils.WriteElement(xmlWriter, "colPhoto2", person2.Photo.Filename);

                IRelationship parents = person2.GetPreferredParents();
                if (parents != null)
                {
                    if (parents.Primary != null)
                        ReportUtils.WriteElement(xmlWriter, "colFather2", ReportUtils.FormatPersonName(parents.Primary, nameOptions));
                    if (parents.Secondary != null)
                        ReportUtils.WriteElement(xmlWriter, "colMother2", ReportUtils.FormatPersonName(parents.Secondary, nameOptions));
                }

                if ((!RegistryManager.IsStarterEdition || Utils.CurrentLangIsEnglish("en") || Utils.CurrentLangIsEnglish("de")) && !string.IsNullOrEmpty(general2))
                    ReportUtils.WriteElement(xmlWriter, "colGeneral2", general2);
            }
            else
            {
                ReportUtils.WriteElement(xmlWriter, "colID2", PersonID.None.ToString());
                ReportUtils.WriteElement(xmlWriter, "colName2", "");
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one person element with the same columns as one side of WritePersonPair, but
        /// without a suffix. It is static and takes the writer as an argument, so it does not rely
        /// on instance state.
        /// </summary>
        internal static void WritePerson(
            System.Xml.XmlWriter xmlWriter, IPerson person, string general,
        IncludedItemOptions nameOptions, FactFormatInfo ffi, bool isSpouse)
        {
            // isSpouse only picks the element name, tabSpouse or tabPerson. The columns written
            // are the same.
            xmlWriter.WriteStartElement(!isSpouse ? "tabPerson" : "tabSpouse");

            if (person != null)
            {
                ReportUtils.WriteElement(xmlWriter, "colID", person.ID.ToString());

                ReportUtils.WriteElement(xmlWriter, "colPersonID", person.ID.ToString());

                ReportUtils.WriteElement(xmlWriter, "colName", ReportUtils.FormatPersonName(person, nameOptions));
                if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Sex))
                {
                    ReportUtils.WriteElement(xmlWriter, "colGender", SexFormatInfo.Format(person.Sex));
                }
                if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Birth))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person.Birth, "colBirth", "colBirthDate",
                        "colBirthPlace", ffi);
                }
                if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Marriage))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person.Marriage, "colMarriage", "colMarriageDate",
                        "colMarriagePlace", ffi);
                }
                if (person.Spouse != null)
                    ReportUtils.WriteElement(xmlWriter, "colSpouse", ReportUtils.FormatPersonName(person.Spouse, nameOptions));
                if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Death))
                {
                    ReportUtils.WriteFactDateAndPlace(xmlWriter, person.Death, "colDeath", "colDeathDate",
                        "colDeathPlace", ffi);
                }
                if (person.Photo != null)
                    ReportUtils.WriteElement(xmlWriter, "colPhoto", person.Photo.Filename);

                IRelationship parents = person.GetPreferredParents();
                if (parents != null)
                {
                    if (parents.Primary != null)
                        ReportUtils.WriteElement(xmlWriter, "colFather", ReportUtils.FormatPersonName(parents.Primary, nameOptions));
                    if (parents.Secondary != null)
                        ReportUtils.WriteElement(xmlWriter, "colMother", ReportUtils.FormatPersonName(parents.Secondary, nameOptions));
                }

                if ((!RegistryManager.IsStarterEdition || Utils.CurrentLangIsEnglish("en") || Utils.CurrentLangIsEnglish("de")) && !string.IsNullOrEmpty(general))
                    ReportUtils.WriteElement(xmlWriter, "colGeneral", general);
            }
            else
            {
                // A null person still produces the element with PersonID.None and an empty name.
                ReportUtils.WriteElement(xmlWriter, "colID", PersonID.None.ToString());
                ReportUtils.WriteElement(xmlWriter, "colName", "");
            }

            xmlWriter.WriteEndElement();
        }
    }
}
