/*
 * XML enum of sync states, written by name. Waiting is 0, so a new SyncStatus reports Waiting
 * until State is set.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example/Sync", IsNullable=false)]
	public enum SyncState {
		
		Waiting,
		
		Running,
		
		Finished,
		
		Aborted,
		
		Ok,
	}
}
