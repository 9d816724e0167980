using System;
using System.IO;

using System.Xml.Serialization;

namespace FTM.Shared.XmlUtil
{
    /// <summary>
    /// Provides utility methods to convert between XML strings and objects.
    /// </summary>
    public sealed class Xmlizer
    {
        private Type m_objectType = null;
        /// <summary>
        /// Built once in the constructor and reused for every call.
        /// </summary>
        private XmlSerializer m_xmlSerializer = null;

        /// <summary>
        /// Initializes a new Xmlizer instance to use the supplied type to serialize and deserialize objects to and from xml.
        /// </summary>
        /// <param name="type">The type of object this Xmlizer instance will process.</param>
        public Xmlizer(Type type)
        {
            m_objectType = type;
            m_xmlSerializer = new XmlSerializer(m_objectType);
        }

        /// <summary>
        /// Converts the supplied object to an xml string.
        /// </summary>
        /// <param name="source">The object to convert to xml.</param>
        /// <returns>An xml string representing the supplied object, or null if the object was null.</returns>
        public string Xmlify(Object source)
        {
            // Source must be of the constructor type or a type the serializer knows, otherwise
            // Serialize throws InvalidOperationException.
            StringWriter myStringWriter = new StringWriter();
            m_xmlSerializer.Serialize(myStringWriter, source);

            // StringWriter is UTF-16, so any declaration written says encoding="utf-16".
            return myStringWriter.ToString();

        }

        /// <summary>
        /// Converts the supplied xml string to an object.
        /// </summary>
        /// <param name="xmlString">An xml string representation of an object.</param>
        /// <returns>An instance of an object whose type was supplied in the constructor of the Xmlizer instance.</returns>
        public Object DeXmlify(String xmlString)
        {
            // The caller must cast the result. Malformed text throws InvalidOperationException
            // wrapping the parse error.
            StringReader myStringReader = new StringReader(xmlString);

            return m_xmlSerializer.Deserialize(myStringReader);
        }
    }
}
