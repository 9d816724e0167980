namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// The upper-case names of the fact type ids, by which the default fact type table and most
	/// callers know them; each is the same number as its name in FactTypeID.cs.
	/// </summary>
	public partial struct FactTypeID
	{
		public const int PERSON_NAME               = Name;
		public const int BIRTH                     = Birth;
		public const int DEATH                     = Death;
		public const int MARRIAGE                  = Marriage;
		public const int UNION_MARRIAGE            = Marriage;
		public const int ADOPTION                  = Adoption;
		public const int ANNULMENT                 = Annulment;
		public const int BAPTISM                   = Baptism;
		public const int BAPTISM_LDS               = BaptismLds;
		public const int BAR_MITZVAH               = BarMitzvah;
		public const int BAS_MITZVAH               = BatMitzvah;
		public const int BLESSING                  = Blessing;
		public const int BURIAL                    = Burial;
		public const int PERSON_CASTE              = Caste;
		public const int CENSUS                    = Census;
		public const int CHRISTENING               = Christening;
		public const int CIRCUMCISION              = Circumcision;
		public const int CONFIRMATION              = Confirmation;
		public const int CONFIRMATION_LDS          = ConfirmationLds;
		public const int CREMATION                 = Cremation;
		public const int DEGREE                    = Degree;
		public const int DIVORCE                   = Divorce;
		public const int EDUCATION                 = Education;
		public const int ELECTION                  = Elected;
		public const int EMIGRATION                = Emigration;
		public const int EMPLOYMENT                = Employment;
		public const int ENDOWMENT                 = EndowmentLds;
		public const int UNION_ENGAGEMENT          = Engagement;
		public const int EXCOMMUNICATION           = Excommunication;
		public const int FIRST_COMMUNION           = FirstCommunion;
		public const int FUNERAL                   = Funeral;
		public const int GRADUATION                = Graduation;
		public const int IMMIGRATION               = Immigration;
		public const int MILITARY                  = Military;
		public const int MISSION                   = Mission;
		public const int NATURALIZATION            = Naturalization;
		public const int ORDINATION                = Ordination;
		public const int PROBATE                   = Probate;
		public const int PROPERTY                  = Property;
		public const int RETIREMENT                = Retirement;
		public const int SEALING_CHILD             = SealToParentsLds;
		public const int UNION_SEPARATION          = Separation;
		public const int WILL                      = Will;
		public const int PERSON_TITLE              = Title;
		public const int AlsoKnownAs               = AKA;
		public const int PERSON_GENDER             = Sex;
		public const int PERSON_ADDRESS            = Address;
		public const int PERSON_EMAIL              = Email;
		public const int PERSON_WEB                = WebAddress;
		public const int PERSON_PHONE              = PhoneNumber;
		public const int PERSON_REFN               = PersonReferenceID;
		public const int PERSON_MILITARY_ID        = MilitaryID;
		public const int PERSON_HEIGHT             = Height;
		public const int PERSON_WEIGHT             = Weight;
		public const int PERSON_DEATH_CAUSE        = CauseOfDeath;
		public const int PERSON_MEDICAL_STORY      = Medical;
		public const int PERSON_DNA                = DNA;
		public const int PERSON_NATIONALITY        = Nationality;
		public const int PERSON_OCCUPATION         = Occupation;
		public const int PERSON_RELIGION           = Religion;
		public const int PLACE_SETTLEMENT          = Settled;
		public const int REFN_UNION                = UnionReferenceID;
		public const int AKA_ALLOWED               = Namesake;
		public const int CHRISTENING_ADULT         = AdultChristening;
		public const int RESIDENCE                 = Residence;
		public const int SEALING_SPOUSE_LDS        = SealToSpouseLds;
		public const int UNION_CONTRACT_LIVING     = MarriageLicense;
		public const int UNION_CONTRACT_CIVIL      = MarriageContract;
		public const int UNION_CONTRACT_BOND       = MarriageBann;
		public const int UNION_CONTRACT_SETTLEMENT = MarriageSettlement;
		public const int UNION_DIVORCE_FILED       = DivorceFiled;
		public const int PERSON_SSN                = SSN;
		public const int PERSON_DESCRIPTION        = Description;
		public const int PERSON_AFN                = AFN;
		public const int PERSON_ARRIVAL            = Arrival;
		public const int PERSON_DEPARTURE          = Departure;
		public const int PERSON_INDEXING           = InitiatoryLds;
		public const int PERSON_DESTINATION        = Destination;
		public const int PERSON_ORIGINAL           = Origin;
		public const int ORDINANCE                 = Ordinance;
	}
}
