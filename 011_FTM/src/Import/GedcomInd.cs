/*
 * Imports one GEDCOM individual record into a person in the FTM database. Process finds the person
 * already tied to the record's xref, or creates and registers a new one. It then hands the
 * sub-lines to the inherited ProcessLines, adds stub Name and Sex facts if the record supplied
 * none, and saves the person. ProcessLine handles each sub-tag by turning it into facts, names,
 * notes, sources or media, and IsPreferred makes the first fact of each type the preferred one.
 * Sources placed directly under the individual are linked to the first name fact, using static
 * state kept in GedcomSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Import.Constants;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.NextDB;

namespace FTM.Import
{
	/// <summary>
	/// Holds state gathered across the ProcessLine calls of a single record (factsUsed,
	/// firstNameFact, nameFactSources), so reusing an instance would carry that state into the next
	/// record.
	/// </summary>
	internal class GedcomInd : GedcomRecord
	{
		// === individual processing ========================================================
		~GedcomInd()
		{
			ind = null;
			_provider = null;

			nameFact = null;
			factsUsed = null;
		}

		/// <summary>
		/// Set by Process before any sub-line is handled; ProcessLine checks HasValue before using
		/// it for stub-fact lookups.
		/// </summary>
		IndID? _indID;
		IDbPerson ind;
		GedcomImportProvider _provider;
		IDbFact nameFact;
		IDbFact firstNameFact;
		/// <summary>
		/// Source links captured from GedcomSource when the first NAME was imported; they are
		/// restored before SOUR lines under the individual are attached to that name.
		/// </summary>
		Dictionary<string, IDbSourceLink> nameFactSources;
		/// <summary>
		/// Keys are fact type ids already seen in this record; only the presence of a key matters,
		/// and the value stored is always true.
		/// </summary>
		Dictionary<int, bool> factsUsed = new Dictionary<int, bool>();

        public void Process(GedcomLine line, GedcomImportProvider provider)
        {
            _provider = provider;
            // Processing continues after the critical error is reported; only a missing xref stops
            // the record below.
            if (line.Text != C.INDI && line.Text != C.INDIVIDUAL)
            {
                provider.OnCriticalError();
            }

            // IsXRef checks the tag, so for '0 @I1@ INDI' the xref is the tag and the record type
            // is the text.
            if (!line.IsXRef)
            {
                provider.LogError(line.LineNum, GedcomErrCode.IndNoXRef);
                return;
            }

            IndID indID;
            // A person may already exist for this xref if an earlier reference created it, and in
            // that case facts are added to that person.
            if (provider.TryGetIndividualReference(line.XRef, out indID))
            {
                ind = provider.FtmDatabase.DbPersonManager.Get(indID.Val);
            }
            else
            {
                ind = provider.FtmDatabase.DbPersonManager.CreatePerson();
                provider.AddIndividualReference(line.XRef, ind.ID);
                // Looked up again so that indID holds the id in the form the provider stores it.
                provider.TryGetIndividualReference(line.XRef, out indID);
            }
            _indID = indID;

            // Failures inside the sub-lines are logged with the latest name text and the stack
            // trace instead of stopping, so the stub facts and the save below still run.
            try
            {
                ProcessLines(line, provider);
            }
            catch (Exception e)
            {
                provider.LogError(-1, "GedcomInd", (nameFact != null ? nameFact.Text + "; " : string.Empty) + e.StackTrace);
            }

            // only give stub "Unknown" name fact when the record has no fact 1, even if no _IND record
            if (!factsUsed.ContainsKey((int)FactTypeID.Name) && !provider.IsIndividualStubFactRegistered(indID, FactTypeID.Name))
            {
                IDbFact factName = provider.DbWrapper.CreatePreferredFact(ind, FactTypeID.Name, C.SDouble_Slash);
                factsUsed.Add((int)FactTypeID.Name, true);
                ind.SetFactPreferred(factName);
                // Registered so later code can find and replace the stub by individual and fact
                // type, as the SEX case in ProcessLine does for Sex.
                provider.RegisterIndividualStubFact(indID, FactTypeID.Name, factName);
            }
            // Checked on the person rather than on factsUsed, so a sex fact the person already had
            // also counts.
            if (ind.SexFactId == 0)    // The Sex Fact is required so we just add the unknown
            {
                IDbFact factSex = provider.DbWrapper.CreatePreferredFact(ind, FactTypeID.Sex, ((int)Sex.Unknown).ToString());
                ind.SetFactPreferred(factSex);
                provider.RegisterIndividualStubFact(indID, FactTypeID.Sex, factSex);
            }
            // Saved last so the preferred facts set above are stored with the person.
            provider.FtmDatabase.DbPersonManager.SaveObject(ind);
		}

		/// <summary>
		/// Returns true only the first time a fact type is seen in this record and records it; for
		/// example, a second BIRT gets false. Each fact must call it exactly once, since the call
		/// itself changes the answer.
		/// </summary>
		bool IsPreferred(int factType)
		{
			if (factsUsed.ContainsKey(factType))
			{
				return false;
			}
			// for first fact of this type
			factsUsed.Add(factType, true);
			return true;
		}

        /// <summary> 
        /// Processes the various tags that are part of the Individual Record </summary>
        /// <param name="line"> the Current Gedcom Line </param>
        override internal bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
        {
            // Returns true when the tag was handled here, including tags that are deliberately
            // ignored, and false for tags passed back to the caller.
            bool preferred = false;
            // Known fact tags are looked up first. Custom fact types are tried only for underscore
            // tags, leaving out the underscore tags that the switch below handles.
            ImportFactType type = provider._gedcomFactTypes.GetTaggedInd(line.Tag);

            if (type == null && line.Tag.Substring(0, 1) == C._ && line.Tag != C._GUID && line.Tag != C._UID && line.Tag != C._FSFTID && line.Tag != C._PHOTO)
            {
                type = provider._gedcomFactTypes.GetCustomInd(line.Tag);
            }

            // In CloudFamilyTree imports, a tag mapped to RelationshipStatus is not made into a
            // fact here; it goes on to the switch instead.
            bool isStandardRELT = provider.ImportSource == ImportSource.CloudFamilyTree && type != null && type.FactTypeId == (int)FactTypeID.RelationshipStatus;

            if (type != null && !isStandardRELT)
            {
                preferred = IsPreferred(type.FactTypeId);
                // Only the fact field of the GedcomFact is used afterwards, and it may be null,
                // which is why it is checked.
                GedcomFact fact = new GedcomFact(ind, type, preferred, line, provider);
                if (fact.fact != null && preferred)
                {
                    ind.SetFactPreferred(fact.fact);
                }
                fact = null;
                return true;
            }

            switch (line.Tag)
            {
                // ignore unused tags
                case C.CHANGET:
                case C.DESI:
                case C.FAMS:
                case C.FAMC:
                case C._UID:
                case C.ANCI:
                case C.CHAN:
                case C.SUBM:
                case C.NCHI:
                case C.AFN:
                case C.RIN:
                case C.RFN:
                case C.NMR:
                case C.FAMILY_SPOUSE:
                case C.REC_ID_NUMBER:
                case C.FAMILY_CHILD:
                case C.SUBMITTER:
                case C.REC_FILE_NUMBER:
                case C.ANCES_INTEREST:
                case C.DESCENDANT_INT:
                case C.CHILDREN_COUNT:
                case C.MARRIAGE_COUNT:
                    break;

                case C.ADDRESS:
                case C.ADDR:
                    // The address goes through GedcomAddress, and the first one in the record
                    // becomes the preferred address.
                    preferred = IsPreferred((int)FactTypeID.Address);
                    GedcomAddress IndAddress = new GedcomAddress(line, _provider, ind);
                    if (preferred)
                    {
                        ind.SetFactPreferred(IndAddress.AddrFact);
                    }
                    break;

                case C.RESN:
                case C.RESTRICTION:
                    // Any RESN or RESTRICTION marks the whole person private, whatever its text.
                    ind.Private = true;
                    break;

                case C.SEX:
                    // Only the first character is checked, case-sensitively: 'M' or 'F'. Anything
                    // else, including empty text, gives Unknown.
                    int sex = (int)Sex.Unknown;
                    if (line.Text.Length > 0 && line.Text[0] == 'M')
                    {
                        sex = (int)Sex.Male;
                    }
                    else if (line.Text.Length > 0 && line.Text[0] == 'F')
                    {
                        sex = (int)Sex.Female;
                    }
                    preferred = IsPreferred((int)FactTypeID.Sex);
                    IDbFact fact;
                    // A stub Sex fact registered earlier for this individual, such as the one
                    // Process adds at its end, is overwritten and unregistered instead of a second
                    // sex fact being added.
                    if (_indID.HasValue && provider.TryGetIndividualStubFact(_indID.Value, FactTypeID.Sex, out fact))
                    {
                        fact.Text = sex.ToString();
                        fact.Save();
                        provider.UnregisterIndividualStubFact(_indID.Value, FactTypeID.Sex);
                    }
                    else
                    {
                        fact = provider.DbWrapper.CreateFact(ind, FactTypeID.Sex, sex.ToString());
                    }
                    
                    if (preferred)
                    {
                        ind.SetFactPreferred(fact);
                    }
                    // Sub-lines of the SEX line are passed to GedcomFact together with the
                    // existing fact.
                    if (line.NumLines > 0)
                    {
                        new GedcomFact(fact, line, provider);
                    }
                    break;

                case C.NAME:
                    {
                        GedcomName gedName;
                        // A NAME counts as an AKA only when it has sub-lines with exactly one TYPE
                        // whose text is AKA. IsAKAline is reached here only when sub-lines exist,
                        // since it reads Lines without a null check.
                        if (line.NumLines == 0 || !IsAKAline(line))
                        {
                            // do the standard first name
                            preferred = IsPreferred((int)FactTypeID.Name);
                            gedName = new GedcomName(line, _provider, ind, preferred, _indID);
                            if (preferred)
                            {
                                ind.SetFactPreferred(gedName.NameFact);
                            }
                            // nameFact follows the latest NAME and is used in the error log in
                            // Process; firstNameFact keeps the first one, which receives the
                            // individual's sources.
                            nameFact = gedName.NameFact;
                            if (firstNameFact == null)
                            {
                                firstNameFact = nameFact;
                            }
                            // If the static GedcomSource state still points at the first name
                            // fact, its linked sources are saved for the SOUR case below.
                            if (GedcomSource._lastObject == firstNameFact)
                            {
                                nameFactSources = GedcomSource._linkedSources;
                            }

                            if (line.HasPrivacy)
                            {
                                nameFact.Private = line.HasPrivacy;
                                nameFact.Save();
                            }
                        }
                        else if (!provider.IsGedcom55x && line.NumLines > 0 && IsAKAline(line))
                        {
                            type = provider._gedcomFactTypes.GetTaggedInd(C.ALIA);
                            if (type != null)
                            {
                                preferred = IsPreferred(type.FactTypeId);
                                GedcomFact aliasFact = new GedcomFact(ind, type, preferred, line, provider);
                                if (aliasFact.fact != null && preferred)
                                {
                                    ind.SetFactPreferred(aliasFact.fact);
                                }
                                if (line.HasPrivacy)
                                {
                                    aliasFact.fact.Private = line.HasPrivacy;
                                    aliasFact.fact.Save();
                                }
                                aliasFact = null;
                            }
                        }
                    }
                    break;

                case C.ALIA:
                case C.ALIAS:
                    if (line.HasXRef)
                    {
                        // this is just a note name association at an individual level just like a NOTE_XREF (not supported)
                        // do nothing and return
                        return true;
                    }

                    // this is an "also known as" name
                    preferred = IsPreferred((int)FactTypeID.AKA);
                    // Unlike an AKA-typed NAME, which becomes an ALIA fact through GedcomFact, an
                    // ALIA line is parsed as a name through GedcomName under the AKA fact type.
                    GedcomName AKAgedName = new GedcomName(line, _provider, ind, preferred, _indID);
                    if (preferred)
                    {
                        ind.SetFactPreferred(AKAgedName.NameFact);
                    }
                    AKAgedName.NameFact.Private = line.HasPrivacy;
                    break;

                case C.SNOTE:
                case C.NOTE:
                    // SNOTE is treated as a note tag only in GEDCOM 7; in other versions it is
                    // passed back unhandled.
                    if (line.Tag == C.SNOTE && !provider.IsGedcom7xx)
                    {
                        return false;
                    }
                    provider.ImportNote(line, ind, null);
                    break;

                case C._FSFTID:
                    // Only the first _FSFTID is kept; later ones are consumed and dropped.
                    preferred = IsPreferred((int)FactTypeID.PersonReferenceID);
                    if (preferred)
                    {
                        IDbFact factFamilySearchID = provider.DbWrapper.CreatePreferredFact(ind, (FactTypeID)(int)FactTypeID.PersonReferenceID, line.Text);
                        ind.SetFactPreferred(factFamilySearchID);
                    }
                    break;

                case C.SOUR: // SOUR in a name will be the name MSOUR
                case C.SOURCE:
                    // Sources directly under the individual go to the first name fact and are
                    // dropped if no NAME came before. The captured static state is restored first
                    // so DoImportSource sees the same link state it had when that name was
                    // imported.
                    if (firstNameFact != null)
                    {
                        if (nameFactSources != null)
                        {
                            GedcomSource._lastObject = firstNameFact;
                            GedcomSource._linkedSources = nameFactSources;
                        }
                        provider.DoImportSource(line, firstNameFact);
                    }
                    break;

                case C.OBJE: // Will always have XREFE except for VER 3.0, then it will not
                case C._PHOTO: // MyHeritagehibrid - embedded inside of level 0 individual
                case C.OBJECT:
                    provider.ImportMediaObject(line, ind);
                    break;

                case C.EVEN: // earlier version of FACT
                case C.FACT: // 5.5
                case C.EVENT: // FTW
                    {
                        string subTag = null;
                        string subText = null;
                        // The subtype comes from the first sub-line, or from the second when the
                        // first is CAUS. For example, '1 EVEN' with '2 CAUS x' and '2 TYPE
                        // Arrival' reads TYPE Arrival and maps to ARVL.
                        if (line.NumLines > 1)
                        {
                            subTag = line.Lines[0].Tag;
                            subText = line.Lines[0].Text;
                            if (subTag == C.CAUS && line.Lines.Count > 1)
                            {
                                subTag = line.Lines[1].Tag;
                                subText = line.Lines[1].Text;
                            }
                        }
                        else if (line.NumLines == 1)
                        {
                            subTag = line.Lines[0].Tag;
                            subText = line.Lines[0].Text;
                        }
                        // With a single sub-line the EVEN line must also have text; with two or
                        // more it may be empty. Without a non-empty TYPE the line is consumed and
                        // nothing is created.
                        if (((line.NumLines == 1 && !string.IsNullOrEmpty(line.Text)) || line.NumLines > 1) &&
                           subTag == C.TYPE && !string.IsNullOrEmpty(subText))
                        {
                            if (subText == C.Arrival)
                            {
                                type = provider._gedcomFactTypes.GetTaggedInd(C.ARVL);
                            }
                            else if (subText == C.Departure)
                            {
                                type = provider._gedcomFactTypes.GetTaggedInd(C.DPRT);
                            }
                            else if (subText.ToUpper() == C.AKA)
                            {
                                type = provider._gedcomFactTypes.GetTaggedInd(C.ALIA);
                            }
                            else
                            {
                                // Any other TYPE text names a custom fact type; if no such type
                                // exists, the event is dropped.
                                type = provider._gedcomFactTypes.GetCustomInd(subText);
                            }

                            if (type != null)
                            {
                                preferred = IsPreferred(type.FactTypeId);
                                GedcomFact eventFact = new GedcomFact(ind, type, preferred, line, provider);
                                if (eventFact.fact != null && preferred)
                                {
                                    ind.SetFactPreferred(eventFact.fact);
                                }

                                eventFact = null;
                            }
                        }
                    }
                    break;

                case C.IDNO:
                case C.IDENT_NUMBER:
                    {
                        // First have to see if there is a subtype to a generic "Id Number" type tag
                        if (string.IsNullOrEmpty(line.Text) || line.NumLines < 1 || line.Lines[0].Tag != C.TYPE || string.IsNullOrEmpty(line.Lines[0].Text))
                            break;

                        // The TYPE text picks the custom fact type and the IDNO text becomes the
                        // fact's value; an unknown type drops the line.
                        type = provider._gedcomFactTypes.GetCustomInd(line.Lines[0].Text);
                        if (type == null)
                            break;

                        preferred = IsPreferred(type.FactTypeId);
                        IDbFact woValNum = provider.DbWrapper.CreateFact(ind, (FactTypeID)type.FactTypeId, line.Text, preferred);
                        if (preferred)
                        {
                            ind.SetFactPreferred(woValNum);
                        }
                    }
                    break;

                case C.CAUS: // specific GEDCOM 5.5.1 definitions for BURI, CREM, & NOTE
                    // CAUS directly under the individual is taken as a cause of death only for
                    // Reunion imports; for any other source it is passed back unhandled.
                    if (provider.ImportSource != ImportSource.Reunion)
                        return false;
                    preferred = IsPreferred((int)FactTypeID.CauseOfDeath);
                    IDbFact factCause = provider.DbWrapper.CreateFact(ind, FactTypeID.CauseOfDeath, line.Text);
                    if (preferred)
                    {
                        ind.SetFactPreferred(factCause);
                    }
                    if (line.HasPrivacy)
                    {
                        factCause.Private = line.HasPrivacy;
                        factCause.Save();
                    }
                    break;

                case C.REFN:
                case C.REFERENCE:
                    // REFN always becomes a fact of the custom user-reference type, and the fact
                    // is created before IsPreferred decides whether it is preferred.
                    ImportFactType UserRefType = provider._gedcomFactTypes.GetCustomInd(C.UserReferenceNumber);
                    IDbFact factUserRefType = provider.DbWrapper.CreateFact(ind, (FactTypeID)UserRefType.FactTypeId, line.Text);
                    if (IsPreferred(UserRefType.FactTypeId))
                    {
                        ind.SetFactPreferred(factUserRefType);
                    }
                    if (line.HasPrivacy)
                    {
                        factUserRefType.Private = line.HasPrivacy;
                        factUserRefType.Save();
                    }
                    break;

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determines if the provided line is a specific type of NAME, an AKA or AlsoKnownAs, not just a NAME.
        /// </summary>
        /// <param name="line">The line to examine</param>
        /// <returns>true if the line describes and AKA NAME</returns>
        static bool IsAKAline(GedcomLine line)
        {
            try
            {
                // Single throws InvalidOperationException when there is more than one TYPE
                // sub-line, and the catch turns that into false. A line whose number is 0 is never
                // an AKA line.
                return line != null &&
                    line.LineNum != 0 &&
                    line.Lines.Any(l => l.Tag == C.TYPE) &&
                    line.Lines.Single(l => l.Tag == C.TYPE).Text.ToUpper() == C.AKA;
            }
            catch (System.InvalidOperationException)
            {
                return false;
            }
        }
	}
}
