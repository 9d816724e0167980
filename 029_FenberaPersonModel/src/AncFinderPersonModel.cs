/*
 * Declares the shared vocabulary of the person model: confidence levels, event, evidence,
 * relation, media, place, name and update kinds, and numeric collection ids. Many members carry an
 * EnumMember short text form, and a few members are aliases that share another member's value
 * (FamilySearchId, New, Cached). The interfaces connect items to the code around them.
 * IHashCodeChangedNotification and the IdentiferChangedCallback delegate let an item report a
 * change of its hash code, so a hash-keyed container such as Set<T> can move it to its new key.
 * IGidParser and IDetailGidProvider turn a GID into a typed detail object.
 */
using System.Runtime.Serialization;

namespace Fenbera.PersonModel
{
    /// <summary>
    /// A signed scale: each supporting level has a negative counterpart of the same size (Possible
    /// 400 / Questionable -400), with Unknown at zero, so sign and size can be compared
    /// numerically.
    /// </summary>
    public enum ConfidenceType
    {
        Correct = 1000,
        HighlyPossible = 700,
        Possible = 400,
        Unknown = 0,
        Questionable = -400,
        HighlyQuestionable = -700,
        Incorrect = -1000,
    }
    /// <summary>
    /// Every member has an explicit number, so stored values do not shift if members are reordered.
    /// Members that differ only in case, such as BaptismLDS (8) and BaptismLds (86), are distinct
    /// values.
    /// </summary>
    public enum EventType
    {
        Unknown = 0,
        Address = 1,
        Adoption = 2,
        AdultChristening = 3,
        AKA = 4,
        Annulment = 5,
        Arrival = 6,
        Baptism = 7,
        BaptismLDS = 8,
        BarMitzvah = 9,
        BatMitzvah = 10,
        Birth = 11,
        Blessing = 12,
        Burial = 13,
        Caste = 14,
        CauseOfDeath = 15,
        Census = 16,
        Christening = 17,
        Circumcision = 18,
        Civil = 19,
        Confirmation = 20,
        ConfirmationLDS = 21,
        Cremation = 22,
        CustomEvent = 23,
        Death = 24,
        Degree = 25,
        Departure = 26,
        Description = 27,
        Destination = 28,
        Divorce = 29,
        DivorceFiled = 30,
        DNA = 31,
        Education = 32,
        Elected = 33,
        Email = 34,
        Emigration = 35,
        Employment = 36,
        EndowmentLDS = 37,
        Engagement = 38,
        Excommunication = 39,
        FirstCommunion = 40,
        Funeral = 41,
        Graduation = 42,
        Height = 43,
        Immigration = 44,
        InitiatoryLDS = 45,
        Marriage = 46,
        MarriageBann = 47,
        MarriageContract = 48,
        MarriageLicense = 49,
        MarriageSettlement = 50,
        Medical = 51,
        Military = 52,
        MilitaryId = 53,
        Mission = 54,
        Namesake = 55,
        Nationality = 56,
        Naturalization = 57,
        Occupation = 58,
        Ordinance = 59,
        Ordination = 60,
        Origin = 61,
        Phone = 62,
        PossiblyDead = 63,
        PossiblyLiving = 64,
        PossiblyUnborn = 65,
        Primary = 66,
        Probate = 67,
        Property = 68,
        Publication = 69,
        Race = 70,
        Religion = 71,
        Residence = 72,
        Retirement = 73,
        SealChildLDS = 74,
        SealSpouseLDS = 75,
        Separation = 76,
        SSN = 77,
        Title = 78,
        Unspecified = 79,
        Vital = 80,
        WebAddress = 81,
        WebLink = 82,
        Weight = 83,
        Will = 84,
        EntityAttribute = 85,
        BaptismLds = 86,
        Endowment = 87,
        SealedToParents = 88,
        SealedToSpouse = 89,
        BiologicalFather = 90,
        // The events the FamilySearch fact-type table names that have no value above.
        Afn = 91,
        Illness = 92,
        MilitaryDraft = 93,
        ChildrenCount = 94,
        MarriageCount = 95,
        Note = 96,
        ScholasticAchievement = 97,
        Stillbirth = 98,
        RecordFileNumber = 99,
        ReferenceNumber = 100,
        Age = 101,
        Sex = 102,
    }
    /// <summary>
    /// The EnumMember values are the short text forms of the members. Unknown has none, so it keeps
    /// its plain name.
    /// </summary>
    public enum EvidenceType
    {
        Unknown = 0,
        [EnumMember(Value = "r")]
        Record = 1,
        [EnumMember(Value = "uc")]
        UserCitation = 2,
        [EnumMember(Value = "p")]
        Person = 3,
        [EnumMember(Value = "mc")]
        MemberConnect = 4,
        [EnumMember(Value = "c")]
        Contributor = 5,
    }
    /// <summary>
    /// Only the five basic roles have one-letter text forms; BiologicalChild and Spouse have none.
    /// </summary>
    public enum FamilyRelationType
    {
        Unknown = 0,
        [EnumMember(Value = "F")]
        Father = 1,
        [EnumMember(Value = "M")]
        Mother = 2,
        [EnumMember(Value = "C")]
        Child = 3,
        [EnumMember(Value = "H")]
        Husband = 4,
        [EnumMember(Value = "W")]
        Wife = 5,
        BiologicalChild = 6,
        Spouse = 7
    }
    /// <summary>
    /// Text forms start with "pc" for parent-child modifiers (values 1 to 8) and "sp" for spouse
    /// modifiers (values 9 to 14), so the kind of relation can be read from the prefix.
    /// </summary>
    public enum FamilyRelationModifierType
    {
        Unknown = 0,

