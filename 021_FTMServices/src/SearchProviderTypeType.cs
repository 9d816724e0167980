/*
 * XML enum of four search provider kinds, written by member name, with values 0 to 3.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:service.treeapp.example/Search")]
	public enum SearchProviderTypeType {
		
		TaldaTor,
		
		Other,
		
		Person,
		
		Web,
	}
}
