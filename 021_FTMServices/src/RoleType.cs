/*
 * XML enum of relationship roles written by name. Values run from Self = 0 to Sibling = 11, so
 * reordering changes any stored integers.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example", IsNullable=false)]
	public enum RoleType {
		
		Self,
		
		Parent,
		
		Father,
		
		Mother,
		
		Spouse,
		
		Husband,
		
		Wife,
		
		Child,
		
		Son,
		
		Daughter,
		
		Other,
		
		Sibling,
	}
}
