namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// The event names of the fact type ids, by which the chronological order and the event grid
	/// know them; each is the same number as its name in FactTypeID.cs. Wedding, children count and
	/// other have no fact type of their own in this numbering: they get negative numbers, which no
	/// fact carries, so they keep their place in an order without matching a real type.
	/// </summary>
	public partial struct FactTypeID
	{
		public const int BirthEvent                = Birth;
		public const int DeathEvent                = Death;
		public const int ChristeningEvent          = Christening;
		public const int BaptismEvent              = Baptism;
		public const int CremationEvent            = Cremation;
		public const int EngagementEvent           = Engagement;
		public const int MarriageBannsEvent        = MarriageBann;
		public const int MarriageContractEvent     = MarriageContract;
		public const int MarriageLicenseEvent      = MarriageLicense;
		public const int MarriageSettlementEvent   = MarriageSettlement;
		public const int MarriageEvent             = Marriage;
		public const int SeparationEvent           = Separation;
		public const int ImmigrationEvent          = Immigration;
		public const int EmigrationEvent           = Emigration;
		public const int ConfirmationEvent         = Confirmation;
		public const int OccupationEvent           = Occupation;
		public const int WeddingEvent              = -2;
		public const int ChildrenCountEvent        = -3;
		public const int OtherEvent                = -4;

		// The GEDCOM tags of the same types, by which the data checker knows them.
		public const int BIRT                      = Birth;
		public const int CHR                       = Christening;
		public const int BAPM                      = Baptism;
		public const int CONF                      = Confirmation;
		public const int DEAT                      = Death;
		public const int BURI                      = Burial;
		public const int CREM                      = Cremation;
		public const int CENS                      = Census;
		public const int MARR                      = Marriage;
		public const int DIVO                      = Divorce;
		public const int EMIG                      = Emigration;
		public const int IMMI                      = Immigration;
		public const int GRAD                      = Graduation;
		public const int NATU                      = Naturalization;
		public const int PROB                      = Probate;
		// The names by which the biography sentences know the same types.
		public const int Alias                     = AKA;
		public const int Nickname                  = AKA;
		public const int BaptismLDS                = BaptismLds;
		public const int ChristeningAdult          = AdultChristening;
		public const int ConfirmationLDS           = ConfirmationLds;
		public const int DNAMarkers                = DNA;
		public const int EndowmentLDS              = EndowmentLds;
		public const int FamilyReferenceNumber     = UnionReferenceID;
		public const int MedicalCondition          = Medical;
		public const int MilitarySerialNumber      = MilitaryID;
		public const int MilitaryService           = Military;
		public const int MissionLDS                = Mission;
		public const int ReferenceNumber           = PersonReferenceID;
		public const int SealedToParentsLDS        = SealToParentsLds;
		public const int SealedToSpouseLDS         = SealToSpouseLds;
		public const int SocialSecurityNumber      = SSN;
		public const int BirthDate                 = Birth;
		public const int DeathDate                 = Death;
		public const int PersonName                = Name;
		// The name the relationship calculator gives the marriage fact.
		public const int Married                   = Marriage;
		// The names the custom fact dialog gives birth and death.
		public const int Born                      = Birth;
		public const int Died                      = Death;

		// A tag the data checker lists that no type in this numbering carries: like the events
		// above it gets a negative number, which no fact carries.
		public const int _2DY                      = -5;

		// The names the find-and-replace search gives: the name fact, and the story, which has no
		// fact type in this numbering (a negative number, as above).
		public const int NAME                      = Name;
		public const int STORY                     = -6;

		// The names the fact type dialogs give: relationship and parent status and a type the
		// fact type list hides have no fact type in this numbering (negative numbers, as above);
		// the custom types start at UserDefined.
		public const int RelationshipStatus        = -7;
		public const int ParentStatus              = -8;
		public const int Inncom                    = -9;
		public const int CustomDescription         = UserDefined;

		// The names Find Individual gives: name, birth, death, the parent fact it leaves out of its
		// list (the parent status above), and the reference numbers it matches itself: a couple's
		// is the union reference number; a child's has no fact type in this numbering.
		public const int FACTTYPE_NAME             = Name;
		public const int FACTTYPE_BIRTH            = Birth;
		public const int FACTTYPE_DEATH            = Death;
		public const int FACTTYPE_PARENT           = ParentStatus;
		public const int FACTTYPE_SPOUSESOURCE     = UnionReferenceID;
		public const int FACTTYPE_CHILDSOURCE      = -10;

		// The names the person name dialog gives the facts a name's nickname and title move to.
		public const int NodeName_Nickname         = Nickname;
		public const int NodeName_Title            = Title;

		// The names the event grid gives: the reference numbers it generates for a person and a
		// couple, and the "no event" row type, which has no fact type in this numbering.
		public const int PersonRIN                 = PersonReferenceID;
		public const int UnionRIN                  = UnionReferenceID;
		public const int NoEvent                   = -11;

		// The names the FamilySearch fact-type table gives to events with no fact type in this
		// numbering (negative numbers, as above): no fact carries them, so none is sent or read.
		public const int Illness                   = -12;
		public const int MilitaryDraft             = -13;
		public const int Note                      = -14;
		public const int NumberOfMarriages         = -15;
		public const int ScholasticAchievement     = -16;
		public const int Stillbirth                = -17;

		// The names the people-collection fact selection gives its pinned entries (the parent
		// names and qualifiers columns, the union list's "other" column) and the LDS fact it
		// leaves out: no fact type in this numbering (negative numbers, as above).
		public const int ParentNames               = -18;
		public const int Qualifiers                = -19;
		public const int Other                     = -20;
		public const int LDSStarted                = -21;

		// The names the report options give the included-items list's own entries (the facts
		// block, the person's id line, the relationship line, a media alias, the custom facts no
		// entry names, the FamilySearch parent relation and the pedigree) and the contacts list's
		// submitter and order lines: no fact type in this numbering (negative numbers, as above).
		public const int Fact                      = -22;
		public const int PersonID                  = -23;
		public const int Relationship              = -24;
		public const int MediaAlias                = -25;
		public const int RESERVED_UnspecifiedCustomFacts = -26;
		public const int FSParentsRelation         = -27;
		public const int Pedigree                  = -28;
		public const int Submitter                 = -29;
		public const int Order                     = -30;

		// The names the sticky notes' merge gives the partners row of the people view's facts
		// (left out of its add-fact menu) and the facts it leaves out of its count: no fact type
		// in this numbering (negative numbers, as above).
		public const int PARTNERS                  = -40;
		public const int NotFamily                 = -41;
	}
}
