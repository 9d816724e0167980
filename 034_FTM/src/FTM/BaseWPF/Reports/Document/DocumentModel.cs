using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace FTM.BaseWPF.Reports.Document
{
    /// <summary>
    /// A report renders its content as a flow document through these interfaces; each exporter
    /// (HTML, CSV, DOCX) implements them. A report first sets up its parts (page size, styles,
    /// headers and footers), then renders paragraphs and tables into content renderers.
    /// </summary>
    public interface IDocumentRenderer
    {
        DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container);
        void RenderDocument(IContentRendererProvider provider, DocumentPartsInfo partsInfo, IDocumentRenderContext renderContext);
    }

    public interface IDocumentRenderContext
    {
        CancellationToken Token { get; }
        void DocumentRenderWillStart();
        void DocumentRenderDidFinish(bool succeeded);
        void DocumentRenderProgressUpdated(double progress);
    }

    public interface IContentRendererProvider
    {
        IDocumentContentRenderer DetachContentRenderer(DocumentPartID partId, IDocumentRenderContext renderContext);
    }

    public interface IContentRenderer
    {
        IParagraph AddParagraph();
        ITable AddTable(int colCount);
    }

    public interface IDocumentContentRenderer : IContentRenderer, IDisposable
    {
        void AddPageBreak();
    }

    public interface IHeader : IContentRenderer { }

    public interface IFooter : IContentRenderer { }

    public interface IParagraph : IDisposable
    {
        IParagraphFormat Format { get; }
        IRunFormat AddText(string text);
        IRunFormat AddStyledText(string text, RunStyleID id = null);
        void SetStyleId(ParagraphStyleID id);
        void AddTab();
        void AddField(FieldType field);
        void AddImage(IImageSource src, double? w, double? h);
        void AddIndexedText(string text, IndexOptions options);
    }

    public interface ITable : IDisposable
    {
        int ColumnsCount { get; }
        ITableRow AppendRow();
        ITableRow AppendTableHeader();
        void SetCellsPadding(double? left, double? top, double? right, double? bottom);
        void SetColumnWidths(params TableColumnWidth[] values);
        void SetWidth(double w, SizeUnit u);
        void SetIndent(double? indent);
    }

    public interface ITableRow : IDisposable
    {
        ITableCell CellAtIndex(int colIdx);
    }

    public interface ITableCell : IContentRenderer
    {
        void SetSpans(int columns, int rows = 1);
        void SetBorder(RectSide side, double thickness, string colorStr);
        void SetPadding(double? left, double? top, double? right, double? bottom);
        void SetVerticalAlignment(VerticalAlignment val);
    }

    public interface IParagraphFormat
    {
        void SetBackgroundColor(string hexColor);
        void SetBorders(double? left = null, double? top = null, double? right = null, double? bottom = null);
        void SetContentsLevel(ContentsLevel? level);
        void SetDontSplitLines(bool? flag);
        void SetKeepWithNextParagraph(bool? doKeep);
        void SetMargins(double? top, double? bottom = null);
        void SetIndentation(double? left = null, double? right = null, double? firstLine = null);
        void SetTextAlignment(HorizontalAlignment? val);
        void SetVerticalAlignment(VerticalAlignment? val);
    }

    public interface IRunFormat
    {
        void SetBold(bool? flag);
        void SetItalic(bool? flag);
        void SetUnderline(bool? flag);
        void SetFontColor(string hexColor);
        void SetFontName(string name);
        void SetFontPosition(FontPosition? pos);
        void SetFontSize(double? points);
    }

    public interface IStyleBase
    {
        void SetDefault();
        void SetName(string name);
    }

    public interface IParagraphStyle : IStyleBase
    {
        IParagraphFormat ParagraphFormat { get; }
        IRunFormat RunFormat { get; }
        void SetBasedOn(ParagraphStyleID styleId);
    }

    public interface IRunStyle : IStyleBase
    {
        IRunFormat RunFormat { get; }
        void SetBasedOn(RunStyleID styleId);
    }

    public interface IImageSource
    {
        string ID { get; }
        ImageType Type { get; }
        double Width { get; }
        double Height { get; }
        Stream GetImageData();
    }

    public interface IDocumentPart
    {
        DocumentPartID ID { get; }
        IParagraphStyle GetParagraphStyle(ParagraphStyleID id);
        IRunStyle GetRunStyle(RunStyleID id);
        IHeader CreateHeader(HeaderFooterType type);
        IFooter CreateFooter(HeaderFooterType type);
        void SetPageSize(double w, double h);
        void SetPageMargins(double left, double top, double right, double bottom);
        void SetHeaderFooterMargins(double? header, double? footer);
    }

    /// <summary>
    /// One section of the document. Styles are created once per id and then handed out again.
    /// </summary>
    public abstract class DocumentPartBase : IDocumentPart
    {
        readonly Dictionary<string, IParagraphStyle> _parStyles = new Dictionary<string, IParagraphStyle>();
        readonly Dictionary<string, IRunStyle> _runStyles = new Dictionary<string, IRunStyle>();

        public DocumentPartID ID { get; }

        protected DocumentPartBase(DocumentPartID id)
        {
            ID = id;
        }

        public IParagraphStyle GetParagraphStyle(ParagraphStyleID id)
        {
            if (!_parStyles.TryGetValue(id.ID, out var style))
            {
                style = CreateParagraphStyle(id);
                _parStyles[id.ID] = style;
            }
            return style;
        }

        public IRunStyle GetRunStyle(RunStyleID id)
        {
            if (!_runStyles.TryGetValue(id.ID, out var style))
            {
                style = CreateRunStyle(id);
                _runStyles[id.ID] = style;
            }
            return style;
        }

        protected abstract IParagraphStyle CreateParagraphStyle(ParagraphStyleID id);
        protected abstract IRunStyle CreateRunStyle(RunStyleID id);
        public abstract IHeader CreateHeader(HeaderFooterType type);
        public abstract IFooter CreateFooter(HeaderFooterType type);
        public abstract void SetColumns(short count, double spacing);
        public abstract void SetPageSize(double w, double h);
        public abstract void SetPageMargins(double left, double top, double right, double bottom);
        public abstract void SetHeaderFooterMargins(double? header, double? footer);
    }

    /// <summary>
    /// Creates the document's parts on the report's request and finds them again by id.
    /// </summary>
    public class DocumentPartsContainer
    {
        readonly Func<IDocumentPart> _creator;
        readonly Dictionary<DocumentPartID, IDocumentPart> _parts = new Dictionary<DocumentPartID, IDocumentPart>();

        public DocumentPartsContainer(Func<IDocumentPart> creator)
        {
            _creator = creator;
        }

        protected DocumentPartsContainer() { }

        protected virtual IDocumentPart CreatePartInternal() => _creator?.Invoke();

        public IDocumentPart CreateNewPart()
        {
            var part = CreatePartInternal();
            if (part != null)
                _parts[part.ID] = part;
            return part;
        }

        public IDocumentPart PartForID(DocumentPartID id)
        {
            if (id != null && _parts.TryGetValue(id, out var part))
                return part;
            return null;
        }
    }

    public class DocumentPartsInfo
    {
        public DocumentPartID SinglePartID { get; }

        public DocumentPartsInfo(DocumentPartID singlePartId)
        {
            SinglePartID = singlePartId;
        }
    }

    public sealed class DocumentPartID : IEquatable<DocumentPartID>
    {
        public static readonly DocumentPartID MainPart = new DocumentPartID(1);

        public int ID { get; }

        public DocumentPartID(int id)
        {
            ID = id;
        }

        public static implicit operator DocumentPartID(int id) => new DocumentPartID(id);

        public bool Equals(DocumentPartID other) => other != null && other.ID == ID;
        public override bool Equals(object obj) => Equals(obj as DocumentPartID);
        public override int GetHashCode() => ID;
        public override string ToString() => ID.ToString();
    }

    public class ParagraphStyleID
    {
        public string ID { get; }
        public ParagraphStyleID(string id) { ID = id; }
        public static implicit operator ParagraphStyleID(string id) => id == null ? null : new ParagraphStyleID(id);
    }

    public class RunStyleID
    {
        public string ID { get; }
        public RunStyleID(string id) { ID = id; }
        public static implicit operator RunStyleID(string id) => id == null ? null : new RunStyleID(id);
    }

    /// <summary>
    /// A column width: a fixed size in points, or a share (star factor) of the width left over.
    /// </summary>
    public struct TableColumnWidth
    {
        public enum Style
        {
            Points,
            Factor
        }

        public Style WidthStyle { get; }
        public double Val { get; }
        public bool IsStar => WidthStyle == Style.Factor;

        TableColumnWidth(Style style, double val)
        {
            WidthStyle = style;
            Val = val;
        }

        public static TableColumnWidth FromPoints(double points) => new TableColumnWidth(Style.Points, points);
        public static TableColumnWidth FromStar(double factor = 1.0) => new TableColumnWidth(Style.Factor, factor);
    }

    /// <summary>
    /// Index entry options; no option is read yet.
    /// </summary>
    public class IndexOptions { }

    public enum SizeUnit { Points, Percent, Pixel }

    public enum HorizontalAlignment { Left, Center, Right }

    public enum VerticalAlignment { Top, Middle, Bottom, Center = Middle }

    [Flags]
    public enum RectSide
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }

    public enum FontPosition { Normal, Superscript, Subscript }

    public enum FieldType { PageNumber, TotalPageCount }

    public enum ContentsLevel { None, Level1, Level2, Level3 }

    public enum HeaderFooterType { Primary, Even, First }

    public enum ImageType { PNG, Bitmap, EMF, IconResource, Image }

    /// <summary>
    /// Shorthands the reports use over the content interfaces.
    /// </summary>
    public static class DocumentExtensions
    {
        public static IParagraph AddParagraph(this IContentRenderer container, ParagraphStyleID styleId)
        {
            var par = container?.AddParagraph();
            par?.SetStyleId(styleId);
            return par;
        }

        public static void AddParagraphText(this IContentRenderer container, string text, ParagraphStyleID styleId)
        {
            using (var par = container.AddParagraph(styleId))
            {
                par.AddText(text);
            }
        }

        /// <summary>
        /// One paragraph of the style for each line of the text; a null text adds nothing.
        /// </summary>
        public static void AddParagraphsFromText(this IContentRenderer container, string text, ParagraphStyleID styleId)
        {
            if (text == null) return;
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                container.AddParagraphText(line, styleId);
            }
        }

        public static void SetBorder(this ITableCell cell, RectSide side, double thickness) => cell.SetBorder(side, thickness, null);

        public static void AddImage(this IParagraph par, IImageSource src, double w) => par.AddImage(src, w, null);

        public static void AddIndexedText(this IParagraph par, string text) => par.AddIndexedText(text, null);
    }
}
