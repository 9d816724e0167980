/*
 * Turns kinship results into rows for a kinship report. A BaseItemPrototype pairs a person with
 * their kinship and two numeric degrees. Its CreateDataItem formats these into a KinshipDataItem,
 * which holds display strings for name, dates, relationship and degrees. KinshipReport plugs the
 * "Kinship" XAML resources, a KinshipReportContext and a KinshipSource into the generic
 * BaseReport.
 */
#region Using
using System.Windows;
using FTM.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using FTM.BaseWPF.Reports;
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using System.Resources;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;
#endregion Using

namespace FTM.Workspace.Publish.Reports.Kinship
{
    /// <summary>
    /// Holds the raw values for one row before formatting. A degree of zero means none and is shown
    /// as an empty cell.
    /// </summary>
    internal class BaseItemPrototype
    {
        internal IPerson Person { get; }
        internal IKinship Kinship { get; }
        internal int Civil { get; }
        internal int Canon { get; }

        internal BaseItemPrototype(IKinship kinship, IPerson person, int civil, int canon)
        {
            Kinship = kinship;
            Person = person;
            Civil = civil;
            Canon = canon;
        }

        internal virtual ReportDataItem CreateDataItem(int idx, KinshipReportContext context)
        {
            // The relationship text uses the "SRN" format of IFormattableEx and is then put in
            // proper case. If the kinship does not implement that interface, the text is null.
            var relStr = (Kinship as IFormattableEx)?.ToString("SRN")?.ToProper();
            // The civil degree is shown in Roman numerals and the canon degree in decimal, so
            // Civil 3 and Canon 2 give "III" and "2". Zero gives an empty string in either column.
            var civilRoman = Civil != 0 ? RomanNumerals.FromInteger(Civil) : string.Empty;
            var canonStr = Canon != 0 ? Canon.ToString() : string.Empty;

            return new KinshipDataItem(Person, relStr, civilRoman, canonStr, idx, context);
        }
    }

    public class KinshipDataItem : ReportDataItem
    {
        /// <summary>
        /// Returned as TableId, so every kinship row is grouped under the table with this header
        /// key.
        /// </summary>
        public static readonly string HEADER = "KinshipHeader";

        public TaldaTor.Shared.Interfaces.PersonID PersonID { get; }
        public string Name { get; }
        public PersonFormatUtilities.FormatExtras NameExtras { get; }
        public string Birthday { get; }
        public string Death { get; }
        public string Relationship { get; }
        public string Civil { get; }
        public string Canon { get; }

        public override string DataTemplateKey => "KinshipDataItem";

        public override string TableId => HEADER;

        public KinshipDataItem(IPerson person, string relationship, string civilStr, string canonStr, int idx, KinshipReportContext ctx)
            : base(idx, ctx)
        {
            // Name formatting options come from the context's included-item lookup for the name
            // fact type.
            var includedOpts = ctx?.IncludedItemLookup[FactTypeID.Name];

            PersonID = person.ID;
            Name = ReportUtils.FormatPersonName(person, includedOpts, "R");
            NameExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person);

            // The birth date is kept only when the birth fact has a date and is not private.
            // Otherwise Birthday stays null and its cell is blank.
            var fact = person.Birth;
            if (fact?.Date != null && !fact.IsPrivate)
                Birthday = fact.Date.ToString();

            // The death date follows the same date and privacy rule, and it is filled only when
            // the context asks for death dates.
            if (ctx.ShowDeathDate)
            {
                fact = person.Death;
                if (fact?.Date != null && !fact.IsPrivate)
                    Death = fact.Date.ToString();

            }
            Relationship = relationship;
            Civil = civilStr;
            Canon = canonStr;
        }
    }

    public class KinshipReport : BaseReport<KinshipReportContext, KinshipSource>
    {
        public KinshipReport(IDataService ds) : base(ds)
        {
        }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("Kinship"));
        }

        /// <summary>
        /// The context is built from the data service alone. The source is then built from that
        /// Context together with the same data service.
        /// </summary>
        protected override KinshipReportContext CreateContext()
        {
            return new KinshipReportContext(base.DataService);
        }

        protected override KinshipSource CreateSource()
        {
            return new KinshipSource(Context, DataService);
        }
    }
}
