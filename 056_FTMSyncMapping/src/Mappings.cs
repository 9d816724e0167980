/*
 * Defines Entity Framework entity classes of the Sync.Data.Mappings model that pair a record's
 * FTM.Sync.Data ClientId with its AmtId, along with creation and modification times, for
 * relationships, repositories, sources and web links. Each Initialize method copies these values
 * from the matching FTM.Sync.Data object, parsing numeric identifiers with long.Parse and raising
 * any date before 1970 to that floor. The static Create methods instead build an entity from
 * explicit values, including the key Id, which no Initialize method sets. Every property setter
 * reports its change to the entity's change tracker. Relationship and Weblink reach their Person
 * through the relationship manager rather than through a stored field.
 */
using FTM.Sync.Data;
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Data.SQLite;
using System.Runtime.Serialization;
namespace FTM.Sync.Mapping {
    /// <summary>
    /// Serializable allows binary serialization. DataContract with IsReference true makes the data
    /// contract serializer write each instance once and refer back to it, so a graph that reaches
    /// the same entity twice, for example through Person, does not recurse. EdmEntityType binds the
    /// class to the Relationship entity type of the Sync.Data.Mappings model, which is how an
    /// object context materializes and saves it.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "Sync.Data.Mappings", Name = "Relationship")]
    public class Relationship : EntityObject {
        #region Public Methods
        /// <summary>
        /// Fills the entity from a FTM.Sync.Data.Relationship and leaves Id as it was. The three
        /// numeric columns are not read from the source object but cut out of its ClientId. If a
        /// part is not a valid Int64 string, long.Parse throws, and by then FtmId, AmtId and Type
        /// are already assigned.
        /// </summary>
        public void Initialize(FTM.Sync.Data.Relationship relationship) {
            RelationshipComposite rc = new RelationshipComposite();
            // rc is freshly constructed, and this call is the only thing here that hands it the
            // ClientId, so the Source, Target and Id reads below depend on it running first.
            rc.ParseFtmRelationship(relationship.ClientId);
            // Keeps the whole composite ClientId as a string, while Repository, Source and Weblink
            // store a parsed long. The string setter rejects null.
            this.FtmId = relationship.ClientId;
            this.AmtId = relationship.AmtId;
            // The explicit cast stores Role as its integer value in the Int32 Type column.
            this.Type = (int)relationship.Role;
            // Source becomes PersonId and Target becomes OtherId, which keeps the direction of the
            // pair. The composite's Id becomes OwnerId, not the entity key Id.
            this.PersonId = long.Parse(rc.Source);
            this.OtherId = long.Parse(rc.Target);
            this.OwnerId = long.Parse(rc.Id);
            // Floor for both timestamps. An earlier value, such as the DateTime default in year 1,
            // is replaced by the start of 1970, and later values pass through unchanged. The
            // comparison orders by ticks alone, so DateTime.Kind plays no part.
            DateTime dateTime = new DateTime(1970, 1, 1);
            // Both the raw assignment and the clamped one go through the setter, so a clamped date
            // raises the change notifications twice.
            this.CreateDate = relationship.CreateDate; if (this.CreateDate < dateTime) { this.CreateDate = dateTime; }
            // The source's UpdateDate maps to ModifyDate and gets the same floor.
            this.ModifyDate = relationship.UpdateDate; if (this.ModifyDate < dateTime) { this.ModifyDate = dateTime; }
        }
        #endregion
        #region Factory Method
        /// <summary>
        /// Create a new Relationship object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="personId">Initial value of the PersonId property.</param>
        /// <param name="otherId">Initial value of the OtherId property.</param>
        /// <param name="type">Initial value of the Type property.</param>
        /// <param name="ownerId">Initial value of the OwnerId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Relationship CreateRelationship(global::System.Int64 id, global::System.String ftmId, global::System.String amtId, global::System.Int64 personId, global::System.Int64 otherId, global::System.Int32 type, global::System.Int64 ownerId, global::System.DateTime createDate, global::System.DateTime modifyDate) {
            // Sets every non-nullable property, including the key Id, in one call. Each assignment
            // runs through its setter, so a null ftmId or amtId throws from SetValidValue before
            // the object is returned. Unlike Initialize, this applies no date floor.
            Relationship relationship = new Relationship();
            relationship.Id = id;
            relationship.FtmId = ftmId;
            relationship.AmtId = amtId;
            relationship.PersonId = personId;
            relationship.OtherId = otherId;
            relationship.Type = type;
            relationship.OwnerId = ownerId;
            relationship.CreateDate = createDate;
            relationship.ModifyDate = modifyDate;
            return relationship;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// EntityKeyProperty true marks Id as the entity key that the context uses to identify this
        /// object.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 Id {
            get {
                return this._Id;
            }
            set {
                // Unlike the other setters, Id reports a change only when the value differs. For
                // example, passing id 0 to CreateRelationship on a new object, whose field starts
                // at 0, raises no notification.
                if (this._Id != value) {
                    this.ReportPropertyChanging("Id");
                    this._Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int64 _Id;
        /// <summary>
        /// String column that holds the composite ClientId when filled by Initialize.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String FtmId {
            get {
                return this._FtmId;
            }
            set {
                this.ReportPropertyChanging("FtmId");
                // The false argument declares the value non-nullable, so SetValidValue throws a
                // ConstraintException on null instead of storing it.
                this._FtmId = StructuralObject.SetValidValue(value, false, "FtmId");
                this.ReportPropertyChanged("FtmId");
            }
        }
        private global::System.String _FtmId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String AmtId {
            get {
                return this._AmtId;
            }
            set {
                this.ReportPropertyChanging("AmtId");
                // AmtId is required in the same way as FtmId, so null is rejected.
                this._AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                this.ReportPropertyChanged("AmtId");
            }
        }
        private global::System.String _AmtId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 PersonId {
            get {
                return this._PersonId;
            }
            set {
                this.ReportPropertyChanging("PersonId");
                this._PersonId = StructuralObject.SetValidValue(value, "PersonId");
                this.ReportPropertyChanged("PersonId");
            }
        }
        private global::System.Int64 _PersonId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 OtherId {
            get {
                return this._OtherId;
            }
            set {
                this.ReportPropertyChanging("OtherId");
                this._OtherId = StructuralObject.SetValidValue(value, "OtherId");
                this.ReportPropertyChanged("OtherId");
            }
        }
        private global::System.Int64 _OtherId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int32 Type {
            get {
                return this._Type;
            }
            set {
                this.ReportPropertyChanging("Type");
                this._Type = StructuralObject.SetValidValue(value, "Type");
                this.ReportPropertyChanged("Type");
            }
        }
        private global::System.Int32 _Type;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 OwnerId {
            get {
                return this._OwnerId;
            }
            set {
                this.ReportPropertyChanging("OwnerId");
                this._OwnerId = StructuralObject.SetValidValue(value, "OwnerId");
                this.ReportPropertyChanged("OwnerId");
            }
        }
        private global::System.Int64 _OwnerId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                this.ReportPropertyChanging("CreateDate");
                this._CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                this.ReportPropertyChanged("CreateDate");
            }
        }
        private global::System.DateTime _CreateDate;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime ModifyDate {
            get {
                return this._ModifyDate;
            }
            set {
                this.ReportPropertyChanging("ModifyDate");
                this._ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                this.ReportPropertyChanged("ModifyDate");
            }
        }
        private global::System.DateTime _ModifyDate;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Reads and writes the Person at the Person end of FK_Relationship_Person through the
        /// relationship manager, so the value is whatever the context has loaded or attached, and
        /// it is null when nothing is loaded. XmlIgnore and SoapIgnore keep the XML and SOAP
        /// serializers out of the Person graph, while DataMember still includes it for the data
        /// contract serializer.
        /// </summary>
        [DataMember()]
        [EdmRelationshipNavigationProperty("Sync.Data.Mappings", "FK_Relationship_Person", "Person")]
        [System.Xml.Serialization.XmlIgnore()]
        [System.Xml.Serialization.SoapIgnore()]
        public Person Person {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Relationship_Person", "Person").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Relationship_Person", "Person").Value = value;
            }
        }
        /// <summary>
        /// Exposes the EntityReference itself, which callers can use to load Person or read its key
        /// without loading it. Browsable false hides it from property grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Person> PersonReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Relationship_Person", "Person");
            }
            set {
                // A null assignment is ignored and leaves the current reference in place. A
                // non-null one is adopted as this entity's end of the relationship, which lets the
                // data contract serializer restore it.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Person>("Sync.Data.Mappings.FK_Relationship_Person", "Person", value);
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Follows the same pattern as Relationship, mapped to the Repository entity type, but it has
    /// no navigation property and stores FtmId as a parsed long.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "Sync.Data.Mappings", Name = "Repository")]
    public class Repository : EntityObject {
        #region Public Methods
        /// <summary>
        /// Copies AmtId, parses ClientId into FtmId and floors both dates, leaving Id untouched. A
        /// ClientId of "42" gives FtmId 42. A non-numeric, null or out-of-range one makes
        /// long.Parse throw after AmtId is already set.
        /// </summary>
        public void Initialize(FTM.Sync.Data.Repository repository) {
            this.AmtId = repository.AmtId;
            this.FtmId = long.Parse(repository.ClientId);
            // Any date before the start of 1970 is raised to it. Later dates are kept as given.
            DateTime dateTime = new DateTime(1970, 1, 1);
            this.CreateDate = repository.CreateDate; if (this.CreateDate < dateTime) { this.CreateDate = dateTime; }
            this.ModifyDate = repository.UpdateDate; if (this.ModifyDate < dateTime) { this.ModifyDate = dateTime; }
        }
        #endregion
        #region Factory Method
        /// <summary>
        /// Create a new Repository object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Repository CreateRepository(global::System.Int64 id, global::System.Int64 ftmId, global::System.String amtId, global::System.DateTime createDate, global::System.DateTime modifyDate) {
            // Takes FtmId already as a long and applies no date floor, so the caller is
            // responsible for the range of its dates.
            Repository repository = new Repository();
            repository.Id = id;
            repository.FtmId = ftmId;
            repository.AmtId = amtId;
            repository.CreateDate = createDate;
            repository.ModifyDate = modifyDate;
            return repository;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// Key column. Its setter skips notifications when the value is unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 Id {
            get {
                return this._Id;
            }
            set {
                if (this._Id != value) {
                    this.ReportPropertyChanging("Id");
                    this._Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int64 _Id;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 FtmId {
            get {
                return this._FtmId;
            }
            set {
                this.ReportPropertyChanging("FtmId");
                this._FtmId = StructuralObject.SetValidValue(value, "FtmId");
                this.ReportPropertyChanged("FtmId");
            }
        }
        private global::System.Int64 _FtmId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String AmtId {
            get {
                return this._AmtId;
            }
            set {
                this.ReportPropertyChanging("AmtId");
                this._AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                this.ReportPropertyChanged("AmtId");
            }
        }
        private global::System.String _AmtId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                this.ReportPropertyChanging("CreateDate");
                this._CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                this.ReportPropertyChanged("CreateDate");
            }
        }
        private global::System.DateTime _CreateDate;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime ModifyDate {
            get {
                return this._ModifyDate;
            }
            set {
                this.ReportPropertyChanging("ModifyDate");
                this._ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                this.ReportPropertyChanged("ModifyDate");
            }
        }
        private global::System.DateTime _ModifyDate;
        #endregion
    }
    /// <summary>
    /// Declares no members and, unlike the classes around it, has no entity attributes or base
    /// class.
    /// </summary>
    public class Settings {
    }
    /// <summary>
    /// Same shape as Repository, mapped to the Source entity type of the model.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "Sync.Data.Mappings", Name = "Source")]
    public class Source : EntityObject {
        #region Public Methods
        /// <summary>
        /// Copies AmtId, parses ClientId into FtmId and floors both dates, leaving Id as it was. A
        /// ClientId that long.Parse rejects throws after AmtId is set.
        /// </summary>
        public void Initialize(FTM.Sync.Data.Source source) {
            this.AmtId = source.AmtId;
            this.FtmId = long.Parse(source.ClientId);
            // Floor shared by both dates below. Values before the start of 1970 are raised to it.
            DateTime dateTime = new DateTime(1970, 1, 1);
            this.CreateDate = source.CreateDate; if (this.CreateDate < dateTime) { this.CreateDate = dateTime; }
            this.ModifyDate = source.UpdateDate; if (this.ModifyDate < dateTime) { this.ModifyDate = dateTime; }
        }
        #endregion
        #region Factory Method
        /// <summary>
        /// Create a new Source object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Source CreateSource(global::System.Int64 id, global::System.Int64 ftmId, global::System.String amtId, global::System.DateTime createDate, global::System.DateTime modifyDate) {
            // Assigns every column, including the key, with no parsing and no date floor.
            Source source = new Source();
            source.Id = id;
            source.FtmId = ftmId;
            source.AmtId = amtId;
            source.CreateDate = createDate;
            source.ModifyDate = modifyDate;
            return source;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// Key column. An unchanged value raises no notification.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 Id {
            get {
                return this._Id;
            }
            set {
                if (this._Id != value) {
                    this.ReportPropertyChanging("Id");
                    this._Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int64 _Id;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 FtmId {
            get {
                return this._FtmId;
            }
            set {
                this.ReportPropertyChanging("FtmId");
                this._FtmId = StructuralObject.SetValidValue(value, "FtmId");
                this.ReportPropertyChanged("FtmId");
            }
        }
        private global::System.Int64 _FtmId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String AmtId {
            get {
                return this._AmtId;
            }
            set {
                this.ReportPropertyChanging("AmtId");
                this._AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                this.ReportPropertyChanged("AmtId");
            }
        }
        private global::System.String _AmtId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                this.ReportPropertyChanging("CreateDate");
                this._CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                this.ReportPropertyChanged("CreateDate");
            }
        }
        private global::System.DateTime _CreateDate;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime ModifyDate {
            get {
                return this._ModifyDate;
            }
            set {
                this.ReportPropertyChanging("ModifyDate");
                this._ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                this.ReportPropertyChanged("ModifyDate");
            }
        }
        private global::System.DateTime _ModifyDate;
        #endregion
    }
    /// <summary>
    /// Like Source, but it adds an OwnerId column and a Person navigation property over
    /// FK_Weblink_Person.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "Sync.Data.Mappings", Name = "Weblink")]
    public class Weblink : EntityObject {
        #region Public Methods
        /// <summary>
        /// Copies AmtId, parses ClientId into FtmId and floors both dates, leaving Id as it was. As
        /// in the other classes, a ClientId that is not an Int64 string makes long.Parse throw.
        /// </summary>
        public void Initialize(FTM.Sync.Data.Weblink webLink) {
            this.AmtId = webLink.AmtId;
            this.FtmId = long.Parse(webLink.ClientId);
            // Dates earlier than this floor, such as the year-1 default, are replaced by it.
            DateTime dateTime = new DateTime(1970, 1, 1);
            this.CreateDate = webLink.CreateDate; if (this.CreateDate < dateTime) { this.CreateDate = dateTime; }
            this.ModifyDate = webLink.UpdateDate; if (this.ModifyDate < dateTime) { this.ModifyDate = dateTime; }
        }
        #endregion
        #region Factory Method
        /// <summary>
        /// Create a new Weblink object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="ftmId">Initial value of the FtmId property.</param>
        /// <param name="amtId">Initial value of the AmtId property.</param>
        /// <param name="ownerId">Initial value of the OwnerId property.</param>
        /// <param name="createDate">Initial value of the CreateDate property.</param>
        /// <param name="modifyDate">Initial value of the ModifyDate property.</param>
        public static Weblink CreateWeblink(global::System.Int64 id, global::System.Int64 ftmId, global::System.String amtId, global::System.Int64 ownerId, global::System.DateTime createDate, global::System.DateTime modifyDate) {
            // Unlike Initialize, this also assigns OwnerId along with the key and dates, and it
            // applies no date floor.
            Weblink weblink = new Weblink();
            weblink.Id = id;
            weblink.FtmId = ftmId;
            weblink.AmtId = amtId;
            weblink.OwnerId = ownerId;
            weblink.CreateDate = createDate;
            weblink.ModifyDate = modifyDate;
            return weblink;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// Entity key. The setter only notifies when the value changes.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 Id {
            get {
                return this._Id;
            }
            set {
                if (this._Id != value) {
                    this.ReportPropertyChanging("Id");
                    this._Id = StructuralObject.SetValidValue(value, "Id");
                    this.ReportPropertyChanged("Id");
                }
            }
        }
        private global::System.Int64 _Id;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 FtmId {
            get {
                return this._FtmId;
            }
            set {
                this.ReportPropertyChanging("FtmId");
                this._FtmId = StructuralObject.SetValidValue(value, "FtmId");
                this.ReportPropertyChanged("FtmId");
            }
        }
        private global::System.Int64 _FtmId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.String AmtId {
            get {
                return this._AmtId;
            }
            set {
                this.ReportPropertyChanging("AmtId");
                this._AmtId = StructuralObject.SetValidValue(value, false, "AmtId");
                this.ReportPropertyChanged("AmtId");
            }
        }
        private global::System.String _AmtId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.Int64 OwnerId {
            get {
                return this._OwnerId;
            }
            set {
                this.ReportPropertyChanging("OwnerId");
                this._OwnerId = StructuralObject.SetValidValue(value, "OwnerId");
                this.ReportPropertyChanged("OwnerId");
            }
        }
        private global::System.Int64 _OwnerId;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                this.ReportPropertyChanging("CreateDate");
                this._CreateDate = StructuralObject.SetValidValue(value, "CreateDate");
                this.ReportPropertyChanged("CreateDate");
            }
        }
        private global::System.DateTime _CreateDate;
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public global::System.DateTime ModifyDate {
            get {
                return this._ModifyDate;
            }
            set {
                this.ReportPropertyChanging("ModifyDate");
                this._ModifyDate = StructuralObject.SetValidValue(value, "ModifyDate");
                this.ReportPropertyChanged("ModifyDate");
            }
        }
        private global::System.DateTime _ModifyDate;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Person at the Person end of FK_Weblink_Person, read through the relationship manager, so
        /// it is null until the context loads or attaches one. XML and SOAP serializers skip it,
        /// and the data contract serializer includes it.
        /// </summary>
        [DataMember()]
        [EdmRelationshipNavigationProperty("Sync.Data.Mappings", "FK_Weblink_Person", "Person")]
        [System.Xml.Serialization.XmlIgnore()]
        [System.Xml.Serialization.SoapIgnore()]
        public Person Person {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Weblink_Person", "Person").Value;
            }
            set {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Weblink_Person", "Person").Value = value;
            }
        }
        /// <summary>
        /// The reference object behind Person, for loading it or reading its key. It is hidden from
        /// property grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Person> PersonReference {
            get {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Person>("Sync.Data.Mappings.FK_Weblink_Person", "Person");
            }
            set {
                // Null is ignored, and a non-null reference becomes this entity's end of
                // FK_Weblink_Person.
                if ((value != null)) {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Person>("Sync.Data.Mappings.FK_Weblink_Person", "Person", value);
                }
            }
        }
        #endregion
    }
}
