/*
 * Helpers over System.Xml.XPath: Create parses a string into a read-only XPathDocument, and
 * Attributes copies the current node's attributes into a dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;

namespace FTM.Shared.XmlUtil
{
    public static class XPathDocUtil
    {
        public static XPathDocument Create(string xmlString)
        {
            var stringReader = new StringReader(xmlString);
            var xpathDocument = new XPathDocument(stringReader);
            // The constructor has already loaded the whole document, so the reader can be closed
            // at once.
            stringReader.Close();

            return xpathDocument;
        }

        public static Dictionary<string, string> Attributes(XPathNavigator navigator)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();

            if (navigator.HasAttributes)
            {
                navigator.MoveToFirstAttribute();

                do
                {
                    attributes.Add(navigator.Name, navigator.Value);
                } while (navigator.MoveToNextAttribute());

                // Moves the navigator back to the element, so the caller's position is the same
                // after the call.
                navigator.MoveToParent();
            }

            return attributes;
        }
    }
}
