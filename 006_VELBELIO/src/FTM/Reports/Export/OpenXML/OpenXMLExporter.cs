/*
 * Writes a report to a .docx file by streaming. The renderer first sets up its document parts
 * (styles, headers, page settings) through an OpenXMLDocPartsContainer. A placeholder element in
 * the body then runs the actual rendering when the body is serialized, writing each paragraph and
 * table straight to the XmlWriter instead of building it in memory. Content comes from content
 * renderers detached per part, and disposing one ends that part's section. A page break requested
 * between parts is held as a flag and attached to the first paragraph or table of the next part.
 */
using FTM.BaseWPF.Reports.Document;
using System;
using FTMDoc = FTM.BaseWPF.Reports.Document;

namespace FTM.Reports.Export.OpenXML {
    public class OpenXMLExporter {
        public static bool WriteToFile(string path, ExporterDocInfo info, IDocumentRenderer renderer, IDocumentRenderContext context) {
            var result = false;
            // The save that happens when the package is disposed is also inside the try, so an IO
            // failure during rendering or saving makes the method return false; other exceptions
            // propagate.
            try {
                using (DocumentFormat.OpenXml.Packaging.WordprocessingDocument wordDocument = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document)) {
                    wordDocument.PackageProperties.Title = info?.Title;
                    wordDocument.PackageProperties.Creator = info?.Creator;
                    wordDocument.PackageProperties.Created = System.DateTime.Now;
                    DocumentFormat.OpenXml.Packaging.MainDocumentPart mainPart = wordDocument.AddMainDocumentPart();
                    mainPart.Document = new DocumentFormat.OpenXml.Wordprocessing.Document();
                    DocumentFormat.OpenXml.Wordprocessing.Body body = mainPart.Document.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Body());
                    OpenXMLDocPartsContainer container = new OpenXMLDocPartsContainer(mainPart, body);
                    // Setup runs before any content is written, so parts, styles and section
                    // settings already exist when the streaming element later asks for parts by
                    // ID.
                    FTMDoc.DocumentPartsInfo partsInfo = renderer.SetupDocumentParts(container);
                    StreamingExporterElement el = new StreamingExporterElement(renderer, container, partsInfo, context);
                    // Nothing is rendered yet: the element's WriteTo runs the renderer when the
                    // main document is serialized, which happens as the using block disposes the
                    // package.
                    body.AppendChild(el);
                }
                result = true;
            } catch (System.IO.IOException) {
                // Suppress IO exceptions
            }
            return result;
        }
        internal class StreamingExporterElement : DocumentFormat.OpenXml.OpenXmlCompositeElement, IContentRendererProvider {
            IDocumentRenderer _renderer;
            DocumentPartsInfo _partsInfo;
            /// <summary>
            /// Set only while WriteTo runs; a content renderer detached outside that window
            /// receives null.
            /// </summary>
            System.Xml.XmlWriter _xmlWriter;
            DocumentPartsContainer _partsContainer;
            IDocumentRenderContext _context;
            /// <summary>
            /// Holds a page break requested by AddPageBreak. It is handed to the next detached
            /// content renderer and then cleared, so it applies once.
            /// </summary>
            bool _addPageBreak;
            internal StreamingExporterElement(IDocumentRenderer renderer, DocumentPartsContainer container, DocumentPartsInfo partsInfo, IDocumentRenderContext context) {
                _renderer = renderer;
                _partsInfo = partsInfo;
                _partsContainer = container;
                _context = context;
            }
            public override void WriteTo(System.Xml.XmlWriter xmlWriter) {
                _xmlWriter = xmlWriter;
                _renderer.RenderDocument(this, _partsInfo, _context);
                _xmlWriter = null;
            }
            /// <summary>
            /// Casts the part to OpenXMLDocPart, so the container has to be the OpenXML one created
            /// in WriteToFile.
            /// </summary>
            public IDocumentContentRenderer DetachContentRenderer(DocumentPartID partId, IDocumentRenderContext renderContext) {
                ContentRenderer renderer = new ContentRenderer(_xmlWriter, (OpenXMLDocPart)_partsContainer.PartForID(partId), _addPageBreak);
                _addPageBreak = false;
                return renderer;
            }
            public void AddPageBreak() {
                _addPageBreak = true;
            }
            internal class ContentRenderer : IDocumentContentRenderer {
                System.Xml.XmlWriter _xmlWriter;
                OpenXMLDocPart _part;
                bool _addPageBreak;
                internal ContentRenderer(System.Xml.XmlWriter xmlWriter, OpenXMLDocPart part, bool withPageBreak) {
                    _xmlWriter = xmlWriter;
                    _part = part;
                    _addPageBreak = withPageBreak;
                }
                /// <summary>
                /// Closing a part writes an empty paragraph whose properties hold the part's
                /// section properties. In WordprocessingML this ends a section, so each part
                /// becomes its own section with its own page size, margins, columns, headers and
                /// footers.
                /// </summary>
                public void Dispose() {
                    DocumentFormat.OpenXml.Wordprocessing.Paragraph p = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
                    DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties pPr = new DocumentFormat.OpenXml.Wordprocessing.ParagraphProperties();
                    p.AppendChild(pPr);
                    var titleProp = _part.Section;
                    pPr.AppendChild(titleProp);
                    p.WriteTo(_xmlWriter);
                }
                /// <summary>
                /// A pending page break goes to whichever comes first, a paragraph or a table, and
                /// is then cleared.
                /// </summary>
                public IParagraph AddParagraph() {
                    ParagraphImp res = new ParagraphImp(_xmlWriter, _part);
                    if(_addPageBreak) {
                        _addPageBreak = false;
                        res.AddPageBreakBefore();
                    }
                    return res;
                }
                /// <summary>
                /// Breaks at once by writing a separate paragraph with page-break-before, instead
                /// of setting the pending flag.
                /// </summary>
                public void AddPageBreak() {
                    using(ParagraphImp res = new ParagraphImp(_xmlWriter, _part)) {
                        res.AddPageBreakBefore();
                    }
                }
                public ITable AddTable(int numCols) {
                    TableImp res = new TableImp(_xmlWriter, numCols, _part);
                    if (_addPageBreak) {
                        _addPageBreak = false;
                        res.AddPageBreakBefore();
                    }
                    return res;
                }
                /// <summary>
                /// Writes a complex INDEX field across three paragraphs: the begin marker and
                /// instruction in the first, placeholder text as the field result in the second,
                /// and the end marker in the third. The tab run sits between the quotes of the \e
                /// switch, so the separator between an entry and its page number is a tab. Word
                /// shows the placeholder until the user updates the field.
                /// </summary>
                public void AddAutoIndex() {
                    // Index field start
                    DocumentFormat.OpenXml.Wordprocessing.Paragraph p = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
                    p.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Run()).AppendChild(new DocumentFormat.OpenXml.Wordprocessing.FieldChar() { FieldCharType = DocumentFormat.OpenXml.Wordprocessing.FieldCharValues.Begin });
                    p.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Run()).AppendChild(new DocumentFormat.OpenXml.Wordprocessing.FieldCode(" INDEX \\e \""));
                    var r = p.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Run());
                    r.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.TabChar());
                    r.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.FieldCode("\" \\h \"A\" \\z \"1033\" "));
                    p.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Run()).AppendChild(new DocumentFormat.OpenXml.Wordprocessing.FieldChar () { FieldCharType= DocumentFormat.OpenXml.Wordprocessing.FieldCharValues.Separate });
                    p.WriteTo(_xmlWriter);
                    DocumentFormat.OpenXml.Wordprocessing.Paragraph item = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
                    item.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Run()).AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Text("Update Index to see its contents"));
                    item.WriteTo(_xmlWriter);
                    DocumentFormat.OpenXml.Wordprocessing.Paragraph end = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
                    end.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Run()).AppendChild(new DocumentFormat.OpenXml.Wordprocessing.FieldChar() { FieldCharType = DocumentFormat.OpenXml.Wordprocessing.FieldCharValues.End });
                    end.WriteTo(_xmlWriter);
                }
            }
        }
    }
}
