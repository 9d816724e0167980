/*
 * Builds one row of the LDS ordinance report for a person. The constructor reads the person, both
 * parents, birth and death, five individual LDS ordinance facts and, for each relationship, a
 * marriage line with its sealing-to-spouse fact. It stores all of them as formatted strings for
 * the "PersonReportItem" data template. Formatting comes from the LDSOrdinancesContext:
 * FactFormatBMD for life events and marriages, FactFormatLDS for ordinances. A row therefore
 * reflects the context settings at the moment it is built.
 */
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.LDSO {
public class LDSOrdinanceDataItem : FTM.Reports.ReportDataItemGeneric<LDSOrdinancesContext>
{
	public IPerson Person { get; }
	public PersonFormatUtilities.FormatExtras PersonExtras { get; }
	/// <summary>
	/// Reads the context on every access, unlike Image, which is fetched only if thumbnails were on
	/// when the item was built.
	/// </summary>
	public Visibility ImageVisibility => Context.ShowThumbnails ? Visibility.Visible : Visibility.Collapsed;
	public ImageSource Image { get; }

	public string FSID { get; }
	public string BirthString { get; }
	public string DeathString { get; }

	public IPerson Father { get; }
	public PersonFormatUtilities.FormatExtras FatherExtras  { get; }
	public IPerson Mother { get; }
	public PersonFormatUtilities.FormatExtras MotherExtras  { get; }
	public IReadOnlyList<MarriageInfo> Marriages { get; }

	public string Bapt { get; }
	public string Conf { get; }
	public string InitStat { get; }
	public string Endow { get; }
	public string SealP { get; }
	public override string DataTemplateKey => "PersonReportItem";

	public class MarriageInfo
	{
		public string MarriageString { get; }
		public string SealS { get; }
		public BaseReportContext Context { get; }
		internal MarriageInfo(string marrStr, string sealS, BaseReportContext ctx)
		{
			MarriageString = marrStr;
			SealS = sealS;
			Context = ctx;
		}
	}

	public LDSOrdinanceDataItem(IPerson person, int idx, LDSOrdinancesContext ctx)
		: base(idx, ctx)
	{
		Person = person;
		PersonExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person);
		Image = Context.ShowThumbnails ? Context.GetPersonPhoto(person, true) : null;
		// Null for persons that are not IFamilySearchPerson.
		FSID = (person as Data.IFamilySearchPerson)?.Id;
		BirthString = person.Birth?.ToString(ctx.FactFormatBMD);
		DeathString = person.Death?.ToString(ctx.FactFormatBMD);

		Father = person.Father;
		FatherExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(Father);
		Mother = person.Mother;
		MotherExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(Mother);

		string ldsFormat = ctx.FactFormatLDS;

		// Each ordinance property stays null when the preferred fact is missing or HasData rejects
		// it, so an empty fact shows nothing instead of a blank formatted string.
		IFact ldsFact = person.Facts.GetPreferred(FactTypeID.BaptismLds);
		if (ldsFact != null && HasData(ldsFact))
		{
			Bapt = ldsFact.ToString(ldsFormat);
		}
		ldsFact = person.Facts.GetPreferred(FactTypeID.ConfirmationLds);
		if (ldsFact != null && HasData(ldsFact))
		{
			Conf = ldsFact.ToString(ldsFormat);
		}
		ldsFact = person.Facts.GetPreferred(FactTypeID.InitiatoryLds);
		if (ldsFact != null && HasData(ldsFact))
		{
			InitStat = ldsFact.ToString(ldsFormat);
		}
		ldsFact = person.Facts.GetPreferred(FactTypeID.EndowmentLds);
		if (ldsFact != null && HasData(ldsFact))
		{
			Endow = ldsFact.ToString(ldsFormat);
		}
		ldsFact = person.Facts.GetPreferred(FactTypeID.SealToParentsLds);
		if (ldsFact != null && HasData(ldsFact))
		{
			SealP = ldsFact.ToString(ldsFormat);
		}
		var rl = person.GetRelationships(true);
		var mis = new List<MarriageInfo>();
		// The list is published before it is filled, so entries added in the loop below appear
		// through Marriages.
		Marriages = mis;
		if (rl != null)
		{
			foreach (IRelationship rel in rl)
			{
				// Falls back to the localized unknown-spouse label when no spouse is found for the
				// relationship.
				string spouseName = Utils.GetSpouse(person, rel)?.Name.ToString("LFM") ?? GlobalStrings.UnknownSpouseLabel;
				string marrStr = null;
				ldsFact = rel.Facts.GetPreferred(FactTypeID.Marriage);
				// Unlike the ordinances, the marriage fact is formatted without a HasData check: a
				// formatted "1900 Boston" gives "1900 Boston (spouse)", while an empty format
				// result gives just "(spouse)".
				if (ldsFact != null)
				{
					marrStr = ldsFact.ToString(ctx.FactFormatBMD);
					if (!string.IsNullOrEmpty(marrStr))
						marrStr += " ";
					marrStr += string.Format("({0})", spouseName);
				}
				else
				{
					marrStr = string.Format("({0})", spouseName);
				}
				string sealS = null;
				ldsFact = rel.Facts.GetPreferred(FactTypeID.SealToSpouseLds);
				if (ldsFact != null && HasData(ldsFact))
				{
					sealS = ldsFact.ToString(ldsFormat);
				}
				if (marrStr != null || sealS != null)
				{
					var mi = new MarriageInfo(marrStr, sealS, Context);
					mis.Add(mi);
				}
			}
		}
	}

	/// <summary>
	/// A fact counts as empty only when it has no date, no place and null or empty text; any one of
	/// the three makes it displayable.
	/// </summary>
	private static bool HasData(IFact fact)
	{
		if (fact.Date == null && fact.Place == null && string.IsNullOrEmpty(fact.Text))
			return false;
		return true;
	}
}
}
