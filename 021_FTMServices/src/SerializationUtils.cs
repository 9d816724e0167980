/*
 * Turns any object into an XML string with XmlSerializer. The base namespace is the default and
 * the Search namespace gets the prefix s.
 */
using System.Xml.Serialization;
using System.Xml;
using System.IO;

namespace FTM.Services
{
	internal static class SerializationUtils
	{
		internal static string Serialize(object value)
		{
			StringWriter stringWriter = new StringWriter();
			using (stringWriter)
			{
				XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
				namespaces.Add("", "urn:service.treeapp.example");
				namespaces.Add("s", "urn:service.treeapp.example/Search");
				// The serializer is built from the runtime type, so a derived object is written
				// with its own members. A null value throws on GetType.
				XmlSerializer xmlSerializer = new XmlSerializer(value.GetType());
				xmlSerializer.Serialize(xmlTextWriter, value, namespaces);
				// Flushing pushes buffered output into the StringWriter before its text is read.
				xmlTextWriter.Flush();
				return stringWriter.ToString();
			}
		}
	}
}
