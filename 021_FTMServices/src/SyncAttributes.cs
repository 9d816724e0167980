/*
 * XML type for one sync record in the Sync namespace: client file name, machine name, first and
 * last sync times, and a sync Guid. MemberTreeAttributes holds these in its Syncs array, where
 * each is written as a Sync element. Its properties only wrap fields, with no checks.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	public class SyncAttributes {
		
		private string clientFilenameField;
		
		/// <summary>
		/// Unset dates stay DateTime.MinValue and are still written, since DateTime is never null.
		/// </summary>
		private System.DateTime dateInitialSyncField;
		
		private System.DateTime dateLastSyncField;
		
		private string machineNameField;
		
		/// <summary>
		/// Guid.Empty until assigned. SyncToken, by contrast, carries its SyncId as a string.
		/// </summary>
		private System.Guid syncIdField;
		
		public string ClientFilename {
			get {
				return this.clientFilenameField;
			}
			set {
				this.clientFilenameField = value;
			}
		}
		
		public System.DateTime DateInitialSync {
			get {
				return this.dateInitialSyncField;
			}
			set {
				this.dateInitialSyncField = value;
			}
		}
		
		public System.DateTime DateLastSync {
			get {
				return this.dateLastSyncField;
			}
			set {
				this.dateLastSyncField = value;
			}
		}
		
		public string MachineName {
			get {
				return this.machineNameField;
			}
			set {
				this.machineNameField = value;
			}
		}
		
		public System.Guid SyncId {
			get {
				return this.syncIdField;
			}
			set {
				this.syncIdField = value;
			}
		}
	}
}
