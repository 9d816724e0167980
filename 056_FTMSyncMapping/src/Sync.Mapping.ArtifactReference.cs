/*
 * ArtifactReference is an Entity Framework entity holding FtmId and AmtId identifiers, an owner
 * id, a numeric Type, a person id and two dates. Its Initialize takes a sync-data Identity and
 * copies only the dates, so identifiers and ids must be set separately. OwnerType gives an enum
 * view over the stored Type integer. Every scalar setter runs a partial Changing hook, a change
 * report, SetValidValue, a second change report and a partial Changed hook, in that order.
 */
using System;

namespace FTM.Sync.Mapping
{
	using System;
	using System.Data.Objects.DataClasses;
	using System.Runtime.Serialization;
	using FTM.Sync.Data;

	[Serializable()]
	[EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="ArtifactReference")]
	[DataContractAttribute(IsReference=true)]
	public partial class ArtifactReference : EntityObject
	{
		/// <summary>
		/// Copies only CreateDate and UpdateDate from the identity; FtmId, AmtId, OwnerId, Type and
		/// PersonId keep whatever values they already had.
		/// </summary>
		public void Initialize(Identity reference)
		{
			// Dates earlier than 1970-01-01 are replaced by that date. For example, a source
			// CreateDate of 1900-05-01 is stored as 1970-01-01, while 2012-03-04 is kept
			// unchanged.
			var earliestDate = new DateTime(1970, 1, 1);
			this.CreateDate = reference.CreateDate;
			if (this.CreateDate < earliestDate)
			{
				this.CreateDate = earliestDate;
			}

			this.ModifyDate = reference.UpdateDate;
			if (this.ModifyDate < earliestDate)
			{
				this.ModifyDate = earliestDate;
			}
		}

		/// <summary>
		/// Casts between the enum and the stored int with no range check, so a Type that matches no
		/// OwnerType member still comes back as that number cast to OwnerType. Setting this
		/// property goes through the Type setter and raises its notifications.
		/// </summary>
		public OwnerType OwnerType
		{
			get { return (OwnerType)this.Type; }
			set { this.Type = (int)value; }
		}

        /// <summary>
        /// Create a new ArtifactReference object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="ownerId">Initial value of the OwnerId property.</param>
        /// <param name="type">Initial value of the Type property.</param>
        /// <param name="personId">Initial value of the PersonId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static ArtifactReference CreateArtifactReference(long id, global::System.String ftmId, global::System.String amtId, global::System.Int64 ownerId, global::System.Int32 type, global::System.Int64 personId, global::System.DateTime createDate, global::System.DateTime modifyDate)
        {
            // Builds an entity with every non-nullable scalar set; ftmId and amtId must be
            // non-null or their setters throw.
            ArtifactReference artifactReference = new ArtifactReference();
            artifactReference.Id = id;
            artifactReference.FtmId = ftmId;
            artifactReference.AmtId = amtId;
            artifactReference.OwnerId = ownerId;
            artifactReference.Type = type;
            artifactReference.PersonId = personId;
            artifactReference.CreateDate = createDate;
            artifactReference.ModifyDate = modifyDate;
            return artifactReference;
        }
        #region Primitive Properties
        
        /// <summary>
        /// Key property: the setter skips everything when the new value equals the current one,
        /// whereas every other setter here reports a change even for an identical value.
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
                // Passing false for nullability makes SetValidValue throw a ConstraintException on
                // null; AmtId below behaves the same.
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
                // OwnerId is a plain Int64 with no relationship property in this class, so nothing
                // here checks that it matches an existing row.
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
        public global::System.Int32 Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                this.OnTypeChanging(value);
                this.ReportPropertyChanging("Type");
                // Type holds the OwnerType value as an int; writing it directly bypasses the enum
                // view but raises the same notifications.
                this._Type = StructuralObject.SetValidValue(value, "Type");
                this.ReportPropertyChanged("Type");
                this.OnTypeChanged();
            }
        }
        private global::System.Int32 _Type;
        partial void OnTypeChanging(global::System.Int32 value);
        partial void OnTypeChanged();
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 PersonId
        {
            get
            {
                return this._PersonId;
            }
            set
            {
                this.OnPersonIdChanging(value);
                this.ReportPropertyChanging("PersonId");
                // PersonId is set only by CreateArtifactReference or by direct assignment;
                // Initialize leaves it alone.
                this._PersonId = StructuralObject.SetValidValue(value, "PersonId");
                this.ReportPropertyChanged("PersonId");
                this.OnPersonIdChanged();
            }
        }
        private global::System.Int64 _PersonId;
        partial void OnPersonIdChanging(global::System.Int64 value);
        partial void OnPersonIdChanged();
        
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
                // The setter enforces no date floor; the 1970 clamp happens only in Initialize.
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
                // Filled from the identity's UpdateDate in Initialize, after the same clamp as
                // CreateDate.
                this._ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                this.ReportPropertyChanged("ModifyDate");
                this.OnModifyDateChanged();
            }
        }
        private global::System.DateTime _ModifyDate;
        partial void OnModifyDateChanging(global::System.DateTime value);
        partial void OnModifyDateChanged();

        #endregion
    }
}
