/*
 * Holds one XmlDocument and reads or edits it by XPath. A constructor loads the document once,
 * from a string, a stream or an embedded resource, and the instance methods query or change it in
 * place. Each static twin instead parses its data argument into a new document on every call, so
 * its edits survive only in the text it returns. The remaining static helpers escape or unescape
 * entities, strip line breaks and tabs, indent XML and read resource text.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Xml.XPath;
using System.Collections.Generic;

namespace FTM.Shared.XmlUtil
{
    public class XmlDocUtil
    {
        private readonly XmlDocument _xDoc;

        /// <summary>
        /// A one-character string of U+001F, a control character that XML 1.0 text cannot hold;
        /// EncodeXML removes it.
        /// </summary>
        private static readonly string _hexOneF = new string((char)0x1F, 1);

        /// <summary>
        /// Source XmlDocument
        /// </summary>
        public XmlDocument XDoc => _xDoc;

        /// <summary>
        /// XPath navigator over the source document.
        /// </summary>
        public XPathNavigator XPathNav => _xDoc.CreateNavigator();

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public XmlDocUtil(string data)
        {
            // Null or empty data leaves a document with no root, so every lookup finds nothing;
            // malformed data throws XmlException.
            _xDoc = new XmlDocument();
            if (!string.IsNullOrEmpty(data))
            {
                _xDoc.LoadXml(data);
            }
        }
        /// <summary>
        /// A null stream also leaves an empty document.
        /// </summary>
        public XmlDocUtil(FileStream fs)
        {
            _xDoc = new XmlDocument();
            if (fs != null)
            {
                _xDoc.Load(fs);
            }
        }
        public XmlDocUtil(Stream s)
        {
            _xDoc = new XmlDocument();
            if (s != null)
            {
                _xDoc.Load(s);
            }
        }
        /// <summary>
        /// Constructor that loads the document from an embedded resource.
        /// </summary>
        public XmlDocUtil(string resourceLocation, Assembly assembly)
        {
            // A missing resource yields "", which also leaves the document empty.
            var xmlString = LoadStringFromResource(resourceLocation, assembly);
            _xDoc = new XmlDocument();
            if (!string.IsNullOrEmpty(xmlString))
            {
                _xDoc.LoadXml(xmlString);
            }
        }
        public static bool GetXMLNodeValue(string data, string nodePath, out string value)
        {
            var retVal = false;
            value = "";

            XmlDocument xDoc = new XmlDocument();
            // The data is parsed on every call, so null, empty or malformed data throws instead of
            // returning false.
            xDoc.LoadXml(data);

            XmlNode n = xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                // InnerText joins all descendant text, so "<a><b>x</b><c>y</c></a>" with path "/a"
                // gives "xy".
                value = n.InnerText;
                retVal = true;
            }
            return retVal;
        }

        public bool GetXMLNodeValue(string nodePath, out string value)
        {
            var retVal = false;
            value = "";

            XmlNode n = _xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                value = n.InnerText;
                retVal = true;
            }
            return retVal;
        }

        public static string UpdateXMLNodeValue(string data, string nodePath, string innerText)
        {
            string retVal = "";
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(data);

            // This edits a private copy, so the caller's string never changes and only the
            // returned text carries the edit.
            XmlNode n = xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                // Setting InnerText replaces all child nodes, elements included, with a single
                // text node.
                n.InnerText = innerText;
                // get the document root
                n = xDoc.SelectSingleNode("/");
                // "/" selects the document node, whose OuterXml is the whole document, including
                // any declaration.
                if (n != null)
                {
                    retVal = n.OuterXml;
                }
            }
            // Returns "" when nodePath matches nothing, not the unchanged document.
            return retVal;
        }

        public bool UpdateXMLNodeValue(string nodePath, string innerText)
        {
            bool retVal = false;
            XmlNode n = _xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                // Changes the held document, so ToString and XDoc show the new value afterwards.
                n.InnerText = innerText;
                retVal = true;
            }
            return retVal;
        }

        public static bool GetFirstXMLNodeAttributeValue(string data, string nodePath, string attributeName, out string value)
        {
            var retVal = false;
            value = "";

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(data);

            XmlNode n = xDoc.SelectSingleNode(nodePath);
            // Attributes is null for non-element nodes such as text, and only the first match in
            // document order is read.
            if (n != null && n.Attributes != null && n.Attributes.Count > 0)
            {
                // Looks the attribute up by its qualified name; a missing attribute leaves value
                // "" and returns false.
                XmlAttribute attr = n.Attributes[attributeName];
                if (attr != null)
                {
                    value = attr.Value;
                    retVal = true;
                }
            }
            return retVal;
        }

        public bool GetFirstXMLNodeAttributeValue(string nodePath, string attributeName, out string value)
        {
            var retVal = false;
            value = "";
            XmlNode n = _xDoc.SelectSingleNode(nodePath);
            if (n != null && n.Attributes != null && n.Attributes.Count > 0)
            {
                XmlAttribute attr = n.Attributes[attributeName];
                if (attr != null)
                {
                    value = attr.Value;
                    retVal = true;
                }
            }
            return retVal;
        }

        public static bool GetLastXMLNodeAttributeValue(string data, string nodePath, string attributeName, out string value)
        {
            var retVal = false;
            value = "";

            var xDoc = new XmlDocument();
            xDoc.LoadXml(data);

            // Picks the last match in document order, so "<r><i a='1'/><i a='2'/></r>" with "/r/i"
            // and attribute "a" gives "2".
            var nodeList = xDoc.SelectNodes(nodePath);
            if (nodeList != null && nodeList.Count > 0)
                if (nodeList[nodeList.Count - 1] is XmlNode n && n.Attributes != null && n.Attributes.Count > 0)
                {
                    XmlAttribute attr = n.Attributes[attributeName];
                    if (attr != null)
                    {
                        value = attr.Value;
                        retVal = true;
                    }
                }
            return retVal;
        }

        public bool GetLastXMLNodeAttributeValue(string nodePath, string attributeName, out string value)
        {
            var retVal = false;
            value = "";

            var nodeList = GetXMLNodes(nodePath);
            // Applies the same last-node rule to the list taken from the held document.
            XmlNode n = nodeList[nodeList.Count-1];

            if (n != null && n.Attributes != null && n.Attributes.Count > 0)
            {
                XmlAttribute attr = n.Attributes[attributeName];
                if (attr != null)
                {
                    value = attr.Value;
                    retVal = true;
                }
            }
            return retVal;
        }

        public XmlNodeList GetXMLAttributeValueNodes(string nodePath)
        {
            return GetXMLNodes(nodePath);
        }



        public static bool GetNodeValueInnerXml(string data, string nodePath, out string value)
        {
            var retVal = false;
            value = "";

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(data);

            XmlNode n = xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                // InnerXml holds only the children's markup, so "<a><b>x</b></a>" with "/a" gives
                // "<b>x</b>".
                value = n.InnerXml;
                retVal = true;
            }
            return retVal;
        }
        public bool GetNodeValueInnerXml(string nodePath, out string value)
        {
            var retVal = false;
            value = "";

            XmlNode n = _xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                value = n.InnerXml;
                retVal = true;
            }
            return retVal;
        }


        public static bool GetNodeValueOuterXml(string data, string nodePath, out string xmlValue)
        {
            var retVal = false;
            xmlValue = "";
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(data);

            XmlNode n = xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                // OuterXml includes the node itself, so the same input gives "<a><b>x</b></a>".
                xmlValue = n.OuterXml;
                retVal = true;
            }
            return retVal;
        }

        public bool GetNodeValueOuterXml(string nodePath, out string xmlValue)
        {
            var retVal = false;
            xmlValue = "";

            XmlNode n = _xDoc.SelectSingleNode(nodePath);
            if (n != null)
            {
                xmlValue = n.OuterXml;
                retVal = true;
            }
            return retVal;
        }


        public static string AddElement(string data, string parentPath, string elementName, string elementValue, out bool successful)
        {
            successful = false;
            string retVal = "";
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(data);

            // get the parent node
            XmlNode n = xDoc.SelectSingleNode(parentPath);
            // If parentPath matches nothing, the document comes back unchanged with successful
            // false; "<r/>" with "/r", "x" and "1" gives "<r><x>1</x></r>".
            if (n != null)
            {
                // create the new node
                XmlNode newNode = xDoc.CreateNode(XmlNodeType.Element, elementName, "");
                // A null elementValue leaves an empty element; the new element is appended after
                // any existing children and has no namespace.
                if (elementValue != null)
                {
                    newNode.InnerText = elementValue;
                }
                // add the node to the document
                n.AppendChild(newNode);
                successful = true;
            }
            // get the document root
            return xDoc.OuterXml;
        }

        public string AddElement(string parentPath, string elementName, string elementValue, out bool successful)
        {
            successful = false;

            // get the parent node
            XmlNode n = _xDoc.SelectSingleNode(parentPath);
            if (n != null)
            {
                // create the new node
                XmlNode newNode = _xDoc.CreateNode(XmlNodeType.Element, elementName, "");
                if (elementValue != null)
                {
                    newNode.InnerText = elementValue;
                }
                // add the node to the document
                n.AppendChild(newNode);
                // The held document is changed, and its full text is returned in either case.
                successful = true;
            }
            // get the document root
            return _xDoc.OuterXml;

        }

        public XmlNode GetXMLNode(string nodePath)
        {
            // Returns null when nothing matches.
            return _xDoc.SelectSingleNode(nodePath);
        }

        public XmlNodeList GetXMLNodes(string nodePath)
        {
            return _xDoc.SelectNodes(nodePath);
        }

        public void RemoveNode(string nodePath)
        {
            XmlNode node = _xDoc.SelectSingleNode(nodePath);
            // Removes the first match together with its whole subtree; when nothing matches,
            // nothing happens.
            node?.CreateNavigator().DeleteSelf();
        }

        public void RemoveNodes(List<string> nodePaths)
        {
            XmlNode node;
            foreach (var nodePath in nodePaths)
            {
                // Each path runs against the document as already trimmed, so "/r/x[1]" listed
                // twice removes the first two x elements; a null list throws.
                node = _xDoc.SelectSingleNode(nodePath);
                node?.CreateNavigator().DeleteSelf();
            }
        }

        #region ToString
        /// <summary>
        /// Overrides ToString() to return the OuterXml of the document root.
        /// </summary>
        /// <returns>The OuterXml of the document root.</returns>
        public override string ToString()
        {
            string retVal = string.Empty;
            // "." evaluated from the document node selects the document itself, so the result is
            // the full text; an empty document gives "".
            XmlNode n = _xDoc.SelectSingleNode(".");
            if (n != null)
            {
                retVal = n.OuterXml;
            }

            return retVal;
        }
        #endregion

        #region EncodeXML
        /// <summary>
        /// Encodes XML characters so that it may be embedded in an XML document.
        /// </summary>
        /// <param name="xml">XML characters to encode.</param>
        /// <returns>An XML encoded string.</returns>
        public static string EncodeXML(string xml)
        {
            // "&" is replaced first so entities made by later steps are not escaped again. For
            // example, "a<b" becomes "a&lt;b". Null passes this check and throws at Replace.
            if (xml != System.String.Empty)
            {
                xml = xml.Replace("&", "&amp;");
                xml = xml.Replace("<", "&lt;");
                xml = xml.Replace(">", "&gt;");
                xml = xml.Replace("\"", "&quot;");
                xml = xml.Replace("'", "&apos;");
                xml = xml.Replace(_hexOneF, string.Empty);
            }

            return xml;
        }
        #endregion EncodeXML

        #region DecodeXML
        /// <summary>
        /// Decodes XML characters so that it may be readable on the page.
        /// </summary>
        /// <param name="xml">XML characters to decode.</param>
        /// <returns>An XML readable string.</returns>
        public static string DecodeXML(string xml)
        {
            // Only these five named entities are decoded; numeric references such as "&#65;" stay
            // as they are. "&amp;" is replaced last so entities it exposes are not decoded again.
            if (xml != System.String.Empty)
            {
                xml = xml.Replace("&lt;", "<");
                xml = xml.Replace("&gt;", ">");
                xml = xml.Replace("&quot;", "\"");
                xml = xml.Replace("&apos;", "'");
                xml = xml.Replace("&amp;", "&");
            }

            return xml;
        }
        #endregion DecodeXML

        #region Remove Format
        public static string RemoveFormatting(string xml)
        {
            // Null passes this test and throws at Replace, while empty is returned as is.
            if (xml != System.String.Empty)
            {
                // Removes every CR, LF and tab, inside text and attribute values too, so
                // "<a>\n\t<b/>\n</a>" becomes "<a><b/></a>"; spaces are kept.
                xml = xml.Replace("\r", "");
                xml = xml.Replace("\n", "");
                xml = xml.Replace("\t", "");
            }

            return xml;
        }
        #endregion Remove Format

        #region PrettyPrint
        /// <summary>
        /// This will take a valid string of xml and nicely format it to make it easier to read.  All of the tags and elements will be properly spaced to make it easier to read.
        /// </summary>
        /// <param name="xml">Valid xml as a string.</param>
        /// <returns>A neatly formatted string.</returns>
        public static string PrettyPrint(string xml)
        {
            string retVal = "";
            MemoryStream ms = new MemoryStream();
            // The output is written as UTF-16 into memory and read back as a string.
            XmlTextWriter tw = new XmlTextWriter(ms, System.Text.Encoding.Unicode);
            XmlDocument doc = new XmlDocument();

            // Malformed XML is caught below, so the method returns "" instead of throwing.
            try
            {
                doc.LoadXml(xml);
                // Indented output uses the writer's default indentation of two spaces.
                tw.Formatting = Formatting.Indented;
                doc.WriteContentTo(tw);
                tw.Flush();
                ms.Flush();
                // Rewinding is needed because reading from the end of the stream would return "".
                ms.Position = 0;
                retVal = new StreamReader(ms).ReadToEnd();
            }
            catch (System.Xml.XmlException)
            { }
            finally
            {
                // Each close has its own try so that a failure in one still lets the other run and
                // keeps retVal as the result.
                try
                {
                    ms.Close();
                }
                catch (Exception)
                {
                    ; // do nothing if we have a problem closing
                }

                try
                {
                    tw.Close();
                }
                catch (Exception)
                {
                    ; // do nothing if we have a problem closing
                }
            }
            return retVal;
        }
        #endregion PrettyPrint

        #region LoadStringFromResource
        /// <summary>
        /// Loads a string from the given location. 
        /// </summary>
        /// <param name="resourceLocation">The manifest resource name.</param>
        /// <returns>The xml file as a string.</returns>
        public static string LoadStringFromResource(string resourceLocation, Assembly assembly)
        {
            // Resource names are full, case-sensitive manifest names; an unknown name gives null
            // and therefore "", and a null assembly throws.
            Stream s = assembly.GetManifestResourceStream(resourceLocation);
            if (s != null)
            {
                // StreamReader reads UTF-8 by default and follows a byte order mark if one is
                // present.
                return new StreamReader(s).ReadToEnd();
            }
            return String.Empty;
        }
        #endregion LoadStringFromResource
    }
}
