/*
 * Citation is an Entity Framework entity holding a citation's FtmId and AmtId, an owner id, a
 * citation id, creation and modification dates, and a navigation property to a related Person.
 * Initialize fills identifiers and dates from a sync-data citation, and CreateCitation sets every
 * non-nullable scalar in one call. Scalar setters call a partial Changing hook, report the change,
 * validate through StructuralObject.SetValidValue, report completion and call a partial Changed
 * hook. The Person navigation goes through the entity's RelationshipManager on the FK_Citation_0
 * relationship, so its value depends on what the object context has loaded or attached.
 */
using System;

namespace FTM.Sync.Mapping
{
	using System;
	using System.ComponentModel;
	using System.Data.Objects.DataClasses;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using SdcCitation = FTM.Sync.Data.Citation;

	[Serializable()]
	[EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="Citation")]
	[DataContractAttribute(IsReference=true)]
	public partial class Citation : EntityObject
	{
		/// <summary>
		/// Copies AmtId and copies ClientId into FtmId; OwnerId and CitationId are not set here. A
		/// null AmtId or ClientId throws from the non-nullable setters.
		/// </summary>
		public void Initialize(SdcCitation citation)
		{
			AmtId = citation.AmtId;
			FtmId = citation.ClientId;

			// Dates before 1970-01-01 are raised to it, so a source UpdateDate of 0001-01-01
			// becomes 1970-01-01. A clamped value passes through the setter a second time and
			// raises its notifications again.
			var earliestDate = new DateTime(1970, 1, 1);
			this.CreateDate = citation.CreateDate;
			if (this.CreateDate < earliestDate)
			{
				this.CreateDate = earliestDate;
			}

			this.ModifyDate = citation.UpdateDate;
			if (this.ModifyDate < earliestDate)
			{
				this.ModifyDate = earliestDate;
			}
		}

        /// <summary>
        /// Create a new Citation object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="ownerId">Initial value of the OwnerId property.</param>
        /// <param name="citationId">Initial value of the CitationId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Citation CreateCitation(long id, global::System.String ftmId, global::System.String amtId, global::System.Int64 ownerId, global::System.Int64 citationId, global::System.DateTime createDate, global::System.DateTime modifyDate)
        {
            // Sets the key and then every other scalar; the Person navigation is left unset and
            // must be assigned or loaded separately.
            Citation citation = new Citation();
            citation.Id = id;
            citation.FtmId = ftmId;
            citation.AmtId = amtId;
            citation.OwnerId = ownerId;
            citation.CitationId = citationId;
            citation.CreateDate = createDate;
            citation.ModifyDate = modifyDate;
            return citation;
        }
        #region Primitive Properties
        
        /// <summary>
        /// Entity key: unchanged values are ignored here, while the other setters always report a
        /// change.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if (this._Id != value)
                {
                    this.OnIdChanging(value);
                    this.ReportPropertyChanging("Id");
                    this._Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                    this.OnIdChanged();
                }
            }
        }
        private global::System.Int64 _Id;
        partial void OnIdChanging(global::System.Int64 value);
        partial void OnIdChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FtmId
        {
            get
            {
                return this._FtmId;
            }
            set
            {
                this.OnFtmIdChanging(value);
                this.ReportPropertyChanging("FtmId");
                // The false argument marks FtmId as non-nullable, so a null value throws a
                // ConstraintException instead of being stored.
                this._FtmId = StructuralObject.SetValidValue(value, false, "FtmId");
                this.ReportPropertyChanged("FtmId");
                this.OnFtmIdChanged();
            }
        }
        private global::System.String _FtmId;
        partial void OnFtmIdChanging(global::System.String value);
        partial void OnFtmIdChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AmtId
        {
            get
            {
                return this._AmtId;
            }
            set
            {
                this.OnAmtIdChanging(value);
                this.ReportPropertyChanging("AmtId");
                this._AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                this.ReportPropertyChanged("AmtId");
                this.OnAmtIdChanged();
            }
        }
        private global::System.String _AmtId;
        partial void OnAmtIdChanging(global::System.String value);
        partial void OnAmtIdChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 OwnerId
        {
            get
            {
                return this._OwnerId;
            }
            set
            {
                this.OnOwnerIdChanging(value);
                this.ReportPropertyChanging("OwnerId");
                // The setter does no check on the value, so any Int64 is stored.
                this._OwnerId = StructuralObject.SetValidValue(value, "OwnerId");
                this.ReportPropertyChanged("OwnerId");
                this.OnOwnerIdChanged();
            }
        }
        private global::System.Int64 _OwnerId;
        partial void OnOwnerIdChanging(global::System.Int64 value);
        partial void OnOwnerIdChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 CitationId
        {
            get
            {
                return this._CitationId;
            }
            set
            {
                this.OnCitationIdChanging(value);
                this.ReportPropertyChanging("CitationId");
                // CitationId is set only by CreateCitation or by direct assignment, never by
                // Initialize.
                this._CitationId = StructuralObject.SetValidValue(value, "CitationId");
                this.ReportPropertyChanged("CitationId");
                this.OnCitationIdChanged();
            }
        }
        private global::System.Int64 _CitationId;
        partial void OnCitationIdChanging(global::System.Int64 value);
        partial void OnCitationIdChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime CreateDate
        {
            get
            {
                return this._CreateDate;
            }
            set
            {
                this.OnCreateDateChanging(value);
                this.ReportPropertyChanging("CreateDate");
                // The setter accepts any DateTime; the 1970 floor is applied only in Initialize.
                this._CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                this.ReportPropertyChanged("CreateDate");
                this.OnCreateDateChanged();
            }
        }
        private global::System.DateTime _CreateDate;
        partial void OnCreateDateChanging(global::System.DateTime value);
        partial void OnCreateDateChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
            set
            {
                this.OnModifyDateChanging(value);
                this.ReportPropertyChanging("ModifyDate");
                this._ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                this.ReportPropertyChanged("ModifyDate");
                this.OnModifyDateChanged();
            }
        }
        private global::System.DateTime _ModifyDate;
        partial void OnModifyDateChanging(global::System.DateTime value);
        partial void OnModifyDateChanged();

        #endregion

        #region Navigation Properties

        /// <summary>
        /// Reads and writes the entity at the Person end of FK_Citation_0 through the relationship
        /// manager; reading gives null when no related Person is loaded or attached. XmlIgnore and
        /// SoapIgnore leave it out of XML and SOAP serialization, while DataMember keeps it in
        /// data-contract serialization.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Sync.Data.Mappings", "FK_Citation_0", "Person")]
        public Person Person
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Citation_0", "Person").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Citation_0", "Person").Value = value;
            }
        }

        /// <summary>
        /// Exposes the EntityReference itself so callers can load or inspect the related Person
        /// without going through the Value property.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Person> PersonReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Citation_0", "Person");
            }
            set
            {
                // A null assignment is skipped, so setting this property to null never replaces
                // the existing reference; a non-null one is attached through
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Person>("Sync.Data.Mappings.FK_Citation_0", "Person", value);
                }
            }
        }

        #endregion

    }
}
