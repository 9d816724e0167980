/*
 * Turns a person's name into text sized for a given TextBlock, and defines the parts of the sync
 * change-log report. PersonNameConverter takes the person and the target TextBlock from a
 * multi-binding and formats the name through a width-aware format info. For the sync log, the
 * wrapper creates a SyncLogReport, which builds a SyncLogContext and a SyncLogSource.
 * SyncLogItemPrototype gathers a row of SyncLogItemInfo entries and then turns them into a
 * SyncLogItem bound to a context.
 */
using FTM.UI.Common;
using FTM.UI.Common.Services;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using FTM.Shared;
using FTM.UI;
using TaldaTor.Shared;

namespace FTM.Workspace.Publish.Reports.Common
{
    public class PersonNameConverter : IMultiValueConverter
    {
        const string GivenFamilyFormat = "LFM";

        private static PersonNameConverter _shared = new PersonNameConverter();

        public static IMultiValueConverter Shared => _shared;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values arrive in a fixed order: index 0 is the person and index 1 is the TextBlock
            // whose width bounds the text. Anything else in those slots yields null.
            IPerson person = values[0] as IPerson;
            if (person == null)
            {
                return null;
            }

            TextBlock textBlock = values[1] as TextBlock;
            // A width at or below 0.001, as before layout has measured the block, leaves no room
            // to fit the name into. The conversion then gives null rather than a name formatted
            // for zero width.
            if (textBlock == null || textBlock.ActualWidth <= 0.001)
            {
                return null;
            }

            string result = null;
            var formatInfo = new CompressedPersonNameWpfFormatInfo(textBlock, GivenFamilyFormat);
            // With the parameter "two_lines", the given and family names are each formatted on
            // their own against the block and then recombined with the untouched suffix. The outer
            // PersonName is printed with plain ToString, not with the width-aware format.
            if (parameter != null && parameter.Equals("two_lines"))
            {
                IPersonName name = person.Name;
                PersonName givenPart = new PersonName(name.GivenName, string.Empty, string.Empty);
                IPersonName familyPart = new PersonName(string.Empty, name.FamilyName, string.Empty);
                result = ((IFormattableEx)new PersonName(
                    ((IFormattableEx)givenPart).ToString(formatInfo),
                    ((IFormattableEx)familyPart).ToString(formatInfo),
                    name.NameSuffix)).ToString();
            }
            else
            {
                result = ((IFormattableEx)person.Name).ToString(formatInfo);
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

namespace FTM.Workspace.Publish.Reports.SyncLog
{
    public class SyncLogReportWrapper : FTM.UI.PublishModule.ReportsWPF.ReportWrapper
    {
        /// <summary>
        /// Casts the base _report field to the concrete type; the cast fails if it holds any other
        /// report.
        /// </summary>
        public SyncLogReport Report => (SyncLogReport)_report;

        public SyncLogReportWrapper(IDataService data, IFTMMessageBoxService mboxs)
        {
            DoInitReport(data, mboxs);
        }

        protected override FTM.Reports.Report CreateReportInternal(IDataService ds)
        {
            return new SyncLogReport(ds);
        }
    }

    public class SyncLogContext : BaseReportContext
    {
        public SyncLogContext(IDataService ds) : base(ds)
        {
            Title = FTM.UI.PublishModule.OtherReportsResource.OtherReport_G_SyncChangeLogTitle;

            FooterIncludePrintDate = true;
            FooterIncludePrintTime = true;
            FooterIncludePageNumber = true;
            DisplaySeparators = true;

            TitleInfo.LoadPreset(ReportFontInfoPreset.ChageLogTitle);
        }

        public void SetDocument(FTM.UI.PublishModule.Models.Reports.SyncChangeLogReportDocument doc)
        {
            // The document is set as the items source before InvalidateItems is called, so the
            // invalidation works against the new document.
            base.ItemsSource = doc;

            InvalidateItems();
        }
    }

    public class SyncLogItem : FTM.Reports.ReportDataItemGeneric<SyncLogContext>
    {
        private string _headerId;

        /// <summary>
        /// Items built from prototypes with the same project and area share this table id.
        /// </summary>
        public override string TableId => _headerId;
        public override string DataTemplateKey => "SyncLogItem";

        public int Index { get; internal set; }
        public ICollection<SyncLogItemInfo> Subitems { get; internal set; }

        internal SyncLogItem(string headerId, int idx, SyncLogContext ctx) : base(idx, ctx)
        {
            _headerId = headerId;
        }
    }

    public class SyncLogItemInfo
    {
        public string Title { get; internal set; }
        public string Operation { get; internal set; }
        public string Modified { get; internal set; }
        public int IndentLevel { get; internal set; }
        public bool CanBeSplit { get; internal set; }

        /// <summary>
        /// The indent is 20 units per level, on the left only; level 2 gives a left margin of 40.
        /// </summary>
        public Thickness ItemMargins => new Thickness(IndentLevel * 20, 0, 0, 0);
    }

    class SyncLogItemPrototype
    {
        private string _projName;
        private string _area;
        private int _index;
        private List<SyncLogItemInfo> _infos;

        internal string HeaderID
        {
            get;
        }

        internal SyncLogItemPrototype(string projName, string area, int itemIndex, string itemName, string operation, string modified)
        {
            _projName = projName;
            _area = area;
            // HeaderID joins the project and area with a colon, so project "A" and area "B" give
            // "A:B"; it becomes the item's TableId.
            HeaderID = projName + ":" + area;
            _index = itemIndex;
            _infos = new List<SyncLogItemInfo>();

            // Every prototype starts with its own entry at indent level 0, so Subitems is never
            // empty.
            AppendInfo(itemName, operation, modified, 0);
        }

        protected internal FTM.Reports.ReportDataItem CreateItem(int idx, SyncLogContext ctx)
        {
            // The item receives the prototype's own list, not a copy, so entries appended later
            // also appear in the item.
            return new SyncLogItem(HeaderID, idx, ctx)
            {
                Index = _index,
                Subitems = _infos
            };
        }

        internal void AppendInfo(string title, string operationType, string modified, int indentLevel)
        {
            // CanBeSplit is decided from the count before adding. The first five entries get
            // false; from the sixth on it is true, because the sixth sees Count 5.
            _infos.Add(new SyncLogItemInfo()
            {
                Title = title,
                Operation = operationType,
                Modified = modified,
                IndentLevel = indentLevel,
                CanBeSplit = _infos.Count > 4
            });
        }
    }

    public class SyncLogReport : BaseReport<SyncLogContext, SyncLogSource>
    {
        internal SyncLogReport(IDataService ds) : base(ds)
        {
        }

        protected override FTM.BaseWPF.XAMLResource LoadResources()
        {
            return new FTM.BaseWPF.XAMLResource(this.UriStringForReportResources("SyncLog"));
        }

        protected override SyncLogContext CreateContext()
        {
            return new SyncLogContext(DataService);
        }

        protected override SyncLogSource CreateSource()
        {
            return new SyncLogSource(Context);
        }
    }
}
