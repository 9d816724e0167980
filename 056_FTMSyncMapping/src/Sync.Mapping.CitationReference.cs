/*
 * CitationReference is an Entity Framework entity holding FtmId and AmtId identifiers, a person
 * id, a fact id, a citation id, and creation and modification dates. Initialize copies identifiers
 * and dates from the sync-data type of the same name, and CreateCitationReference sets every
 * non-nullable scalar in one call. Each setter calls a partial Changing hook, reports the change,
 * validates with StructuralObject.SetValidValue, reports completion and calls a partial Changed
 * hook.
 */
using System;

namespace FTM.Sync.Mapping
{
	using System;
	using System.Data.Objects.DataClasses;
	using System.Runtime.Serialization;
	using FTM.Sync.Data;

	[Serializable()]
	[EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="CitationReference")]
	[DataContractAttribute(IsReference=true)]
	public partial class CitationReference : EntityObject
	{
		/// <summary>
		/// The parameter type is fully qualified because inside this class the bare name
		/// CitationReference resolves to the class itself, not to the sync-data type from the using
		/// directive.
		/// </summary>
		public void Initialize(FTM.Sync.Data.CitationReference reference)
		{
			// FtmId is taken from ClientId. Both ids are non-nullable, so a null from the source
			// throws, and PersonId, FactId and CitationId are left unchanged.
			FtmId = reference.ClientId;
			AmtId = reference.AmtId;

			// Dates earlier than 1970-01-01 are lifted to it, so 1969-12-31 becomes 1970-01-01,
			// while later dates are kept as given.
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
        /// Create a new CitationReference object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="personId">Initial value of the PersonId property.</param>
        /// <param name="factId">Initial value of the FactId property.</param>
        /// <param name="citationId">Initial value of the CitationId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static CitationReference CreateCitationReference(long id, global::System.String ftmId, global::System.String amtId, global::System.Int64 personId, global::System.Int64 factId, global::System.Int64 citationId, global::System.DateTime createDate, global::System.DateTime modifyDate)
        {
            // Builds an entity with every scalar set; the three numeric ids are stored as given,
            // with no check against other tables here.
            CitationReference citationReference = new CitationReference();
            citationReference.Id = id;
            citationReference.FtmId = ftmId;
            citationReference.AmtId = amtId;
            citationReference.PersonId = personId;
            citationReference.FactId = factId;
            citationReference.CitationId = citationId;
            citationReference.CreateDate = createDate;
            citationReference.ModifyDate = modifyDate;
            return citationReference;
        }
        #region Primitive Properties
        
        /// <summary>
        /// The key setter returns without notifications when the value is unchanged; the other
        /// setters notify on every assignment.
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
                // Non-nullable string: SetValidValue throws a ConstraintException for null, and
                // AmtId below behaves the same.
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
                // PersonId, FactId and CitationId are plain Int64 values with no navigation
                // property in this class.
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
        public global::System.Int64 FactId
        {
            get
            {
                return this._FactId;
            }
            set
            {
                this.OnFactIdChanging(value);
                this.ReportPropertyChanging("FactId");
                // FactId is filled only through CreateCitationReference or by direct assignment;
                // Initialize does not set it.
                this._FactId = StructuralObject.SetValidValue(value, "FactId");
                this.ReportPropertyChanged("FactId");
                this.OnFactIdChanged();
            }
        }
        private global::System.Int64 _FactId;
        partial void OnFactIdChanging(global::System.Int64 value);
        partial void OnFactIdChanged();
        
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
                // The setter itself applies no 1970 floor; only Initialize clamps the dates.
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
                // In Initialize this receives the source's UpdateDate after the same clamp as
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
