/*
 * Maps the abstract document-part model onto a Word package: a container hands out parts with
 * consecutive indexes from 1, and each part owns one set of section properties that holds its page
 * size, margins, columns and header and footer references. Every part writes styles, images,
 * headers and footers into the same shared main document part, so style IDs and names get the
 * part's ID appended to keep them distinct. GetPageWidthDXA uses the last values passed to
 * SetPageSize and SetPageMargins, or the defaults if those were never called.
 */
using System;
using DXAttr = DocumentFormat.OpenXml.Packaging;
using DXWord = DocumentFormat.OpenXml.Wordprocessing;
using FTM.BaseWPF.Reports.Document;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DXChartAttr = DocumentFormat.OpenXml.Drawing.Charts;
using DXDrawing = DocumentFormat.OpenXml.Drawing;
using System.Linq;

namespace FTM.Reports.Export.OpenXML {
    class OpenXMLDocPartsContainer : DocumentPartsContainer {
        DXAttr.MainDocumentPart _docPart;
        DXWord.Body _body;
        int _partIdx = 1;
        internal OpenXMLDocPartsContainer(DXAttr.MainDocumentPart docPart, DXWord.Body body) {
            _docPart = docPart;
            _body = body;
        }
        /// <summary>
        /// Each call post-increments the counter, so the first part gets index 1, the next 2, and
        /// so on.
        /// </summary>
        protected override IDocumentPart CreatePartInternal() {
            return new OpenXMLDocPart(_docPart, _partIdx++);
        }
    }
    class OpenXMLDocPart:DocumentPartBase {
        /// <summary>
        /// Maps an image source ID to its relationship ID and is created on the first TryAddImage
        /// call. It is kept per part, so a source used in two parts is embedded twice in the shared
        /// main part.
        /// </summary>
        Dictionary<string, string> _images;
        DXAttr.MainDocumentPart _docPart;
        /// <summary>
        /// Built detached from the document and only written out when a content renderer for this
        /// part is disposed; until then it collects page settings and header and footer references.
        /// </summary>
        DXWord.SectionProperties _section;
        internal DXWord.SectionProperties Section {
            get { return _section; }
        }
        /// <summary>
        /// Defaults are in inches and are kept only to compute GetPageWidthDXA; SetPageSize and
        /// SetPageMargins overwrite them.
        /// </summary>
        double _pageWidth = 8.27;
        double _horizontalMargins = 2;
        uint _imageId = 1;
        internal OpenXMLDocPart(DXAttr.MainDocumentPart docPart, int idx) : base(idx) {
            _docPart = docPart;
            // The styles part belongs to the shared main part, so only the first part constructed
            // creates it, and later parts append to the same Styles.
            if (_docPart.StyleDefinitionsPart == null) {
                _docPart.AddNewPart<DXAttr.StyleDefinitionsPart>().Styles = new DXWord.Styles();
            }
            _section = new DXWord.SectionProperties();
        }
        internal string GetStyleIDString(string idStr) {
            return idStr + "_" + ID.ID;
        }
        internal string GetStyleNameString(string nameStr) {
            return nameStr + " (" + ID.ID + ")";
        }
        /// <summary>
        /// Usable text width in twentieths of a point (1440 per inch): with the defaults, (8.27 -
        /// 2) * 1440 = 9028.8, which rounds to 9029.
        /// </summary>
        internal int GetPageWidthDXA() {
            return (int)Math.Round(1440 * (_pageWidth-_horizontalMargins));
        }
        protected override IParagraphStyle CreateParagraphStyle(ParagraphStyleID id) {
            return new ParagraphStyleImp(CreateStyle(id.ID, DXWord.StyleValues.Paragraph), this);
        }

        protected override IRunStyle CreateRunStyle(RunStyleID id) {
            return new RunStyleImp(CreateStyle(id.ID, DXWord.StyleValues.Character), this);
        }
        /// <summary>
        /// Returns the relationship ID that drawing markup uses to reference the image, or null for
        /// a null source. Bitmap sources are stored as an EMF image part, and PNG and any other
        /// type fall back to a PNG part. A source ID this part has already seen returns the cached
        /// ID without feeding the data again.
        /// </summary>
        internal string TryAddImage(IImageSource src) {
            if (src == null) return null;
            if(_images == null) {
                _images = new Dictionary<string, string>();
            }
            string idString = null;
            if (!_images.TryGetValue(src.ID, out idString)) {
                var imType = DXAttr.ImagePartType.Png;
                switch (src.Type) {
                    case ImageType.PNG: imType = DXAttr.ImagePartType.Png; break;
                    case ImageType.Bitmap: imType = DXAttr.ImagePartType.Emf; break;
                }
                var part = _docPart.AddImagePart(imType);
                using (var s = src.GetImageData()) {
                    part.FeedData(s);
                }
                idString = _docPart.GetIdOfPart(part);
                _images.Add(src.ID, idString);
            }
            return idString;
        }
        /// <summary>
        /// Starts at 1 and returns the current value before incrementing, so IDs are unique within
        /// one part only.
        /// </summary>
        internal uint GetNextImageId() {
            return _imageId++;
        }

