/*
 * Holds the data model and report class for a per-person summary report built from the data
 * service. Each LDSOSummaryItemPrototype keeps a person, an optional spouse, a set of Flags bits
 * and an isFirst marker. Its CreateItem turns that into an LDSOSummaryItem row, and the one-letter
 * column properties on that row read the bits back as "X", "" or "-". LDSOSummaryReport builds an
 * LDSOSummaryContext from its data service and an LDSOSummarySource from that context. Changing
 * IncludeMissingOnly on the context calls InvalidateItems.
 */
using System;

using FTM.Reports;
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Data;
using FTM.Shared.Utilities;
using FTM.Themes;
using TaldaTor.Shared.Interfaces;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;


namespace FTM.Workspace.Publish.Reports.LDSOSummary
{
    public class LDSOSummaryContext : BasePersonsReportContext
    {
        bool _includeMissingOnly;

        public bool IncludeMissingOnly
        {
            get => _includeMissingOnly;
            set
            {
                // The equality guard means assigning the current value again does not call
                // InvalidateItems; only a real change does.
                if (_includeMissingOnly == value) return;
                _includeMissingOnly = value;
                InvalidateItems();
            }
        }
        public LDSOSummaryContext(IDataService ds) : base(ds) { }
    }

    /// <summary>
    /// A light holder for one row's raw data, kept until a row item is requested by index and built
    /// through CreateItem.
    /// </summary>
    internal class LDSOSummaryItemPrototype
    {
        TaldaTor.Shared.Interfaces.IPerson  _person;
        TaldaTor.Shared.Interfaces.IPerson  _spouse;
        /// <summary>
        /// A bitwise OR of Flags values, copied unchanged onto the row item.
        /// </summary>
        Flags _flags;
        /// <summary>
        /// When false, CreateItem leaves the person columns of the row unset and fills only the
        /// spouse data.
        /// </summary>
        bool _isFirst;
        
        public TaldaTor.Shared.Interfaces.IPerson Person => _person;

        internal LDSOSummaryItemPrototype
        (
            TaldaTor.Shared.Interfaces.IPerson person,
            TaldaTor.Shared.Interfaces.IPerson spouse,
            Flags flags,
            bool isFirst
        )
        {
            _person = person;
            _spouse = spouse;
            _flags = flags;
            _isFirst = isFirst;            
        }

        
        /// <summary>
        /// Registers the person and, if present, the spouse with the render context, passing a null
        /// paragraph because no text is being written here; _person is used without a null check.
        /// </summary>
        internal void AddIndexedPersons(IBaseReportRenderContext brrc)
        {
            brrc.ProcessPersonIndex(null, _person.ID);
            if (_spouse != null) brrc.ProcessPersonIndex(null, _spouse.ID);
        }
        
        
        
        /// <summary>
        /// Builds the row in two independent steps: person fields only when _isFirst, spouse fields
        /// whenever a spouse name exists. For example, a non-first prototype with a spouse gives a
        /// row with empty person columns and filled spouse columns.
        /// </summary>
        protected internal ReportDataItem CreateItem(int idx, LDSOSummaryContext ctx)
        {
            var liRes = new LDSOSummaryItem(idx, ctx) { Flags = _flags, IsFirst = _isFirst };

            string name = null;
            if (_isFirst)
            {
                name = _person.Name.ToString("LFM");

                liRes.PersonID = _person.ID;
                liRes.PersonName = name;
                liRes.PersonExtras = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(_person);
                liRes.Lifespan = _person.ToString("ls");
            }

            // The local name is reused. It is null when there is no spouse or the spouse has no
            // Name, and then SpouseID, SpouseName and SpouseExtras keep their defaults.
            name = _spouse?.Name?.ToString("LFM");
            if (name != null)
            {
                liRes.SpouseID = _spouse.ID;
                liRes.SpouseName = name;
                liRes.SpouseExtras = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(_spouse);
            }
            return liRes;
        }

        internal enum Flags
        {
            None = 0,
            B = 1 << 0,
            C = 1 << 1,
            I = 1 << 2,
            E = 1 << 3,
            P = 1 << 4,
            S = 1 << 5
        }
    }

    public class LDSOSummaryItem : ReportDataItemGeneric<LDSOSummaryContext>
    {
        /// <summary>
        /// Serves as TableId for every row, linking the rows to the header resource of that key.
        /// </summary>
        internal const string HEADER = "LDSOSummaryHeader";

        public override string DataTemplateKey => "LDSOSummaryItem";
        public override string TableId => HEADER;

        public PersonID PersonID { get; set; }
        public string PersonName { get; set; }
        public object PersonExtras { get; set; }

        public PersonID SpouseID { get; set; }
        public string SpouseName { get; set; }
        public object SpouseExtras { get; set; }
        
        public string Lifespan { get; set; }

        internal bool IsFirst { get; set; }
        internal LDSOSummaryItemPrototype.Flags Flags { get; set; }

        /// <summary>
        /// Returns "-" on a non-first row whatever the bits are, otherwise "X" when bit B is set
        /// and "" when it is not. For example, with Flags = C (2) on a first row, B gives "" and C
        /// gives "X".
        /// </summary>
        public string B
        {
            get
            {
                if (!IsFirst) return "-";
                if ((Flags & LDSOSummaryItemPrototype.Flags.B) == 0) return "";
                return "X";
            }
        }
        
        public string C
        {
            get
            {
                if (!IsFirst) return "-";
                if ((Flags & LDSOSummaryItemPrototype.Flags.C) == 0) return "";
                return "X";
            }
        }
        
        public string I
        {
            get
            {
                if (!IsFirst) return "-";
                if ((Flags & LDSOSummaryItemPrototype.Flags.I) == 0) return "";
                return "X";
            }
        }
        
        public string E
        {
            get
            {
                if (!IsFirst) return "-";
                if ((Flags & LDSOSummaryItemPrototype.Flags.E) == 0) return "";
                return "X";
            }
        }
        
        public string P
        {
            get
            {
                if (!IsFirst) return "-";
                if ((Flags & LDSOSummaryItemPrototype.Flags.P) == 0) return "";
                return "X";
            }
        }
        /// <summary>
        /// Unlike the other flag columns, this one does not check IsFirst, so a non-first row shows
        /// "X" or "" here instead of "-".
        /// </summary>
        public string S
        {
            get
            {
                if ((Flags & LDSOSummaryItemPrototype.Flags.S) == 0) return "";
                return "X";
            }
        }

        internal LDSOSummaryItem(int idx, LDSOSummaryContext ctx) : base(idx, ctx)
        {
        }
    }



    /// <summary>
    /// Wires the report together: resources come from the "LDSOSummary" resource URI, and the
    /// source is created from the report's Context property.
    /// </summary>
    public class LDSOSummaryReport : BaseReport<LDSOSummaryContext, LDSOSummarySource>
    {
        internal LDSOSummaryReport(IDataService ds) : base(ds) { }

        protected override XAMLResource LoadResources() => new XAMLResource(ReportExtensions.UriStringForReportResources(this, "LDSOSummary"));

        protected override LDSOSummaryContext CreateContext() => new LDSOSummaryContext(DataService);

        protected override LDSOSummarySource CreateSource() => new LDSOSummarySource(Context);
    }

}
