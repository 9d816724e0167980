namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example", IsNullable=true)]
	public class EndpointType {
		
		private string locationField;
		
		private EndpointTypeMethod methodField;
		
		private string contentTypeField;
		
		private byte[] dataField;
		
		private System.DateTime expirationField;
		
		public string Location {
			get {
				return this.locationField;
			}
			set {
				this.locationField = value;
			}
		}
		
		public EndpointTypeMethod Method {
			get {
				return this.methodField;
			}
			set {
				this.methodField = value;
			}
		}
		
		public string ContentType {
			get {
				return this.contentTypeField;
			}
			set {
				this.contentTypeField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
		public byte[] Data {
			get {
				return this.dataField;
			}
			set {
				this.dataField = value;
			}
		}
		
		public System.DateTime Expiration {
			get {
				return this.expirationField;
			}
			set {
				this.expirationField = value;
			}
		}
	}
}
