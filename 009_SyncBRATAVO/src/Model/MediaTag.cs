using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Sync.BRATAVO.Model;
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
  /// <summary>
  /// Tag record whose kind is kept both as the TEnum value T and as the raw wire string TInt, so a
  /// kind TEnum does not list can still be held as text.
  /// </summary>
  [DataContract]
  public class MediaTag :  EntityBase, IEquatable<MediaTag>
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
      /// Enum Standard for Standard
      /// </summary>
      [EnumMember(Value = "Standard")]
      Standard = 1,

	  /// <summary>
      /// Enum Primary for Primary
      /// </summary>
      [EnumMember(Value = "Primary")]
      Primary = 2
    }

	/// <summary>
	/// Gets or Sets T
	/// </summary>
	[IgnoreDataMember]
	public TEnum T
	{
		// The enum is parsed from TInt only the first time it is read. After that the cached _TInt
		// is returned until either setter replaces it.
		get
		{
			if (_TInt == null)
			{
				// The TInt getter can fill _TInt as a side effect, so this assignment may store
				// the same value again. The next line needs _TInt to have a value, so that getter
				// or this line must set it.
				this._TInt = EnumHelper.ToEnum<TEnum>(this.TInt);
			}
			
			return this._TInt.Value;
		}
		// Both the wire string and the cached enum are updated, so T and TInt always agree after
		// this setter runs.
		set
		{
			this.TInt = EnumHelper.ToEnumString<TEnum>(value);
			this._TInt = value;
		}
	}


	/// <summary>
	/// This field is the parsed cache of _T, despite its name. The pair _TInt and _T must change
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
			// This parse only fills the cache. The returned text is still the stored string, not
			// one rebuilt from the enum.
			if (!_TInt.HasValue)
			{
				this._TInt = EnumHelper.ToEnum<TEnum>(this._T);
			}

			return this._T;
		}
		set
		{
			// The string is parsed once, and then either kept as given or replaced by its
			// canonical spelling.
			this._TInt = EnumHelper.ToEnum<TEnum>(value);
			// When the parse gives unknown, the caller's text is kept so it goes back out
			// unchanged. Any recognised kind is rewritten to the name TEnum produces for it.
			this._T = (TEnum.unknown == this._TInt)
				? value
				: EnumHelper.ToEnumString<TEnum>(this._TInt.Value);
		}
	}


    /// <summary>
    /// Initializes a new instance of the <see cref="MediaTag" /> class.
    /// </summary>
    /// <param name="Id">Id.</param>
    /// <param name="Note">Note.</param>
    /// <param name="Rect">Rect.</param>
    /// <param name="T">T.</param>
    /// <param name="Tgid">Tgid.</param>
    public MediaTag(string Id = null, string Note = null, Rectangle Rect = null, string T = null, Gid Tgid = null) : base()
    {

      this.Id = Id;
      this.Note = Note;
      this.Rect = Rect;
      // The kind goes through the TInt setter, so the raw string is normalised and the enum cache
      // is filled right away.
      this.TInt = T;
      this.Tgid = Tgid;
    }

    /// <summary>
    /// Gets or Sets Id
    /// </summary>
    [DataMember(Name = "id", EmitDefaultValue = false)]
    public string Id { get; set; }
    /// <summary>
    /// Gets or Sets Note
    /// </summary>
    [DataMember(Name = "note", EmitDefaultValue = false)]
    public string Note { get; set; }
    /// <summary>
    /// Gets or Sets Rect
    /// </summary>
    [DataMember(Name = "rect", EmitDefaultValue = false)]
    public Rectangle Rect { get; set; }
    /// <summary>
    /// Gets or Sets Tgid
    /// </summary>
    [DataMember(Name = "tgid", EmitDefaultValue = false)]
    public Gid Tgid { get; set; }
    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append("class MediaTag {\n");
      sb.Append("  Id: ").Append(Id).Append("\n");
      sb.Append("  Note: ").Append(Note).Append("\n");
      sb.Append("  Rect: ").Append(Rect).Append("\n");
      // Reading T here can trigger the lazy parse, so ToString may change the cached state.
      sb.Append("  T: ").Append(T).Append("\n");
      sb.Append("  Tgid: ").Append(Tgid).Append("\n");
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
      return this.Equals(obj as MediaTag);
    }

    /// <summary>
    /// Returns true if MediaTag instances are equal
    /// </summary>
    /// <param name="other">Instance of MediaTag to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(MediaTag other)
    {

      // A null other, or an object of another type after the cast in Equals(object), is never
      // equal.
      if (other == null)
        return false;

      // String fields use the default ordinal, case-sensitive comparison. Two nulls count as
      // equal.
      return 
          (
              this.Id == other.Id ||
              this.Id != null &&
              this.Id.Equals(other.Id)
          ) && 
          (
              this.Note == other.Note ||
              this.Note != null &&
              this.Note.Equals(other.Note)
          ) && 
          (
              this.Rect == other.Rect ||
              this.Rect != null &&
              this.Rect.Equals(other.Rect)
          ) && 
          (
              this.T == other.T ||
              this.T.Equals(other.T)
          ) && 
          (
              this.Tgid == other.Tgid ||
              this.Tgid != null &&
              this.Tgid.Equals(other.Tgid)
          );
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
      // The hash starts at 41, and each non-null field then does hash = hash * 59 + fieldHash.
      // With only Id set, that gives 2419 + Id.GetHashCode().
      unchecked // Overflow is fine, just wrap
				{
					int hash = 41;
					if (this.Id != null)
						hash = hash * 59 + this.Id.GetHashCode();
					if (this.Note != null)
						hash = hash * 59 + this.Note.GetHashCode();
					if (this.Rect != null)
						hash = hash * 59 + this.Rect.GetHashCode();
					// T is added every time because it cannot be null. The other fields are
					// skipped when null, which keeps the hash in step with Equals.
					hash = hash * 59 + this.T.GetHashCode();
					if (this.Tgid != null)
						hash = hash * 59 + this.Tgid.GetHashCode();
					return hash;
				}
    }

  }

}
