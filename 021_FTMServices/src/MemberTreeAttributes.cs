/*
 * XML-serializable description of one member's tree in the Sync namespace: name, description,
 * dates, share count, tree id, invitees and sync records. It also holds home-person details,
 * permission flags, counts and an owner id as auto-properties. Every property only stores what it
 * is given. Nothing links the flags to one another or the counts to the arrays.
 */
using System;

namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:service.treeapp.example/Sync")]
	[global::System.Xml.Serialization.XmlRootAttribute(Namespace="urn:service.treeapp.example/Sync", IsNullable=true)]
	public class MemberTreeAttributes {
		
		private System.DateTime dateCreatedField;
		
		private System.DateTime dateModifiedField;
		
		private string descriptionField;
		
		private TreeInvitee[] inviteesField;
		
		private string nameField;
		
		private int shareCountField;
		
		private SyncAttributes[] syncsField;
		
		private long treeIdField;

        public string RootGidValue { get; set; }

        public string HomePerson { get; set; }

        public SexType HomePersonSex { get; set; }

        public Uri HomePersonThumbnailUri { get; set; }

        /// <summary>
        /// A new instance starts as not owner and not public, but as editor, contributor and reader
        /// that can see living people. XmlSerializer creates the object through its parameterless
        /// constructor, so these initializers run first and any element missing from the XML keeps
        /// its default.
        /// </summary>
        public Boolean IsTreeOwner { get; set; } = false;

        public Boolean IsTreeEditor { get; set; } = true;

        public Boolean IsTreeContrib { get; set; } = true;

        public Boolean IsTreeReader { get; set; } = true;

        public Boolean IsCanSeeLiving { get; set; } = true;

        public Boolean IsPublic { get; set; } = false;

        public int PeopleCount { get; set; }

        public int MediaCount { get; set; }

        public string TreeOwnerId { get; set;  }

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
		
		public string Description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
			}
		}
		
        /// <summary>
        /// Each entry is written as an Invitee element inside an Invitees wrapper. IsNullable=false
        /// leaves null entries out instead of writing them as nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Invitee", IsNullable=false)]
		public TreeInvitee[] Invitees {
			get {
				return this.inviteesField;
			}
			set {
				this.inviteesField = value;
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
		
		public int ShareCount {
			get {
				return this.shareCountField;
			}
			set {
				this.shareCountField = value;
			}
		}
		
        /// <summary>
        /// Each entry is written as a Sync element inside a Syncs wrapper, and null entries are
        /// left out.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Sync", IsNullable=false)]
		public SyncAttributes[] Syncs {
			get {
				return this.syncsField;
			}
			set {
				this.syncsField = value;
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
