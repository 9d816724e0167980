/*
 * XML-serializable tree description in the Sync namespace, a second shape beside
 * MemberTreeAttributes. It adds a sync date and a sync Guid, and keeps invitees in a List instead
 * of an array. Its properties only wrap fields, with no checks.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example/Sync", IsNullable=true)]
	public class MemeberTreeAttributes {
		
		/// <summary>
		/// The DateTime fields stay DateTime.MinValue until set, and that value is still written
		/// out.
		/// </summary>
		private System.DateTime dateCreatedField;
		
		private System.DateTime dateModifiedField;
		
		private System.DateTime dateSyncedField;
		
		private string descriptionField;
		
		private string nameField;
		
		private System.Guid syncIdField;
		
		private long treeIdField;
		
		/// <summary>
		/// No list is created here, so Invitees is null on a new instance until it is assigned.
		/// </summary>
		private System.Collections.Generic.List<TreeInvitee> treeInviteeField;
		
		public System.DateTime DateCreated {
			get {
				return this.dateCreatedField;
			}
			set {
				this.dateCreatedField = value;
			}
		}
		
		public System.DateTime DateModified {
			get {
				return this.dateModifiedField;
			}
			set {
				this.dateModifiedField = value;
			}
		}
		
		public System.DateTime DateSynced {
			get {
				return this.dateSyncedField;
			}
			set {
				this.dateSyncedField = value;
			}
		}
		
		public string Description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
			}
		}
		
		/// <summary>
		/// With no XmlArrayItem attribute, entries are written as TreeInvitee elements inside
		/// Invitees, unlike the Invitee name that MemberTreeAttributes uses.
		/// </summary>
		public System.Collections.Generic.List<TreeInvitee> Invitees {
			get {
				return this.treeInviteeField;
			}
			set {
				this.treeInviteeField = value;
			}
		}
		
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		/// <summary>
		/// Guid.Empty until assigned.
		/// </summary>
		public System.Guid SyncId {
			get {
				return this.syncIdField;
			}
			set {
				this.syncIdField = value;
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
