/*
 * Imports one GEDCOM individual record as a person with its facts. Process looks up the record's
 * xref in the provider's _indXRefs map, reusing the mapped person or creating a new one. It then
 * runs the inherited ProcessLines over the record. The ProcessLine override turns each tag it
 * recognises into facts, names, addresses, notes, sources or media, and returns false for tags it
 * leaves unhandled. The factsUsed map, keyed by fact type id, makes the first fact of each type
 * the preferred one. Afterwards Process adds a placeholder name and an unknown sex when none was
 * recorded, then saves the person.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;

namespace FTM.Import
{
    class GedcomInd : GedcomRecord
    {
        /// <summary>
        /// Person being imported, set in Process before any sub-line is handled; every fact created
        /// in ProcessLine is attached to it.
        /// </summary>
        IDbPerson ind = null;
        GedcomImportProvider _provider;
        /// <summary>
        /// Fact type ids already seen for this person; see IsPreferred.
        /// </summary>
        Dictionary<int, bool> factsUsed = new Dictionary<int, bool>();
        IDbFact nameFact;
        /// <summary>
        /// The first NAME fact of the record, kept so that individual-level SOUR lines can be
        /// attached to it.
        /// </summary>
        IDbFact firstNameFact;
        /// <summary>
        /// Snapshot of GedcomSource._linkedSources taken right after the first name was built,
        /// restored before individual-level sources are imported.
        /// </summary>
        Dictionary<string, IDbSourceLink> nameFactSources;

        ~GedcomInd()
        {
            ind = null;
            _provider = null;
            nameFact = null;
            factsUsed = null;
        }

        public void Process(GedcomLine line, GedcomImportProvider provider)
        {
            _provider = provider;

            // The record type is read from Text, not Tag, because for a level-0 xref line Parse
            // keeps the xref as the tag and cuts the text to its first word, e.g. "0 @I1@ INDI"
            // gives tag "@I1@" and text "INDI".
            if (line.Text != "INDI" && line.Text != "INDIVIDUAL")
                provider.CriticalError();

            if (!line.IsXRef)
            {
                provider.LogError(line.LineNum, GedcomErrCode.IndNoXRef);
                return;
            }

            IndID indID;
            // A mapped xref reuses the existing person; otherwise the new person's ID is stored
            // under the xref so later lookups of the same xref resolve to it.
            if (provider._indXRefs.TryGetValue(line.XRef, out indID))
                ind = provider.FtmDatabase.DbPersonManager.Get(indID.Val);
            else
            {
                ind = provider.FtmDatabase.DbPersonManager.CreatePerson(0, Guid.Empty);
                provider._indXRefs[line.XRef] = indID = (IndID)ind.ID;
            }

            // Any exception from sub-line processing is logged with the latest name text and the
            // stack trace, and the steps below still run, so the person is still completed and
            // saved.
            try
            {
                ProcessLines(line, provider);
            }
            catch (Exception e)
            {
                provider.LogError(-1, "GedcomInd", (nameFact != null ? nameFact.Text + "; " : string.Empty) + e.StackTrace);
            }

            // Nothing was recorded under key 1, so a preferred Name fact with text "//" is created
            // and key 1 is marked used.
            if (!factsUsed.ContainsKey(1))
            {
                // set name to preferred
                IDbFact factName = provider.DbWrapper.CreatePreferredFact(ind, FactTypeID.Name, "//");
                factsUsed.Add(1, true);
                ind.SetFactPreferred(factName);
            }

            // A SexFactId still at 0 gets a preferred sex fact holding the numeric value of
            // IndividualSex.Unknown.
            if (ind.SexFactId == 0)
            {
                // set sex to preferred
                IDbFact factSex = provider.DbWrapper.CreatePreferredFact(ind, FactTypeID.Sex, ((int)IndividualSex.Unknown).ToString());
                ind.SetFactPreferred(factSex);
            }

            provider.FtmDatabase.DbPersonManager.SaveObject(ind);
        }

        /// <summary>
        /// Returns true only on the first call for a given fact type and false afterwards; e.g.
        /// with two BIRT lines only the first becomes preferred.
        /// </summary>
        bool IsPreferred(int factType)
        {
            if (factsUsed.ContainsKey(factType))
                return false;

            factsUsed.Add(factType, true);
            return true;
        }

        internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
        {
            bool bPreferred = false;
            // Tags with a known fact type come first; underscore-prefixed extension tags other
            // than _GUID, _UID and _PHOTO fall back to a custom fact type keyed by the tag itself.
            ImportFactType type = provider._gedcomFactTypes.GetTaggedInd(line.Tag);
            if (type == null && line.Tag.Substring(0, 1) == "_" && line.Tag != "_GUID" && line.Tag != "_UID" && line.Tag != "_PHOTO")
                type = provider._gedcomFactTypes.GetCustomInd(line.Tag);

            // For MyHeritage imports a line mapped to Residence is not made into a fact; it drops
            // to the tag switch, where an unlisted tag returns false.
            var skipResiAndAddrFact = provider.ImportSource == ImportSource.MyHeritage && type != null && type.FactTypeId == (int)FactTypeID.Residence;
            if (type != null && !skipResiAndAddrFact)
            {
                bPreferred = IsPreferred((int)type._factTypeId);
                GedcomFact f = new GedcomFact(ind, type, bPreferred, line, provider);
                // The fact is made preferred only when GedcomFact actually created one.
                if (f.fact != null && bPreferred)
                    ind.SetFactPreferred(f.fact);
                f = null;
            }
            else
            {
                switch (line.Tag) 
                {
                    // These tags are accepted and ignored, so ProcessLine still returns true for
                    // them.
                    case "FAMILY_SPOUSE" :
                    case "FAMS" :
                    case "FAMILY_CHILD" :
                    case "FAMC" :
                    case "_UID" :
                    case "CHANGET":
                    case "CHAN" :
                    case "REFERENCE":
                    case "REFN":
                    case "AFN":
                    case "REC_ID_NUMBER":
                    case "RIN":
                    case "REC_FILE_NUMBER":
                    case "RFN":
                    case "ANCES_INTEREST":
                    case "ANCI":
                    case "DESCENDANT_INT":
                    case "DESI":
                    case "SUBMITTER":
                    case "SUBM":
                    case "CHILDREN_COUNT":
                    case "NCHI":
                    case "MARRIAGE_COUNT":
                    case "NMR":
                        // not supported
                        break;

                    case "ADDRESS" :
                    case "ADDR":
                        // The first address of the person becomes the preferred Address fact;
                        // GedcomAddress builds the fact from the line.
                        bPreferred = IsPreferred((int)FactTypeID.Address);
                        GedcomAddress addr = new GedcomAddress(line, _provider, ind);
                        if(bPreferred)
                            ind.SetFactPreferred(addr.AddrFact);
                        break;

                    case "RESTRICTION":
                    case "RESN":
                        // Any RESN line marks the whole person private, whatever its value, unlike
                        // HasPrivacy, which looks for the text "privacy".
                        ind.Private = true;
                        break;

                    case "SEX":
                        int sexVal = (int)IndividualSex.Unknown;
                        // Only the first character is checked: "M" or "Male" gives Male, "F…"
                        // gives Female, and an empty or other value gives Unknown.
                        if (line.Text.Length > 0 && line.Text[0] == 'M')
                            sexVal = (int)IndividualSex.Male;
                        else if (line.Text.Length > 0 && line.Text[0] == 'F')
                            sexVal = (int)IndividualSex.Female;

                        bPreferred = IsPreferred((int)FactTypeID.Sex);
                        IDbFact sex = provider.DbWrapper.CreateFact(ind, FactTypeID.Sex, sexVal.ToString());
                        if (bPreferred)
                            ind.SetFactPreferred(sex);
                        if (line.NumLines > 0)
                            new GedcomFact(sex, line, provider); // sub facts of SEX
                        break;

                    case "NAME":
                        // A NAME becomes a real name when it has no sub-lines or its TYPE is not
                        // AKA; a NAME with a TYPE of AKA is imported as an alias instead.
                        if (line.NumLines == 0 || !IsAKAline(line))  // controversial: Ahnenblatt does not use AKA tag but several NAME lines
                        {
                            bPreferred = IsPreferred((int)FactTypeID.Name);
                            var gedName = new GedcomName(line, _provider, ind, bPreferred);              
                            if (bPreferred)
                                ind.SetFactPreferred(gedName.NameFact);
                            // Always the latest name, used in the error log in Process.
                            nameFact = gedName.NameFact;

                            if (firstNameFact == null)
                                firstNameFact = nameFact;
                            // If the source import during GedcomName left the first name as
                            // GedcomSource's last object, its linked-source list is captured for
                            // later SOUR lines.
                            if (GedcomSource._lastObject == firstNameFact)
                                nameFactSources = GedcomSource._linkedSources;

                            if (line.HasPrivacy)
                            {
                                nameFact.Private = line.HasPrivacy;
                                nameFact.Save();
                            }
                        }
                        else
                        {
                            // Easy - just change from NAME to ALIAS
                            type = provider._gedcomFactTypes.GetTaggedInd("ALIA");
                            // The alias fact type is looked up through the ALIA tag; when it is
                            // not defined, the line is accepted but nothing is created.
                            if (type != null)
                            {
                                bPreferred = IsPreferred((int)type._factTypeId);
                                GedcomFact f = new GedcomFact(ind, type, bPreferred, line, provider);
                                if (f.fact != null && bPreferred)
                                    ind.SetFactPreferred(f.fact);
                                if (line.HasPrivacy)
                                {
                                    f.fact.Private = line.HasPrivacy;
                                    f.fact.Save();
                                }
                                f = null;
                            }
                        }
                        break;
                    case "ALIAS":
                    case "ALIA":
                        // An ALIA whose value is an xref to another record is accepted without
                        // creating anything.
                        if (line.HasXRef) // found in Universal Family Tree export
                            return true;
                        bPreferred = IsPreferred((int)FactTypeID.AlsoKnownAs);
                        GedcomName aka = new GedcomName(line, _provider, ind, bPreferred);
                        if (bPreferred)
                            ind.SetFactPreferred(aka.NameFact);
                        aka.NameFact.Private = line.HasPrivacy;
                        break;

                    case "NOTE":
                        provider.ImportNote(line, ind);
                        break;

                    case "SOURCE":
                    case "SOUR":
                        // Individual-level sources are attached to the first name fact; with no
                        // NAME seen yet, the line is accepted and dropped.
                        if (firstNameFact != null)
                        {
                            if (nameFactSources != null)
                            {
                                // Restores GedcomSource's shared state to what it was after the
                                // first name, so DoImportSource treats the first name as the last
                                // object.
                                GedcomSource._lastObject = firstNameFact;
                                GedcomSource._linkedSources = nameFactSources;
                            }
                            provider.DoImportSource(line, firstNameFact);
                        }
                        break;

                    case "_PHOTO":
                    case "OBJECT":
                    case "OBJE":
                        provider.ImportMediaObject(line, ind);
                        break;

                    case "FACT":

                        string subTag = null;
                        string SubText = null;
                        // The fact type comes from the first sub-line, normally TYPE; when that is
                        // CAUS, the second sub-line is used instead.
                        if (line.NumLines > 1)
                        {
                            subTag = line.lines[0].Tag;  // normally TYPE, but occasionally SOUR or CAUS
                            SubText = line.lines[0].Text;
                            if (subTag == "CAUS" && line.lines.Count > 1)
                            {
                                subTag = line.lines[1].Tag;
                                SubText = line.lines[1].Text;
                            }
                        }
                        else if (line.NumLines == 1)
                        {
                            subTag = line.lines[0].Tag; //would only ever have CAUS Tag, but adding just in case
                            SubText = line.lines[0].Text;
                        }
                        // Needs more than one sub-line, or exactly one sub-line plus a value; with
                        // a single sub-line, nothing is created unless that sub-line is TYPE.
                        if ((line.NumLines > 1) || ((line.NumLines == 1) && (!String.IsNullOrEmpty(line.Text))))
                        {
                            if (subTag == "TYPE" && !String.IsNullOrEmpty(SubText))
                            {
                                // "Arrival" and "Departure" map to the ARVL and DPRT types and
                                // "aka" in any case maps to ALIA; e.g. "1 FACT Blue" with "2 TYPE
                                // Eye colour" uses the custom type "Eye colour".
                                if (SubText == "Arrival")
                                    type = provider._gedcomFactTypes.GetTaggedInd("ARVL");
                                else if (SubText == "Departure")
                                    type = provider._gedcomFactTypes.GetTaggedInd("DPRT");
                                else if (SubText.ToUpper() == "AKA")
                                    type = provider._gedcomFactTypes.GetTaggedInd("ALIA");
                                else
                                    type = provider._gedcomFactTypes.GetCustomInd(SubText);

                                // An unresolved type leaves the line accepted with no fact
                                // created.
                                if (type != null)
                                {
                                    bPreferred = IsPreferred(type.FactTypeId);
                                    GedcomFact f = new GedcomFact(ind, type, bPreferred, line, provider);
                                    if (f.fact != null && bPreferred)
                                        ind.SetFactPreferred(f.fact);
                                    f = null;
                                }
                            }

                        }
                        break;

                    case "EVENT":
                    case "EVEN":
                        string eventtag = null;
                        string eventText = null;

                        // need to find EVENT TYPE
                        if (line.NumLines > 1)
                        {
                            eventtag = line.lines[0].Tag;  // normally TYPE, but occasionally SOUR or CAUS
                            eventText = line.lines[0].Text;
                            if (eventtag == "CAUS" && line.lines.Count > 1)
                            {
                                eventtag = line.lines[1].Tag;
                                eventText = line.lines[1].Text;
                            }
                        }
                        else if (line.NumLines == 1)
                        {
                            eventtag = line.lines[0].Tag; //would only ever have CAUS Tag, but adding just in case
                            eventText = line.lines[0].Text;
                        }
                        if ((line.NumLines > 1) || ((line.NumLines == 1) && (!String.IsNullOrEmpty(line.Text))))
                        {
                            if (eventtag == "TYPE" && !String.IsNullOrEmpty(eventText))
                            {
                                if (eventText == "Arrival")
                                    type = provider._gedcomFactTypes.GetTaggedInd("ARVL");
                                else if (eventText == "Departure")
                                    type = provider._gedcomFactTypes.GetTaggedInd("DPRT");
                                else if (eventText.ToUpper() == "AKA")
                                    type = provider._gedcomFactTypes.GetTaggedInd("ALIA");
                                else
                                    type = provider._gedcomFactTypes.GetCustomInd(eventText);

                                if (type != null)
                                {
                                    bPreferred = IsPreferred(type.FactTypeId);
                                    GedcomFact f = new GedcomFact(ind, type, bPreferred, line, provider);
                                    if (f.fact != null && bPreferred)
                                        ind.SetFactPreferred(f.fact);
                                    f = null;
                                }
                            }

                        }

                        break;
                    case "IDENT_NUMBER":
                    case "IDNO":
                        // GEDCOM 5.5 does not specify TYPE subtag, but it appears to be frequently used.
                        // If not given, we will do a custom fact
                        if (!string.IsNullOrEmpty(line.Text) && line.NumLines > 0 && line.lines[0].Tag == "TYPE" && !string.IsNullOrEmpty(line.lines[0].Text))
                        {
                            type = provider._gedcomFactTypes.GetCustomInd(line.lines[0].Text);
                            if (type != null)
                            {
                                bPreferred = IsPreferred((int)type._factTypeId);
                                IDbFact fact = provider.DbWrapper.CreateFact(ind, (FactTypeID)type.FactTypeId, line.Text, bPreferred);
                                if (bPreferred)
                                    ind.SetFactPreferred(fact);
                            }
                        }
                        break;

                    case "CAUS":
                        // Reunion processing
                        if (provider.ImportSource == ImportSource.Reunion)
                        {
                            bPreferred = IsPreferred((int)FactTypeID.Cause);
                            IDbFact fact = provider.DbWrapper.CreateFact(ind, FactTypeID.Cause, line.Text);
                            if (bPreferred)
                                ind.SetFactPreferred(fact);
                            if (line.HasPrivacy)
                            {
                                fact.Private = line.HasPrivacy;
                                fact.Save();
                            }
                        }
                        else
                            return false;
                        break;

                    default:
                        // Returning false marks the tag as not handled by this record.
                        return false;
                }
            }
            return true;
        }



        /// <summary>
        /// True only for a line with a non-zero line number and exactly one TYPE sub-line whose
        /// text is AKA in any case. The caller checks NumLines first, so lines is not null here.
        /// </summary>
        static bool IsAKAline(GedcomLine line)
        {
            try
            {
                return line != null && line.LineNum != 0
                    && line.lines.Any(l => l.Tag == "TYPE")
                    && line.lines.Single(l => l.Tag == "TYPE").Text.ToUpper() == "AKA";
            }
            catch (InvalidOperationException)
            {
                // Single throws when there is more than one TYPE sub-line, and that case counts as
                // not AKA.
                return false;
            }
        }


    }
}