        /// <summary>
        /// The ID is suffixed before the name is built, so the name carries the part ID twice: for
        /// id "Body" with ID.ID 2, the StyleId is "Body_2" and the name is "Body_2 (2)".
        /// </summary>
        DXWord.Style CreateStyle(string styleId, DXWord.StyleValues type) {
            var docStyles = _docPart.StyleDefinitionsPart.Styles;
            styleId = GetStyleIDString(styleId);
            string name = GetStyleNameString(styleId);

            DXWord.Style style = new DXWord.Style() { Type = type, StyleId = styleId, StyleName = new DXWord.StyleName() { Val = name } };
            docStyles.AppendChild(style);
            return style;            
        }
        /// <summary>
        /// Reuses an existing columns element so repeated calls overwrite instead of adding one.
        /// Spacing goes through DXASizeFromDouble, so 10 becomes "120".
        /// </summary>
        public override void SetColumns(short count, double spacing) {
            DXWord.Columns cols = _section.Elements<DXWord.Columns>().FirstOrDefault();
            if (cols == null) {
                cols = _section.AppendChild(new DXWord.Columns());
            }
            cols.ColumnCount = DocumentFormat.OpenXml.Int16Value.FromInt16(count);
            cols.Space = OpenXMLUtils.DXASizeFromDouble(spacing);
        }
        DXWord.SectionProperties GetSection() {
            return _section;
        }
        /// <summary>
        /// Every call adds a new header part and a new reference, even for a type that is already
        /// referenced. The reference is prepended because header and footer references come first
        /// in section properties. A First header also needs a titlePg element before Word shows a
        /// separate first-page header, and that element is added only once.
        /// </summary>
        public override IHeader CreateHeader(HeaderFooterType type) {
            var headerDocPart = _docPart.AddNewPart<DXAttr.HeaderPart>();
            var headerDocPartRelationId = _docPart.GetIdOfPart(headerDocPart);
            var sPr = GetSection();
            DXWord.HeaderFooterValues val = DXWord.HeaderFooterValues.Default;
            switch (type) {
                case HeaderFooterType.Even: val = DXWord.HeaderFooterValues.Even; break;
                case HeaderFooterType.First: val = DXWord.HeaderFooterValues.First; break;
            }
            var hRef = new DXWord.HeaderReference() { Id = headerDocPartRelationId, Type = val };
            sPr.PrependChild(hRef);
            if(val == DXWord.HeaderFooterValues.First) {
                if (sPr.GetFirstChild<DXWord.TitlePage>() == null) {
                    sPr.AppendChild(new DXWord.TitlePage());
                }
            }
            return new HeaderImp(headerDocPart, this);

        }
        /// <summary>
        /// Works like CreateHeader but for footers, with the same type mapping and titlePg
        /// handling.
        /// </summary>
        public override IFooter CreateFooter(HeaderFooterType type) {
            var footerDocPart = _docPart.AddNewPart<DXAttr.FooterPart>();
            var footerDocPartRelationId = _docPart.GetIdOfPart(footerDocPart);
            var sPr = GetSection();
            DXWord.HeaderFooterValues val = DXWord.HeaderFooterValues.Default;
            switch (type) {
                case HeaderFooterType.Even: val = DXWord.HeaderFooterValues.Even; break;
                case HeaderFooterType.First: val = DXWord.HeaderFooterValues.First; break;
            }
            var hRef = new DXWord.FooterReference() { Id = footerDocPartRelationId, Type = val };
            sPr.PrependChild(hRef);
            if (val == DXWord.HeaderFooterValues.First) {
                if (sPr.GetFirstChild<DXWord.TitlePage>() == null) {
                    sPr.AppendChild(new DXWord.TitlePage());
                }
            }
            return new FooterImp(footerDocPart, this);

        }

        /// <summary>
        /// Sizes in inches are stored as twentieths of a point, so 8.5 x 11 gives 12240 x 15840.
        /// Only the width is remembered, for GetPageWidthDXA.
        /// </summary>
        public override void SetPageSize(double w, double h) {
            DXWord.SectionProperties sPr = GetSection();
            DXWord.PageSize pgSz = sPr.Elements<DXWord.PageSize>().FirstOrDefault();
            if (pgSz == null) {
                pgSz = sPr.AppendChild(new DXWord.PageSize());
            }
            pgSz.Width = (UInt32)Math.Round(1440 * w);
            pgSz.Height = (UInt32)Math.Round(1440 * h);
            _pageWidth = w;
        }

        /// <summary>
        /// Top and bottom are signed in the schema while left and right are unsigned, which is why
        /// the casts differ. The left-plus-right total feeds GetPageWidthDXA: with 1-inch margins
        /// on an 8.5-inch page it returns 9360.
        /// </summary>
        public override void SetPageMargins(double left, double top, double right, double bottom) {
            DXWord.SectionProperties sPr = GetSection();
            DXWord.PageMargin pgMar = sPr.Elements<DXWord.PageMargin>().FirstOrDefault();
            if (pgMar == null) {
                pgMar = sPr.AppendChild(new DXWord.PageMargin());
            }
            pgMar.Left = (UInt32)Math.Round(1440 * left);
            pgMar.Top = (Int32)Math.Round(1440 * top);
            pgMar.Right = (UInt32)Math.Round(1440 * right);
            pgMar.Bottom = (Int32)Math.Round(1440 * bottom);
            _horizontalMargins = left + right;
        }

        /// <summary>
        /// Shares the page margin element with SetPageMargins. A null argument sets the attribute
        /// to null, which removes it instead of writing zero.
        /// </summary>
        public override void SetHeaderFooterMargins(double? header, double? footer) {
            DXWord.SectionProperties sPr = GetSection();
            DXWord.PageMargin pgMar = sPr.Elements<DXWord.PageMargin>().FirstOrDefault();
            if (pgMar == null) {
                pgMar = sPr.AppendChild(new DXWord.PageMargin());
            }
            pgMar.Header = header.HasValue ? UInt32Value.FromUInt32((uint)Math.Round(1440 * header.Value)) : null;
            pgMar.Footer = footer.HasValue ? UInt32Value.FromUInt32((uint)Math.Round(1440 * footer.Value)) : null;
        }

    }
}
