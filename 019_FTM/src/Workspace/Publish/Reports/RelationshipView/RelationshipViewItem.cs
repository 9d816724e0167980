/*
 * Defines the data items that the relationship view report binds to its templates.
 * RelationshipViewItem is one row pairing two PersonInfo objects, and IsTop marks the heading row.
 * RelationshipViewCivilCanonItem is a row carrying a civil string and a canon string. PersonInfo
 * values are set through internal setters, and its computed properties turn empty text or a
 * missing image into Collapsed visibility or zero width. Templates can therefore hide parts of a
 * row from the data alone. Both item types take the shared RelationshipViewContext and pass it to
 * their base.
 */
using System.Windows;
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.RelationshipView
{
	public abstract class RelationshipViewBaseItem : ReportDataItemGeneric<RelationshipViewContext>
	{
		protected RelationshipViewBaseItem(int id, RelationshipViewContext ctx) : base(id, ctx) { }
	}

	public class RelationshipViewItem : RelationshipViewBaseItem
	{
		/// <summary>
		/// Per-person data for one side of a row. String values left null stay hidden through the
		/// visibility properties below.
		/// </summary>
		public class PersonInfo
		{
			public object Context { get; internal set; }
			public bool IsTop { get; internal set; }
			public bool IsSelf { get; internal set; }

			public string Name { get; internal set; }
			public PersonFormatUtilities.FormatExtras NameTag { get; internal set; }
			public PersonID PersonID { get; internal set; }
			public string Sex { get; internal set; }

			public string General { get; internal set; }

			public GenericImageInfo ImageInfo { get; internal set; }

			public System.Windows.Media.ImageSource Image
			{
				get { return ImageInfo?.Image; }
			}

			public string SpouseName { get; internal set; }
			public string FatherName { get; internal set; }
			public string MotherName { get; internal set; }

			public string BirthDate { get; internal set; }
			public string BirthPlace { get; internal set; }
			public string DeathDate { get; internal set; }
			public string DeathPlace { get; internal set; }
			public string MarriageDate { get; internal set; }
			public string MarriagePlace { get; internal set; }

			public GridLength ImageColWidth
			{
				// The image column is 60 units wide when an image is loaded. It is 0 when
				// ImageInfo or its Image is null.
				get { return new GridLength(ImageInfo?.Image != null ? 60.0 : 0.0); }
			}

			public Visibility Visibility
			{
				// A person with no name makes the whole block collapse, for example the empty
				// second side of a top row.
				get { return string.IsNullOrWhiteSpace(Name) ? Visibility.Collapsed : Visibility.Visible; }
			}

			public Visibility ImageVisibility
			{
				get { return ImageInfo?.Image != null ? Visibility.Visible : Visibility.Collapsed; }
			}

			public Visibility BirthVisibility
			{
				get
				{
					// The birth section collapses only when both date and place are blank. If one
					// is present, the section stays visible and the blank part hides through its
					// own flag.
					return string.IsNullOrWhiteSpace(BirthDate) && string.IsNullOrWhiteSpace(BirthPlace)
						? Visibility.Collapsed
						: Visibility.Visible;
				}
			}

			public Visibility BirthDateVisibility
			{
				get { return string.IsNullOrWhiteSpace(BirthDate) ? Visibility.Collapsed : Visibility.Visible; }
			}

			public Visibility BirthPlaceVisibility
			{
				get { return string.IsNullOrWhiteSpace(BirthPlace) ? Visibility.Collapsed : Visibility.Visible; }
			}

			public Visibility DeathVisibility
			{
				get
				{
					return string.IsNullOrWhiteSpace(DeathDate) && string.IsNullOrWhiteSpace(DeathPlace)
						? Visibility.Collapsed
						: Visibility.Visible;
				}
			}

			public Visibility DeathDateVisibility
			{
				get { return string.IsNullOrWhiteSpace(DeathDate) ? Visibility.Collapsed : Visibility.Visible; }
			}

			public Visibility DeathPlaceVisibility
			{
				get { return string.IsNullOrWhiteSpace(DeathPlace) ? Visibility.Collapsed : Visibility.Visible; }
			}

			public Thickness BorderThickness
			{
				// People in the top row get no border, the ego person (IsSelf) gets a 2-unit
				// border, and everyone else gets 1.
				get { return new Thickness(IsTop ? 0 : IsSelf ? 2 : 1); }
			}
		}

		internal const string HEADER = "Header";

		private bool _isTop;
		private Thickness _itemBorderThickness;
		public override string TableId
		{
			get { return HEADER; }
		}
		public override string DataTemplateKey
		{
			get { return "RelationshipViewItem"; }
		}
		public PersonInfo Info1 { get; }
		public PersonInfo Info2 { get; }
		public bool IsTop
		{
			get { return _isTop; }
		}

		public Thickness ItemBorderThickness
		{
			get { return _itemBorderThickness; }
		}

		public string General1
		{
			get { return Info1.General; }
		}

		public string General2
		{
			get { return Info2.General; }
		}

		public Visibility LineMidVis
		{
			// In the top row only the middle line shows, following the first person. In other rows
			// the two side lines show instead, each following its own person's visibility.
			get { return _isTop ? Info1.Visibility : Visibility.Collapsed; }
		}

		public Visibility Line1Vis
		{
			get { return _isTop ? Visibility.Collapsed : Info1.Visibility; }
		}

		public Visibility Line2Vis
		{
			get { return _isTop ? Visibility.Collapsed : Info2.Visibility; }
		}

		internal RelationshipViewItem(bool isTop, int idx, RelationshipViewContext ctx) : base(idx, ctx)
		{
			_isTop = isTop;
			// The top row gets a 2-unit frame around the whole item; other rows get none.
			_itemBorderThickness = _isTop ? new Thickness(2) : new Thickness(0);
			// Both infos start empty apart from the context and the top flag.
			// RelationshipViewItemPrototype.CreateItem fills them after construction.
			Info1 = new PersonInfo { Context = ctx, IsTop = isTop };
			Info2 = new PersonInfo { Context = ctx, IsTop = isTop };
		}
	}

	public class RelationshipViewCivilCanonItem : RelationshipViewBaseItem
	{
		public override string DataTemplateKey
		{
			get { return "CivilCanonItem"; }
		}
		public string Civil { get; }
		public string Canon { get; }

		public RelationshipViewCivilCanonItem(string civil, string canon, int id, RelationshipViewContext ctx)
			: base(id, ctx)
		{
			Civil = civil;
			Canon = canon;
		}
	}
}
