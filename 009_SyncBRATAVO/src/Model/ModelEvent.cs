using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
  /// <summary>
  /// Event record whose kind is kept both as the TEnum value T and as the raw wire string TInt, so
  /// a kind TEnum does not list can still be carried as text.
  /// </summary>
  [DataContract]
  public class ModelEvent :  AttributeBase, IEquatable<ModelEvent>
  { 
    /// <summary>
    /// Gets or Sets T
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TEnum
    {
      /// <summary>
      /// Enum Unknown for unknown
      /// </summary>
      [EnumMember(Value = "unknown")]
      unknown = 0,

      /// <summary>
      /// Enum Address for Address
      /// </summary>
      [EnumMember(Value = "Address")]
      Address = 1,

      /// <summary>
      /// Enum Adoption for Adoption
      /// </summary>
      [EnumMember(Value = "Adoption")]
      Adoption = 2,

      /// <summary>
      /// Enum Adultchristening for AdultChristening
      /// </summary>
      [EnumMember(Value = "AdultChristening")]
      Adultchristening = 3,

      /// <summary>
      /// Enum Aka for AKA
      /// </summary>
      [EnumMember(Value = "AKA")]
      Aka = 4,

      /// <summary>
      /// Enum Annulment for Annulment
      /// </summary>
      [EnumMember(Value = "Annulment")]
      Annulment = 5,

      /// <summary>
      /// Enum Arrival for Arrival
      /// </summary>
      [EnumMember(Value = "Arrival")]
      Arrival = 6,

      /// <summary>
      /// Enum Baptism for Baptism
      /// </summary>
      [EnumMember(Value = "Baptism")]
      Baptism = 7,

      /// <summary>
      /// Enum Baptismlds for BaptismLDS
      /// </summary>
      [EnumMember(Value = "BaptismLDS")]
      Baptismlds = 8,

      /// <summary>
      /// Enum Barmitzvah for BarMitzvah
      /// </summary>
      [EnumMember(Value = "BarMitzvah")]
      Barmitzvah = 9,

      /// <summary>
      /// Enum Batmitzvah for BatMitzvah
      /// </summary>
      [EnumMember(Value = "BatMitzvah")]
      Batmitzvah = 10,

      /// <summary>
      /// Enum Birth for Birth
      /// </summary>
      [EnumMember(Value = "Birth")]
      Birth = 11,

      /// <summary>
      /// Enum Blessing for Blessing
      /// </summary>
      [EnumMember(Value = "Blessing")]
      Blessing = 12,

      /// <summary>
      /// Enum Burial for Burial
      /// </summary>
      [EnumMember(Value = "Burial")]
      Burial = 13,

      /// <summary>
      /// Enum Caste for Caste
      /// </summary>
      [EnumMember(Value = "Caste")]
      Caste = 14,

      /// <summary>
      /// Enum Causeofdeath for CauseOfDeath
      /// </summary>
      [EnumMember(Value = "CauseOfDeath")]
      Causeofdeath = 15,

      /// <summary>
      /// Enum Census for Census
      /// </summary>
      [EnumMember(Value = "Census")]
      Census = 16,

      /// <summary>
      /// Enum Christening for Christening
      /// </summary>
      [EnumMember(Value = "Christening")]
      Christening = 17,

      /// <summary>
      /// Enum Circumcision for Circumcision
      /// </summary>
      [EnumMember(Value = "Circumcision")]
      Circumcision = 18,

      /// <summary>
      /// Enum Civil for Civil
      /// </summary>
      [EnumMember(Value = "Civil")]
      Civil = 19,

      /// <summary>
      /// Enum Confirmation for Confirmation
      /// </summary>
      [EnumMember(Value = "Confirmation")]
      Confirmation = 20,

      /// <summary>
      /// Enum Confirmationlds for ConfirmationLDS
      /// </summary>
      [EnumMember(Value = "ConfirmationLDS")]
      Confirmationlds = 21,

      /// <summary>
      /// Enum Cremation for Cremation
      /// </summary>
      [EnumMember(Value = "Cremation")]
      Cremation = 22,

      /// <summary>
      /// Enum Customevent for CustomEvent
      /// </summary>
      [EnumMember(Value = "CustomEvent")]
      Customevent = 23,

      /// <summary>
      /// Enum Death for Death
      /// </summary>
      [EnumMember(Value = "Death")]
      Death = 24,

      /// <summary>
      /// Enum Degree for Degree
      /// </summary>
      [EnumMember(Value = "Degree")]
      Degree = 25,

      /// <summary>
      /// Enum Departure for Departure
      /// </summary>
      [EnumMember(Value = "Departure")]
      Departure = 26,

      /// <summary>
      /// Enum Description for Description
      /// </summary>
      [EnumMember(Value = "Description")]
      Description = 27,

      /// <summary>
      /// Enum Destination for Destination
      /// </summary>
      [EnumMember(Value = "Destination")]
      Destination = 28,

      /// <summary>
      /// Enum Divorce for Divorce
      /// </summary>
      [EnumMember(Value = "Divorce")]
      Divorce = 29,

      /// <summary>
      /// Enum Divorcefiled for DivorceFiled
      /// </summary>
      [EnumMember(Value = "DivorceFiled")]
      Divorcefiled = 30,

      /// <summary>
      /// Enum Dna for DNA
      /// </summary>
      [EnumMember(Value = "DNA")]
      Dna = 31,

      /// <summary>
      /// Enum Education for Education
      /// </summary>
      [EnumMember(Value = "Education")]
      Education = 32,

      /// <summary>
      /// Enum Elected for Elected
      /// </summary>
      [EnumMember(Value = "Elected")]
      Elected = 33,

      /// <summary>
      /// Enum Email for Email
      /// </summary>
      [EnumMember(Value = "Email")]
      Email = 34,

      /// <summary>
      /// Enum Emigration for Emigration
      /// </summary>
      [EnumMember(Value = "Emigration")]
      Emigration = 35,

      /// <summary>
      /// Enum Employment for Employment
      /// </summary>
      [EnumMember(Value = "Employment")]
      Employment = 36,

      /// <summary>
      /// Enum Endowmentlds for EndowmentLDS
      /// </summary>
      [EnumMember(Value = "EndowmentLDS")]
      Endowmentlds = 37,

      /// <summary>
      /// Enum Engagement for Engagement
      /// </summary>
      [EnumMember(Value = "Engagement")]
      Engagement = 38,

      /// <summary>
      /// Enum Ethnicity for Ethnicity
      /// </summary>
      [EnumMember(Value = "Ethnicity")]
      Ethnicity = 39,

      /// <summary>
      /// Enum Excommunication for Excommunication
      /// </summary>
      [EnumMember(Value = "Excommunication")]
      Excommunication = 40,

      /// <summary>
      /// Enum Firstcommunion for FirstCommunion
      /// </summary>
      [EnumMember(Value = "FirstCommunion")]
      Firstcommunion = 41,

      /// <summary>
      /// Enum Funeral for Funeral
      /// </summary>
      [EnumMember(Value = "Funeral")]
      Funeral = 42,

      /// <summary>
      /// Enum Graduation for Graduation
      /// </summary>
      [EnumMember(Value = "Graduation")]
      Graduation = 43,

      /// <summary>
      /// Enum Height for Height
      /// </summary>
      [EnumMember(Value = "Height")]
      Height = 44,

      /// <summary>
      /// Enum Immigration for Immigration
      /// </summary>
      [EnumMember(Value = "Immigration")]
      Immigration = 45,

      /// <summary>
      /// Enum Initiatorylds for InitiatoryLDS
      /// </summary>
      [EnumMember(Value = "InitiatoryLDS")]
      Initiatorylds = 46,

      /// <summary>
      /// Enum Marriage for Marriage
      /// </summary>
      [EnumMember(Value = "Marriage")]
      Marriage = 47,

      /// <summary>
      /// Enum Marriagebann for MarriageBann
      /// </summary>
      [EnumMember(Value = "MarriageBann")]
      Marriagebann = 48,

      /// <summary>
      /// Enum Marriagecontract for MarriageContract
      /// </summary>
      [EnumMember(Value = "MarriageContract")]
      Marriagecontract = 49,

      /// <summary>
      /// Enum Marriagelicense for MarriageLicense
      /// </summary>
      [EnumMember(Value = "MarriageLicense")]
      Marriagelicense = 50,

      /// <summary>
      /// Enum Marriagesettlement for MarriageSettlement
      /// </summary>
      [EnumMember(Value = "MarriageSettlement")]
      Marriagesettlement = 51,

      /// <summary>
      /// Enum Medical for Medical
      /// </summary>
      [EnumMember(Value = "Medical")]
      Medical = 52,

      /// <summary>
      /// Enum Military for Military
      /// </summary>
      [EnumMember(Value = "Military")]
      Military = 53,

      /// <summary>
      /// Enum Militaryid for MilitaryId
      /// </summary>
      [EnumMember(Value = "MilitaryId")]
      Militaryid = 54,

      /// <summary>
      /// Enum Mission for Mission
      /// </summary>
      [EnumMember(Value = "Mission")]
      Mission = 55,

      /// <summary>
      /// Enum Namesake for Namesake
      /// </summary>
      [EnumMember(Value = "Namesake")]
      Namesake = 56,

      /// <summary>
      /// Enum Nationality for Nationality
      /// </summary>
      [EnumMember(Value = "Nationality")]
      Nationality = 57,

      /// <summary>
      /// Enum Naturalization for Naturalization
      /// </summary>
      [EnumMember(Value = "Naturalization")]
      Naturalization = 58,

      /// <summary>
      /// Enum Occupation for Occupation
      /// </summary>
      [EnumMember(Value = "Occupation")]
      Occupation = 59,

      /// <summary>
      /// Enum Ordinance for Ordinance
      /// </summary>
      [EnumMember(Value = "Ordinance")]
      Ordinance = 60,

      /// <summary>
      /// Enum Ordination for Ordination
      /// </summary>
      [EnumMember(Value = "Ordination")]
      Ordination = 61,

      /// <summary>
      /// Enum Origin for Origin
      /// </summary>
      [EnumMember(Value = "Origin")]
      Origin = 62,

      /// <summary>
      /// Enum Phone for Phone
      /// </summary>
      [EnumMember(Value = "Phone")]
      Phone = 63,

      /// <summary>
      /// Enum Possiblydead for PossiblyDead
      /// </summary>
      [EnumMember(Value = "PossiblyDead")]
      Possiblydead = 64,

      /// <summary>
      /// Enum Possiblyliving for PossiblyLiving
      /// </summary>
      [EnumMember(Value = "PossiblyLiving")]
      Possiblyliving = 65,

      /// <summary>
      /// Enum Possiblyunborn for PossiblyUnborn
      /// </summary>
      [EnumMember(Value = "PossiblyUnborn")]
      Possiblyunborn = 66,

      /// <summary>
      /// Enum Primary for Primary
      /// </summary>
      [EnumMember(Value = "Primary")]
      Primary = 67,

      /// <summary>
      /// Enum Probate for Probate
      /// </summary>
      [EnumMember(Value = "Probate")]
      Probate = 68,

      /// <summary>
      /// Enum Property for Property
      /// </summary>
      [EnumMember(Value = "Property")]
      Property = 69,

      /// <summary>
      /// Enum Publication for Publication
      /// </summary>
      [EnumMember(Value = "Publication")]
      Publication = 70,

      /// <summary>
      /// Enum Race for Race
      /// </summary>
      [EnumMember(Value = "Race")]
      Race = 71,

      /// <summary>
      /// Enum Religion for Religion
      /// </summary>
      [EnumMember(Value = "Religion")]
      Religion = 72,

      /// <summary>
      /// Enum Residence for Residence
      /// </summary>
      [EnumMember(Value = "Residence")]
      Residence = 73,

      /// <summary>
      /// Enum Retirement for Retirement
      /// </summary>
      [EnumMember(Value = "Retirement")]
      Retirement = 74,

      /// <summary>
      /// Enum Sealchildlds for SealChildLDS
      /// </summary>
      [EnumMember(Value = "SealChildLDS")]
      Sealchildlds = 75,

      /// <summary>
      /// Enum Sealspouselds for SealSpouseLDS
      /// </summary>
      [EnumMember(Value = "SealSpouseLDS")]
      Sealspouselds = 76,

      /// <summary>
      /// Enum Separation for Separation
      /// </summary>
      [EnumMember(Value = "Separation")]
      Separation = 77,

      /// <summary>
      /// Enum Socialsecuritynumber for SocialSecurityNumber
      /// </summary>
      [EnumMember(Value = "SocialSecurityNumber")]
      Socialsecuritynumber = 78,

      /// <summary>
      /// Enum Ssn for SSN
      /// </summary>
      [EnumMember(Value = "SSN")]
      Ssn = 79,

      /// <summary>
      /// Enum Title for Title
      /// </summary>
      [EnumMember(Value = "Title")]
      Title = 80,

      /// <summary>
      /// Enum Unspecified for Unspecified
      /// </summary>
      [EnumMember(Value = "Unspecified")]
      Unspecified = 81,

      /// <summary>
      /// Enum Vital for Vital
      /// </summary>
      [EnumMember(Value = "Vital")]
      Vital = 82,

      /// <summary>
      /// Enum Webaddress for WebAddress
      /// </summary>
      [EnumMember(Value = "WebAddress")]
      Webaddress = 83,

      /// <summary>
      /// Enum Weblink for WebLink
      /// </summary>
      [EnumMember(Value = "WebLink")]
      Weblink = 84,

      /// <summary>
      /// Enum Weight for Weight
      /// </summary>
      [EnumMember(Value = "Weight")]
      Weight = 85,

      /// <summary>
      /// Enum Will for Will
      /// </summary>
      [EnumMember(Value = "Will")]
      Will = 86,

      /// <summary>
      /// Enum Other for Other (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Other")]
      Other = 87,

      /// <summary>
      /// Enum Name for Name (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Name")]
      Name = 88,

      /// <summary>
      /// Enum Land for Land (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Land")]
      Land = 89,

      /// <summary>
      /// Enum Visit for Visit (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Visit")]
      Visit = 90,

      /// <summary>
      /// Enum SchoolAttended for SchoolAttended (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "SchoolAttended")]
      SchoolAttended = 91,

      /// <summary>
      /// Enum DNATest for DNATest (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "DNATest")]
      DNATest = 92,

      /// <summary>
      /// Enum DNAConfirmation for DNAConfirmation (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "DNAConfirmation")]
      DNAConfirmation = 93,

      /// <summary>
      /// Enum Search for Search (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Search")]
      Search = 94,

      /// <summary>
      /// Enum Gender for Gender (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Gender")]
      Gender = 95,

      /// <summary>
      /// Enum Naming for Naming (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Naming")]
      Naming = 96,

      /// <summary>
      /// Enum Temp for Temp (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Temp")]
      Temp = 97,

      /// <summary>
      /// Enum Photo for Photo (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Photo")]
      Photo = 98,

      /// <summary>
      /// Enum BirthRegistration for BirthRegistration (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "BirthRegistration")]
      BirthRegistration = 99,

      /// <summary>
      /// Enum Image for Image (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "Image")]
      Image = 100,

      /// <summary>
      /// Enum OtherBaptism for OtherBaptism (the record search's event kinds)
      /// </summary>
      [EnumMember(Value = "OtherBaptism")]
      OtherBaptism = 101

    }

	/// <summary>
	/// Gets or Sets T
	/// </summary>
	[IgnoreDataMember]
	public TEnum T
	{
		// The enum is parsed from TInt on the first read only. The cached _TInt is reused until
		// either setter replaces it.
		get
		{
			if (_TInt == null)
			{
				// The TInt getter may already have filled _TInt, so this can store the same value
				// again. The next line needs _TInt to have a value, so that getter or this line
				// must set it.
				this._TInt = EnumHelper.ToEnum<TEnum>(this.TInt);
			}
			
			return this._TInt.Value;
		}
		// Both the wire string and the cached enum are updated, keeping T and TInt consistent
		// after this setter.
		set
		{
			this.TInt = EnumHelper.ToEnumString<TEnum>(value);
			this._TInt = value;
		}
	}


	/// <summary>
	/// This field is the parsed cache of _T, despite its name. The two fields must always change
	/// together, or T and TInt will report different kinds.
	/// </summary>
	private TEnum? _TInt;
	private string _T;
	/// <summary>
	/// Gets or Sets T
	/// </summary>
	[DataMember(Name = "t", EmitDefaultValue = false)]
	public string TInt
	{
		get
		{
			// This fills the cache only. The returned text is the stored string, not one rebuilt
			// from the enum.
			if (!_TInt.HasValue)
			{
				this._TInt = EnumHelper.ToEnum<TEnum>(this._T);
			}

			return this._T;
		}
		set
		{
			// The incoming string is parsed once and then either kept or replaced by its canonical
			// spelling.
			this._TInt = EnumHelper.ToEnum<TEnum>(value);
			// An unknown kind keeps the caller's exact text so it goes back out unchanged. Any
			// recognised kind is rewritten to the name TEnum produces for it.
			this._T = (TEnum.unknown == this._TInt)
				? value
				: EnumHelper.ToEnumString<TEnum>(this._TInt.Value);
		}
	}


    /// <summary>
    /// Initializes a new instance of the <see cref="ModelEvent" /> class.
    /// </summary>
    /// <param name="Desc">Desc.</param>
    /// <param name="Det">Det.</param>
    /// <param name="T">T.</param>
    /// <param name="Tgid">Tgid.</param>
    /// <param name="Title">Title.</param>
    public ModelEvent(string Desc = null, List<Detail> Det = null, string T = null, Gid Tgid = null, string Title = null) : base()
    {

      this.Desc = Desc;
      this.Det = Det;
      // The kind goes through the TInt setter, so the string is normalised and the enum cache is
      // filled when the object is built.
      this.TInt = T;
      this.Tgid = Tgid;
      this.Title = Title;
    }

    /// <summary>
    /// Gets or Sets Desc
    /// </summary>
    [DataMember(Name="desc", EmitDefaultValue=false)]
    public string Desc { get; set; }
    /// <summary>
    /// Gets or Sets Det
    /// </summary>
    [DataMember(Name="det", EmitDefaultValue=false)]
    public List<Detail> Det { get; set; }
    /// <summary>
    /// Gets or Sets Tgid
    /// </summary>
    [DataMember(Name="tgid", EmitDefaultValue=false)]
    public Gid Tgid { get; set; }
    /// <summary>
    /// Gets or Sets Title
    /// </summary>
    [DataMember(Name="title", EmitDefaultValue=false)]
    public string Title { get; set; }
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append("class ModelEvent {\n");
      sb.Append("  Desc: ").Append(Desc).Append("\n");
      // Det is appended through the list's own ToString, so the items themselves are not printed
      // here.
      sb.Append("  Det: ").Append(Det).Append("\n");
      // Reading T can trigger the lazy parse, so printing may change the cached state.
      sb.Append("  T: ").Append(T).Append("\n");
      sb.Append("  Tgid: ").Append(Tgid).Append("\n");
      sb.Append("  Title: ").Append(Title).Append("\n");
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// Returns the JSON string presentation of the object
    /// </summary>
    /// <returns>JSON string presentation of the object</returns>
    public string ToJson()
    {
      return JsonConvert.SerializeObject(this, Formatting.Indented);
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as ModelEvent);
    }

    /// <summary>
    /// Returns true if ModelEvent instances are equal
    /// </summary>
    /// <param name="other">Instance of ModelEvent to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ModelEvent other)
    {

      // A null other, or an object of another type after the cast in Equals(object), is never
      // equal.
      if (other == null)
        return false;

      // String fields are compared ordinally and case-sensitively. Det is compared item by item in
      // order, so the same details in a different order are unequal.
      return 
          (
              this.Desc == other.Desc ||
              this.Desc != null &&
              this.Desc.Equals(other.Desc)
          ) && 
          (
              this.Det == other.Det ||
              this.Det != null && other.Det != null &&
              this.Det.SequenceEqual(other.Det)
          ) && 
          (
              this.T == other.T ||
              this.T.Equals(other.T)
          ) && 
          (
              this.Tgid == other.Tgid ||
              this.Tgid != null &&
              this.Tgid.Equals(other.Tgid)
          ) && 
          (
              this.Title == other.Title ||
              this.Title != null &&
              this.Title.Equals(other.Title)
          );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // The hash starts at 41, and each non-null field then does hash = hash * 59 + fieldHash,
      // with Det adding one such step per item. T is always added because it cannot be null.
      unchecked // Overflow is fine, just wrap
				{
					int hash = 41;
					if (this.Desc != null)
						hash = hash * 59 + this.Desc.GetHashCode();
					if (this.Det != null)
						foreach (var item in this.Det)
							hash = hash * 59 + (item == null ? 0 : item.GetHashCode());
					hash = hash * 59 + this.T.GetHashCode();
					if (this.Tgid != null)
						hash = hash * 59 + this.Tgid.GetHashCode();
					if (this.Title != null)
						hash = hash * 59 + this.Title.GetHashCode();
					return hash;
				}
    }

  }

}
