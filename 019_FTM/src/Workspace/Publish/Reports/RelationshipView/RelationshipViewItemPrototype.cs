/*
 * Prototypes hold what one relationship view row needs until the report asks for it, then turn it
 * into a data item for a given index and context. RelationshipViewItemPrototype keeps two persons
 * with their relationship texts. Its CreateItem builds a RelationshipViewItem and copies each
 * person's name, sex, birth, death, marriage, spouse, parents, photo and text into a PersonInfo,
 * honoring fact privacy. TryIndexPersons registers both persons with the render context's person
 * index. RelationshipViewCivilCanonPrototype only carries two strings into a
 * RelationshipViewCivilCanonItem.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using InstallerLib;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.RelationshipView
{
	internal abstract class RelationshipViewBasePrototype
	{
		protected internal abstract ReportDataItem CreateItem(int idx, RelationshipViewContext ctx);

		/// <summary>
		/// The default does nothing; only the person-row prototype registers persons.
		/// </summary>
		internal virtual void TryIndexPersons(IBaseReportRenderContext brrc) { }

	}

	internal class RelationshipViewItemPrototype : RelationshipViewBasePrototype
	{
		private IPerson _person1;
		private IPerson _person2;
		private string _general1;
		private string _general2;
		private IncludedItemOptions _nameOptions;
		private FactFormatInfo _ffi;
		private readonly bool _isTop;

		/// <summary>
		/// Top-row form: the single general text goes to person1 and person2 gets none. _isTop is
		/// set to true after the shared constructor has set it to false.
		/// </summary>
		internal RelationshipViewItemPrototype(IPerson person1, IPerson person2, string general, IncludedItemOptions nameOptions, FactFormatInfo ffi)
			: this(person1, general, person2, null, nameOptions, ffi)
		{
			_isTop = true;
		}

		internal RelationshipViewItemPrototype(IPerson person1, string general1, IPerson person2, string general2, IncludedItemOptions nameOptions, FactFormatInfo ffi)
		{
			_isTop = false;
			_person1 = person1;
			_person2 = person2;
			_general1 = general1;
			_general2 = general2;

			_nameOptions=nameOptions;
			_ffi = ffi;
		}
		internal override void TryIndexPersons(IBaseReportRenderContext brrc)
		{
			// A missing person passes 0 as its ID.
			brrc.ProcessPersonIndex(null, _person1?.ID ?? 0);
			brrc.ProcessPersonIndex(null, _person2?.ID ?? 0);
		}

		protected internal override ReportDataItem CreateItem(int idx, RelationshipViewContext ctx)
		{
			RelationshipViewItem item = new RelationshipViewItem(_isTop, idx, ctx);

			FillPersonInfo(_person1, _general1, item.Info1, ctx);
			FillPersonInfo(_person2, _general2, item.Info2, ctx);

			return item;
		}

		private void FillPersonInfo(IPerson person, string general, RelationshipViewItem.PersonInfo info, RelationshipViewContext ctx)
		{
			// A null person leaves the info empty, so its Name is null and its Visibility is
			// Collapsed.
			if (person == null)
			{
				return;
			}

			info.Name = ReportUtils.FormatPersonName(person, _nameOptions);
			info.NameTag = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person);
			info.PersonID = person?.ID ?? 0;

			PersonID egoID = ctx.FromPersonID;
			// IsSelf is true only when an ego is set (a nonzero FromPersonID) and it equals this
			// person's ID. With an ego of 0, no person is marked as self.
			info.IsSelf = egoID != 0 && egoID == (person?.ID ?? 0);

			// Each fact is skipped when ReportUtils reports its preferred value as private. Birth,
			// death and marriage also need the fact itself to be non-null.
			if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Sex))
			{
				info.Sex = SexFormatInfo.Format(person.Sex);
			}

			if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Birth) && person.Birth != null)
			{
				string date; string place;

				GetFactDatePlace(person.Birth, out date, out place);

				info.BirthDate = date;
				info.BirthPlace = place;
			}

			if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Death) && person.Death != null)
			{
				string date; string place;

				GetFactDatePlace(person.Death, out date, out place);

				info.DeathDate = date;
				info.DeathPlace = place;
			}

			if (!ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Marriage) && person.Marriage != null)
			{
				string date; string place;

				GetFactDatePlace(person.Marriage, out date, out place);

				info.MarriageDate = date;
				info.MarriagePlace = place;
			}

			if (person.Spouse != null)
			{
				info.SpouseName = ReportUtils.FormatPersonName(person.Spouse, _nameOptions);
			}

			// The photo is looked up only when thumbnails are on. Otherwise ImageInfo stays null
			// and the image column collapses to width 0.
			if (ctx.ShowThumbnail)
			{
				info.ImageInfo = ctx.GetPersonPhotoInfo(person, true);
			}

			IRelationship parents = person.GetPreferredParents();

			// The Primary parent's name goes to FatherName and the Secondary parent's name to
			// MotherName.
			if (parents?.Primary != null)
			{
				info.FatherName = ReportUtils.FormatPersonName(parents.Primary, _nameOptions);
			}

			if (parents?.Secondary != null)
			{
				info.MotherName = ReportUtils.FormatPersonName(parents.Secondary, _nameOptions);
			}

			// The general text is set only when this is not the starter edition or either language
			// check passes. Otherwise General stays null.
			if (!RegistryManager.IsStarterEdition || Utils.CurrentLangIsEnglish("en") || Utils.CurrentLangIsEnglish("de"))
			{
				info.General = general;
			}
		}

		private void GetFactDatePlace(IFact fact, out string date, out string place)
		{
			// A private fact still yields text, with GlobalStrings.Private in both slots, so its
			// section stays visible. For a non-private fact, a null Date or Place gives null.
			if (!fact.IsPrivate)
			{
				date = fact.Date?.ToString();
				place = fact.Place?.ToString(_ffi.PlaceFormat);
			}
			else
			{
				date = GlobalStrings.Private;
				place = GlobalStrings.Private;
			}
		}
	}

	internal class RelationshipViewCivilCanonPrototype : RelationshipViewBasePrototype
	{
		private string _civil;
		private string _canon;

		internal RelationshipViewCivilCanonPrototype(string civil, string canon)
		{
			_civil = civil;
			_canon = canon;

		}

		protected internal override ReportDataItem CreateItem(int idx, RelationshipViewContext ctx)
		{
			return new RelationshipViewCivilCanonItem(_civil, _canon, idx, ctx);
		}
	}
}
