/*
 * Base for objects that serialize themselves with XmlSerializer according to their runtime type.
 * Deserializing cannot overwrite this directly, so DeXmlify builds a new instance and hands it to
 * Replicate. Replicate does nothing here, so a subclass must override it to copy the values it
 * needs.
 */
using System.IO;
using System.Xml.Serialization;

namespace FTM.Shared.XmlUtil
{
    public abstract class Xmlifier : IXmlifier
    {
        public Xmlifier()
        {
        }

        public Xmlifier(string xmlString)
        {
            // This calls the virtual DeXmlify, so an overriding Replicate runs before the derived
            // constructor body.
            DeXmlify(xmlString);
        }

        public virtual string Xmlify()
        {
            // GetType() returns the derived type, and XmlSerializer needs that type to have a
            // public parameterless constructor.
            var xmlizer = new XmlSerializer(GetType());
            var myStringWriter = new StringWriter();
            xmlizer.Serialize(myStringWriter, this);

            return myStringWriter.ToString();
        }

        public virtual void DeXmlify(string xmlString)
        {
            var xmlizer = new XmlSerializer(GetType());
            var myStringReader = new StringReader(xmlString);
            var source = (Xmlifier) xmlizer.Deserialize(myStringReader);
            Replicate(source);
        }

        public virtual void Replicate(IXmlifier xmlifier)
        {
        }
    }
}
