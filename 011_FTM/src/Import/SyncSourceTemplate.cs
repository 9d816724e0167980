/*
 * Stores a source template's XML, title and comments, and converts them to and from an XML string
 * rooted at a template element using one shared XmlSerializer.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace FTM.Import
{
    [XmlType("template")]
    public class SyncSourceTemplate
    {
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(SyncSourceTemplate));

        #region Serialization Attributes
        [XmlElement("xmldata")]
        public string TemplateXml { get; set; }

        [XmlElement("title")]
        public string TemplateTitle { get; set; }

        [XmlElement("comments")]
        public string TemplateComments { get; set; }
        #endregion
        public string Serialize()
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from writing
            // the default xsi and xsd namespace declarations on the root element.
            ns.Add("", "");

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                _serializer.Serialize(writer, this, ns);
            }
            return sb.ToString();
        }

        public static SyncSourceTemplate Deserialize(string xml)
        {
            SyncSourceTemplate temp = null;
            // Null or empty input gives null, and so does any parse failure, because the catch
            // swallows it; callers must check the result.
            if (!String.IsNullOrEmpty(xml))
            {
                try
                {
                    using (TextReader r = new StringReader(xml))
                    {
                        temp = _serializer.Deserialize(r) as SyncSourceTemplate;
                    }
                }
                catch (Exception)
                {
                }
            }

            return temp;
        }
    }
}
