/*
 * Holds the data model for a family-view report: a context that says which couple to show and with
 * which options, the item types for the tree, couple and child rows, a WPF border converter, and
 * the report class that ties them together. Each context setter compares the new value with the
 * stored one and calls InvalidateItems only on a real change. In report mode, CheckDataChangesImpl
 * decides whether the report is stale by walking the couple and their children through PeopleIDs.
 * The report passes its Context to the FamilyViewSource it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using TaldaTor.Shared.Interfaces;
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.Reports;
using FTM.Data.DF;
using FTM.Reports.Utils;
namespace FTM.Workspace.Publish.Reports.FamilyView
{
	public class FamilyViewContext : BaseReportContext
	{
#region private fields
		RelationshipID _relationshipID;
		IRelationship _relationship;
		bool _showBlendedFamilies;
		int _extraChildren;
#endregion private fields

		public RelationshipID RelationshipID
		{
			get => _relationshipID;
			set
			{
				if (_relationshipID == value) return;
				_relationshipID = value;
				InvalidateItems();
			}
		}
		public IRelationship Relationship
		{
			get => _relationship;
			set
			{
				// If _relationship is null this check is false, so assigning null over null still
				// invalidates the items; otherwise the Equals implementation of the stored
				// relationship decides.
				if (_relationship?.Equals(value) ?? false) return;
				_relationship = value;
				InvalidateItems();
			}
		}
		public bool ShowBlendedFamilies
		{
			get => _showBlendedFamilies;
			set
			{
				if (_showBlendedFamilies == value) return;
				_showBlendedFamilies = value;
				InvalidateItems();
			}
		}
		public int ExtraChildren
		{
			get => _extraChildren;
			set
			{
				if (_extraChildren == value) return;
				_extraChildren = value;
				InvalidateItems();
			}
		}

		public FamilyViewContext(IDataService ds) : base(ds) { }

        #region report mode related methods
        /// <summary>
        /// The checks run in a fixed order. The base check runs first. A null RootPerson returns
        /// false before PeopleIDs runs, because PeopleIDs may dereference RootPerson. Any added
        /// person counts as a change without checking who it is. Otherwise Any stops at the first
        /// member whose data changed.
        /// </summary>
        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            if (base.CheckDataChangesImpl(dcw)) return true;
            if (RootPerson == null) return false;
            if (dcw.HasNewPerson) return true;
            return PeopleIDs().Any((personId) => dcw.DidPersonChanged(personId));
        }

        /// <summary>
        /// Lazily yields the primary ID, then the secondary ID, then the ID of each child that has
        /// a Person. An explicitly set Relationship wins. Without one, the relationship is looked
        /// up on RootPerson by RelationshipID. If neither resolves, nothing is yielded. Callers
        /// must ensure RootPerson is non-null in the lookup case.
        /// </summary>
        IEnumerable<int> PeopleIDs()
        {
            var rel = Relationship;
            if (rel == null && RelationshipID != RelationshipID.None)
                rel = RootPerson.GetRelationship(RelationshipID);
            if (rel == null) yield break;
            if (rel.Primary != null)
                yield return (int)rel.Primary.ID;
            if (rel.Secondary != null)
                yield return (int)rel.Secondary.ID;
            foreach (var child in rel.GetChildren(true))
            {
                if (child.Person != null)
                    yield return (int)child.Person.ID;
            }
        }
        #endregion report mode related methods
    }
    public abstract class BaseItem : ReportDataItemGeneric<FamilyViewContext>
    {
        protected BaseItem(int idx, FamilyViewContext ctx) : base(idx, ctx)  { }
    }
    public class TreeItem : BaseItem
    {
#region private fields
		/// <summary>
		/// Filled only through AddPerson, so each PersonInfo.Index equals its position in this
		/// list.
		/// </summary>
		List<PersonInfo> _items;
#endregion private fields

        #region properties
        public override string DataTemplateKey => nameof(TreeItem);
        public IReadOnlyList<PersonInfo> TreeItems => _items;
        #endregion properties

        #region ctors
        internal TreeItem(int idx, FamilyViewContext ctx) : base(idx, ctx)
		{
			DisplaySeparator = false;
			_items = new List<PersonInfo>();
		}
        #endregion ctors

        #region helper types
        /// <summary>
        /// Row data for one person in the tree. Image is null whenever ImageInfo is null.
        /// </summary>
        public class PersonInfo
        {
            public object Context { get; internal set; }
			public bool IsMini { get; internal set; }
			internal int Index { get; set; }
			public ImageSource Image => ImageInfo?.Image;
			internal GenericImageInfo ImageInfo { get; set; }
			public string Name { get; internal set; }
			public object NameTag { get; internal set; }
			public string Lifespan { get; internal set; }
        }
        #endregion helper types
        internal void AddPerson(PersonInfo info)
        {
	        info.Index = _items.Count;
	        _items.Add(info);
        }
    }
    public class RelationshipItem : BaseItem
    {
        public override string DataTemplateKey => nameof(RelationshipItem);
		public PersonInfo HusbandInfo { get; }
		public PersonInfo WifeInfo { get; }

		public string MarriageStr { get; internal set; }

        internal RelationshipItem(int idx, FamilyViewContext ctx) : base(idx, ctx)
		{
			DisplaySeparator = false;
			// Both person records exist from construction, so HusbandInfo and WifeInfo are never
			// null. Callers fill in their fields later through the internal setters.
			HusbandInfo = new PersonInfo { Context = ctx };
			WifeInfo = new PersonInfo { Context = ctx };
		}

        #region helper types
        public class PersonInfo
        {
            public object Context { get; internal set; }
			public string Name  { get; internal set; }
			public object NameTag { get; internal set; }
			public string BirthDate  { get; internal set; }
			public string BirthPlace  { get; internal set; }
			public string DeathDate { get; internal set; }
			public string DeathPlace { get; internal set; }
        }
        #endregion helper types      
    }
    public class ChildItem : BaseItem
    {
#region properties
		public string Name { get; internal set; }
		public object NameTag { get; internal set; }
		public string SexLetter { get; internal set; }
		public string BirthStr { get; internal set; }
		public string DeathStr { get; internal set; }
		public BlendedKind Kind { get; internal set; }

        /// <summary>
        /// Every ChildItem reports the same TableId, HEADER, so all child rows share one table id.
        /// </summary>
        public override string TableId => HEADER;
        public override string DataTemplateKey => nameof(ChildItem);
        #endregion properties

        internal ChildItem(int idx, FamilyViewContext ctx) : base(idx, ctx) { }
		internal static string HEADER = "ChildHeader";
        #region helper types
        public enum BlendedKind
        {
            Couple,
            His,
            Her
        }
        #endregion helper types  
    }
    public class LineBorderConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Builds a Thickness only for the parameters "top" and "bot". The value must be a boxed
        /// double, or the cast throws. For example, value 4.0 with "top" gives (0, 2, -2, -2): half
        /// the value on the top, -2 on the right and bottom. Any other parameter returns the value
        /// unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is string param)
                switch (param)
                {
                    case "top":
                        return new System.Windows.Thickness(0, 0.5 * (double)value, -2, -2);
                    case "bot":
                        return new System.Windows.Thickness(0, -2, -2, 0.5 * (double)value);
                }
            return value;
        }

        /// <summary>
        /// One-way converter; converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class FamilyViewReport : BaseReport<FamilyViewContext, FamilyViewSource>
    {
        #region ctors
        internal FamilyViewReport(IDataService ds) : base(ds) { }
        #endregion ctors
        protected override XAMLResource LoadResources()
        {
            var uri = this.UriStringForReportResources("FamilyView");
			return new XAMLResource(uri);
		}
        /// <summary>
        /// CreateSource hands this report's Context to the new source.
        /// </summary>
        protected override FamilyViewContext CreateContext() { return new FamilyViewContext(DataService); }
        protected override FamilyViewSource CreateSource() { return new FamilyViewSource(Context); }
    }

}
