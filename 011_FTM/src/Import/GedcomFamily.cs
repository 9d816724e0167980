/*
 * Imports one GEDCOM family record into a union relationship and its child links. Process checks
 * the record line and its xref, then ProcessLines hands each subline to ProcessLine. ProcessLine
 * resolves husband and wife pointers to persons at once, creating stub persons for xrefs not yet
 * seen, and queues every other subline, children included, in factLines. After parsing, if any
 * member was found, ProcessMarriageFacts creates the relationship and replays the queued lines in
 * file order through ProcessMarriageFact. Preference within this family is tracked in factsUsed,
 * and preference across families in the provider's _unionized and _unionFacts tables.
 */
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Managers.Extended;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Import
{
	class GedcomFamily : GedcomRecord
	{
		/// <summary>
		/// Stays Spouse unless a _MSTAT line changes it, which happens only for
		/// ImportSource.FenberaGedcom; it is written to the relationship only when both partners
		/// exist.
		/// </summary>
		RelationshipNature relationshipNature = RelationshipNature.Spouse;
		/// <summary>
		/// Reset to null before each queued line is replayed, so a line that maps to no fact type
		/// leaves no fact from the line before.
		/// </summary>
		GedcomFact unionFact = null;

		IDbPerson father = null;
		IDbPerson mother = null;
		IDbRelationship unionRelationship = null;
		/// <summary>
		/// Set by _MSTAT "Friends" or "Partners"; the next replayed MARR becomes a custom "Meeting"
		/// fact and clears the flag, so any later MARR maps normally.
		/// </summary>
		bool isMeetingNature = false;
		/// <summary>
		/// Becomes true once a husband, wife or child with an xref is seen; while false, Process
		/// creates no relationship and the queued lines are never replayed.
		/// </summary>
		bool hasFamilyMembers = false;
		/// <summary>
		/// Pre-incremented per child link, so linked children get orders 1, 2, 3 in file order;
		/// children skipped for a missing or void xref take no number.
		/// </summary>
		int childOrder = 0;

		/// <summary>
		/// Lines are held back because the relationship can only be created once both spouse
		/// pointers in the record have been read.
		/// </summary>
		List<GedcomLine> factLines = new List<GedcomLine>();
		/// <summary>
		/// Keyed by fact type id; the first fact of a type in this family counts as preferred.
		/// </summary>
		Dictionary<int, bool> factsUsed = new Dictionary<int, bool>();
		GedcomImportProvider _provider = null;

		~GedcomFamily()
		{
			unionFact = null;

			father = null;
			mother = null;
			unionRelationship = null;

			factLines = null;
			factsUsed = null;
			_provider = null;
		}
		/// <summary>
		/// Must run before ProcessLines, since the _MSTAT case reads _provider. A record whose text
		/// is not FAM or FAMILY raises OnCriticalError; one without an xref is logged and skipped,
		/// so no relationship is made.
		/// </summary>
		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			_provider = provider;

			if (line.Text != "FAM" && line.Text != "FAMILY")
				provider.OnCriticalError();

			if (!line.IsXRef)
			{
				provider.LogError(line.LineNum, GedcomErrCode.FamNoXRef);
				return;
			}
			ProcessLines(line, provider);

			if (hasFamilyMembers)
				ProcessMarriageFacts(provider);
		}
		/// <summary>
		/// The first call for a type returns true and records it; later calls in this family return
		/// false. Example: two MARR lines make the first marriage fact preferred and the second
		/// not.
		/// </summary>
		bool IsPreferred(FactTypeID factType)
		{
			if (factsUsed.ContainsKey((int)factType))
			{
				return false;
			}

			factsUsed.Add((int)factType, true);
			return true;
		}
		/// <summary>
		/// The key joins person ID and fact type and lives in the provider, so it spans families: a
		/// person married twice keeps the first family's marriage fact as preferred.
		/// </summary>
		bool IsFirstUnionFact(IDbPerson person, FactTypeID factType)
		{
			string key = string.Format("{0}-{1}", person.ID, (int)factType);

			if (_provider._unionFacts.ContainsKey(key))
				return false;

			_provider._unionFacts.Add(key, true);
			return true;
		}

		/// <summary>
		/// Provider-wide, so the first family that names a person claims that person's preferred
		/// relationship.
		/// </summary>
		bool IsFirstUnion(IndID id)
		{
			if (_provider._unionized.ContainsKey(id))
				return false;

			_provider._unionized.Add(id, id);
			return true;
		}
		void ProcessMarriageFacts(GedcomImportProvider provider)
		{
			// When both pointers name the same person, one side is dropped: a person whose
			// translated sex is Female stays as mother, otherwise as father.
			if (father != null && mother != null)
			{
				if (father.ID.Equals(mother.ID))
				{
					if (Utils.TranslateSex(father.Sex) != Sex.Female)
						mother = null;
					else
						father = null;
				}
			}
			// With both partners, nature, Ongoing status and orders of count plus one are set and
			// saved now; otherwise the relationship is created with a null side and saved only if
			// queued lines exist.
			if (father != null && mother != null)
			{
				unionRelationship = provider.FtmDatabase.DbRelationshipManager.CreateRelationship(father, mother);
				unionRelationship.Order1 = provider.FtmDatabase.DbRelationshipManager.ObjectsCount + 1;
				unionRelationship.Order2 = provider.FtmDatabase.DbRelationshipManager.ObjectsCount + 1;
				unionRelationship.Nature = (int)relationshipNature;
				unionRelationship.Status = (int)RelationshipStatus.Ongoing;
				provider.FtmDatabase.DbRelationshipManager.SaveObject(unionRelationship);
			}
			else
				unionRelationship = provider.FtmDatabase.DbRelationshipManager.CreateRelationship(father, mother);

			if (father != null && IsFirstUnion(father.ID))
			{
				father.SetPreferredRelationship(unionRelationship, null);
				provider.FtmDatabase.DbPersonManager.SaveObject(father);
			}
			if (mother != null && IsFirstUnion(mother.ID))
			{
				mother.SetPreferredRelationship(unionRelationship, null);
				provider.FtmDatabase.DbPersonManager.SaveObject(mother);
			}
			if (factLines.Count > 0)
			{
				for (int i = 0; i < factLines.Count; i++)
				{
					unionFact = null;
					ProcessMarriageFact(factLines[i], provider);
				}
				factLines.Clear();
				// Saved once after replay so status and privacy changes made by the queued lines
				// persist.
				provider.FtmDatabase.DbRelationshipManager.SaveObject(unionRelationship);
			}
		}
		/// <summary>
		/// Tries, in order, the Meeting override, the tagged fact type, then a custom type for
		/// underscore tags other than _GUID, _UID and _PHOTO; a found type creates a fact, and only
		/// otherwise does the tag switch below run.
		/// </summary>
		void ProcessMarriageFact(GedcomLine line, GedcomImportProvider provider)
		{
			bool isPreferred = false;
			ImportFactType factType = null;

			if (isMeetingNature && line.Tag == "MARR")
			{
				factType = provider._gedcomFactTypes.GetCustomMrg("Meeting");
				isMeetingNature = false;
			}
			else
			{
				factType = provider._gedcomFactTypes.GetTaggedMrg(line.Tag);

				// Unmapped underscore tags become custom facts named by the tag, with two
				// ImportSource.FenberaGedcom aliases mapped to fixed names instead.
				if (factType == null && (line.Tag).Substring(0, 1) == "_" && line.Tag != "_GUID" && line.Tag != "_UID" && line.Tag != "_PHOTO")
				{
					if (provider.ImportSource == ImportSource.FenberaGedcom && (line.Tag == "_UNKN" || line.Tag == "_UNKNOWN"))
					{
						factType = provider._gedcomFactTypes.GetCustomMrg("Unknown-Ending");
					}
					else if (provider.ImportSource == ImportSource.FenberaGedcom && (line.Tag == "_DETS" || line.Tag == "_DEATH_OF_SPOUSE"))
					{
						factType = provider._gedcomFactTypes.GetCustomMrg("Death of one spouse");
					}
					else
						factType = provider._gedcomFactTypes.GetCustomMrg(line.Tag);
				}
			}

			if (factType != null)
			{
				// A divorce, separation or annulment fact also sets the relationship status. An
				// Fenbera _MEND that maps to a fact type takes its status from the line text.
				if ((FactTypeID)factType._factTypeId == FactTypeID.Divorce)
				{
					unionRelationship.Status = (int)RelationshipStatus.Divorced;
				}
				else if ((FactTypeID)factType._factTypeId == FactTypeID.Separation)
				{
					unionRelationship.Status = (int)RelationshipStatus.Separated;
				}
				else if ((FactTypeID)factType._factTypeId == FactTypeID.Annulment)
				{
					unionRelationship.Status = (int)RelationshipStatus.Annulled;
				}
				else if (line.Tag == "_MEND" && provider.ImportSource == ImportSource.FenberaGedcom)
				{
					unionRelationship.Status = (int)GetRelationshipStatus(line.Text);
				}
				// Preference here is per family; the person-level marking below uses the
				// provider-wide key and does not depend on this value.
				isPreferred = IsPreferred((FactTypeID)factType.FactTypeId);
				unionFact = new GedcomFact(unionRelationship, factType, isPreferred, line, provider);

				if (father != null && unionFact.fact != null)
				{
					if (IsFirstUnionFact(father, (FactTypeID)factType.FactTypeId))
					{
						father.SetFactPreferred(unionFact.fact);
					}
				}
				if (mother != null && unionFact.fact != null)
				{
					if (IsFirstUnionFact(mother, (FactTypeID)factType.FactTypeId))
					{
						mother.SetFactPreferred(unionFact.fact);
					}
				}
			}
			else
			{
				string unionCustom;

				#region Handle RELATIONSHIP sub-tags
				switch (line.Tag)
				{
					case "HUSBAND":                   /* husband xref */
					case "HUSB":
						break;
					case "WIFE":                      /* wife xref */
						break;
					case "EVEN":                      /* RELATIONSHIP event */
					case "EVENT":
					case "FACT":
						List<GedcomLine> lines = line.Lines;
						// The TYPE subline names the custom fact; no sublines or no TYPE gives
						// "Other", while a TYPE with empty text ends this line without creating
						// anything.
						unionCustom = lines?.Where((ln) => ln.Tag == "TYPE")?.FirstOrDefault()?.Text ?? "Other";

						if (string.IsNullOrEmpty(unionCustom))
							return;

						factType = provider._gedcomFactTypes.GetCustomMrg(unionCustom);
						// An unknown custom name drops the event.
						if (factType == null)
							break;

						isPreferred = IsPreferred((FactTypeID)factType.FactTypeId);
						GedcomFact fact = new GedcomFact(unionRelationship, factType, isPreferred, line, provider);

						// Unlike the tagged-fact path above, only a fact preferred within this
						// family can become a spouse's preferred fact.
						if (fact.fact != null && isPreferred)
						{
							if (father != null)
							{
								if (IsFirstUnionFact(father, (FactTypeID)factType.FactTypeId))
								{
									father.SetFactPreferred(fact.fact);
								}
							}
							if (mother != null)
							{
								if (IsFirstUnionFact(mother, (FactTypeID)factType.FactTypeId))
								{
									mother.SetFactPreferred(fact.fact);
								}
							}
						}
						break;
					case "OBJECT":
					case "OBJE":
						provider.ImportMediaObject(line, unionRelationship);
						break;

					case "_DETS":                   /* Indicates marriage ended due to death of spouse */
					case "_DEATH_OF_SPOUSE":        /* Indicates marriage ended due to death of spouse */
						// Reached only when the tag mapped to no fact type, so the status is set
						// without a fact.
						unionRelationship.Status = (int)RelationshipStatus.Deceased;
						break;
					case "RESTRICTION":             /* RELATIONSHIP confidential */
					case "RESN":
						unionRelationship.Private = true;
						break;
					case "_STAT":
					case "_MEND":
						// Unrecognised text yields Unknown and overwrites any earlier status;
						// because lines replay in file order, the last status line wins.
						unionRelationship.Status = (int)GetRelationshipStatus(line.Text);
						break;
					case "CHIL":
					case "CHILD":                 /* Child's xref.*/
						// A missing xref is logged and ends this line; a void xref is skipped
						// silently.
						if (!line.HasXRef)
						{
							provider.LogError(line.LineNum, GedcomErrCode.ChildNoXRef);
							return;
						}
						if (line.HasVoidXRef)
							break;

						IDbPerson child = null;
						// A child named before its own record gets a stub with Unknown sex and
						// name "//", registered with the provider so the xref maps to this person
						// afterwards.
						if (!provider.TryGetIndividualReference(line.XRef, out IndID id))
						{
							child = provider.FtmDatabase.DbPersonManager.CreatePerson();
							IDbFact cFact = provider.DbWrapper.CreatePreferredFact(child, FactTypeID.Sex, ((int)Sex.Unknown).ToString());
							IDbFact nFact = provider.DbWrapper.CreatePreferredFact(child, FactTypeID.Name, "//");

							child.SetFactPreferred(cFact);
							child.SetFactPreferred(nFact);

							id = provider.AddIndividualReference(line.XRef, child.ID);
							provider.RegisterIndividualStubFact(id, FactTypeID.Sex, cFact);
							provider.RegisterIndividualStubFact(id, FactTypeID.Name, nFact);
						}
						else 
						{
							child = provider.FtmDatabase.DbPersonManager.Get(id.Val);
						}
						int? relToFather = null;
						int? relToMother = null;

						// GedcomChildRel reads pedigree sublines into natures; sublines without
						// pedigree tags still yield the enum's default value for both sides, which
						// then overwrites Nature1 and Nature2.
						if (line.NumLines > 0)
						{
							GedcomChildRel childInfo = new GedcomChildRel(child, line, provider);
							relToFather = (int)childInfo.RelToFather;
							relToMother = (int)childInfo.RelToMother;
						}
						var rel = unionRelationship.CreateChildRelationship(child);
						// Inherits privacy set by earlier RESN lines only; a RESN after this CHIL
						// in the file does not reach this link.
						rel.Private = unionRelationship.Private;
						rel.Order = ++childOrder;
						if (relToFather.HasValue)
							rel.Nature1 = relToFather.Value;
						if (relToMother.HasValue)
							rel.Nature2 = relToMother.Value;
						rel.Save();
						// Both branches keep an existing preferred child relationship, so the
						// first family to list the child stays preferred.
						var extendedChildRelManager = provider.FtmDatabase.DbChildRelationshipManager as IExtendedDbChildRelationshipManager;

						if (extendedChildRelManager != null)
						{
							extendedChildRelManager.SetPreferredChildRelationshipIfAbsent(child, rel);
						}
						else
						{
							if (child.PreferredChildRelationshipId == 0)
								child.PreferredChildRelationship = rel;
						}
						provider.FtmDatabase.DbPersonManager.SaveObject(child);
						break;
					case "NOTE":                    /* relationship note(s) */
						provider.ImportNote(line, unionRelationship, null);
						break;
					case "SNOTE":                   /* shared note xref */
						// Shared notes are imported only for GEDCOM 7 files.
						if (!provider.IsGedcom7xx)
							break;
						provider.ImportNote(line, unionRelationship, null);
						break;
					default:
						break;
				}
				#endregion
			}
		}

		#region ProcessLine (Overrride implementation of protected virtual in base class)
		/// <summary>
		/// Returns true for every tag, so every subline is claimed here; only spouse pointers and
		/// _MSTAT are handled now, the rest is queued.
		/// </summary>
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "_MSTAT":                  /* relationship status */
					// Relies on _provider, which Process sets before ProcessLines runs. _MSTAT is
					// read only for Fenbera files.
					if (_provider.ImportSource != ImportSource.FenberaGedcom)
						break;
					// Matched case-sensitively; unlisted values leave the nature unchanged.
					switch (line.Text)
					{
						case "Friends":
							relationshipNature = RelationshipNature.Friend;
							isMeetingNature = true;
							break;
						case "Other":
							relationshipNature = RelationshipNature.Other;
							break;
						case "Partners":
							relationshipNature = RelationshipNature.Partner;
							isMeetingNature = true;
							break;
						case "Private":
							relationshipNature = RelationshipNature.Private;
							break;
						case "Single":
							relationshipNature = RelationshipNature.Single;
							break;
						case "Unknown":
							relationshipNature = RelationshipNature.Unknown;
							break;
					}
					break;

				case "HUSBAND":                   /* husband xref */
				case "HUSB":
					// A missing xref is logged only on level-1 lines; at deeper levels it is
					// skipped silently.
					if (!line.HasXRef)
					{
						if (line.Level == 1)
							provider.LogError(line.LineNum, GedcomErrCode.HusbNoXRef);
						break;
					}
					if (line.HasVoidXRef)
						break;

					IndID fatherID;
					IDbFact fatherSexFact, fatherNameFact;
					// An unseen xref gets a stub person with Male sex and name "//"; if several
					// husband lines appear, the last resolved one becomes the father.
					if (!provider.TryGetIndividualReference(line.XRef, out fatherID))
					{
						father = provider.FtmDatabase.DbPersonManager.CreatePerson();
						
						fatherSexFact = provider.DbWrapper.CreatePreferredFact(father, FactTypeID.Sex, ((int)Sex.Male).ToString());
						fatherNameFact = provider.DbWrapper.CreatePreferredFact(father, FactTypeID.Name, "//");
						father.SetFactPreferred(fatherSexFact);
						father.SetFactPreferred(fatherNameFact);

						fatherID = provider.AddIndividualReference(line.XRef, father.ID);
						provider.RegisterIndividualStubFact(fatherID, FactTypeID.Sex, fatherSexFact);
						provider.RegisterIndividualStubFact(fatherID, FactTypeID.Name, fatherNameFact);
					}
					else
						father = provider.FtmDatabase.DbPersonManager.Get(fatherID.Val);

					if (!hasFamilyMembers && father != null)
						hasFamilyMembers = true;
					break;
				case "WIFE":                          /* wife xref */
					if (!line.HasXRef)
					{
						if (line.Level == 1)
							provider.LogError(line.LineNum, GedcomErrCode.WifeNoXRef);
						break;
					}
					if (line.HasVoidXRef)
						break;

					IndID motherID;
					IDbFact motherSexFact, motherNameFact;
					// Same as the husband case but the stub's sex is Female; the last resolved
					// wife line wins.
					if (!provider.TryGetIndividualReference(line.XRef, out motherID))
					{
						mother = provider.FtmDatabase.DbPersonManager.CreatePerson();
						
						motherSexFact = provider.DbWrapper.CreatePreferredFact(mother, FactTypeID.Sex, ((int)Sex.Female).ToString());
						motherNameFact = provider.DbWrapper.CreatePreferredFact(mother, FactTypeID.Name, "//");
						mother.SetFactPreferred(motherSexFact);
						mother.SetFactPreferred(motherNameFact);

						motherID = provider.AddIndividualReference(line.XRef, mother.ID);
						provider.RegisterIndividualStubFact(motherID, FactTypeID.Sex, motherSexFact);
						provider.RegisterIndividualStubFact(motherID, FactTypeID.Name, motherNameFact);
					}
					else 
						mother = provider.FtmDatabase.DbPersonManager.Get(motherID.Val);

					if (!hasFamilyMembers && mother != null)
						hasFamilyMembers = true;
					break;
				case "CHIL":                    /* child xref */
				case "CHILD":
					// Only a child with an xref marks the family as having members, but every CHIL
					// line is queued so a missing xref is logged at replay.
					if (!hasFamilyMembers && line.HasXRef)
						hasFamilyMembers = true;
					factLines.Add(line);
					break;
				default: /* others cached to be processed later */
					factLines.Add(line);
					break;
			}

			return true;
		}
		#endregion
		/// <summary>
		/// Null or empty gives Unknown; text is lowercased and trimmed first, so " Divorced " maps
		/// to Divorced, and unlisted text gives Unknown.
		/// </summary>
		internal RelationshipStatus GetRelationshipStatus(string status)
		{
			if (string.IsNullOrEmpty(status))
				return RelationshipStatus.Unknown;

			status = status.ToLower().Trim();
			var relStatus = RelationshipStatus.Unknown;

			switch (status)
			{
				case "annulled":
				case "annulment":
					relStatus = RelationshipStatus.Annulled;
					break;
				case "ongoing":
					relStatus = RelationshipStatus.Ongoing;
					break;
				case "separated":
				case "separation":
					relStatus = RelationshipStatus.Separated;
					break;
				case "divorced":
				case "divorce":
					relStatus = RelationshipStatus.Divorced;
					break;
				case "death of one spouse":
					relStatus = RelationshipStatus.Deceased;
					break;
				default:
					relStatus = RelationshipStatus.Unknown;
					break;
			}

			return relStatus;
		}
	}
}
