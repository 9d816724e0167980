/*
 * XML-serializable pair of an endpoint and a file identifier in the Transfer/Data namespace. Both
 * properties only read and write their backing fields, with no validation, so a null FileID or
 * Endpoint is stored and written as given.
 */
namespace FTM.Services
{
	/// <summary>
	/// IsNullable=true on the root makes XmlSerializer write a null instance as an element marked
	/// xsi:nil rather than writing nothing.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.312")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Transfer/Data")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example/Transfer/Data", IsNullable=true)]
	public class AuthorizationType {
		
		private EndpointType endpointField;
		
		private string fileIDField;
		
		public EndpointType Endpoint {
			get {
				return this.endpointField;
			}
			set {
				this.endpointField = value;
			}
		}
		
		public string FileID {
			get {
				return this.fileIDField;
			}
			set {
				this.fileIDField = value;
			}
		}
	}
}
