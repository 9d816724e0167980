/*
 * Artifact is an Entity Framework entity holding an artifact's FtmId and AmtId identifiers, its
 * size, and its creation and modification dates. Initialize fills it from a sync-data artifact,
 * while CreateArtifact sets every non-nullable property in one call. Each property setter first
 * calls a partial Changing hook and reports the change to the entity's change tracking. It then
 * validates the value with StructuralObject.SetValidValue, reports completion and calls a partial
 * Changed hook, in that order.
 */
using System;

namespace FTM.Sync.Mapping
{
	using System;
	using System.Data.Objects.DataClasses;
	using System.Runtime.Serialization;
	using SdcArtifact = FTM.Sync.Data.Artifact;

	[Serializable()]
	[EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="Artifact")]
	[DataContractAttribute(IsReference=true)]
	public partial class Artifact : EntityObject
	{
		/// <summary>
		/// Copies identifiers and dates from the sync-data artifact, taking FtmId from its
		/// ClientId. FtmId and AmtId are non-nullable, so a null from the source throws from their
		/// setters.
		/// </summary>
		public void Initialize(SdcArtifact artifact)
		{
			AmtId = artifact.AmtId;
			FtmId = artifact.ClientId;
			long size;
			// Size arrives as text: "2048" is stored as 2048, while text that does not parse as a
			// long leaves Size as it was, which is 0 for a fresh entity.
			if (long.TryParse(artifact.Size, out size))
			{
				this.Size = size;
			}

			// Dates before 1970-01-01 are raised to that date, so a DateTime.MinValue from the
			// source is stored as 1970-01-01 00:00. A clamped date goes through the setter and its
			// change notifications twice, once with the source value and once with the floor.
			var earliestDate = new DateTime(1970, 1, 1);
			this.CreateDate = artifact.CreateDate;
			if (this.CreateDate < earliestDate)
			{
				this.CreateDate = earliestDate;
			}

			this.ModifyDate = artifact.UpdateDate;
			if (this.ModifyDate < earliestDate)
			{
				this.ModifyDate = earliestDate;
			}
		}
		
        /// <summary>
        /// Create a new Artifact object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="size">Initial value of the Size property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Artifact CreateArtifact(long id, global::System.String ftmId, global::System.String amtId, global::System.Int64 size, global::System.DateTime createDate, global::System.DateTime modifyDate)
        {
            // Sets the key first and then every other scalar; the call throws if ftmId or amtId is
            // null, because those setters reject null.
            Artifact artifact = new Artifact();
            artifact.Id = id;
            artifact.FtmId = ftmId;
            artifact.AmtId = amtId;
            artifact.Size = size;
            artifact.CreateDate = createDate;
            artifact.ModifyDate = modifyDate;
            return artifact;
        }
        #region Primitive Properties
        
        /// <summary>
        /// Entity key. Unlike the other setters, this one does nothing when the value is unchanged,
        /// so reassigning the same key raises no notifications.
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
        /// <summary>
        /// Partial hooks: without an implementing declaration the language removes these calls, so
        /// they do nothing unless another part of the class defines them.
        /// </summary>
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
                // The false argument marks the string as non-nullable, so SetValidValue throws a
                // ConstraintException for null instead of storing it.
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
        public global::System.Int64 Size
        {
            get
            {
                return this._Size;
            }
            set
            {
                this.OnSizeChanging(value);
                this.ReportPropertyChanging("Size");
                // Size is a non-nullable Int64 and no range is checked here, so a negative size is
                // stored as given.
                this._Size = StructuralObject.SetValidValue(value, "Size");
                this.ReportPropertyChanged("Size");
                this.OnSizeChanged();
            }
        }
        private global::System.Int64 _Size;
        partial void OnSizeChanging(global::System.Int64 value);
        partial void OnSizeChanged();
        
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
                // The setter stores any DateTime it receives; the 1970 floor is applied only in
                // Initialize, not here or in CreateArtifact.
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
                // In Initialize this receives the source's UpdateDate, clamped to the same 1970
                // floor as CreateDate.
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
