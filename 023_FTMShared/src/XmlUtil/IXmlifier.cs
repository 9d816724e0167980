/*
 * Converts an object to an XML string and back; Replicate takes another IXmlifier.
 */
namespace FTM.Shared.XmlUtil
{
  public interface IXmlifier
  {
    string Xmlify();
    void DeXmlify(string xmlString);
    void Replicate(IXmlifier xmlifier);
  }
}
