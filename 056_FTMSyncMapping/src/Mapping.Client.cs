/*
 * Defines three Entity Framework entity classes, Fact, Note and Person, that record how records on
 * one side of a sync line up with records on the other by holding an FtmId, an AmtId and create
 * and modify dates for each. Every scalar setter runs the same sequence: a partial "changing"
 * hook, ReportPropertyChanging, validation through StructuralObject.SetValidValue,
 * ReportPropertyChanged, then a partial "changed" hook, so the change tracker sees each write.
 * Fact and Person are joined through the FK_Fact_Person association, and Person also exposes
 * collections over two further associations. Each class has an Initialize method that copies
 * identifiers and dates from a matching Data entity and clamps dates older than 1970-01-01 up to
 * that minimum.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace FTM.Sync.Mapping
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="Fact")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Fact : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Fact object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="ownerId">Initial value of the OwnerId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Fact CreateFact(global::System.Int64 id, global::System.String ftmId, global::System.String amtId, global::System.Int64 ownerId, global::System.DateTime createDate, global::System.DateTime modifyDate)
        {
            // Values go through the public setters rather than the backing fields, so every
            // assignment raises change notifications and is validated. A null ftmId or amtId
            // therefore throws here. The Person link is not set by this factory and must be
            // assigned afterwards.
            Fact fact = new Fact();
            fact.Id = id;
            fact.FtmId = ftmId;
            fact.AmtId = amtId;
            fact.OwnerId = ownerId;
            fact.CreateDate = createDate;
            fact.ModifyDate = modifyDate;
            return fact;
        }
        #endregion
        #region Simple Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Id is the entity key, so the notifications and hooks run only when the value
                // really changes. Assigning the current key again does nothing and raises no
                // events.
                if (_Id != value)
                {
                    // The changing hook gets the new value while _Id still holds the old one, so a
                    // partial implementation can compare the two or reject the change by throwing.
                    OnIdChanging(value);
                    // ReportPropertyChanging must come before the field write so that the change
                    // tracker can capture the original value. ReportPropertyChanged then marks the
                    // property as modified.
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int64 _Id;
        /// <summary>
        /// These partial methods have no body in this part of the class. If no other part
        /// implements them, the compiler removes the calls, so the setter costs nothing extra.
        /// </summary>
        partial void OnIdChanging(global::System.Int64 value);
        partial void OnIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FtmId
        {
            get
            {
                return _FtmId;
            }
            set
            {
                // Unlike the key setter, this one has no equality check. Assigning the same string
                // again still raises both notifications and can mark the property as modified.
                OnFtmIdChanging(value);
                ReportPropertyChanging("FtmId");
                // The false argument marks the column as non-nullable, so SetValidValue throws a
                // ConstraintException for null. Because of that, _FtmId is never left null by this
                // setter.
                _FtmId = StructuralObject.SetValidValue(value, false, "FtmId");
                ReportPropertyChanged("FtmId");
                OnFtmIdChanged();
            }
        }
        private global::System.String _FtmId;
        partial void OnFtmIdChanging(global::System.String value);
        partial void OnFtmIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AmtId
        {
            get
            {
                return _AmtId;
            }
            set
            {
                OnAmtIdChanging(value);
                ReportPropertyChanging("AmtId");
                // Same non-null rule as FtmId: a null AmtId is rejected before the field is
                // written, and the Changed notification is never raised for it.
                _AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                ReportPropertyChanged("AmtId");
                OnAmtIdChanged();
            }
        }
        private global::System.String _AmtId;
        partial void OnAmtIdChanging(global::System.String value);
        partial void OnAmtIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 OwnerId
        {
            get
            {
                return _OwnerId;
            }
            set
            {
                OnOwnerIdChanging(value);
                ReportPropertyChanging("OwnerId");
                // This is a plain Int64 column. Writing it does not change the Person or
                // PersonReference navigation properties below, which go through the relationship
                // manager instead.
                _OwnerId = StructuralObject.SetValidValue(value, "OwnerId");
                ReportPropertyChanged("OwnerId");
                OnOwnerIdChanged();
            }
        }
        private global::System.Int64 _OwnerId;
        partial void OnOwnerIdChanging(global::System.Int64 value);
        partial void OnOwnerIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                OnCreateDateChanging(value);
                ReportPropertyChanging("CreateDate");
                // DateTime is a value type, so there is no null case to reject. The value is
                // stored as given, and any range clamping happens only in Initialize.
                _CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                ReportPropertyChanged("CreateDate");
                OnCreateDateChanged();
            }
        }
        private global::System.DateTime _CreateDate;
        partial void OnCreateDateChanging(global::System.DateTime value);
        partial void OnCreateDateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                OnModifyDateChanging(value);
                ReportPropertyChanging("ModifyDate");
                _ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                ReportPropertyChanged("ModifyDate");
                OnModifyDateChanged();
            }
        }
        private global::System.DateTime _ModifyDate;
        partial void OnModifyDateChanging(global::System.DateTime value);
        partial void OnModifyDateChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Sync.Data.Mappings", "FK_Fact_Person", "Person")]
        public Person Person
        {
            get
            {
                // The related Person comes from the EntityReference for FK_Fact_Person. The result
                // is null when no Person is attached or loaded for this Fact.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Fact_Person", "Person").Value;
            }
            // Assigning a Person sets the reference's Value and goes through the relationship
            // manager. Assigning null removes the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Fact_Person", "Person").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Person> PersonReference
        {
            get
            {
                // This returns the same EntityReference object that the Person property reads
                // through. Callers use it for operations on the link itself rather than on the
                // related Person.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Fact_Person", "Person");
            }
            set
            {
                // Null is ignored so that a serializer writing an empty member cannot clear an
                // existing reference. A non-null value initializes the relationship from the given
                // reference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Person>("Sync.Data.Mappings.FK_Fact_Person", "Person", value);
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Initialize the Fact entity based on the given FTM Sync entity.
        /// </summary>
        /// <param name="fact">The Fact whose identifiers and dates are copied.</param>
        #region FTM Sync methods
        public void Initialize(Data.Fact fact)
        {
            // Only AmtId, FtmId and the two dates are copied. Id, OwnerId and the Person link keep
            // whatever values they already had, so callers set those separately.
            AmtId = fact.AmtId;
            // The string FtmId column is filled from the source's ClientId, so a null ClientId
            // throws in the FtmId setter.
            FtmId = fact.ClientId;
            // This floor of 1970-01-01 is applied to both dates below, so stored dates never fall
            // before it.
            var minimumDate = new DateTime(1970, 1, 1);
            CreateDate = fact.CreateDate;
            // The comparison reads back the value just set. For example, a source CreateDate of
            // DateTime.MinValue fails the test and is replaced by 1970-01-01, while any later date
            // is kept unchanged. A clamped date is therefore written twice, and each write raises
            // change notifications.
            if (CreateDate < minimumDate)
                CreateDate = minimumDate;
            // ModifyDate comes from the source's UpdateDate and is clamped by the same rule as
            // CreateDate.
            ModifyDate = fact.UpdateDate;
            if (ModifyDate < minimumDate)
                ModifyDate = minimumDate;
        }
        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="Note")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Note : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Note object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="ownerId">Initial value of the OwnerId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        /// <param name="ownerType">Initial value of the OwnerType property.</param>
        /// <param name="isResearchNote">Initial value of the IsResearchNote property.</param>
        /// <param name="isPrivate">Initial value of the IsPrivate property.</param>
        public static Note CreateNote(global::System.Int64 id, global::System.String amtId, global::System.String ftmId, global::System.Int64 ownerId, global::System.DateTime createDate, global::System.DateTime modifyDate, global::System.Int16 ownerType, global::System.Int16 isResearchNote, global::System.Int16 isPrivate)
        {
            // As with CreateFact, every value passes through its setter. Null amtId or ftmId
            // throws, and the three Int16 arguments are stored exactly as given.
            Note note = new Note();
            note.Id = id;
            note.AmtId = amtId;
            note.FtmId = ftmId;
            note.OwnerId = ownerId;
            note.CreateDate = createDate;
            note.ModifyDate = modifyDate;
            note.OwnerType = ownerType;
            note.IsResearchNote = isResearchNote;
            note.IsPrivate = isPrivate;
            return note;
        }
        #endregion
        #region Simple Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Id is Note's entity key, so the hooks and notifications run only when the value
                // actually changes.
                if (_Id != value)
                {
                    OnIdChanging(value);
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value, "Id");
                    ReportPropertyChanged("Id");
                    OnIdChanged();
                }
            }
        }
        private global::System.Int64 _Id;
        partial void OnIdChanging(global::System.Int64 value);
        partial void OnIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AmtId
        {
            get
            {
                return _AmtId;
            }
            set
            {
                OnAmtIdChanging(value);
                ReportPropertyChanging("AmtId");
                // A null AmtId is rejected with a ConstraintException because the column is
                // declared non-nullable.
                _AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                ReportPropertyChanged("AmtId");
                OnAmtIdChanged();
            }
        }
        private global::System.String _AmtId;
        partial void OnAmtIdChanging(global::System.String value);
        partial void OnAmtIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FtmId
        {
            get
            {
                return _FtmId;
            }
            set
            {
                OnFtmIdChanging(value);
                ReportPropertyChanging("FtmId");
                // FtmId on Note is a non-nullable string, unlike Person, whose FtmId is an Int64
                // key.
                _FtmId = StructuralObject.SetValidValue(value, false, "FtmId");
                ReportPropertyChanged("FtmId");
                OnFtmIdChanged();
            }
        }
        private global::System.String _FtmId;
        partial void OnFtmIdChanging(global::System.String value);
        partial void OnFtmIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 OwnerId
        {
            get
            {
                return _OwnerId;
            }
            set
            {
                OnOwnerIdChanging(value);
                ReportPropertyChanging("OwnerId");
                // OwnerId is a plain Int64. Note has no navigation property, so nothing here links
                // it to another entity.
                _OwnerId = StructuralObject.SetValidValue(value, "OwnerId");
                ReportPropertyChanged("OwnerId");
                OnOwnerIdChanged();
            }
        }
        private global::System.Int64 _OwnerId;
        partial void OnOwnerIdChanging(global::System.Int64 value);
        partial void OnOwnerIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                OnCreateDateChanging(value);
                ReportPropertyChanging("CreateDate");
                _CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                ReportPropertyChanged("CreateDate");
                OnCreateDateChanged();
            }
        }
        private global::System.DateTime _CreateDate;
        partial void OnCreateDateChanging(global::System.DateTime value);
        partial void OnCreateDateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                OnModifyDateChanging(value);
                ReportPropertyChanging("ModifyDate");
                _ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                ReportPropertyChanged("ModifyDate");
                OnModifyDateChanged();
            }
        }
        private global::System.DateTime _ModifyDate;
        partial void OnModifyDateChanging(global::System.DateTime value);
        partial void OnModifyDateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 OwnerType
        {
            get
            {
                return _OwnerType;
            }
            set
            {
                OnOwnerTypeChanging(value);
                ReportPropertyChanging("OwnerType");
                // OwnerType is stored as Int16. Initialize fills it by an explicit cast, so the
                // setter only ever sees the already-narrowed value.
                _OwnerType = StructuralObject.SetValidValue(value, "OwnerType");
                ReportPropertyChanged("OwnerType");
                OnOwnerTypeChanged();
            }
        }
        private global::System.Int16 _OwnerType;
        partial void OnOwnerTypeChanging(global::System.Int16 value);
        partial void OnOwnerTypeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 IsResearchNote
        {
            get
            {
                return _IsResearchNote;
            }
            set
            {
                OnIsResearchNoteChanging(value);
                ReportPropertyChanging("IsResearchNote");
                // IsResearchNote is a flag stored in an Int16 column. Initialize writes only 1 or
                // 0, but this setter accepts any Int16.
                _IsResearchNote = StructuralObject.SetValidValue(value, "IsResearchNote");
                ReportPropertyChanged("IsResearchNote");
                OnIsResearchNoteChanged();
            }
        }
        private global::System.Int16 _IsResearchNote;
        partial void OnIsResearchNoteChanging(global::System.Int16 value);
        partial void OnIsResearchNoteChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int16 IsPrivate
        {
            get
            {
                return _IsPrivate;
            }
            set
            {
                OnIsPrivateChanging(value);
                ReportPropertyChanging("IsPrivate");
                // IsPrivate follows the same Int16 flag convention as IsResearchNote.
                _IsPrivate = StructuralObject.SetValidValue(value, "IsPrivate");
                ReportPropertyChanged("IsPrivate");
                OnIsPrivateChanged();
            }
        }
        private global::System.Int16 _IsPrivate;
        partial void OnIsPrivateChanging(global::System.Int16 value);
        partial void OnIsPrivateChanged();

        #endregion

    
        #region FTM Sync methods

        /// <summary>
        /// Initialize the Note entity based on the given FTM Sync entity.
        /// </summary>
        /// <param name="note">The note whose identifiers, flags and dates are copied.</param>
        public void Initialize(Data.Note note)
        {
            // AmtId, FtmId, the two flags, OwnerType and both dates are copied here. Id and
            // OwnerId are left as they were.
            AmtId = note.AmtId;
            // The string FtmId comes from the source's Id, so a null source Id throws in the
            // setter.
            FtmId = note.Id;
            // The explicit short cast narrows whatever numeric type OwnerType has. A value outside
            // the Int16 range would not fit, so such a source value should be expected to fail the
            // conversion rather than be stored intact.
            OwnerType = (short)note.OwnerType;
            // Booleans become Int16 flags: true maps to 1 and false maps to 0.
            IsPrivate = note.IsPrivate ? (short)1 : (short)0;
            IsResearchNote = note.IsResearchNote ? (short)1 : (short)0;
            // The same 1970-01-01 floor as in Fact.Initialize applies to both Note dates.
            var minimumDate = new DateTime(1970, 1, 1);
            CreateDate = note.CreateDate;
            // If the stored CreateDate is earlier than the floor, it is written a second time with
            // the minimum, which raises a second pair of change notifications.
            if (CreateDate < minimumDate)
                CreateDate = minimumDate;
            ModifyDate = note.UpdateDate;
            // ModifyDate is taken from UpdateDate and gets the same floor check as CreateDate.
            if (ModifyDate < minimumDate)
                ModifyDate = minimumDate;
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="Sync.Data.Mappings", Name="Person")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Person : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Person object.
        /// </summary>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Person CreatePerson(global::System.Int64 ftmId, global::System.String amtId, global::System.DateTime createDate, global::System.DateTime modifyDate)
        {
            // Person's key is the Int64 FtmId, not a separate Id. FamilySearchId is nullable, so
            // it is not required by this factory and starts as null.
            Person person = new Person();
            person.FtmId = ftmId;
            person.AmtId = amtId;
            person.CreateDate = createDate;
            person.ModifyDate = modifyDate;
            return person;
        }
        #endregion
        #region Simple Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int64 FtmId
        {
            get
            {
                return _FtmId;
            }
            set
            {
                // FtmId is the key here, so, as with Id on the other entities, nothing is raised
                // unless the value differs from the current one.
                if (_FtmId != value)
                {
                    OnFtmIdChanging(value);
                    ReportPropertyChanging("FtmId");
                    _FtmId = StructuralObject.SetValidValue(value, "FtmId");
                    ReportPropertyChanged("FtmId");
                    OnFtmIdChanged();
                }
            }
        }
        private global::System.Int64 _FtmId;
        partial void OnFtmIdChanging(global::System.Int64 value);
        partial void OnFtmIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String AmtId
        {
            get
            {
                return _AmtId;
            }
            set
            {
                OnAmtIdChanging(value);
                ReportPropertyChanging("AmtId");
                _AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                ReportPropertyChanged("AmtId");
                OnAmtIdChanged();
            }
        }
        private global::System.String _AmtId;
        partial void OnAmtIdChanging(global::System.String value);
        partial void OnAmtIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String FamilySearchId
        {
            get
            {
                return _FamilySearchId;
            }
            set
            {
                OnFamilySearchIdChanging(value);
                ReportPropertyChanging("FamilySearchId");
                // The true argument allows null, so FamilySearchId is the one string column in
                // this file that can be left empty.
                _FamilySearchId = StructuralObject.SetValidValue(value, true, "FamilySearchId");
                ReportPropertyChanged("FamilySearchId");
                OnFamilySearchIdChanged();
            }
        }
        private global::System.String _FamilySearchId;
        partial void OnFamilySearchIdChanging(global::System.String value);
        partial void OnFamilySearchIdChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                OnCreateDateChanging(value);
                ReportPropertyChanging("CreateDate");
                _CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                ReportPropertyChanged("CreateDate");
                OnCreateDateChanged();
            }
        }
        private global::System.DateTime _CreateDate;
        partial void OnCreateDateChanging(global::System.DateTime value);
        partial void OnCreateDateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                OnModifyDateChanging(value);
                ReportPropertyChanging("ModifyDate");
                _ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                ReportPropertyChanged("ModifyDate");
                OnModifyDateChanged();
            }
        }
        private global::System.DateTime _ModifyDate;
        partial void OnModifyDateChanging(global::System.DateTime value);
        partial void OnModifyDateChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Sync.Data.Mappings", "FK_Fact_Person", "Fact")]
        public EntityCollection<Fact> Facts
        {
            get
            {
                // This is the collection end of FK_Fact_Person, the same association that
                // Fact.Person reads. Adding a Fact here and setting that Fact's Person both
                // describe the same link.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Fact>("Sync.Data.Mappings.FK_Fact_Person", "Fact");
            }
            set
            {
                // Null is ignored, and a non-null collection initializes the relationship. This
                // matches the reference setter on Fact.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Fact>("Sync.Data.Mappings.FK_Fact_Person", "Fact", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Sync.Data.Mappings", "FK_Relationship_Person", "Relationship")]
        public EntityCollection<Relationship> Relationships
        {
            get
            {
                // The collection comes from the FK_Relationship_Person association, using the role
                // name "Relationship".
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Relationship>("Sync.Data.Mappings.FK_Relationship_Person", "Relationship");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Relationship>("Sync.Data.Mappings.FK_Relationship_Person", "Relationship", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("Sync.Data.Mappings", "FK_Citation_0", "Citation")]
        public EntityCollection<Citation> Citations
        {
            get
            {
                // The collection comes from the FK_Citation_0 association, using the role name
                // "Citation".
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Citation>("Sync.Data.Mappings.FK_Citation_0", "Citation");
            }
            set
            {
                // As with the other collection setters, a null assignment leaves the existing
                // collection untouched.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Citation>("Sync.Data.Mappings.FK_Citation_0", "Citation", value);
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Initialize the Person entity based on the given FTM Sync entity.
        /// </summary>
        /// <param name="person">The Person whose identifiers and dates are copied.</param>
        #region FTM Sync methods
        public void Initialize(Data.Person person)
        {
            // Only AmtId, the key and the dates are copied. FamilySearchId and the collections are
            // not touched.
            AmtId = person.AmtId;
            // The source Id is a string but the key is Int64, so long.Parse converts it. A null,
            // non-numeric or out-of-range Id throws before any dates are copied, although AmtId
            // has already been assigned by then.
            FtmId = long.Parse(person.Id);
            // The same 1970-01-01 floor is used for Person dates as for Fact and Note.
            var minimumDate = new DateTime(1970, 1, 1);
            CreateDate = person.CreateDate;
            // For example, a source CreateDate of DateTime.MinValue is replaced by 1970-01-01,
            // while any date from 1970-01-01 onward is stored unchanged.
            if (CreateDate < minimumDate)
                CreateDate = minimumDate;
            ModifyDate = person.UpdateDate;
            // ModifyDate is taken from UpdateDate and clamped the same way, so both dates always
            // end at or after the floor.
            if (ModifyDate < minimumDate)
                ModifyDate = minimumDate;
        }
        #endregion
    }
    #endregion
}
