/*
 * Adapts Word header and footer parts to the report document interfaces, and gives a base for
 * streaming an Open XML element through an XmlWriter. Paragraphs added through a header or footer
 * become children of that part's root element. The writer base writes the start tag at most once,
 * either early on request or at dispose time. It then writes the element's children and closes the
 * tag.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports.Utils;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML
{
    internal class HeaderFooterImp<PartT, ElementT>
        where PartT: OpenXmlPart
        where ElementT: OpenXmlPartRootElement
    {
        private readonly PartT _part;
        private readonly ElementT _element;
        private readonly OpenXMLDocPart _docPart;
        protected HeaderFooterImp(PartT part, ElementT element, OpenXMLDocPart docPart)
        {
            _part = part;
            _element = element;
            _docPart = docPart;
        }

        public IParagraph AddParagraph()
        {
            // Each call appends a new paragraph after the last child of the root element, so
            // paragraphs keep their call order.
            return new ParagraphImp(_element.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Paragraph()), _docPart);
        }

        /// <summary>
        /// Tables are not placed in a header or footer.
        /// </summary>
        public ITable AddTable(int numCols)
        {
            // Any caller that adds a table to a header or footer gets this exception, so report
            // code must use paragraphs there.
            throw new System.NotSupportedException();
        }
    }

    internal class HeaderImp: HeaderFooterImp<HeaderPart, Header>, IHeader
    {
        /// <summary>
        /// Reuses the part's existing Header root when it has one; otherwise it creates one and
        /// attaches it to the part before the base stores it.
        /// </summary>
        internal HeaderImp(HeaderPart part, OpenXMLDocPart docPart): base(part, part.Header ?? (part.Header = new Header()), docPart) {}
    }

    internal class FooterImp : HeaderFooterImp<FooterPart, Footer>, IFooter
    {
        internal FooterImp(FooterPart part, OpenXMLDocPart docPart) : base(part, part.Footer ?? (part.Footer = new Footer()), docPart) { }
    }

    internal class OpenXmlElementContainer<T>: System.IDisposable where T: OpenXmlElement
    {
        protected internal XmlWriter Writer { get; }
        public T Element { get; }

        /// <summary>
        /// This flag lets a derived class open the element early with WriteStartIfNeeded without
        /// Dispose writing a second start tag.
        /// </summary>
        private bool _startWasWritten = false;
        protected OpenXmlElementContainer(XmlWriter writer, T element)
        {
            Writer = writer;
            Element = element;
        }

        /// <summary>
        /// The order is fixed: start tag, then the children held in Element, then the end tag.
        /// Anything a derived class wrote to Writer after an early start comes before those
        /// children.
        /// </summary>
        public void Dispose()
        {
            WriteStartIfNeeded();
            WriteChildren();
            Writer.WriteEndElement();
        }

        protected virtual void WriteChildren()
        {
            foreach (var child in Element)
            {
                child.WriteTo(Writer);
            }
        }

        protected void WriteStartIfNeeded()
        {
            if (!_startWasWritten)
            {
                _startWasWritten = true;
                WriteStart();
            }
        }

        protected virtual void WriteStart()
        {
            // The tag uses the "w" prefix and no namespace argument, so the namespace comes from
            // whatever the writer has in scope for that prefix.
            Writer.WriteStartElement("w", GetElementName(), null);
        }

        /// <summary>
        /// A static field in a generic class exists once per closed type, so each T caches its own
        /// tag name.
        /// </summary>
        private static string sElementName;
        public static string GetElementName()
        {
            var type = typeof(T);
            if (sElementName == null)
            {
                foreach (var attr in type.CustomAttributes)
                {
                    // Takes the second constructor argument of the SchemaAttr attribute as the tag
                    // name. If T has no such attribute, the cache stays null and the lookup runs
                    // again on the next call.
                    if (attr.AttributeType == typeof(SchemaAttrAttribute))
                        sElementName = (attr.ConstructorArguments[1].Value as string);
                }
            }
            return sElementName;
        }
    }
}
