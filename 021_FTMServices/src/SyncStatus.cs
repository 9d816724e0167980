/*
 * XML-serializable snapshot of one tree's sync: the tree id, its SyncState, a progress integer and
 * an error code with details. Every property only wraps its field. Nothing ties State to
 * ErrorCode, and Progress has no bounds.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example/Sync", IsNullable=true)]
	public class SyncStatus {
		
		private int errorCodeField;
		
		private string errorDetailsField;
		
		/// <summary>
		/// No range check is made; any int is stored as given, negative ones included.
		/// </summary>
		private int progressField;
		
		/// <summary>
		/// Defaults to Waiting, the SyncState member whose value is 0.
		/// </summary>
		private SyncState stateField;
		
		private long treeIdField;
		
		public int ErrorCode {
			get {
				return this.errorCodeField;
			}
			set {
				this.errorCodeField = value;
			}
		}
		
		public string ErrorDetails {
			get {
				return this.errorDetailsField;
			}
			set {
				this.errorDetailsField = value;
			}
		}
		
		public int Progress {
			get {
				return this.progressField;
			}
			set {
				this.progressField = value;
			}
		}
		
		public SyncState State {
			get {
				return this.stateField;
			}
			set {
				this.stateField = value;
			}
		}
		
		public long TreeId {
			get {
				return this.treeIdField;
			}
			set {
				this.treeIdField = value;
			}
		}
	}
}
