using System;
using System.IO;
using System.Xml.Serialization;

namespace FTM.Shared.XmlUtil
{
    /// <summary>
    /// Provides utility methods to convert between XML strings and objects.
    /// </summary>
    public sealed class Xmler
    {
        /// <summary>
        /// Converts the supplied object to an xml string.
        /// </summary>
        /// <param name="source">The object to convert to xml.</param>
        /// <returns>An xml string representing the supplied object.</returns>
        public static string Xmlify(Object source)
        {
            // The type comes from the runtime value, so a null source throws here. A new
            // serializer is built on every call.
            var xmlSerializer = new XmlSerializer(source.GetType());
            var myStringWriter = new StringWriter();
            xmlSerializer.Serialize(myStringWriter, source);

            // StringWriter is UTF-16, so any declaration written says encoding="utf-16".
            return myStringWriter.ToString();
        }

        /// <summary>
        /// Converts the supplied xml string to an object.
        /// </summary>
        /// <param name="xmlString">An xml string representation of an object.</param>
        /// <param name="objectType">The type the xml should be converted to.</param>
        /// <returns>An instance of an object whose type was supplied.</returns>
        public static Object DeXmlify(String xmlString, Type objectType)
        {
            // objectType must match the root element the text was written with, or Deserialize
            // throws.
            var xmlSerializer = new XmlSerializer(objectType);
            var myStringReader = new StringReader(xmlString);

            return xmlSerializer.Deserialize(myStringReader);
        }
    }
}
