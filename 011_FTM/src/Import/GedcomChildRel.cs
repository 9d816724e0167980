using System;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;

namespace FTM.Import
{
	/*
		CHIL
		n  CHIL @<XREF:INDI>@     {1:1}

			A pointer to the membership in a family for an Individual's child. Valid only within `FAM` records.

			A child *maybe* a father, mother, brother to some other Individual.
			As a child of a FAMily, they may or may not have been adopted, or they may or may not have been born in the FAMily. The `CHIL` pointer is to the Individual, not to the other Individuals who are parents or siblings.
	 */
	internal class GedcomChildRel : GedcomRecord
	{
		private IDbPerson child;

		internal bool isPrimary = false;
		/// <summary>
		/// With no pedigree sub-line, both ties stay at default(RelationshipNature), unlike
		/// GedcomChildRelPaf, which starts at Unknown.
		/// </summary>
		internal RelationshipNature RelToFather;
		internal RelationshipNature RelToMother;

		public GedcomChildRel(IDbPerson child, GedcomLine line, GedcomImportProvider provider)
		{
			// Accepts both the family-side CHIL tag and the individual-side FAMC tag.
			if (line.Tag != "CHIL" && line.Tag != "CHILD" && line.Tag != "FAMC" && line.Tag != "FAMILY_CHILD")
				provider.OnCriticalError();

			this.child = child;
			ProcessLines(line, provider);
		}

		/// <summary>
		/// Matching trims and ignores case, and "related" maps to Family. Unlisted text is logged
		/// as UnknownRel and becomes Unknown.
		/// </summary>
		public static RelationshipNature GetRel(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Text.ToLower().Trim())
			{
				case "natural":
					return RelationshipNature.Natural;
				case "adopted":
					return RelationshipNature.Adopted;
				case "foster":
					return RelationshipNature.Foster;
				case "step":
					return RelationshipNature.Step;
				case "private":
					return RelationshipNature.Private;
				case "related":
					return RelationshipNature.Related;
				case "guardian":
					return RelationshipNature.Guardian;
				case "sealed":
					return RelationshipNature.Sealed;
				case "unknown":
				case "family member":
					return RelationshipNature.Unknown;
				default:
					provider.LogError(line.LineNum, GedcomErrCode.UnknownRel, line.Text);
					return RelationshipNature.Unknown;
			}
		}

		#region ProcessLine (Overrride implementation of protected virtual in base class)
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "ADOPTION":             /* "Adopted" and no other information given */
				case "ADOP":
					// ADOP and FOST set both ties. Because lines apply in order, a later _FREL or
					// _MREL overrides the side it names.
					RelToFather = RelToMother = RelationshipNature.Adopted;
					break;
				case "FOST":                 /* "Foster" - Gedcom 5.5.1 */
				case "FOSTER":               /* "Foster" - PAF */
					RelToFather = RelToMother = RelationshipNature.Foster;
					break;
				case "_FREL":                 /* child-to-father pedigree */
					RelToFather = GetRel(line, provider);
					break;
				case "_MREL":                 /* child-to-mother pedigree */
					RelToMother = GetRel(line, provider);
					break;
				case "PEDIGREE":              /* child-to-both pedigree */
				case "PEDI":
					RelToMother = RelToFather = GetRel(line, provider);
					break;
				case "_PRIMARY":
					// Only the exact text "Y" marks the tie as primary, so "y" or "YES" leaves it
					// false.
					isPrimary = (line.Text == "Y");
					break;
				default:
					// Any other tag is reported as not handled here.
					return false;
			}

			return true;
		}
		#endregion
	}

	/// <summary>
	/// Reads only PEDI lines. This variant uses "birth" where GedcomChildRel uses "natural", and
	/// "sealing" instead of "sealed".
	/// </summary>
	internal class GedcomChildRelPaf : GedcomRecord
	{
		private IDbPerson child;

		internal RelationshipNature RelToFather = RelationshipNature.Unknown;
		internal RelationshipNature RelToMother = RelationshipNature.Unknown;

		public GedcomChildRelPaf(IDbPerson child, GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != "CHIL" && line.Tag != "CHILD")
				provider.OnCriticalError();

			this.child = child;
			ProcessLines(line, provider);
		}

		public static RelationshipNature GetRel(GedcomLine line, GedcomImportProvider provider)
		{
			// The text is not trimmed, so a padded value is logged as UnknownRel and becomes
			// Unknown.
			switch (line.Text.ToLower())
			{
				case "birth": return RelationshipNature.Natural;
				case "adopted": return RelationshipNature.Adopted;
				case "step": return RelationshipNature.Step;
				case "guardian": return RelationshipNature.Guardian;
				case "foster": return RelationshipNature.Foster;
				case "sealing": return RelationshipNature.Sealed;
				case "private": return RelationshipNature.Private;
				case "unknown":
				case "family member":
					return RelationshipNature.Unknown;
				default:
					provider.LogError(line.LineNum, GedcomErrCode.UnknownRel, line.Text);
					return RelationshipNature.Unknown;
			}
		}

		#region ProcessLine (Overrride implementation of protected virtual in base class)
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "PEDIGREE":              /* child-to-both pedigree */
				case "PEDI":
					RelToMother = RelToFather = GetRel(line, provider);
					break;
				default:
					return false;
			}
			return true;
		}
		#endregion
	}
}
