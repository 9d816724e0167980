/*
 * XML type for one invitee of a tree: email, nickname, request date, role, status text and user
 * Guid. MemberTreeAttributes writes these as Invitee elements and MemeberTreeAttributes as
 * TreeInvitee elements. Its properties only wrap fields, with no checks.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	public class TreeInvitee {
		
		private string emailField;
		
		private string nicknameField;
		
		/// <summary>
		/// Stays DateTime.MinValue until set and is still written out.
		/// </summary>
		private System.DateTime requestDateField;
		
		/// <summary>
		/// A plain int, not RoleType, so any integer passes unchecked and the XML carries a number
		/// rather than a name.
		/// </summary>
		private int roleField;
		
		/// <summary>
		/// Free text; no set of allowed values is enforced here.
		/// </summary>
		private string statusField;
		
		/// <summary>
		/// Guid.Empty until assigned.
		/// </summary>
		private System.Guid userIdField;
		
		public string Email {
			get {
				return this.emailField;
			}
			set {
				this.emailField = value;
			}
		}
		
		public string Nickname {
			get {
				return this.nicknameField;
			}
			set {
				this.nicknameField = value;
			}
		}
		
		public System.DateTime RequestDate {
			get {
				return this.requestDateField;
			}
			set {
				this.requestDateField = value;
			}
		}
		
		public int Role {
			get {
				return this.roleField;
			}
			set {
				this.roleField = value;
			}
		}
		
		public string Status {
			get {
				return this.statusField;
			}
			set {
				this.statusField = value;
			}
		}
		
		public System.Guid UserId {
			get {
				return this.userIdField;
			}
			set {
				this.userIdField = value;
			}
		}
	}
}
