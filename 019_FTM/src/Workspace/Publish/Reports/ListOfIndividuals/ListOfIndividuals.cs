/*
 * Builds the rows of the list-of-individuals report. For each person, CreatePrototype picks a
 * prototype class from the list type. ItemPrototypesComparer can then order the prototypes by
 * reference number, by date or by last name, and any tie falls back to last name. CreateItem then
 * turns each prototype into a typed data item holding the formatted strings that the report shows:
 * birth, death, marriage, anniversary, contact or reference values. ListOfIndividualsContext holds
 * the list type, the sort options and the living-only flag, and changing any of them invalidates
 * the built items. ListOfIndividualsReport ties the context, the source and the report's XAML
 * resources together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports.Marriage;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Themes;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.ListOfIndividuals
{
    #region ItemPrototype
    /// <summary>
    /// Wraps one person for sorting and item creation. Subclasses add state that only one list type
    /// needs.
    /// </summary>
    internal class BaseItemPrototype
    {
        #region Factory Methods
        /// <summary>
        /// Only IndexWithIDs and Birthday get their own subclasses, and only Birthday keeps
        /// personAge. Index, Anniversary, Contacts and any other value share the base prototype, so
        /// its CreateItem must handle them.
        /// </summary>
        internal static BaseItemPrototype CreatePrototype(ListOfIndividualsContext context,
            IPerson person, Age personAge)
        {
            switch (context.ListType)
            {
                case IndexListType.Index:
                case IndexListType.Anniversary:
                case IndexListType.Contacts:
                    return new BaseItemPrototype(person);
                case IndexListType.IndexWithIDs:
                    return new IndexWithIDsItemPrototype(person);
                case IndexListType.Birthday:
                    return new BirthdayItemPrototype(person, personAge);
                default:
                    return new BaseItemPrototype(person);
            }
        }
        #endregion

        #region Proprties and Indexers
        protected internal IPerson Person { get; }
        #endregion

        #region Constructor
        internal BaseItemPrototype(IPerson person)
        {
            Person = person;
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Gives the date text of the person's Marriage, or an empty string when there is no
        /// marriage or the marriage has no date.
        /// </summary>
        private string GetMarriage()
        {
            return Person.Marriage?.Date?.ToString() ?? String.Empty;
        }
        
        /// <summary>
        /// A null rel falls back to the person's preferred relationship. With neither, the result
        /// is null, so callers must accept a missing spouse.
        /// </summary>
        protected IPerson GetSpouse(IRelationship rel)
        {
            if (rel == null)
            {
                rel = Person.GetPreferredRelationship();
            }

            if (rel == null) return null;
            return Utils.GetSpouse(Person, rel);
        }

        /// <summary>
        /// The person is always indexed. The spouse of the preferred relationship is indexed only
        /// for Index, IndexWithIDs and Anniversary, the list types whose items derive from
        /// MarriagedBaseDataItem and so carry a spouse column.
        /// </summary>
        internal void AddIndexedPersons(IBaseReportRenderContext brrc, IndexListType reportType)
        {
            brrc.ProcessPersonIndex(null, Person.ID);
            // does this type of report require spouse indexing
            if (reportType != IndexListType.Index && reportType != IndexListType.IndexWithIDs && reportType != IndexListType.Anniversary) return;
            
            IPerson spouse = GetSpouse(null);
            if (spouse != null)
            {
                brrc.ProcessPersonIndex(null, spouse.ID);
            }
        }

        /// <summary>
        /// Builds the item for the three list types served by the base prototype. Any other type,
        /// including Birthday and IndexWithIDs when they reach here, gives null; the subclasses
        /// build those and call this method only for other types.
        /// </summary>
        internal virtual ReportDataItem CreateItem(int id, ListOfIndividualsContext context)
        {
            IndexListType reportType = context.ListType;
            switch(reportType)
            {
                case IndexListType.Index:
                {
                    string birth = Person.Birth?.Date?.ToString() ?? String.Empty;
                    string death = Person.Death?.Date?.ToString() ?? String.Empty;
                    return new IndexItem(Person, GetSpouse(null), birth, GetMarriage(), death, id, context);
                }
                case IndexListType.Anniversary:
                {
                    string anniv = "";
                    var marriage = Person.Marriage;
                    // The anniversary number is computed only when the marriage date is an
                    // SDNDate. Any other date kind leaves the column empty.
                    if (marriage?.Date is SDNDate )
                    {
                        var age = new Age((SDNDate)marriage.Date);
                        if (age != null)
                        {
                            // The value shown is one more than the computed years. For example,
                            // Years 24 gives "25".
                            anniv = (1 + age.Years).ToString();
                        }
                    }
                    return new AnniversaryItem(Person, GetSpouse(null), GetMarriage(), anniv, id, context);
                }
                case IndexListType.Contacts:
                {
                    string email = "";
                    string phone = "";
                    string address = "";
                    var facts = ((IFactContainer) Person)?.Facts;
                    
                    // Display Email / Phone number - Replaced by submitter, could be expanded to multiple emails and phones
                    var submitterInfo = facts?.GetPreferred(FactTypeID.Submitter);
                    // The Email field joins the Submitter fact's "t" and "p" formats, and adds ",
                    // " only when both are non-empty. For example, "a" and "b" give "a, b", while
                    // only "b" gives "b".
                    if (submitterInfo != null)
                    {
                        var emailString = submitterInfo.ToString("t");
                        var phoneString = submitterInfo.ToString("p");
                        email = emailString;
                        if (!string.IsNullOrEmpty(emailString) && !string.IsNullOrEmpty(phoneString))
                            email += ", ";
                        email += phoneString;
                    }
                    
                    // Added submitter address - Replaced by patronymic, could be expanded to multiple addresses
                    var submitterAddress = facts?.GetPreferred(FactTypeID.Order);
                    // The Address field takes the "t" text of the preferred Order fact, and stays
                    // empty when there is none.
                    if (submitterAddress != null)
                        address = submitterAddress.ToString("t");
                    
                    // Added submitter name - Replaced by Occupation
                    var submitterName = facts?.GetPreferred(FactTypeID.Occupation); 
                    // The Phone field takes the "t" text of the preferred Occupation fact.
                    if (submitterName != null)
                        phone = submitterName.ToString("t"); // name
                    
                    // The constructor takes its arguments in the order address, email, phone,
                    // which differs from the order the locals are filled.
                    return new ContactsItem(Person, address, email, phone, id, context);
                }
                default:
                    return null;
            }
        }

        #endregion
    }
    /// <summary>
    /// Keeps the age that CreatePrototype passed in, so the years column needs no extra age
    /// calculation per item.
    /// </summary>
    internal class BirthdayItemPrototype : BaseItemPrototype
    {
        private Age _personAge;
        internal BirthdayItemPrototype(IPerson person, Age age)
            : base(person)
        {
            _personAge = age;
        }
        
        internal override ReportDataItem CreateItem(int id, ListOfIndividualsContext context)
        {
            IndexListType reportType = context.ListType;
            if (reportType == IndexListType.Birthday)
            {
                string birth = Person.Birth?.Date?.ToString() ?? String.Empty;
                string death = Person.Death?.Date?.ToString() ?? String.Empty;
                // A null age leaves the column empty. Otherwise it shows Years + 1, so Years 39
                // gives "40".
                string yrsFromBirthday = (_personAge == null) ? "" : (_personAge.Years + 1).ToString();
                string ageAtDeath = String.Empty;
                var birthDate = Person.Birth?.Date as SDNDate;
                // Age at death needs both birth and death as SDNDate values. Any other date kind
                // leaves the column empty.
                if (birthDate != null)
                {
                    var deathDate = Person.Death?.Date as SDNDate;
                    if (deathDate != null)
                    {
                        Age age = new Age(birthDate, deathDate);
                        // Only a positive year count is shown, so a death within the first year
                        // also leaves the column empty.
                        if (0 < age.Years)
                        {
                            ageAtDeath = age.Years.ToString();
                        }
                    }
                }                
                return new BirthdayItem(Person, birth, yrsFromBirthday, death, ageAtDeath, id, context);
            }
            
            // List types other than Birthday use the base prototype's item building.
            return base.CreateItem(id, context);
        }
    }

    /// <summary>
    /// Resolves the person's reference ID once, in the constructor. It also caches a cleaned,
    /// parsed form of that ID so that repeated comparisons during a sort do not redo the work.
    /// </summary>
    internal class IndexWithIDsItemPrototype : BaseItemPrototype
    {
        readonly string _personRef;
        /// <summary>
        /// The prepared fields below are filled on the first PrepareComparedValues call and never
        /// recomputed.
        /// </summary>
        private bool _valuesWerePrepared;
        private string _preparedPersonRef;
        private long _preparedPersonLongRef;

        internal IndexWithIDsItemPrototype(IPerson person)
            : base(person)
        {
            var facts = ((IFactContainer)Person)?.Facts;
            _personRef = "";
            IFact personalInfo = facts.GetPreferred(FactTypeID.PersonReferenceID);
            if (personalInfo != null && personalInfo.Text != null)
            {
                _personRef = personalInfo.ToString("t");
            }

            else if(Settings.Default.AutoRINPersonEnabled)
            {
                // Auto generate.
                _personRef = Person.GetAutoReferenceNumber();
            }
        }

        internal override ReportDataItem CreateItem(int id, ListOfIndividualsContext context)
        {
            IndexListType reportType = context.ListType;
            if (reportType == IndexListType.IndexWithIDs)
            {
                // The preferred relationship supplies both the union reference and, through
                // GetSpouse(preferredRel), the spouse, so both columns describe the same union.
                IRelationship preferredRel = Person.GetPreferredRelationship();
                string relRefID = "";
                // Same precedence for the union reference: stored union reference text first, then the
                // auto number if enabled, else empty.
                if (preferredRel != null)
                {
                    IFact refFact = ((IFactContainer)preferredRel)?.Facts?.GetPreferred(FactTypeID.UnionReferenceID);
                    if (refFact != null && refFact.Text != null)
                    {
                        relRefID = refFact.ToString("t");
                    }
                    else if (Settings.Default.AutoRINUnionEnabled)
                    {
                        // Auto generate.
                        relRefID = preferredRel.GetAutoReferenceNumber();
                    }
                }
                
                // The "ls" format of the person supplies the lifespan column.
                string lifeSpan = Person.ToString("ls");
                return new IndexWithIDsItem(Person, GetSpouse(preferredRel), lifeSpan,
                    _personRef, relRefID, id, context);
            }
            return base.CreateItem(id, context);
        }

        /// <summary>
        /// Runs only once per instance, so the rinToErase from the first call is the one that
        /// counts. It strips that text and then parses the rest; a failed parse leaves the number
        /// at 0. For example, "P123" with rinToErase "P" becomes "123" and parses to 123.
        /// </summary>
        internal void PrepareComparedValues(string rinToErase)
        {
            if (_valuesWerePrepared) return;
            _valuesWerePrepared = true;
            _preparedPersonRef = _personRef;
            if(rinToErase != null && !string.IsNullOrEmpty(_preparedPersonRef))
                _preparedPersonRef = _preparedPersonRef.Replace(rinToErase, string.Empty);
            long.TryParse(_preparedPersonRef, out _preparedPersonLongRef);
        }

        /// <summary>
        /// Order: two positive numbers compare numerically, so "3" sorts before "12". A positive
        /// number sorts before a value whose number is zero or less. Ties, and cases where neither
        /// number is positive, compare the cleaned text with CompareTo, and empty text sorts first.
        /// Any exception gives 0, which leaves the order to the caller's name fallback.
        /// </summary>
        internal int Compare(IndexWithIDsItemPrototype y, string rinToErase)
        {
            int result = 0;
            try
            {
                PrepareComparedValues(rinToErase);
                y.PrepareComparedValues(rinToErase);

                long xVal = _preparedPersonLongRef;
                long yVal = y._preparedPersonLongRef;
                if (0 < xVal && 0 < yVal)
                {
                    result = xVal.CompareTo(yVal);
                }
                else if (0 < xVal && yVal == 0)
                {
                    result = -1; // x come first
                }
                else if (xVal == 0 && 0 < yVal)
                {
                    result = 1; // y come first
                }

                if (result == 0)
                {
                    string xName = _preparedPersonRef;
                    string yName = y._preparedPersonRef;
                    if (string.IsNullOrEmpty(xName) && string.IsNullOrEmpty(yName))
                    {
                        result = 0; // x & y are the same
                    }
                    else if (string.IsNullOrEmpty(xName) && !string.IsNullOrEmpty(yName))
                    {
                        result = -1; // x come first
                    }
                    else if (!string.IsNullOrEmpty(xName) && string.IsNullOrEmpty(yName))
                    {
                        result = 1; // y come first
                    }
                    else if (!string.IsNullOrEmpty(xName) && !string.IsNullOrEmpty(yName))
                    {
                        // string.CompareTo is culture-sensitive, so non-numeric references follow
                        // the current culture's ordering.
                        result = xName.CompareTo(yName);
                    }
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }
    }

    #endregion

    #region ItemsComparer

    /// <summary>
    /// Chooses one sort mode in the constructor from the context. Every comparison that ends in a
    /// tie under that mode falls back to last name.
    /// </summary>
    internal class ItemPrototypesComparer : IComparer<BaseItemPrototype>
    {
        private readonly ListOfIndividualsContext _context;
        private readonly ReportComparerUtil.INamesCache _cache;
        private readonly string _rinToErase;
        private readonly SortType _sortType;

        internal ItemPrototypesComparer(ListOfIndividualsContext context, bool useNamesCache)
        {
            _context = context;
            // The names cache is optional and is passed to every last-name comparison.
            _cache = useNamesCache ? new ReportComparerUtil.NamesCache() : null;

            // IndexWithIDs always sorts by reference ID, whatever DoSortByDate says. Contacts
            // never sorts by date.
            if (_context.ListType == IndexListType.IndexWithIDs)
            {
                _sortType = SortType.RefID;
            }
            else if (_context.DoSortByDate && _context.ListType != IndexListType.Contacts)
            {
                _sortType = SortType.Date;
            }
            else
            {
                _sortType = SortType.Name;
            }
            int intVal;
            // Erasing applies only when the auto person option is non-zero and the value is
            // non-empty and not an integer. For example, "P" is stripped from references before
            // parsing, while "100" is left in place.
            if(Settings.Default.AutoRINPersonOption != 0 && 
                !string.IsNullOrEmpty(Settings.Default.AutoRINPersonValue) &&
                !int.TryParse(Settings.Default.AutoRINPersonValue, out intVal))
            {
                _rinToErase = Settings.Default.AutoRINPersonValue;
            }
        }

        public int Compare(BaseItemPrototype x, BaseItemPrototype y)
        {
            int result = 0;
            if (_sortType == SortType.RefID)
            {
                // The casts hold because CreatePrototype builds IndexWithIDsItemPrototype for
                // every person when the list type is IndexWithIDs.
                result = ((IndexWithIDsItemPrototype)x).Compare(((IndexWithIDsItemPrototype)y), _rinToErase);
                if (result != 0) return result;
            }
            else if (_sortType == SortType.Date)
            {
                result = ComparePersonDetailsByDate(x, y);
                if (result != 0) return result;
            }
            // assume default is name sort
            return ReportComparerUtil.CompareLastNameAlphabetically(x.Person, y.Person, _cache);
        }

        /// <summary>
        /// Anniversary lists compare marriage dates and all other lists compare birth dates.
        /// MonthDay ignores the year, and YearMonthDay2 passes reversed as true. An exception gives
        /// 0, so the last-name comparison decides.
        /// </summary>
        private int ComparePersonDetailsByDate(BaseItemPrototype x, BaseItemPrototype y)
        {
            int result = 0;
            try
            {
                if (_context.ListType == IndexListType.Anniversary)
                {
                    if (ListSortOrder.MonthDay == _context.SortByOrder)
                    {
                        result = ReportComparerUtil.CompareDateByMonthDay(x.Person.Marriage, y.Person.Marriage);
                    }
                    else
                    {
                        bool reversed = ListSortOrder.YearMonthDay2 == _context.SortByOrder;
                        result = ReportComparerUtil.CompareDateByYearMonthDay(x.Person.Marriage, y.Person.Marriage, reversed);
                    }
                }
                else
                {
                    if (ListSortOrder.MonthDay == _context.SortByOrder)
                    {
                        result = ReportComparerUtil.CompareDateByMonthDay(x.Person.Birth, y.Person.Birth);
                    }
                    else
                    {
                        bool reversed = ListSortOrder.YearMonthDay2 == _context.SortByOrder;
                        result = ReportComparerUtil.CompareDateByYearMonthDay(x.Person.Birth, y.Person.Birth, reversed);
                    }
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        private enum SortType
        {
            RefID,
            Date,
            Name
        }
    }
    #endregion

    #region ReportContext
    /// <summary>
    /// The ListOfIndividualsContext object is used to store parameter "sorting" value.
    /// </summary>
    public class ListOfIndividualsContext : BasePersonsReportContext
    {
        private IndexListType _listType;
        private bool _doSortByDate;
        private ListSortOrder _sortOrder;
        private bool _livingPeopleOnly = false;

        /// <summary>
        /// Each setter returns early when the value is unchanged. Otherwise it calls
        /// InvalidateItems, so items built under the old settings are not reused.
        /// </summary>
        public IndexListType ListType
        {
            get { return _listType; }
            set
            {
                if (_listType == value) return;
                _listType = value;
                InvalidateItems();
                
            }
        }

        public bool DoSortByDate
        {
            get { return _doSortByDate; }
            set
            {
                if (_doSortByDate == value) return;
                _doSortByDate = value;
                InvalidateItems();
            }
        }

        public ListSortOrder SortByOrder
        {
            get
            {
                return _sortOrder;
            }
            set 
            { 
                if (_sortOrder == value) return;
                _sortOrder = value; 
                InvalidateItems();
            }
        }

        public bool LivingPeopleOnly
        {
            get
            {
                return _livingPeopleOnly;
            }
            set
            {
                if (_livingPeopleOnly == value) return;
                _livingPeopleOnly = value;
                InvalidateItems();
            }
        }
        
        public ListOfIndividualsContext(IDataService ds)
            : base(ds) { }
    }
    #endregion

    #region DataItems
    /// <summary>
    /// TableId returns DataTemplateKey, so each concrete item type reports its own template key as
    /// its table ID. The name is stored in "LFM" format together with a hyperlink to the person.
    /// </summary>
    public abstract class BaseDataItem : ReportDataItem
    {
        public override string TableId => DataTemplateKey;

        public PersonID PersonID { get; }
        public string Name { get; }
        public PersonFormatUtilities.FormatExtras NameExtras { get; }

        protected BaseDataItem(IPerson person, int id, ReportContext ctx) :
            base(id, ctx)
        {
            PersonID = person.ID;
            Name = person.Name.ToString("LFM");
            NameExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person);
        }
    }

    public abstract class MarriagedBaseDataItem : BaseDataItem
    {
        public PersonID SpouseID { get; }
        public string SpouseName { get; }
        public PersonFormatUtilities.FormatExtras SpouseExtras { get; }

        protected MarriagedBaseDataItem(IPerson person, IPerson spouse, int id, ReportContext ctx) :
            base(person, id, ctx)
        {
            // A null spouse gives SpouseID 0 and a null SpouseName, and
            // ExtrasWithHyperlinkToPerson is still called with null.
            SpouseID = spouse?.ID ?? 0;
            SpouseName = spouse?.Name?.ToString("LFM");
            SpouseExtras = PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(spouse);
        }
    }

    class IndexItem : MarriagedBaseDataItem
    {
        public string Birth { get; }
        public string Marriage { get; }
        public string Death { get; }

        /// <summary>
        /// Each item type returns a fixed template key string. Renaming one changes its TableId
        /// too.
        /// </summary>
        public override string DataTemplateKey => "IndexItem";

        public IndexItem(IPerson person, IPerson spouse, string birthStr, string marriageStr, string deathStr,
            int id, ReportContext ctx)
            : base(person, spouse, id, ctx)
        {
            Birth = birthStr;
            Marriage = marriageStr;
            Death = deathStr;
        }
    }

    class IndexWithIDsItem : MarriagedBaseDataItem
    {
        public string Lifespan { get; }
        public string PersonRefID { get; }
        public string RelationshipRefID { get; }

        public override string DataTemplateKey => "IndexWithIDsItem";

        public IndexWithIDsItem(IPerson person, IPerson spouse, string lifespan,
            string personRefID, string relRefID, int id, ReportContext ctx)
            : base(person, spouse, id, ctx)
        {
            Lifespan = lifespan;
            PersonRefID = personRefID;
            RelationshipRefID = relRefID;
        }
    }

    class AnniversaryItem : MarriagedBaseDataItem
    {
        public string Marriage { get; }
        public string Anniversary { get; }

        public override string DataTemplateKey => "AnniversaryItem";

        public AnniversaryItem(IPerson person, IPerson spouse, string marriage, string anniv,
            int id, ReportContext ctx) :
            base(person, spouse, id, ctx)
        {
            Marriage = marriage;
            Anniversary = anniv;
        }
    }

    class BirthdayItem : BaseDataItem
    {
        public string Birth { get; }
        public string YearsFromBirth { get; }
        public string Death { get; }
        public string AgeAtDeath { get; }

        public override string DataTemplateKey => "BirthdayItem";

        public BirthdayItem(IPerson person, string birth, string yrsFromBirthday,
            string death, string ageAtDeath, int id, ReportContext ctx)
            : base(person, id, ctx)
        {
            Birth = birth;
            YearsFromBirth = yrsFromBirthday;
            Death = death;
            AgeAtDeath = ageAtDeath;
        }
    }

    class ContactsItem : BaseDataItem
    {
        public string Address { get; }
        public string Email { get; }
        public string Phone { get; }
        
        public override string DataTemplateKey => "ContactsItem";
        
        public ContactsItem(IPerson person, string addr, string email, string phone, int id, ReportContext ctx)
            : base(person, id, ctx)
        {
            Address = addr;
            Email = email;
            Phone = phone;
        }
    }
    #endregion

    /// <summary>
    /// Connects the list-of-individuals context and source to the report base. CreateSource passes
    /// the existing Context to the new source.
    /// </summary>
    public class ListOfIndividualsReport : BaseReport<ListOfIndividualsContext, ListOfIndividualsSource>
    {
        public ListOfIndividualsReport(IDataService dataService) : base(dataService)
        {
        }

        protected override ListOfIndividualsContext CreateContext()
        {
            return new ListOfIndividualsContext(DataService);
        }

        protected override ListOfIndividualsSource CreateSource()
        {
            return new ListOfIndividualsSource(Context, DataService);
        }

        protected override FTM.BaseWPF.XAMLResource LoadResources()
        {
            // Resources come from the report resource URI named "ListOfIndividuals".
            return new FTM.BaseWPF.XAMLResource(this.UriStringForReportResources("ListOfIndividuals"));
        }
    }
}
