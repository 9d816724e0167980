/*
 * Lays out a relationship report between two people by feeding an IProcessor. GenerateData takes
 * both people and their kinship from the RelationshipViewContext. It splits the kinship steps at
 * the apex into an upper list and a lower list, each ordered from the apex outward, and writes
 * them as rows of pairs under the ancestor couple. HideUplist and HideDownlist record which side
 * has no rows. The ancestor, spouse and kinship fields are reset at the start of every run and
 * keep that run's values afterward.
 */
using System;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.Data;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading;
using FTM.Workspace.Publish.Reports.RelationshipView;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class RelationshipReportDocument
    {
        TaldaTor.Shared.Interfaces.IDataService _dbManager;
        RelationshipViewContext _context;
        TaldaTor.Shared.Interfaces.IPerson       _ancestor;
        TaldaTor.Shared.Interfaces.IPerson       _ancestorSpouse;
        TaldaTor.Shared.IKinship                 _kinship;

        /// <summary>
        /// Set by GenerateData. It is true when no steps come before the apex or when there is no
        /// kinship at all.
        /// </summary>
        public bool HideUplist { get; set; }

        /// <summary>
        /// Set by GenerateData. It is true when no steps come after the apex or when there is no
        /// kinship at all.
        /// </summary>
        public bool HideDownlist { get; set; }

        public RelationshipReportDocument(RelationshipViewContext context)
        {
            _context = context;
            _dbManager = context.DataService;
        }

        /// <summary>
        /// Uses the SRN format when the kinship implements IFormattableEx, and its plain ToString
        /// otherwise.
        /// </summary>
        static string KinshipToString(TaldaTor.Shared.IKinship k)
        {
            if (!(k is IFormattableEx x)) return k.ToString();
            return x.ToString("SRN");
        }

        public void GenerateData(IProcessor proc, CancellationToken cancellationToken)
        {
            // Clears the results of any earlier run before anything else.
            HideDownlist = false;
            HideUplist = false;
            _ancestor = _ancestorSpouse = null;
            _kinship = null;
            RelationshipViewContext Context = _context;

            FactFormatInfo ffi = new FactFormatInfo();
            IncludedItemOptions nameOptions = new IncludedItemOptions();

            // The first Name item supplies the name options. Without one, a default
            // IncludedItemOptions is used.
            foreach (IncludedItemOptions iio in Context.ItemsOptions.IncludedItemsList)
            {
                if (iio.FactTypeID == FactTypeID.Name)
                {
                    nameOptions = iio;
                    break;
                }
            }
            // DN is set as the place format only when short place names are asked for. Otherwise
            // the FactFormatInfo default stays.
            if (Context.UseShortPlaceNames)
                ffi.PlaceFormat = "DN";

            IDataService dbManager = _dbManager;
            IPerson fromPerson = dbManager.People.Get(Context.FromPersonID);
            IPerson toPerson = dbManager.People.Get(Context.ToPersonID);

            IKinshipManager km = ((DataManager)dbManager).Kinship;

            // A from person that cannot be found falls back to the home person.
            if (fromPerson == null)
            {
                fromPerson = dbManager.People.Get(dbManager.HomePerson);
            }

            // A kinship given by the context takes priority. Both people are then taken from its
            // Ego and Other, which replace the ones looked up by ID, and each becomes null if it
            // is not an IPerson.
            if (Context.Kinship == null)
            {
                if ((fromPerson != null) && (toPerson != null))
                {
                    _kinship = km.CalculateKinship(fromPerson.ID, toPerson.ID);
                }
            }
            else
            {
                _kinship = Context.Kinship;
                fromPerson = _kinship.Ego as IPerson;
                toPerson = _kinship.Other as IPerson;
            }

            if ((fromPerson != null) && (toPerson != null))
            {
                var K = _kinship;
                proc.WriteRelationshipText(fromPerson, toPerson, nameOptions, K);

                // With no kinship (a person the kinship graph does not know) only the
                // relationship text, which then reads as unrelated, is written.
                if (K == null)
                {
                    HideUplist = true;
                    HideDownlist = true;
                    return;
                }

                List<IKinship> ancestorList = new List<IKinship>();
                List<IKinship> descendList = new List<IKinship>();

                var civilCanon = string.Empty;
                _ancestor = null;

                // With a role, the steps are split at the apex, or at the pivot when there is no
                // apex. An empty role leads to the single-row case further down.
                if (K.Role != "")
                {
                    var apex = km.GetKinshipApex(K);
                    if (apex == null) apex = km.GetKinshipPivot(K);

                    IKinship[] steps = km.GetKinshipSteps(K, true);

                    if (apex != null)
                    {
                        if (apex is IPerson)
                        {
                            _ancestor = (IPerson)apex;

                            // find spouse of ancestor
                            IRelationship sindrel = _ancestor.GetPreferredRelationship();
                            // Starts from the preferred relationship. The first relationship whose
                            // partner's kinship to fromPerson, checked first, or to toPerson has
                            // an apex replaces it. If no relationship qualifies, the preferred one
                            // stays.
                            foreach (IRelationship rel in _ancestor.GetRelationships(true))
                            {
                                PersonID otherPID = PersonID.None;

                                if ((rel.Primary == _ancestor) && (rel.Secondary != null))
                                    otherPID = rel.Secondary.ID;
                                else if ((rel.Secondary == _ancestor) && (rel.Primary != null))
                                    otherPID = rel.Primary.ID;

                                if (otherPID != PersonID.None)
                                {
                                    IKinship k;
                                    k = km.CalculateKinship(otherPID, fromPerson.ID);
                                    if (km.GetKinshipApex(k) != null)
                                    {
                                        sindrel = rel;
                                        break;
                                    }
                                    k = km.CalculateKinship(otherPID, toPerson.ID);
                                    if (km.GetKinshipApex(k) != null)
                                    {
                                        sindrel = rel;
                                        break;
                                    }
                                }
                            }
                            // The spouse is the other side of the chosen relationship. With no
                            // relationship, the spouse stays null.
                            if (sindrel != null)
                                _ancestorSpouse = (sindrel.Primary == _ancestor) ? sindrel.Secondary : sindrel.Primary;
                        }
                        else if (apex is IRelationship)
                        {
                            IRelationship pairRel = (IRelationship)apex;
                            // For a couple apex, Primary is the ancestor unless it is null, and
                            // the spouse is the other side.
                            _ancestor = pairRel.Primary ?? pairRel.Secondary;
                            _ancestorSpouse = (pairRel.Primary == _ancestor)
                                ? pairRel.Secondary
                                : pairRel.Primary;
                        }

                        // Steps before the apex step are inserted at the front, and the apex
                        // step's text becomes the label for the root pair. Example: for steps s0,
                        // s1, s2, s3, s4 where s2 leads to the apex, ancestorList is s1, s0.
                        for (int Ndx = 0; Ndx < steps.Length; Ndx++)
                        {
                            if (cancellationToken.IsCancellationRequested == true)
                                break;

                            if (steps[Ndx].Other == apex)
                            {
                                civilCanon = KinshipToString(steps[Ndx]);
                                break;
                            }
                            ancestorList.Insert(0, steps[Ndx]);
                        }

                        // Walking back from the end and inserting at the front keeps the forward
                        // order, so in the same example descendList is s3, s4.
                        for (int Ndx = steps.Length-1; Ndx >= 0; Ndx--)
                        {
                            if ((cancellationToken.IsCancellationRequested == true) || (steps[Ndx].Other == apex))
                                break;

                            descendList.Insert(0, steps[Ndx]);
                        }
                    }
                    else
                    {
                        // With neither apex nor pivot, all steps go to the lower side and the root
                        // pair is written with a null ancestor.
                        for (int Ndx = 0; Ndx < steps.Length; Ndx++)
                        {
                            if (cancellationToken.IsCancellationRequested == true)
                                break;

                            descendList.Add(steps[Ndx]);
                        }
                    }
                }
                else
                {
                    // Without a role, a single row pairs fromPerson's kinship to itself with K.
                    ancestorList.Add(km.CalculateKinship(fromPerson.ID, fromPerson.ID));
                    descendList.Add(K);
                }

                if (ancestorList.Count == 0)
                    HideUplist = true;
                if (descendList.Count == 0)
                    HideDownlist = true;
                
                if (Context.IncludeCivilCanon == true)
                {
                    var civil = km.GetCivilDegree(K);
                    var canon = km.GetCanonDegree(K);

                    // A civil degree of zero prints as a dash, and any other value in Roman
                    // numerals, so 3 gives III. The canon degree prints as a plain number.
                    proc.WriteCivilCanon((civil == 0) ? "-" : RomanNumerals.FromInteger(civil), canon.ToString());
                }

                proc.WriteRootPersons(_ancestor, _ancestorSpouse, civilCanon, nameOptions, ffi);

                // Rows run to the length of the longer list, and the shorter side gets a null
                // person and empty text. Example: with two upper steps and three lower steps, the
                // third row has only a right side.
                for (int Ndx = 0; Ndx < Math.Max(ancestorList.Count, descendList.Count); Ndx++)
                {
                    if (cancellationToken.IsCancellationRequested == true)
                        break;

                    string general1 = string.Empty;
                    string general2 = string.Empty;
                    IPerson person1 = null;
                    IPerson person2 = null;
                    IKinship K1 = (Ndx < ancestorList.Count) ? ancestorList[Ndx] : null;
                    if (K1 != null)
                    {
                        // A step that ends at a couple shows its Primary, or its Secondary when
                        // Primary is null. Any other target leaves the person null but keeps the
                        // text.
                        if (K1.Other is IPerson)
                            person1 = (IPerson)K1.Other;
                        else if (K1.Other is IRelationship)
                        {
                            IRelationship r = (IRelationship)K1.Other;
                            person1 = r.Primary ?? r.Secondary;
                        }
                        general1 = KinshipToString(K1);
                    }

                    IKinship K2 = (Ndx < descendList.Count) ? descendList[Ndx] : null;
                    if (K2 != null)
                    {
                        if (K2.Other is IPerson)
                            person2 = (IPerson)K2.Other;
                        else if (K2.Other is IRelationship)
                        {
                            IRelationship r = (IRelationship)K2.Other;
                            person2 = r.Primary ?? r.Secondary;
                        }
                        general2 = KinshipToString(K2);
                    }
                    proc.WritePersonPair(person1, general1, person2, general2, nameOptions, ffi);
                }
            }
        }

        /// <summary>
        /// Receives the report content in a fixed order: WriteRelationshipText first, then
        /// WriteCivilCanon only when degrees are included, WriteRootPersons once, and
        /// WritePersonPair once per row. With a null kinship only WriteRelationshipText is called.
        /// With either person missing, nothing is called.
        /// </summary>
        public interface IProcessor
        {
            void WriteRelationshipText(IPerson fromPerson, IPerson toPerson, IncludedItemOptions nameOptions, TaldaTor.Shared.IKinship kinship);

            void WriteCivilCanon(string civil, string canon);

            void WriteRootPersons(IPerson person1, IPerson person2, string general, IncludedItemOptions nameOptions, TaldaTor.Shared.FactFormatInfo ffi);

            void WritePersonPair(
                IPerson person1, string general1, 
                IPerson person2, string general2, 
                IncludedItemOptions nameOptions, TaldaTor.Shared.FactFormatInfo ffi);
        }
    }
}
