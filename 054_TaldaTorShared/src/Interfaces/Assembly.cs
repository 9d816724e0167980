/*
 * Plain data holders carry the state of genealogy objects such as history entries, publications,
 * sources, templates, fact types, citations and facts, alongside integer-backed handle structs.
 * Most constructors copy fields out of an interface object, and the Clone methods make shallow
 * MemberwiseClone copies. FactTypeData keeps a static table of default fact types keyed by id and
 * by name. Its labels and sentences are loaded from resources when the table is built. GetDefault
 * hands out copies of those entries, so callers can edit a fact type without touching the shared
 * table.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// Summary description for HistoryEntry.
	/// </summary>
    [Serializable]
    public class HistoryEntry
    {
        /// <summary>
        /// Set only by the constructor and exposed through read-only properties, so an entry cannot
        /// change after it is made.
        /// </summary>
        private int _id;
        private DateTime _dt;
        private string _desc;
        private string _actionTitle;
        private HistoryEntryType _type;

        /// <summary>
        /// Passes string.Empty as the action title, so ActionTitle is never null on this path.
        /// </summary>
        public HistoryEntry(int id, string desc, HistoryEntryType type, DateTime time)
            : this(id, string.Empty, desc, type, time)
        {
        }

        /// <summary>
        /// actionTitle names what was changed (a person's name, a media file) above the description.
        /// </summary>
        public HistoryEntry(int id, string actionTitle, string desc, HistoryEntryType type, DateTime time)
        {
            // Nothing is checked here, so null strings and any id are stored exactly as given.
            _id = id;
            _dt = time;
            _actionTitle = actionTitle;
            _desc = desc;
            _type = type;
        }
        public int ID { get { return _id; } }
        public string ActionTitle { get { return _actionTitle; } }
        public DateTime Time { get { return _dt; } }
        public string Description { get { return _desc; } }
        public HistoryEntryType Type { get { return _type; } }
    }

    /// <summary>
    /// Represents all of the elements in a Media.
    /// </summary>
    public class PublicationData
    {
        /// <summary>
        /// The ID of the Media.
        /// </summary>
        public PublicationID ID;
        /// <summary>
        /// The category of the Media.
        /// </summary>
        public PublicationCategory Category;
        /// <summary>
        /// The Type of Media. This is descriptive, but can be changed.
        /// </summary>
        public string Type;
        /// <summary>
        /// The name of the Media. This is artibrary and does not need to
        /// be unique.
        /// </summary>
        public string Name;
        /// <summary>
        /// Any attributes of the Media.
        /// </summary>
        public PublicationAttributes Attributes;
        /// <summary>
        /// The context in which the Media was placed.
        /// </summary>
        public int Context;
        /// <summary>
        /// This is the string that has all of the Media contents in XML.
        /// </summary>
        public string Xml;

        public DateTime CreateDate;
        public DateTime ModifyDate;

        public PublicationData()
        {
        }

        /// <summary>
        /// Tests only Type, Name and Xml, and ignores ID, Category, Attributes, Context and the
        /// dates. For example, data with Name "x" and the other two null is not empty, but data
        /// with only an ID set is empty.
        /// </summary>
        public static bool IsEmpty(PublicationData data)
        {
            if (data == null)
                return true;

            return ( String.IsNullOrEmpty(data.Type) && String.IsNullOrEmpty(data.Name) && String.IsNullOrEmpty(data.Xml) );
        }
    }

    /// <summary>
    /// This is a handle to <see cref="Interfaces.IPublication"/>.
    /// </summary>
    public struct PublicationID : IEquatable<PublicationID>, IEquatable<int>
    {
        /// <summary>
        /// default(PublicationID) holds 0, not the -1 that Invalid uses, so an unassigned field
        /// does not compare equal to Invalid.
        /// </summary>
        int _id;

        private PublicationID(int id) { _id = id; }

        /// <summary>
        /// No saved publication (-1), as a chart or report opened from none keeps it.
        /// </summary>
        public static PublicationID Invalid { get { return new PublicationID(-1); } }

        /// <summary>
        /// Both conversions are implicit and unchecked, so any int, negative ones included, becomes
        /// a handle, and a handle can be passed wherever an int is expected.
        /// </summary>
        public static implicit operator int(PublicationID id) { return id._id; }
        public static implicit operator PublicationID(int id)
        {
            return new PublicationID(id);
        }

        /// <summary>
        /// Convert to a string by converting the ID value to a string.
        /// </summary>
        public override string ToString()
        {
            return _id.ToString();
        }
        /// <summary>
        /// Accepts a boxed int as well as a PublicationID, so id.Equals((object)5) is true when _id
        /// is 5. Calling int.Equals(object) with a PublicationID still gives false, because that
        /// method only matches boxed ints.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PublicationID)
                return Equals((PublicationID)obj);
            else if (obj is int)
                return Equals((int)obj);
            return false;
        }
        /// <summary>
        /// The hash is the raw id, which keeps it consistent with both Equals overloads.
        /// </summary>
        public override int GetHashCode()
        {
            return _id;
        }
        public bool Equals(PublicationID other)
        {
            return _id == other._id;
        }
        public bool Equals(int other)
        {
            return _id == other;
        }
    }

    /// <summary>
    /// Merges a source, its template values and an optional master source into one flat record.
    /// </summary>
    public class TemplatizedSourceData : ICloneable
    {
        public SourceID ID;
        public SourceID PID;
        public RepositoryID? RepositoryID;
        public string Title;
        public string CallNumber;
        public string Comments;
        public int TemplateId;
        public object[] Data;
        public string Author;
        public string PublisherName;
        public string PublisherLocation;
        public string PublishDate;

        /// <summary>
        /// Each interface test runs on its own, so an object that implements several runs each
        /// matching Initialize in the order ISource, ITemplatized, IMasterSource. The master values
        /// then overwrite ID, PID, Title, CallNumber and Comments. A null src leaves every field at
        /// its default.
        /// </summary>
        public TemplatizedSourceData(object src)
        {
            if (src != null)
            {
                if (src is ISource) Initialize(src as ISource);
                if (src is ITemplatized) Initialize(src as ITemplatized);
                if (src is IMasterSource) Initialize(src as IMasterSource);
            }
        }

        /// <summary>
        /// m is applied after d, so when both are given the master's ID, PID, Title, CallNumber,
        /// Comments and RepositoryID win. RepositoryID is copied as is here, null included, unlike
        /// the interface path.
        /// </summary>
        public TemplatizedSourceData(SourceData d, TemplateData t, MasterSourceData m)
        {
            if (d != null)
            {
                this.ID = d.ID;
                this.PID = d.PID;
                this.Title = d.Title;
                this.CallNumber = d.CallNumber;
                this.Comments = d.Comments;
                this.RepositoryID = d.RepositoryID;
            }
            if (t != null)
            {
                this.TemplateId = t.TemplateId;
                // Clone copies the array but not its elements, so the objects inside are shared
                // with the template.
                this.Data = (object[])t.Data.Clone();
            }
            if (m != null)
            {
                this.ID = m.ID;
                this.PID = m.PID;
                this.Title = m.Title;
                this.CallNumber = m.CallNumber;
                this.Comments = m.Comment;
                this.RepositoryID = m.RepositoryID;
                this.Author = m.Author;
                this.PublisherName = m.PublisherName;
                this.PublisherLocation = m.PublisherLocation;
                this.PublishDate = m.PublishDate;
            }
        }

        private void Initialize(ISource src)
        {
            this.ID = src.ID;
            this.PID = src.PID;
            this.Title = src.Title;
            this.CallNumber = src.CallNumber;
            this.Comments = src.Comments;
            // RepositoryID is written only when a repository exists. A master source with no
            // repository therefore keeps any value already set from ISource.
            if (src.Repository != null)
                this.RepositoryID = src.Repository.ID;
        }

        private void Initialize(ITemplatized src)
        {
            this.TemplateId = src.TemplateId;
            // A null Data stays null here, and a non-null one is copied as a new array.
            this.Data = src.Data != null ? (object[])src.Data.Clone() : null;
        }

        private void Initialize(IMasterSource src)
        {
            this.ID = src.ID;
            this.PID = src.PID;
            this.Title = src.Title;
            this.CallNumber = src.CallNumber;
            // The master's singular Comment maps onto Comments.
            this.Comments = src.Comment;
            if (src.Repository != null)
                this.RepositoryID = src.Repository.ID;
            this.Author = src.Author;
            this.PublisherName = src.PublisherName;
            this.PublisherLocation = src.PublisherLocation;
            this.PublishDate = src.PublishDate;
        }

        /// <summary>
        /// Shallow copy: the clone and the original share the same Data array, whereas the
        /// constructors copy it.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Represents all of the elements in a Source. Although not currently
    /// used, this items makes it possible to swap out an Source's
    /// data without creating a new Source.
    /// </summary>
    public class SourceData : ICloneable
    {
        public SourceID ID;
        public SourceID PID;
        /// <summary>
        /// The repository in which this Source is filed.
        /// </summary>
        public RepositoryID? RepositoryID;
        /// <summary>
        /// The name of the record. This should be an exact duplicate of
        /// the original. Little effort need be taken to annotate the source.
        /// </summary>
        public string Title;
        /// <summary>
        /// A string that will be used to look up the repositories.
        /// </summary>
        public string CallNumber;
        /// <summary>
        /// Other notes about the source that should be considered private,
        /// not part of the original records.
        /// </summary>
        public string Comments;

        /// <summary>
        /// A null src leaves every field at its default. RepositoryID stays null when the source
        /// has no repository.
        /// </summary>
        public SourceData(ISource src)
        {
            if (src != null)
            {
                this.ID = src.ID;
                this.PID = src.PID;
                if (src.Repository != null)
                    this.RepositoryID = src.Repository.ID;
                this.Title = src.Title;
                this.CallNumber = src.CallNumber;
                this.Comments = src.Comments;
            }
        }
        /// <summary>
        /// Shallow copy. All fields are strings, ids or a nullable, so the copy and the original
        /// share no array or collection.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class TemplateData : ICloneable
    {
        public int TemplateId;
        public object[] Data;
        /// <summary>
        /// A null t leaves TemplateId at 0 and Data null. Otherwise Data is a new array holding the
        /// same elements.
        /// </summary>
        public TemplateData(ITemplatized t)
        {
            if (t != null)
            {
                this.TemplateId = t.TemplateId;
                this.Data = (object[])t.Data.Clone();
            }
        }
        public object Clone()
        {
            // The copy shares its Data array with the original.
            return MemberwiseClone();
        }
    }

    [Serializable]
    public class FactTypeData : ICloneable
    {
        public FactTypeID ID;
        public string Name;
        public string Label;
        public string ShortLabel;
        public string AbbreviatedLabel;
        public string DefaultSentence;
        public FactTypeInfo Info;

        /// <summary>
        /// Filled once by the static constructor and shared by every caller. GetDefault and
        /// GetDefaults return copies, so the stored entries are not handed out.
        /// </summary>
        private static System.Collections.Generic.Dictionary<FactTypeID, FactTypeData> s_default;
        /// <summary>
        /// Name index over the same entries. PERSON_REFN and REFN_UNION both have Name "REFN", so
        /// this key holds only one of them, whichever the building loop visits last.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, FactTypeData> s_defaultByName;

        public FactTypeData() { }

        /// <summary>
        /// When no sentence is given, it falls back to GetFactSentence with name, not with the
        /// resource key. For REFN_UNION, a missing FactSentence_REFNU therefore leads to a lookup
        /// of FactSentence_REFN, and then FactLabel_REFN.
        /// </summary>
        protected void Initialize(FactTypeID id, string name, string label, string shortLabel, string abbrLabel, string defaultSentence, FactTypeInfo info)
        {
            this.ID = id;
            this.Name = name;
            this.Label = label;
            this.AbbreviatedLabel = abbrLabel;
            this.ShortLabel = shortLabel;
            this.DefaultSentence = string.IsNullOrEmpty(defaultSentence) ? GetFactSentence(name) : defaultSentence;
            this.Info = info;
        }

        /// <summary>
        /// ResourceManager.GetString returns null for a missing key, which triggers the fallback.
        /// For "BIRT" with neither FactSentence_BIRT nor FactLabel_BIRT present, the result is
        /// "BIRT: {dateOnly} {inPlace} {(description)}", with the braces left in the string.
        /// </summary>
        public static string GetFactSentence(string name)
        {
            string sentence = Shared.Properties.Resources.ResourceManager.GetString(
                string.Format("FactSentence_{0}", name));

            if (string.IsNullOrEmpty(sentence))
            {
                string label = Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}", name));

                if (string.IsNullOrEmpty(label))
                    label = name;

                sentence = label + ": {dateOnly} {inPlace} {(description)}";
            }

            return sentence;
        }

        /// <summary>
        /// Takes Name and Info from the default entry but reloads the labels from resources using
        /// that Name. For REFN_UNION this reads the FactLabel_REFN keys rather than the REFNU keys
        /// the table used. An id missing from the table throws KeyNotFoundException, and a missing
        /// label resource leaves that label null.
        /// </summary>
        public FactTypeData(FactTypeID id)
        {
            FactTypeData ftd = FactTypeData.GetDefault(id);
            Initialize(id, ftd.Name,
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}", ftd.Name)),
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}_Short", ftd.Name)),
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}_Abbrev", ftd.Name)),
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactSentence_{0}", ftd.Name)),
                ftd.Info);
        }

        /// <summary>
        /// Used only by the static constructor. Swapping in "REFNU" gives the union REFN its own
        /// resource keys while its Name stays "REFN".
        /// </summary>
        private FactTypeData(FactTypeID id, string name, FactTypeInfo info)
        {
            string s = name;
            if (id == FactTypeID.REFN_UNION)
                s = "REFNU";

            Initialize(id, name,
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}", s)),
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}_Short", s)),
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactLabel_{0}_Abbrev", s)),
                Shared.Properties.Resources.ResourceManager.GetString(
                    string.Format("FactSentence_{0}", s)),
                info);
        }

        /// <summary>
        /// Copies every value from the interface as is, so a null SentenceFormat still falls back
        /// through Initialize.
        /// </summary>
        public FactTypeData(IFactType factType)
        {
            Initialize(factType.ID, factType.Name, factType.Label,
                factType.ShortLabel, factType.AbbreviatedLabel, factType.SentenceFormat, factType.Info);
        }

        /// <summary>
        /// Runs once, before the first use of FactTypeData. Every label is read here through
        /// GetString without a culture, so the table keeps the UI culture of the thread that first
        /// touched the type.
        /// </summary>
        static FactTypeData()
        {
            s_default = new System.Collections.Generic.Dictionary<Interfaces.FactTypeID, Interfaces.FactTypeData>(100);
            s_defaultByName = new System.Collections.Generic.Dictionary<string, Interfaces.FactTypeData>(100);

            // Indexer assignment would silently overwrite a repeated id, so each id must be listed
            // once to keep its entry.
            s_default[FactTypeID.PERSON_NAME] = new FactTypeData(FactTypeID.PERSON_NAME, "NAME", FactTypeInfo.PersonT);
            s_default[FactTypeID.BIRTH] = new FactTypeData(FactTypeID.BIRTH, "BIRT", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.DEATH] = new FactTypeData(FactTypeID.DEATH, "DEAT", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.UNION_MARRIAGE] = new FactTypeData(FactTypeID.UNION_MARRIAGE, "MARR", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.ADOPTION] = new FactTypeData(FactTypeID.ADOPTION, "ADOP", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.ANNULMENT] = new FactTypeData(FactTypeID.ANNULMENT, "ANUL", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.BAPTISM] = new FactTypeData(FactTypeID.BAPTISM, "BAPM", FactTypeInfo.PersonTDP);
            // The LDS ordinance types spell out their flags one by one, adding HasStatus, LDS and
            // LDSOrdinance.
            s_default[FactTypeID.BAPTISM_LDS] = new FactTypeData(FactTypeID.BAPTISM_LDS, "BAPL", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasStatus | FactTypeInfo.LDS | FactTypeInfo.LDSOrdinance | FactTypeInfo.Person);
            s_default[FactTypeID.BAR_MITZVAH] = new FactTypeData(FactTypeID.BAR_MITZVAH, "BARM", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.BAS_MITZVAH] = new FactTypeData(FactTypeID.BAS_MITZVAH, "BASM", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.BLESSING] = new FactTypeData(FactTypeID.BLESSING, "BLES", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.BURIAL] = new FactTypeData(FactTypeID.BURIAL, "BURI", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_CASTE] = new FactTypeData(FactTypeID.PERSON_CASTE, "CAST", FactTypeInfo.PersonT);
            s_default[FactTypeID.CENSUS] = new FactTypeData(FactTypeID.CENSUS, "CENS", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.CHRISTENING] = new FactTypeData(FactTypeID.CHRISTENING, "CHR", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.CIRCUMCISION] = new FactTypeData(FactTypeID.CIRCUMCISION, "_CIRC", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.CONFIRMATION] = new FactTypeData(FactTypeID.CONFIRMATION, "CONF", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.CONFIRMATION_LDS] = new FactTypeData(FactTypeID.CONFIRMATION_LDS, "CONL", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasStatus | FactTypeInfo.LDS | FactTypeInfo.LDSOrdinance | FactTypeInfo.Person);
            s_default[FactTypeID.CREMATION] = new FactTypeData(FactTypeID.CREMATION, "CREM", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.DEGREE] = new FactTypeData(FactTypeID.DEGREE, "_DEG", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.DIVORCE] = new FactTypeData(FactTypeID.DIVORCE, "DIV", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.EDUCATION] = new FactTypeData(FactTypeID.EDUCATION, "EDUC", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.ELECTION] = new FactTypeData(FactTypeID.ELECTION, "_ELEC", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.EMIGRATION] = new FactTypeData(FactTypeID.EMIGRATION, "EMIG", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.EMPLOYMENT] = new FactTypeData(FactTypeID.EMPLOYMENT, "_EMPLOY", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.ENDOWMENT] = new FactTypeData(FactTypeID.ENDOWMENT, "ENDL", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasStatus | FactTypeInfo.LDS | FactTypeInfo.LDSOrdinance | FactTypeInfo.Person);
            s_default[FactTypeID.UNION_ENGAGEMENT] = new FactTypeData(FactTypeID.UNION_ENGAGEMENT, "ENGA", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.EXCOMMUNICATION] = new FactTypeData(FactTypeID.EXCOMMUNICATION, "_EXCM", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.FIRST_COMMUNION] = new FactTypeData(FactTypeID.FIRST_COMMUNION, "FCOM", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.FUNERAL] = new FactTypeData(FactTypeID.FUNERAL, "_FUN", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.GRADUATION] = new FactTypeData(FactTypeID.GRADUATION, "GRAD", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.IMMIGRATION] = new FactTypeData(FactTypeID.IMMIGRATION, "IMMI", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.MILITARY] = new FactTypeData(FactTypeID.MILITARY, "_MILT", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.MISSION] = new FactTypeData(FactTypeID.MISSION, "_MISN", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.LDS | FactTypeInfo.Person);
            s_default[FactTypeID.NATURALIZATION] = new FactTypeData(FactTypeID.NATURALIZATION, "NATU", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.ORDINATION] = new FactTypeData(FactTypeID.ORDINATION, "ORDN", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PROBATE] = new FactTypeData(FactTypeID.PROBATE, "PROB", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PROPERTY] = new FactTypeData(FactTypeID.PROPERTY, "PROP", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.RETIREMENT] = new FactTypeData(FactTypeID.RETIREMENT, "RETI", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.SEALING_CHILD] = new FactTypeData(FactTypeID.SEALING_CHILD, "SLGC", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasStatus | FactTypeInfo.LDS | FactTypeInfo.LDSOrdinance | FactTypeInfo.Person);
            s_default[FactTypeID.UNION_SEPARATION] = new FactTypeData(FactTypeID.UNION_SEPARATION, "_SEPR", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.WILL] = new FactTypeData(FactTypeID.WILL, "WILL", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.AKA] = new FactTypeData(FactTypeID.AKA, "ALIA", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_TITLE] = new FactTypeData(FactTypeID.PERSON_TITLE, "TITL", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_GENDER] = new FactTypeData(FactTypeID.PERSON_GENDER, "SEX", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_ADDRESS] = new FactTypeData(FactTypeID.PERSON_ADDRESS, "ADDR", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_EMAIL] = new FactTypeData(FactTypeID.PERSON_EMAIL, "EMAIL", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_WEB] = new FactTypeData(FactTypeID.PERSON_WEB, "_WEB", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_PHONE] = new FactTypeData(FactTypeID.PERSON_PHONE, "PHON", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_REFN] = new FactTypeData(FactTypeID.PERSON_REFN, "REFN", FactTypeInfo.PersonT);
            // Shares Name "REFN" with PERSON_REFN but reads its resources under "REFNU".
            s_default[FactTypeID.REFN_UNION] = new FactTypeData(FactTypeID.REFN_UNION, "REFN", FactTypeInfo.UnionT);
            s_default[FactTypeID.PERSON_MILITARY_ID] = new FactTypeData(FactTypeID.PERSON_MILITARY_ID, "_MILTID", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_HEIGHT] = new FactTypeData(FactTypeID.PERSON_HEIGHT, "_HEIG", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_WEIGHT] = new FactTypeData(FactTypeID.PERSON_WEIGHT, "_WEIG", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_DEATH_CAUSE] = new FactTypeData(FactTypeID.PERSON_DEATH_CAUSE, "_DCAUSE", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_MEDICAL_STORY] = new FactTypeData(FactTypeID.PERSON_MEDICAL_STORY, "_MDCL", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_DNA] = new FactTypeData(FactTypeID.PERSON_DNA, "_DNA", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_NATIONALITY] = new FactTypeData(FactTypeID.PERSON_NATIONALITY, "NATI", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_OCCUPATION] = new FactTypeData(FactTypeID.PERSON_OCCUPATION, "OCCU", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_RELIGION] = new FactTypeData(FactTypeID.PERSON_RELIGION, "RELI", FactTypeInfo.PersonT);
            s_default[FactTypeID.PLACE_SETTLEMENT] = new FactTypeData(FactTypeID.PLACE_SETTLEMENT, "_SETT", FactTypeInfo.PlaceD);
            s_default[FactTypeID.CHRISTENING_ADULT] = new FactTypeData(FactTypeID.CHRISTENING_ADULT, "CHRA", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.RESIDENCE] = new FactTypeData(FactTypeID.RESIDENCE, "RESI", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.SEALING_SPOUSE_LDS] = new FactTypeData(FactTypeID.SEALING_SPOUSE_LDS, "SLGS", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasStatus | FactTypeInfo.LDS | FactTypeInfo.LDSOrdinance | FactTypeInfo.Union);
            s_default[FactTypeID.UNION_CONTRACT_LIVING] = new FactTypeData(FactTypeID.UNION_CONTRACT_LIVING, "MARL", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.UNION_CONTRACT_CIVIL] = new FactTypeData(FactTypeID.UNION_CONTRACT_CIVIL, "MARC", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.UNION_CONTRACT_BOND] = new FactTypeData(FactTypeID.UNION_CONTRACT_BOND, "MARB", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.UNION_CONTRACT_SETTLEMENT] = new FactTypeData(FactTypeID.UNION_CONTRACT_SETTLEMENT, "MARS", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.UNION_DIVORCE_FILED] = new FactTypeData(FactTypeID.UNION_DIVORCE_FILED, "DIVF", FactTypeInfo.UnionTDP);
            s_default[FactTypeID.PERSON_SSN] = new FactTypeData(FactTypeID.PERSON_SSN, "SSN", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_DESCRIPTION] = new FactTypeData(FactTypeID.PERSON_DESCRIPTION, "DSCR", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_AFN] = new FactTypeData(FactTypeID.PERSON_AFN, "AFN", FactTypeInfo.HasText | FactTypeInfo.LDS | FactTypeInfo.Person);
            s_default[FactTypeID.AKA_ALLOWED] = new FactTypeData(FactTypeID.AKA_ALLOWED, "_NAMS", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_ARRIVAL] = new FactTypeData(FactTypeID.PERSON_ARRIVAL, "ARVL", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_DEPARTURE] = new FactTypeData(FactTypeID.PERSON_DEPARTURE, "DPRT", FactTypeInfo.PersonTDP);
            s_default[FactTypeID.PERSON_INDEXING] = new FactTypeData(FactTypeID.PERSON_INDEXING, "_INIT", FactTypeInfo.HasText | FactTypeInfo.HasDate | FactTypeInfo.HasPlace | FactTypeInfo.HasStatus | FactTypeInfo.LDS | FactTypeInfo.LDSOrdinance | FactTypeInfo.Person);
            s_default[FactTypeID.PERSON_DESTINATION] = new FactTypeData(FactTypeID.PERSON_DESTINATION, "_DEST", FactTypeInfo.PersonT);
            s_default[FactTypeID.PERSON_ORIGINAL] = new FactTypeData(FactTypeID.PERSON_ORIGINAL, "_ORIG", FactTypeInfo.PersonT);
            s_default[FactTypeID.ORDINANCE] = new FactTypeData(FactTypeID.ORDINANCE, "_ORDI", FactTypeInfo.PersonTDP);

            // Built after every entry exists, so both dictionaries point at the same instances.
            foreach (var kvp in s_default)
            {
                s_defaultByName[kvp.Value.Name] = kvp.Value;
            }
        }

        /// <summary>
        /// Returns a shallow copy, so setting fields on the result does not change the table. An
        /// unknown id throws KeyNotFoundException.
        /// </summary>
        public static FactTypeData GetDefault(FactTypeID id)
        {
            return (FactTypeData)s_default[id].MemberwiseClone();
        }

        /// <summary>
        /// The lookup is exact and case-sensitive under the default string comparer, and "REFN"
        /// yields only one of its two types. An unknown name throws KeyNotFoundException.
        /// </summary>
        public static FactTypeData GetDefault(string name)
        {
            return (FactTypeData)s_defaultByName[name].MemberwiseClone();
        }

        /// <summary>
        /// Return copies of the default attributes of all fact types.
        /// </summary>
        public static FactTypeData[] GetDefaults()
        {
            // The array is sized to the table, and each slot gets its own copy in dictionary
            // enumeration order.
            FactTypeData[] facts = new FactTypeData[ s_default.Count ];
            int index = 0;

            foreach (var ftd in s_default.Values)
                facts[index++] = (FactTypeData)ftd.MemberwiseClone();

            return facts;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class CategoryData
    {
        public CategoryID ID;
        /// <summary>
        /// Typed as object, so it can hold any value, null included.
        /// </summary>
        public object Scope;
        public string Name;

        public CategoryData() { }
    }

	/// <summary>
	/// This is a handle to <see cref="Interfaces.IChild"/>.
	/// </summary>
	public struct ChildID
    : IEquatable<ChildID>, IEquatable<int>
	{
		/// <summary>
		/// default(ChildID) holds 0. With no ToString override, ToString returns the type name, not
		/// the number.
		/// </summary>
		int _id;

        private ChildID(int id)
        {
            _id = id;
        }

        public static implicit operator int(ChildID id) { return id._id; }
        public static implicit operator ChildID(int id)
        {
            return new ChildID(id);
        }

		/// <summary>
		/// Equality rules are the same as PublicationID: a ChildID or a boxed int with the same
		/// value matches.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ChildID)
				return Equals((ChildID) obj);
			else if (obj is int)
				return Equals((int) obj);
			return false;
		}
		public override int GetHashCode()
		{
			return _id;
		}
        public bool Equals(ChildID other)
        {
            return _id == other._id;
        }
        public bool Equals(int other)
        {
            return _id == other;
        }
	}

    public class CitationData : ICloneable
    {
        public SourceID ID;
        public SourceID PID;
        public CitationInfo Info;
        public SourceID MasterSourceID;
        public string CitationText;
        public string Footnote;
        public string Abbreviation;
        public string Location;
        public string Url;

        /// <summary>
        /// Footnote is left null, and MasterSourceID keeps its default value.
        /// </summary>
        public CitationData()
        {
            ID = (SourceID)0;
            PID = (SourceID)0;
            Info = CitationInfo.None;
            CitationText = string.Empty;
            Abbreviation = string.Empty;
            Location = string.Empty;
            Url = null;
        }

        /// <summary>
        /// Footnote is not copied, so it stays null. A null c throws on the first member access.
        /// </summary>
        public CitationData(ICitation c)
        {
            this.ID = c.ID;
            this.PID = c.PID;
            this.Info = c.Info;
            // With no master, MasterSourceID is made by converting a null string to SourceID.
            this.MasterSourceID = c.Master == null ? (SourceID)(string)null : c.Master.ID;
            this.CitationText = c.CitationText;
            this.Abbreviation = c.Abbreviation;
            this.Location = c.Location;
            this.Url = c.Url;
        }

        public object Clone()
        {
            // MemberwiseClone copies the runtime type, so cloning an EvidenceData yields an
            // EvidenceData with its extra fields.
            return MemberwiseClone();
        }
    }

    public class EvidenceData : CitationData
    {
        public int Score;
        public bool Calculated;
        public string Justification;
        /// <summary>
        /// These nullable flags hold null as well as true or false.
        /// </summary>
        public bool? Original;
        public bool? Clear;
        public bool? Primary;
        public bool? Direct;
    }

    // This should be in the Fact Namespace, but it ended up here because
    // I had created things this way and it was too much work to redo.
    public class FactData
    {
        public FactID ID;
        public FactTypeData Type;
        public IText Text;
        public IDate Date;
        public IPlace Place;
        public bool IsPrivate;

        public FactData()
        {
        }

        /// <summary>
        /// Date and Place keep the fact's own references, while Text is wrapped in a new Text built
        /// from the fact's. Type is rebuilt from the fact's IFactType.
        /// </summary>
        public FactData(IFact fact)
        {
            this.ID = fact.ID;
            this.Date = fact.Date;
            this.Place = fact.Place;
            this.Text = fact.Text == null ? null : new Text(fact.Text);
            this.IsPrivate = fact.IsPrivate;
            Type = new FactTypeData( fact.Type );
        }

        /// <summary>
        /// Delegates with null text, date and place, so IsPrivate still follows the type.
        /// </summary>
        public FactData(FactTypeData type) : this(type, null, null, null) { }
        public FactData(FactTypeData type, IText text, IDate date, IPlace place)
        {
            this.Text = text;
            this.Date = date;
            this.Place = place;
            this.Type = type;
            // Privacy comes from bit 0x10000 of the type's Info. Any Info whose int value has that
            // bit set, such as 0x10001, makes the fact private. A null type throws here.
            this.IsPrivate = ((int)type.Info & 0x10000) > 0;
        }
    }

}