        #region ParentChild

        [EnumMember(Value = "pcb")]
        ParentChildBiological = 1,

        [EnumMember(Value = "pca")]
        ParentChildAdopted = 2,

        [EnumMember(Value = "pcst")]
        ParentChildStep = 3,

        [EnumMember(Value = "pcfo")]
        ParentChildFoster = 4,

        [EnumMember(Value = "pcr")]
        ParentChildRelated = 5,

        [EnumMember(Value = "pcg")]
        ParentChildGuardian = 6,

        [EnumMember(Value = "pcp")]
        ParentChildPrivate = 7,

        [EnumMember(Value = "pcu")]
        ParentChildUnknown = 8,

        #endregion ParentChild

        #region Spouse

        [EnumMember(Value = "sps")]
        SpouseSpouse = 9,

        [EnumMember(Value = "sppa")]
        SpousePartner = 10,

        [EnumMember(Value = "spfr")]
        SpouseFriend = 11,

        [EnumMember(Value = "spsi")]
        SpouseSingle = 12,

        [EnumMember(Value = "spo")]
        SpouseOther = 13,

        [EnumMember(Value = "spu")]
        SpouseUnknown = 14,

        #endregion Spouse
    }
    /// <summary>
    /// There is no Unknown member and Male is 0, so an unset or default GenderEnum value reads as
    /// Male.
    /// </summary>
    public enum GenderEnum
    {
        [EnumMember(Value = "m")]
        Male = 0,
        [EnumMember(Value = "f")]
        Female = 1,
    }
    /// <summary>
    /// Covariant in T, so a provider of a derived detail type can be used where a provider of
    /// DetailGidBase is expected.
    /// </summary>
    public interface IDetailGidProvider<out T> where T : DetailGidBase
    {
        T Detail { get; }
    }
    /// <summary>
    /// Covariance lets a parser for a specific detail type stand in for an
    /// IGidParser&lt;DetailGidBase&gt;.
    /// </summary>
    public interface IGidParser<out T> where T : DetailGidBase
    {
        IDetailGidProvider<T> CreateGid(GID id);
        bool IsParsable(GID id);
    }
    /// <summary>
    /// Set&lt;T&gt; calls SetIdentifierChangedCallback when it adds an item and
    /// RemoveIdentifierChangedCallback when it removes or clears one. Through this, the item can
    /// tell its container that its hash code changed.
    /// </summary>
    public interface IHashCodeChangedNotification
    {
        void RemoveIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback);
        void SetIdentifierChangedCallback(object container, IdentiferChangedCallback idChangedCallback);
    }
    public interface IIdentifiedAsset
    {
        GID Gid { get; set; }
    }
    public interface ITreeSystem
    {
        int CollectionId { get; }
        int TemporaryId { get; }
    }
    /// <summary>
    /// Carries both hash codes so the container can find the entry under the old key and store it
    /// under the new one; Set&lt;T&gt;.IdentifierChangedCallback has this shape.
    /// </summary>
    public delegate void IdentiferChangedCallback(object container, int oldHashCode, int newHashCode);
    public enum IdentifierType
    {
        Unknown = 0,
        DNA = 1,
        Facebook = 2,
        Uid = 3,
        Afn = 4,
        FamilySearch = 5,
        // Another name for FamilySearch; its text stays "FamilySearch".
        [EnumMember(Value = "FamilySearch")]
        FamilySearchId = FamilySearch
    }
    public enum MediaType
    {
        Unknown = 0,
        [EnumMember(Value = "p")]
        Photo = 1,
        [EnumMember(Value = "s")]
        Story = 2,
        [EnumMember(Value = "v")]
        Video = 3,
        [EnumMember(Value = "a")]
        Audio = 4,
    }
    public enum NameType
    {
        Name = 0,
        NameMarried = 1,
        NameChanged = 2,
        NameAdopted = 3,
        NameNick = 4
    }
    /// <summary>
    /// Ordered from most precise (GpsExact, 1) to widest (Country, 7).
    /// </summary>
    public enum PlaceLevelType
    {
        Unknown = 0,
        [EnumMember(Value = "gps")]
        GpsExact = 1,
        [EnumMember(Value = "num")]
        Number = 2,
        [EnumMember(Value = "str")]
        Street = 3,
        [EnumMember(Value = "cty")]
        City = 4,
        [EnumMember(Value = "cnty")]
        County = 5,
        [EnumMember(Value = "st")]
        State = 6,
        [EnumMember(Value = "ctry")]
        Country = 7,
    }
    /// <summary>
    /// GPS shares the text "gps" with PlaceLevelType.GpsExact; they belong to different enums, so
    /// the text does not clash.
    /// </summary>
    public enum PlaceRepresentationType
    {
        Unknown = 0,
        [EnumMember(Value = "gp")]
        GPID = 1,
        [EnumMember(Value = "ful")]
        Full = 2,
        [EnumMember(Value = "gps")]
        GPS = 3,
    }
    public enum RelationType
    {
        Unknown = 0,
        FamilyPath = 1,
    }
    /// <summary>
    /// Add, Delete and Update take the implicit values 0, 1 and 2. Because New equals Add and
    /// Cached equals Update, a test such as state == UpdateStateEnum.New is also true for Add.
    /// </summary>
    public enum UpdateStateEnum
    {
        [EnumMember(Value = "a")]
        Add,
        [EnumMember(Value = "d")]
        Delete,
        [EnumMember(Value = "u")]
        Update,
        // The merge of local records names the added and the changed states so.
        [EnumMember(Value = "a")]
        New = Add,
        [EnumMember(Value = "u")]
        Cached = Update,
    }
    /// <summary>
    /// Unknown still has a text form ("u"), unlike Unknown in most other enums here.
    /// </summary>
    public enum AlternateSourceType
    {
        [EnumMember(Value = "u")]
        Unknown = 0,
        [EnumMember(Value = "uc")]
        UserCorrection = 1
    }
    /// <summary>
    /// Several collections come as a pair: a large permanent id and a small temporary id. For
    /// example, MemberTree is 1030 and 1, BigTree 9009 and 2, and UserCitation 9000 and 10. The
    /// media collections and UserCorrection have only the permanent id.
    /// </summary>
    public enum CollectionId
    {
        MemberTreeCollectionId = 1030,
        MemberTreeTemporaryCollectionId = 1,
        BigTreeCollectionId = 9009,
        BigTreeTemporaryCollectionId = 2,
        MediaPhotoCollectionId = 1093,
        UserSourceCollectionId = 9001,
        UserSourceTemporaryCollectionId = 11,
        UserCitationCollectionId = 9000,
        UserCitationTemporaryCollectionId = 10,
        UserRepositoryCollectionId = 9002,
        UserRepositoryTemporaryCollectionId = 12,
        UserCorrectionCollectionId = 4001,
        MediaAudioCollectionId = 9003,
        MediaVideoCollectionId = 9004,
        MediaStoryCollectionId = 1096,
    }
}
