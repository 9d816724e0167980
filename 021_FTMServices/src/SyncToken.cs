/*
 * XML wrapper around a single sync id held as a string in the Sync namespace. Because the root is
 * nullable, a null token is written as a nil element.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example/Sync", IsNullable=true)]
	public class SyncToken {
		
		/// <summary>
		/// Held as text, so no Guid format is checked here, unlike the Guid SyncId properties of
		/// SyncAttributes and MemeberTreeAttributes.
		/// </summary>
		private string syncIdField;
		
		public string SyncId {
			get {
				return this.syncIdField;
			}
			set {
				this.syncIdField = value;
			}
		}
	}
}
