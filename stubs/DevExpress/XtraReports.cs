// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI): the report object model the
// report classes are designed in (the report with its bands; labels, lines, panels, pictures,
// rich text, tables with rows and cells, subreports, page info and page breaks; data bindings and
// group fields) and a plain renderer. CreateDocument walks the bands in print order over the
// report's data (a DataSet table, a list or one empty row), evaluates the bindings, raises
// BeforePrint/AfterPrint and lays each band's visible controls out top to bottom onto pages of
// the report's size; the pages then go to the printing system's exporters (XtraPrinting.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;

namespace DevExpress.Utils
{
    public struct PointFloat
    {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    public enum PageBreak { None, BeforeBandExceptFirstEntry }
    public enum LineDirection { Horizontal, Vertical, Slant, BackSlant }
    public enum XRColumnSortOrder { None, Ascending, Descending }
    public enum GroupUnion { None, WholePage, WithFirstDetail }
    public enum GroupFooterUnion { None }
    public enum PageInfo { None, Number, NumberOfTotal, RomNumber, RomLowNumber, DateTime, UserName, Total }
    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter }
    public enum MultiColumnMode { None, UseColumnCount, UseColumnWidth }
    public enum SummaryRunning { None, Group }
    public enum SummaryFunc { Sum, Count, Avg, Min, Max, RecordNumber }

    public delegate void PrintOnPageEventHandler(object sender, PrintOnPageEventArgs e);

    public class PrintOnPageEventArgs : EventArgs
    {
        public PrintOnPageEventArgs(int pageIndex, int pageCount) { PageIndex = pageIndex; PageCount = pageCount; }
        public int PageIndex { get; }
        public int PageCount { get; }
        public bool Cancel { get; set; }
    }

    public class PreviewMouseEventArgs : EventArgs
    {
        public DevExpress.XtraPrinting.VisualBrick Brick { get; set; }
        public System.Windows.Forms.Control PreviewControl { get; set; }
    }

    public delegate void PreviewMouseEventHandler(object sender, PreviewMouseEventArgs e);

    /// <summary>
    /// Which of a control's own style values are used; kept as set.
    /// </summary>
    public class StylePriority
    {
        public bool UseTextAlignment { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UseFont { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBorderDashStyle { get; set; } = true;
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    /// <summary>
    /// Binds a control property (Text, Tag, Rtf, Image...) to a data field, given as a path from
    /// the report's data source ("table.column" or "table.relation.column").
    /// </summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember) : this(propertyName, dataSource, dataMember, string.Empty) { }
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString;
        }
        public string PropertyName { get; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : List<XRBinding>
    {
        public void AddRange(XRBinding[] bindings) => base.AddRange(bindings);
        public XRBinding this[string propertyName] => this.FirstOrDefault(b => b.PropertyName == propertyName);
    }

    public class XRSummary
    {
        public XRSummary() { }
        public XRSummary(SummaryRunning running, SummaryFunc func, string formatString) { Running = running; Func = func; FormatString = formatString; }
        public SummaryRunning Running { get; set; }
        public SummaryFunc Func { get; set; }
        public string FormatString { get; set; }
    }

    public class XRControlCollection : CollectionBase, IEnumerable<XRControl>
    {
        private readonly XRControl _owner;
        public XRControlCollection(XRControl owner) { _owner = owner; }
        public XRControl this[int index] => (XRControl)List[index];
        public XRControl this[string name] => this.FirstOrDefault(c => c.Name == name);
        public int Add(XRControl control) { control.Parent = _owner; return List.Add(control); }
        public void AddRange(XRControl[] controls) { foreach (var c in controls) Add(c); }
        public void Remove(XRControl control) { if (List.Contains(control)) List.Remove(control); }
        public bool Contains(XRControl control) => List.Contains(control);
        public int IndexOf(XRControl control) => List.IndexOf(control);
        public void SetChildIndex(XRControl control, int index)
        {
            if (!List.Contains(control)) return;
            List.Remove(control);
            List.Insert(Math.Min(index, List.Count), control);
        }
        public void Insert(int index, XRControl control) { control.Parent = _owner; List.Insert(index, control); }
        IEnumerator<XRControl> IEnumerable<XRControl>.GetEnumerator() => InnerList.Cast<XRControl>().GetEnumerator();
    }

    /// <summary>
    /// A printable control: position and size in report units (hundredths of an inch), text, look
    /// and data bindings.
    /// </summary>
    [ToolboxItem(false)]
    public class XRControl : Component, ISupportInitialize
    {
        private float _x, _y, _w = 100, _h = 23;

        public XRControl()
        {
            Controls = new XRControlCollection(this);
        }

        public string Name { get; set; }
        public virtual string Text { get; set; } = string.Empty;
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool KeepTogether { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool Multiline { get; set; }
        public float Dpi { get; set; } = 100F;
        private Font _font;

        /// <summary>
        /// The control's font; one not set is its parent's (the report's default at the top).
        /// </summary>
        public Font Font { get => EffectiveFont; set => _font = value; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; } = 1;
        public BorderDashStyle BorderDashStyle { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public StylePriority StylePriority { get; } = new StylePriority();
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public XRControlCollection Controls { get; }
        public XRControl Parent { get; internal set; }
        public XRSummary Summary { get; set; }

        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;
        public event PrintOnPageEventHandler PrintOnPage;
        public event PreviewMouseEventHandler PreviewClick;
        public event PreviewMouseEventHandler PreviewDoubleClick;
        public event PreviewMouseEventHandler PreviewMouseMove;

        public virtual int Left { get => (int)_x; set => _x = value; }
        public virtual int Top { get => (int)_y; set => _y = value; }
        public virtual int Width { get => (int)_w; set => _w = value; }
        public virtual int Height { get => (int)_h; set => _h = value; }
        public int Right { get => Left + Width; set => Width = value - Left; }
        public int Bottom { get => Top + Height; set => Height = value - Top; }
        public float WidthF { get => _w; set => _w = value; }
        public float HeightF { get => _h; set => _h = value; }
        public float LeftF { get => _x; set => _x = value; }
        public float TopF { get => _y; set => _y = value; }
        public float BottomF => _y + _h;
        public Point Location { get => new Point(Left, Top); set { _x = value.X; _y = value.Y; } }
        public PointFloat LocationFloat { get => new PointFloat(_x, _y); set { _x = value.X; _y = value.Y; } }
        public Size Size { get => new Size(Width, Height); set { _w = value.Width; _h = value.Height; } }
        public SizeF SizeF { get => new SizeF(_w, _h); set { _w = value.Width; _h = value.Height; } }
        public Rectangle Bounds { get => new Rectangle(Left, Top, Width, Height); set { _x = value.X; _y = value.Y; _w = value.Width; _h = value.Height; } }

        /// <summary>
        /// The band holding this control, or the control itself when it is a band.
        /// </summary>
        public Band Band
        {
            get { var c = this; while (c != null && !(c is Band)) c = c.Parent; return (Band)c; }
        }

        /// <summary>
        /// The report this control prints in (for a subreport's controls, the subreport).
        /// </summary>
        public XtraReportBase Report
        {
            get { var c = this; while (c != null && !(c is XtraReportBase)) c = c.Parent; return (XtraReportBase)c; }
        }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }

        public object GetCurrentColumnValue(string columnName) => Report?.GetCurrentColumnValue(columnName);

        internal bool RaiseBeforePrint()
        {
            var e = new PrintEventArgs();
            OnBeforePrint(e);
            return !e.Cancel;
        }

        protected virtual void OnBeforePrint(PrintEventArgs e) => BeforePrint?.Invoke(this, e);
        internal void RaiseAfterPrint() => OnAfterPrint(EventArgs.Empty);

        protected virtual void OnAfterPrint(EventArgs e) => AfterPrint?.Invoke(this, e);

        internal bool RaisePrintOnPage(int pageIndex, int pageCount)
        {
            var e = new PrintOnPageEventArgs(pageIndex, pageCount);
            PrintOnPage?.Invoke(this, e);
            return !e.Cancel;
        }

        internal bool HasPrintOnPage => PrintOnPage != null;

        internal Font EffectiveFont
        {
            get { for (var c = this; c != null; c = c.Parent) if (c._font != null) return c._font; return new Font(FontFamily.GenericSansSerif, 9.75F); }
        }

        internal Color EffectiveForeColor
        {
            get { for (var c = this; c != null; c = c.Parent) if (!c.ForeColor.IsEmpty) return c.ForeColor; return Color.Black; }
        }
    }

    public class XRLabel : XRControl
    {
        public string NullValueText { get; set; }
    }


    public class XRPageInfo : XRLabel
    {
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
        public string Format { get; set; } = string.Empty;
        public int StartPageNumber { get; set; } = 1;
    }

    public class XRLine : XRControl
    {
        public LineDirection LineDirection { get; set; }
        public int LineWidth { get; set; } = 1;
        public System.Drawing.Drawing2D.DashStyle LineStyle { get; set; }
    }

    public class XRPanel : XRControl { }

    /// <summary>
    /// A drawn shape; laid out as the other controls (its outline is not drawn).
    /// </summary>
    public class XRShape : XRControl
    {
        public int LineWidth { get; set; } = 1;
        public DevExpress.XtraPrinting.Shape.ShapeRectangle Shape { get; set; }
    }

    /// <summary>
    /// A Windows Forms control printed in a report; it takes its room on the page.
    /// </summary>
    public class WinControlContainer : XRControl
    {
        public System.Windows.Forms.Control WinControl { get; set; }
    }

    public class XRPageBreak : XRControl { }

    public class XRPictureBox : XRControl
    {
        private Image _image;
        private ImageSizeMode _sizing;

        public Image Image { get => _image; set { _image = value; AutoSize(); } }
        public string ImageUrl { get; set; }
        public ImageSizeMode Sizing { get => _sizing; set { _sizing = value; AutoSize(); } }

        /// <summary>
        /// Sized to the picture (in hundredths of an inch, from its resolution) when it sizes itself.
        /// </summary>
        private void AutoSize()
        {
            if (_sizing == ImageSizeMode.AutoSize && _image != null)
                SizeF = new SizeF(_image.Width * 100F / Math.Max(1, _image.HorizontalResolution), _image.Height * 100F / Math.Max(1, _image.VerticalResolution));
        }
    }

    /// <summary>
    /// Rich text; printed as its plain text.
    /// </summary>
    public class XRRichText : XRLabel
    {
        private string _rtf = string.Empty;

        public string Rtf
        {
            get => _rtf;
            set { _rtf = value ?? string.Empty; Text = RtfText.ToPlain(_rtf); }
        }

        public string SerializableRtfString { get => Rtf; set => Rtf = value; }
    }

    public class XRTable : XRControl
    {
        public XRTable() { Rows = new XRTableRowCollection(this); }
        public XRTableRowCollection Rows { get; }
        public override void BeginInit() { }
        public override void EndInit() { }
    }

    public class XRTableRowCollection : List<XRTableRow>
    {
        private readonly XRTable _table;
        public XRTableRowCollection(XRTable table) { _table = table; }
        public new void Add(XRTableRow row) { row.Parent = _table; base.Add(row); }
        public void AddRange(XRTableRow[] rows) { foreach (var r in rows) Add(r); }
        public XRTableRow LastRow => Count > 0 ? this[Count - 1] : null;
    }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new XRTableCellCollection(this); }
        public XRTableCellCollection Cells { get; }
        public double Weight { get; set; } = 1;
        public XRTable Table => Parent as XRTable;
    }

    public class XRTableCellCollection : List<XRTableCell>
    {
        private readonly XRTableRow _row;
        public XRTableCellCollection(XRTableRow row) { _row = row; }
        public new void Add(XRTableCell cell) { cell.Parent = _row; base.Add(cell); }
        public void AddRange(XRTableCell[] cells) { foreach (var c in cells) Add(c); }
    }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1;
        public XRTableRow Row => Parent as XRTableRow;
    }

    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }
    }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) : this(fieldName, XRColumnSortOrder.Ascending) { }
        public GroupField(string fieldName, XRColumnSortOrder sortOrder) { FieldName = fieldName; SortOrder = sortOrder; }
        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class GroupFieldCollection : List<GroupField>
    {
        public void AddRange(GroupField[] fields) => base.AddRange(fields);
    }

    public class MultiColumn
    {
        public MultiColumnMode Mode { get; set; }
        public int ColumnCount { get; set; } = 1;
        public float ColumnWidth { get; set; }
        public ColumnLayout Layout { get; set; }
    }

    public class Band : XRControl
    {
        public Band() { Height = 100; CanGrow = true; }
        public PageBreak PageBreak { get; set; }
        public bool KeepTogetherWithDetailReports { get; set; }
        public bool PrintAtBottom { get; set; }
        public bool Expanded { get; set; } = true;
        public SortedControls SortedControls => new SortedControls(Controls.Cast<XRControl>());
    }

    public class SortedControls : List<XRControl>
    {
        public SortedControls(IEnumerable<XRControl> controls) : base(controls.OrderBy(c => c.Top).ThenBy(c => c.Left)) { }
    }

    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }

    public class DetailBand : Band
    {
        public MultiColumn MultiColumn { get; } = new MultiColumn();
        public GroupFieldCollection SortFields { get; } = new GroupFieldCollection();
    }

    public class GroupBand : Band
    {
        public int Level { get; set; }
        public bool RepeatEveryPage { get; set; }
    }

    public class GroupHeaderBand : GroupBand
    {
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
        public GroupUnion GroupUnion { get; set; }
    }

    public class GroupFooterBand : GroupBand
    {
        public GroupFooterUnion GroupUnion { get; set; }
    }

    public class BandCollection : List<Band>
    {
        private readonly XtraReportBase _owner;
        public BandCollection(XtraReportBase owner) { _owner = owner; }
        public new void Add(Band band) { if (Contains(band)) return; band.Parent = _owner; base.Add(band); }
        public void AddRange(Band[] bands) { foreach (var b in bands) Add(b); }
        public Band this[string name] => this.FirstOrDefault(b => b.Name == name);
    }

    /// <summary>
    /// A report or a detail report band: bands over a data member.
    /// </summary>
    public class XtraReportBase : Band
    {
        public XtraReportBase() { Bands = new BandCollection(this); }
        public BandCollection Bands { get; }
        public object DataSource { get; set; }
        public string DataMember { get; set; } = string.Empty;

        internal object CurrentRow { get; set; }

        /// <summary>
        /// The index of the row printing, among the rows in print order.
        /// </summary>
        public int CurrentRowIndex { get; internal set; } = -1;

        public new object GetCurrentColumnValue(string columnName) => ReportRenderer.Resolve(this, CurrentRow, columnName, out _);
        public object GetCurrentRow() => CurrentRow;
    }

    public class DetailReportBand : XtraReportBase
    {
        public new int Level { get; set; }
    }

    public class ReportPrintOptions
    {
        public bool PrintOnEmptyDataSource { get; set; } = true;
    }

    public class XtraReport : XtraReportBase
    {
        private PrintingSystemBase _printingSystem;

        public XtraReport() { Margins = new Margins(100, 100, 100, 100); }

        public Margins Margins { get; set; }
        private PaperKind _paperKind = PaperKind.Letter;
        private Size _paper = new Size(850, 1100);

        /// <summary>
        /// The paper; a standard one sets the page's size (hundredths of an inch), a custom one keeps it.
        /// </summary>
        public PaperKind PaperKind
        {
            get => _paperKind;
            set { _paperKind = value; if (PaperSizes.TryGetValue(value, out var size)) _paper = size; }
        }

        private static readonly Dictionary<PaperKind, Size> PaperSizes = new Dictionary<PaperKind, Size>
        {
            { PaperKind.Letter, new Size(850, 1100) }, { PaperKind.Legal, new Size(850, 1400) }, { PaperKind.Tabloid, new Size(1100, 1700) },
            { PaperKind.Ledger, new Size(1700, 1100) }, { PaperKind.Executive, new Size(725, 1050) }, { PaperKind.A3, new Size(1169, 1654) },
            { PaperKind.A4, new Size(827, 1169) }, { PaperKind.A5, new Size(583, 827) }, { PaperKind.B4, new Size(984, 1390) },
            { PaperKind.B5, new Size(717, 1012) }
        };

        public bool Landscape { get; set; }

        /// <summary>
        /// The page's size as it prints: the paper turned when the report is landscape.
        /// </summary>
        public Size PageSize
        {
            get => Landscape ? new Size(_paper.Height, _paper.Width) : _paper;
            set => _paper = Landscape ? new Size(value.Height, value.Width) : value;
        }

        public int PageWidth { get => PageSize.Width; set => PageSize = new Size(value, PageSize.Height); }
        public int PageHeight { get => PageSize.Height; set => PageSize = new Size(PageSize.Width, value); }
        public ReportUnit ReportUnit { get; set; }
        public string Version { get; set; }
        public string PrinterName { get; set; }
        public string DisplayName { get; set; }
        public bool ShowPrintStatusDialog { get; set; }
        public ReportPrintOptions ReportPrintOptions { get; } = new ReportPrintOptions();
        public XRWatermark Watermark { get; } = new XRWatermark();
        public ExportOptions ExportOptions => PrintingSystem.ExportOptions;
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();

        public PrintingSystemBase PrintingSystem
        {
            get => _printingSystem ?? (_printingSystem = new PrintingSystemBase());
            set => _printingSystem = value;
        }

        public PageList Pages => PrintingSystem.Pages;

        /// <summary>
        /// Lays the report out onto the printing system's pages.
        /// </summary>
        /// <summary>
        /// Kept as set; the stand-in keeps every bookmark.
        /// </summary>
        public bool BookmarkDuplicateSuppress { get; set; } = true;

        public void CreateDocument() => CreateDocument(false);

        public void CreateDocument(bool buildPagesInBackground)
        {
            PrintingSystem.Pages.Clear();
            if (!RaiseBeforePrint()) return;
            new ReportRenderer(this, PrintingSystem).Render();
            RaiseAfterPrint();
            foreach (var page in PrintingSystem.Pages)
                PrintingSystem.RaiseAfterPagePaint(page);
        }

        private void EnsureDocument() { if (PrintingSystem.Pages.Count == 0) CreateDocument(); }

        public void ExportToPdf(string path) { EnsureDocument(); PrintingSystem.ExportToPdf(path); }
        public void ExportToPdf(string path, PdfExportOptions options) { EnsureDocument(); PrintingSystem.ExportToPdf(path, options); }
        public void ExportToRtf(string path) { EnsureDocument(); PrintingSystem.ExportToRtf(path); }
        public void ExportToRtf(System.IO.Stream stream) { EnsureDocument(); PrintingSystem.ExportToRtf(stream); }
        public void ExportToCsv(string path) { EnsureDocument(); PrintingSystem.ExportToCsv(path); }
        public void ExportToHtml(string path) { EnsureDocument(); PrintingSystem.ExportToHtml(path); }
        public void ExportToText(string path) { EnsureDocument(); PrintingSystem.ExportToText(path); }
        public void ExportToImage(string path) { EnsureDocument(); PrintingSystem.ExportToImage(path); }
        public void ExportToImage(string path, System.Drawing.Imaging.ImageFormat format) { EnsureDocument(); PrintingSystem.ExportToImage(path, format); }

        /// <summary>
        /// Prints through System.Drawing.Printing's document (the printer is the host's).
        /// </summary>
        public void Print() { EnsureDocument(); PrintingSystem.Print(PrinterName); }
        public void Print(string printerName) { EnsureDocument(); PrintingSystem.Print(printerName); }
    }

    public class XRWatermark : PageWatermark { }

    public class XRControlStyleSheet : List<XRControlStyle>
    {
        public void AddRange(XRControlStyle[] styles) => base.AddRange(styles);
    }

    /// <summary>
    /// The layout pass: bands in print order over the data, controls top to bottom.
    /// </summary>
    internal class ReportRenderer
    {
        private readonly XtraReport _report;
        private readonly PrintingSystemBase _ps;
        private Page _page;
        private float _y;
        private float _bottom;
        private float _left;
        private readonly List<(Band band, object row, XtraReportBase owner)> _repeat = new List<(Band, object, XtraReportBase)>();
        private bool _breakPending;
        private readonly Dictionary<XRControl, int> _recordNumbers = new Dictionary<XRControl, int>();

        public ReportRenderer(XtraReport report, PrintingSystemBase ps)
        {
            _report = report;
            _ps = ps;
        }

        public void Render()
        {
            _left = _report.Margins.Left;
            NewPage();
            // the report header and footer bind to the first row of the report's data
            var rows = Rows(_report, null, null);
            var first = rows != null && rows.Count > 0 ? rows[0] : null;
            _report.CurrentRow = first;
            Emit(_report, Band<ReportHeaderBand>(_report), first);
            RenderData(_report, rows);
            _report.CurrentRow = first;
            Emit(_report, Band<ReportFooterBand>(_report), first);
            _report.CurrentRow = null;
            FinishPage();
            // page-numbered controls and PrintOnPage handlers now know the page count
            for (int i = 0; i < _ps.Pages.Count; i++)
            {
                foreach (var item in _ps.Pages[i].Items.ToList())
                {
                    if (item.Source is XRPageInfo info)
                        item.Text = PageText(info, i, _ps.Pages.Count);
                    if (item.Source != null && item.Source.HasPrintOnPage)
                    {
                        // a handler that sets the control's text sets what this page prints
                        var before = item.Source.Text;
                        if (!item.Source.RaisePrintOnPage(i, _ps.Pages.Count))
                            _ps.Pages[i].Items.Remove(item);
                        else if (item.Text != null && item.Source.Text != before)
                            item.Text = item.Source.Text;
                    }
                }
            }
        }

        private static string PageText(XRPageInfo info, int index, int count)
        {
            int number = index + info.StartPageNumber;
            switch (info.PageInfo)
            {
                case PageInfo.Number: return string.IsNullOrEmpty(info.Format) ? number.ToString() : string.Format(info.Format, number);
                case PageInfo.NumberOfTotal: return string.IsNullOrEmpty(info.Format) ? number + " / " + count : string.Format(info.Format, number, count);
                case PageInfo.Total: return count.ToString();
                case PageInfo.DateTime: return string.IsNullOrEmpty(info.Format) ? DateTime.Now.ToString() : string.Format(info.Format, DateTime.Now);
                case PageInfo.UserName: return Environment.UserName;
                default: return info.Text;
            }
        }

        private static T Band<T>(XtraReportBase owner) where T : Band => owner.Bands.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The rows a report or detail report band prints: the DataSet table or relation named by
        /// its data member, a list, or one empty row.
        /// </summary>
        internal static IList Rows(XtraReportBase owner, object parentRow, XtraReportBase parentOwner)
        {
            object source = owner.DataSource;
            string member = owner.DataMember ?? string.Empty;
            if (source == null && parentOwner != null)
            {
                if (parentRow is DataRowView view && !string.IsNullOrEmpty(member))
                {
                    var relation = member.Split('.').Last();
                    if (view.Row.Table.ChildRelations.Contains(relation))
                        return view.CreateChildView(relation).Cast<DataRowView>().ToList();
                }
                if (parentRow != null && !string.IsNullOrEmpty(member))
                {
                    var value = Resolve(parentOwner, parentRow, member, out _);
                    if (value is IEnumerable e && !(value is string)) return e.Cast<object>().ToList();
                }
                // a detail report with neither data source nor member prints once, over its master's row
                return member.Length == 0 ? new[] { parentRow } : null;
            }
            if (source is DataSet ds)
            {
                var table = member.Length > 0 && ds.Tables.Contains(member.Split('.')[0]) ? ds.Tables[member.Split('.')[0]] : (ds.Tables.Count > 0 ? ds.Tables[0] : null);
                return table == null ? null : table.DefaultView.Cast<DataRowView>().ToList();
            }
            if (source is DataTable dt) return dt.DefaultView.Cast<DataRowView>().ToList();
            if (source is DataView dv) return dv.Cast<DataRowView>().ToList();
            if (source is IListSource ls) return ls.GetList();
            if (source is IEnumerable en && !(source is string)) return en.Cast<object>().ToList();
            return new[] { source };
        }

        /// <summary>
        /// A binding's field path read from a row: the owner's data member prefix is dropped, the
        /// rest walks columns, relations and properties.
        /// </summary>
        internal static object Resolve(XtraReportBase owner, object row, string path, out bool found)
        {
            found = false;
            if (row == null || string.IsNullOrEmpty(path)) return null;
            var parts = path.Split('.').ToList();
            var member = FullMember(owner);
            if (member.Length > 0)
            {
                var prefix = member.Split('.');
                int n = 0;
                while (n < prefix.Length && n < parts.Count - 1 && parts[n] == prefix[n]) n++;
                if (n > 0) parts.RemoveRange(0, n);
                else if (row is DataRowView && parts.Count > 1 && parts[0] == prefix[0]) parts.RemoveAt(0);
            }
            object current = row;
            foreach (var part in parts)
            {
                if (current is DataRowView v)
                {
                    if (part == v.Row.Table.TableName && !v.Row.Table.Columns.Contains(part)) continue;
                    if (v.Row.Table.Columns.Contains(part)) { current = v.Row.RowState == DataRowState.Detached ? null : v[part]; continue; }
                    if (v.Row.Table.ChildRelations.Contains(part)) { current = v.CreateChildView(part).Cast<DataRowView>().FirstOrDefault(); continue; }
                    if (v.Row.Table.ParentRelations.Contains(part)) { var p = v.Row.GetParentRow(part); current = p == null ? null : p.Table.DefaultView.Cast<DataRowView>().FirstOrDefault(r => r.Row == p); continue; }
                    return null;
                }
                if (current == null) return null;
                var prop = TypeDescriptor.GetProperties(current).Find(part, false);
                if (prop == null) return null;
                current = prop.GetValue(current);
            }
            found = true;
            return current is DBNull ? null : current;
        }

        private static string FullMember(XtraReportBase owner)
        {
            var member = owner.DataMember ?? string.Empty;
            if (owner is DetailReportBand && owner.Parent is XtraReportBase parent && member.IndexOf('.') < 0 && FullMember(parent).Length > 0)
                member = FullMember(parent) + "." + member;
            return member;
        }

        private void RenderData(XtraReportBase owner, IList rows)
        {
            var headers = owner.Bands.OfType<GroupHeaderBand>().OrderByDescending(b => b.Level).ToList();
            var footers = owner.Bands.OfType<GroupFooterBand>().OrderByDescending(b => b.Level).ToList();
            var detail = Band<DetailBand>(owner);
            var details = owner.Bands.OfType<DetailReportBand>().OrderBy(b => b.Level).ToList();
            if (rows == null || rows.Count == 0)
            {
                if (owner is XtraReport && ((XtraReport)owner).ReportPrintOptions.PrintOnEmptyDataSource && rows == null)
                    rows = new object[] { null };
                else
                    return;
            }
            ResetRecordNumbers(owner);
            var sorted = rows.Cast<object>().ToList();
            if (headers.Count > 0 || (detail?.SortFields.Count ?? 0) > 0)
            {
                IOrderedEnumerable<object> ordered = null;
                foreach (var field in headers.SelectMany(h => h.GroupFields).Concat(detail?.SortFields ?? new GroupFieldCollection()).Where(f => f.SortOrder != XRColumnSortOrder.None))
                {
                    Func<object, object> key = r => Resolve(owner, r, field.FieldName, out _);
                    var cmp = Comparer<object>.Create(CompareValues);
                    ordered = ordered == null
                        ? (field.SortOrder == XRColumnSortOrder.Descending ? sorted.OrderByDescending(key, cmp) : sorted.OrderBy(key, cmp))
                        : (field.SortOrder == XRColumnSortOrder.Descending ? ordered.ThenByDescending(key, cmp) : ordered.ThenBy(key, cmp));
                }
                if (ordered != null) sorted = ordered.ToList();
            }
            object[] lastKeys = new object[headers.Count];
            for (int i = 0; i < sorted.Count; i++)
            {
                var row = sorted[i];
                owner.CurrentRow = row;
                owner.CurrentRowIndex = i;
                int changed = headers.Count;
                for (int h = 0; h < headers.Count; h++)
                {
                    var key = string.Join("\u0001", headers[h].GroupFields.Select(f => Convert.ToString(Resolve(owner, row, f.FieldName, out _))));
                    if (i == 0 || !Equals(key, lastKeys[h])) { changed = h; break; }
                }
                for (int h = changed; h < headers.Count; h++)
                {
                    lastKeys[h] = string.Join("\u0001", headers[h].GroupFields.Select(f => Convert.ToString(Resolve(owner, row, f.FieldName, out _))));
                    ResetRecordNumbers(owner);
                    Emit(owner, headers[h], row);
                    if (headers[h].RepeatEveryPage) { _repeat.RemoveAll(r => r.band == headers[h]); _repeat.Add((headers[h], row, owner)); }
                }
                Emit(owner, detail, row);
                foreach (var sub in details)
                {
                    sub.CurrentRow = null;
                    var subRows = Rows(sub, row, owner);
                    if (subRows != null && subRows.Count > 0)
                    {
                        RenderData(sub, subRows);
                        owner.CurrentRow = row;
                    }
                }
                var next = i + 1 < sorted.Count ? sorted[i + 1] : null;
                for (int h = 0; h < headers.Count; h++)
                {
                    var nextKey = next == null ? null : string.Join("\u0001", headers[h].GroupFields.Select(f => Convert.ToString(Resolve(owner, next, f.FieldName, out _))));
                    if (next == null || !Equals(nextKey, lastKeys[h]))
                    {
                        var footer = footers.FirstOrDefault(f => f.Level == headers[h].Level);
                        // footers close inner groups first
                        for (int k = h; k < headers.Count; k++)
                        {
                            var inner = footers.FirstOrDefault(f => f.Level == headers[headers.Count - 1 - (k - h)].Level);
                            if (inner != null) Emit(owner, inner, row);
                            _repeat.RemoveAll(r => r.band == headers[headers.Count - 1 - (k - h)]);
                        }
                        break;
                    }
                }
            }
            owner.CurrentRow = null;
        }

        /// <summary>
        /// Record numbers count the rows a control prints: from 1 again for each group, or for
        /// each time its report or detail report prints.
        /// </summary>
        private void ResetRecordNumbers(XtraReportBase owner)
        {
            foreach (var control in _recordNumbers.Keys.Where(c => c.Report == owner).ToList())
                _recordNumbers.Remove(control);
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a is IComparable ca && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
        }

        private float ContentBottom => _report.PageHeight - _report.Margins.Bottom - BandHeight(Band<PageFooterBand>(_report));

        private static float BandHeight(Band band) => band == null || !band.Visible ? 0 : band.HeightF;

        private void NewPage()
        {
            _page = new Page(_report.PageWidth, _report.PageHeight);
            _ps.Pages.Add(_page);
            AddWatermark();
            _y = _report.Margins.Top;
            _bottom = ContentBottom;
            Emit(_report, Band<TopMarginBand>(_report), _report.CurrentRow, 0, true);
            Emit(_report, Band<PageHeaderBand>(_report), _report.CurrentRow, -1, true);
            foreach (var r in _repeat.ToList())
                Emit(r.owner, r.band, r.row, -1, true);
        }

        /// <summary>
        /// The report's watermark picture, first on the page so that it lies under the content:
        /// stretched over the page, zoomed to fit it, tiled, or at its own size where aligned.
        /// </summary>
        private void AddWatermark()
        {
            var mark = _report.Watermark;
            if (mark.Image == null) return;
            var page = new RectangleF(0, 0, _report.PageWidth, _report.PageHeight);
            var size = new SizeF(mark.Image.Width * 100F / Math.Max(1, mark.Image.HorizontalResolution), mark.Image.Height * 100F / Math.Max(1, mark.Image.VerticalResolution));
            var places = new List<RectangleF>();
            if (mark.ImageViewMode == ImageViewMode.Stretch)
                places.Add(page);
            else if (mark.ImageTiling)
            {
                for (float y = 0; y < page.Height; y += Math.Max(1, size.Height))
                    for (float x = 0; x < page.Width; x += Math.Max(1, size.Width))
                        places.Add(new RectangleF(x, y, size.Width, size.Height));
            }
            else
            {
                if (mark.ImageViewMode == ImageViewMode.Zoom)
                {
                    float f = Math.Min(page.Width / Math.Max(1, size.Width), page.Height / Math.Max(1, size.Height));
                    size = new SizeF(size.Width * f, size.Height * f);
                }
                string align = mark.ImageAlign.ToString();
                float x = align.EndsWith("Left") ? 0 : align.EndsWith("Right") ? page.Width - size.Width : (page.Width - size.Width) / 2;
                float y = align.StartsWith("Top") ? 0 : align.StartsWith("Bottom") ? page.Height - size.Height : (page.Height - size.Height) / 2;
                places.Add(new RectangleF(x, y, size.Width, size.Height));
            }
            foreach (var place in places)
                _page.Items.Add(new PageItem(new XRPictureBox { Image = mark.Image }, place));
        }

        private void FinishPage()
        {
            var footer = Band<PageFooterBand>(_report);
            if (footer != null)
            {
                _y = _report.PageHeight - _report.Margins.Bottom - footer.HeightF;
                Emit(_report, footer, _report.CurrentRow, -1, true);
            }
            var bottom = Band<BottomMarginBand>(_report);
            if (bottom != null)
            {
                _y = _report.PageHeight - _report.Margins.Bottom;
                Emit(_report, bottom, _report.CurrentRow, -1, true);
            }
        }

        private void Emit(XtraReportBase owner, Band band, object row) => Emit(owner, band, row, -1, false);

        private void Emit(XtraReportBase owner, Band band, object row, float atY, bool pageBand)
        {
            if (band == null) return;
            if (!band.RaiseBeforePrint() || !band.Visible) return;
            if (atY == 0) { _y = _report.Margins.Top - band.HeightF; }
            var items = new List<PageItem>();
            var breaks = new List<float>();
            float height = Layout(owner, band, row, 0, 0, items, breaks);
            // a page break with printed controls below it cuts the band; one below them all
            // starts the next band that prints something on a new page
            var inner = breaks.Where(b => items.Any(i => i.Bounds.Top >= b - 0.5f)).OrderBy(b => b).ToList();
            if (!pageBand && _breakPending && items.Count > 0)
            {
                _breakPending = false;
                FinishPage();
                NewPage();
            }
            bool fitsFreshPage = _y + height <= _bottom || height <= _bottom - _report.Margins.Top - BandHeight(Band<PageHeaderBand>(_report));
            if (!pageBand && (band.PageBreak == PageBreak.BeforeBandExceptFirstEntry || (_y + height > _bottom && fitsFreshPage)) && _page.Items.Count > 0 && !(_y <= _report.Margins.Top + 0.5f))
            {
                FinishPage();
                NewPage();
            }
            if (pageBand || (_y + height <= _bottom && inner.Count == 0))
            {
                foreach (var item in items)
                {
                    item.Bounds = new RectangleF(item.Bounds.X + _left, item.Bounds.Y + _y, item.Bounds.Width, item.Bounds.Height);
                    _page.Items.Add(item);
                }
                _y += height;
            }
            else
                EmitAcrossPages(items, height, inner);
            band.RaiseAfterPrint();
            if (atY == 0) _y = _report.Margins.Top;
            if (breaks.Count > inner.Count && !pageBand) _breakPending = true;
        }

        /// <summary>
        /// Places a band taller than the room left on the page, or holding page breaks, over as
        /// many pages as it needs: what ends above a page's bottom (or the next page break) goes on
        /// that page, a text crossing it is cut between lines and goes on, anything else crossing
        /// it moves to the next page.
        /// </summary>
        private void EmitAcrossPages(List<PageItem> items, float height, List<float> breaks)
        {
            float offset = 0;
            var pending = items.OrderBy(i => i.Bounds.Top).ToList();
            while (true)
            {
                float cut = offset + Math.Max(1, _bottom - _y);
                bool forced = false;
                foreach (var b in breaks)
                    if (b > offset + 0.5f && b < cut + 0.5f) { cut = b; forced = true; break; }
                var next = new List<PageItem>();
                foreach (var item in pending)
                {
                    var b = item.Bounds;
                    bool atTop = b.Top <= offset + 0.5f && offset > 0;
                    if (b.Bottom <= cut + 0.5f || (atTop && string.IsNullOrEmpty(item.Text)))
                    {
                        item.Bounds = new RectangleF(b.X + _left, b.Y - offset + _y, b.Width, b.Height);
                        _page.Items.Add(item);
                    }
                    else if (b.Top < cut && !string.IsNullOrEmpty(item.Text))
                    {
                        var head = FittingText(item.Source, item.Text, b.Width, cut - b.Top);
                        var tail = item.Text.Substring(head.Length).TrimStart(' ', '\n');
                        if (atTop && head.Length == 0)
                        {
                            // taller than a page and no line fits: printed as it is
                            item.Bounds = new RectangleF(b.X + _left, b.Y - offset + _y, b.Width, b.Height);
                            _page.Items.Add(item);
                            continue;
                        }
                        if (head.Length == 0 || tail.Length == 0)
                        {
                            // nothing fits above the cut (or all of it does): the whole text goes on
                            item.Bounds = new RectangleF(b.X, cut, b.Width, b.Height);
                            next.Add(item);
                            continue;
                        }
                        _page.Items.Add(new PageItem(item.Source, new RectangleF(b.X + _left, b.Y - offset + _y, b.Width, cut - b.Top)) { Text = head });
                        item.Text = tail;
                        item.Bounds = new RectangleF(b.X, cut, b.Width, TextHeight(item.Source, tail, b.Width));
                        next.Add(item);
                    }
                    else
                    {
                        if (b.Top < cut) item.Bounds = new RectangleF(b.X, cut, b.Width, b.Height);
                        next.Add(item);
                    }
                }
                if (next.Count == 0)
                {
                    _y = Math.Max(_y + Math.Max(0, height - offset), pending.Max(i => i.Bounds.Bottom));
                    return;
                }
                FinishPage();
                NewPage();
                // after a page break the next page starts with the first control below it
                offset = forced ? Math.Max(cut, next.Min(i => i.Bounds.Top)) : cut;
                pending = next;
            }
        }

        /// <summary>
        /// The longest start of the text, cut after a word or line, that fits the height.
        /// </summary>
        private static string FittingText(XRControl control, string text, float width, float height)
        {
            int best = 0, low = 0;
            var cuts = new List<int>();
            for (int i = 0; i < text.Length; i++)
                if (text[i] == ' ' || text[i] == '\n') cuts.Add(i);
            cuts.Add(text.Length);
            int high = cuts.Count - 1;
            while (low <= high)
            {
                int mid = (low + high) / 2;
                if (TextHeight(control, text.Substring(0, cuts[mid]), width) <= height) { best = cuts[mid]; low = mid + 1; }
                else high = mid - 1;
            }
            return text.Substring(0, best);
        }

        /// <summary>
        /// Lays a container's visible controls out; a control that grows pushes down the
        /// controls below it. Returns the container's printed height.
        /// </summary>
        private float Layout(XtraReportBase owner, XRControl container, object row, float ox, float oy, List<PageItem> items, List<float> breaks)
        {
            float shift = 0, lastBottom = 0;
            float height = container.HeightF;
            // top to bottom; controls on one line print from the last added to the first (a table of
            // contents' leader line, added first, is sized from the labels printed before it)
            var added = container.Controls.Cast<XRControl>().ToList();
            foreach (var control in added.OrderBy(c => c.TopF).ThenByDescending(c => added.IndexOf(c)).ToList())
            {
                Bind(owner, control, row);
                if (control.Summary != null && control.Summary.Func == SummaryFunc.RecordNumber)
                {
                    _recordNumbers.TryGetValue(control, out int number);
                    _recordNumbers[control] = ++number;
                    control.Text = string.IsNullOrEmpty(control.Summary.FormatString) ? number.ToString() : string.Format(control.Summary.FormatString, number);
                }
                if (!control.RaiseBeforePrint() || !control.Visible)
                {
                    if (control is XRLabel && control.CanShrink) shift -= control.HeightF;
                    continue;
                }
                float top = control.TopF + (control.TopF >= lastBottom - 0.5f ? shift : 0);
                float h = control.HeightF;
                if (control is XRPageBreak) { breaks.Add(oy + top); continue; }
                if (control is XRSubreport sub && sub.ReportSource != null)
                {
                    h = LayoutSubreport(sub, ox + control.LeftF, oy + top, items);
                }
                else if (control is XRTable table)
                {
                    float ty = 0;
                    foreach (var tr in table.Rows)
                    {
                        if (!tr.Visible) continue;
                        Bind(owner, tr, row);
                        if (!tr.RaiseBeforePrint()) continue;
                        float total = (float)tr.Cells.Where(c => c.Visible).Sum(c => c.Weight);
                        float x = 0, rh = tr.HeightF;
                        var cells = new List<(XRTableCell cell, float x, float w)>();
                        foreach (var cell in tr.Cells)
                        {
                            Bind(owner, cell, row);
                            float w = total > 0 ? (float)(table.WidthF * cell.Weight / total) : cell.WidthF;
                            if (cell.Visible && cell.RaiseBeforePrint())
                            {
                                cells.Add((cell, x, w));
                                if (cell.CanGrow) rh = Math.Max(rh, TextHeight(cell, w));
                            }
                            x += w;
                        }
                        foreach (var (cell, cx, w) in cells)
                        {
                            items.Add(new PageItem(cell, new RectangleF(ox + table.LeftF + cx, oy + top + ty, w, rh)));
                            cell.RaiseAfterPrint();
                        }
                        ty += rh;
                        tr.RaiseAfterPrint();
                    }
                    h = ty;
                }
                else if (control is XRPanel)
                {
                    items.Add(new PageItem(control, new RectangleF(ox + control.LeftF, oy + top, control.WidthF, control.HeightF)) { Text = null });
                    h = Math.Max(control.HeightF, Layout(owner, control, row, ox + control.LeftF, oy + top, items, breaks));
                }
                else
                {
                    if (control is XRLabel && (control.CanGrow || control.CanShrink))
                    {
                        float needed = string.IsNullOrEmpty(control.Text) ? 0 : TextHeight(control, control.WidthF);
                        if (control.CanGrow && needed > h) h = needed;
                        if (control.CanShrink && needed < h) h = needed;
                    }
                    items.Add(new PageItem(control, new RectangleF(ox + control.LeftF, oy + top, control.WidthF, h)));
                }
                control.RaiseAfterPrint();
                shift += h - control.HeightF;
                lastBottom = control.BottomF;
                height = Math.Max(height, top + h);
            }
            if (container is Band && container.CanShrink && container.Controls.Count > 0)
                height = Math.Min(height, container.HeightF + shift);
            return Math.Max(0, height);
        }

        private float LayoutSubreport(XRSubreport sub, float ox, float oy, List<PageItem> items)
        {
            var report = sub.ReportSource;
            if (!sub.RaiseBeforePrint() && false) return 0;
            float y = 0;
            var rows = Rows(report, null, null) ?? new object[] { null };
            // the report header and footer bind to the first row of the subreport's data
            var first = rows.Count > 0 ? rows[0] : null;
            report.CurrentRow = first;
            var header = Band<ReportHeaderBand>(report);
            if (header != null && header.RaiseBeforePrint() && header.Visible) y += Layout(report, header, first, ox, oy + y, items, new List<float>());
            y += LayoutRows(report, rows, ox, oy + y, items);
            report.CurrentRow = first;
            var footer = Band<ReportFooterBand>(report);
            if (footer != null && footer.RaiseBeforePrint() && footer.Visible) y += Layout(report, footer, first, ox, oy + y, items, new List<float>());
            report.CurrentRow = null;
            return y;
        }

        /// <summary>
        /// A subreport's rows: for each, its group headers, detail, detail reports (over the row) and
        /// group footers.
        /// </summary>
        private float LayoutRows(XtraReportBase owner, IList rows, float ox, float oy, List<PageItem> items)
        {
            float y = 0;
            foreach (var row in rows)
            {
                owner.CurrentRow = row;
                foreach (var band in owner.Bands.OfType<GroupHeaderBand>().Cast<Band>().Concat(new Band[] { Band<DetailBand>(owner) }))
                    if (band != null && band.RaiseBeforePrint() && band.Visible) y += Layout(owner, band, row, ox, oy + y, items, new List<float>());
                foreach (var detail in owner.Bands.OfType<DetailReportBand>().OrderBy(b => b.Level).ToList())
                {
                    detail.CurrentRow = null;
                    var subRows = Rows(detail, row, owner);
                    if (subRows != null && subRows.Count > 0) y += LayoutRows(detail, subRows, ox, oy + y, items);
                    owner.CurrentRow = row;
                }
                foreach (var band in owner.Bands.OfType<GroupFooterBand>())
                    if (band.RaiseBeforePrint() && band.Visible) y += Layout(owner, band, row, ox, oy + y, items, new List<float>());
            }
            owner.CurrentRow = null;
            return y;
        }

        private static void Bind(XtraReportBase owner, XRControl control, object row)
        {
            foreach (var binding in control.DataBindings)
            {
                var source = owner;
                object value = Resolve(source, row, binding.DataMember, out bool found);
                if (!found)
                {
                    for (var o = owner.Parent as XtraReportBase; o != null && !found; o = o.Parent as XtraReportBase)
                        value = Resolve(o, o.CurrentRow, binding.DataMember, out found);
                }
                switch (binding.PropertyName)
                {
                    case "Text":
                        var text = value == null ? (control as XRLabel)?.NullValueText ?? string.Empty
                            : string.IsNullOrEmpty(binding.FormatString) ? Convert.ToString(value) : string.Format(binding.FormatString, value);
                        if (control is XRRichText rich && text.StartsWith("{\\rtf")) rich.Rtf = text; else control.Text = text;
                        break;
                    case "Rtf":
                        if (control is XRRichText r) r.Rtf = Convert.ToString(value);
                        break;
                    case "Tag":
                        control.Tag = value;
                        break;
                    case "Image":
                        if (control is XRPictureBox pb) pb.Image = value as Image ?? (value is byte[] bytes && bytes.Length > 0 ? Image.FromStream(new System.IO.MemoryStream(bytes)) : null);
                        break;
                    case "ImageUrl":
                        if (control is XRPictureBox pu) pu.ImageUrl = Convert.ToString(value);
                        break;
                    case "Visible":
                        control.Visible = value is bool v ? v : value != null;
                        break;
                }
            }
        }

        private static float TextHeight(XRControl control, float width) => TextHeight(control, control.Text, width);

        private static float TextHeight(XRControl control, string text, float width)
        {
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            {
                g.PageUnit = GraphicsUnit.Display;
                float pad = control.Padding.Left + control.Padding.Right;
                var size = g.MeasureString(text ?? string.Empty, control.EffectiveFont, (int)Math.Max(1, width - pad));
                return size.Height + control.Padding.Top + control.Padding.Bottom + 2;
            }
        }
    }

    /// <summary>
    /// Reads the plain text of rich text: groups that hold no text are skipped, \par and \line
    /// break lines, \'hh and \uN give characters.
    /// </summary>
    internal static class RtfText
    {
        public static string ToPlain(string rtf)
        {
            if (string.IsNullOrEmpty(rtf) || !rtf.TrimStart().StartsWith("{\\rtf")) return rtf ?? string.Empty;
            var sb = new System.Text.StringBuilder();
            var skip = new Stack<bool>();
            bool skipping = false;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { skip.Push(skipping); continue; }
                if (c == '}') { skipping = skip.Count > 0 && skip.Pop(); continue; }
                if (c == '\\' && i + 1 < rtf.Length)
                {
                    char n = rtf[i + 1];
                    if (n == '\\' || n == '{' || n == '}') { if (!skipping) sb.Append(n); i++; continue; }
                    if (n == '\'' && i + 3 < rtf.Length) { if (!skipping) sb.Append((char)Convert.ToInt32(rtf.Substring(i + 2, 2), 16)); i += 3; continue; }
                    if (n == '*') { skipping = true; i++; continue; }
                    int j = i + 1;
                    while (j < rtf.Length && char.IsLetter(rtf[j])) j++;
                    string word = rtf.Substring(i + 1, j - i - 1);
                    int k = j;
                    if (k < rtf.Length && (rtf[k] == '-' || char.IsDigit(rtf[k]))) { k++; while (k < rtf.Length && char.IsDigit(rtf[k])) k++; }
                    string arg = rtf.Substring(j, k - j);
                    if (k < rtf.Length && rtf[k] == ' ') k++;
                    i = k - 1;
                    switch (word)
                    {
                        case "fonttbl": case "colortbl": case "stylesheet": case "info": case "pict": skipping = true; break;
                        case "par": case "line": if (!skipping) sb.Append('\n'); break;
                        case "tab": if (!skipping) sb.Append('\t'); break;
                        case "u": if (!skipping && int.TryParse(arg, out int code)) { sb.Append((char)(code < 0 ? code + 65536 : code)); if (i + 1 < rtf.Length && rtf[i + 1] == '?') i++; } break;
                    }
                    continue;
                }
                if (c == '\r' || c == '\n') continue;
                if (!skipping) sb.Append(c);
            }
            return sb.ToString().TrimEnd('\n');
        }
    }
}
