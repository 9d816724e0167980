/*
 * Holds the settings, per-person rows and report wiring for a report that lists people with their
 * data errors. Each context setter runs `InvalidateItems` only when the value actually changes. A
 * `DataErrorsItemPrototype` pairs a person with that person's error strings and caches the name
 * and birth fact on first read. `CreateItem` turns a prototype into a numbered `DataErrorsItem`.
 * `DataErrorsReport` supplies the "DataErrors" resources and builds its source around its own
 * context.
 */
namespace FTM.Workspace.Publish.Reports.DataErrors
{
    #region Imports

    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using BaseWPF;

	using Charting.Shared.Models;

    using FTM.Data;
    using FTM.Reports;
    using FTM.Shared;
    using FTM.Shared.PersonFormatUtilities;
    using FTM.UI.PublishModule.Utilities;

    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;

    #endregion

	public class DataErrorsContext : BasePersonsReportContext
    {
        private bool _preferredFactsOnly;

        public bool PreferredFactsOnly
        {
            get => _preferredFactsOnly;
            set
            {
                // Assigning the value already held returns early, so the items are rebuilt only on
                // a real change.
                if (_preferredFactsOnly == value)
                {
                    return;
                }

                _preferredFactsOnly = value;
                this.InvalidateItems();
            }
        }

        private bool _includeIndividualsWithoutErrors;

        public bool IncludeIndividualsWithoutErrors
        {
            get => _includeIndividualsWithoutErrors;
            set
            {
                // Same guard as `PreferredFactsOnly`: only a changed value invalidates the items.
                if (_includeIndividualsWithoutErrors == value)
                {
                    return;
                }

                _includeIndividualsWithoutErrors = value;
                this.InvalidateItems();
            }
        }

        private ErrorsToIncludeContainer _errorsToInclude;

        public ErrorsToIncludeContainer ErrorsToInclude
        {
            get => _errorsToInclude;
            set
            {
                // When the current container is null, `?.Equals` yields null and `?? false` lets
                // the assignment go ahead, so assigning null over null still invalidates the
                // items.
                if (_errorsToInclude?.Equals(value) ?? false)
                {
                    return;
                }

                // The field holds the result of `Clone`, not the caller's instance. If `Clone`
                // returns something other than an `ErrorsToIncludeContainer`, `as` turns it into
                // null.
                _errorsToInclude = value?.Clone() as ErrorsToIncludeContainer;
                InvalidateItems();
            }
        }

        public DataErrorsContext(IDataService ds) : base(ds)
        {
        }
    }

    /// <summary>
    /// A report item prototype for DataErrorsItemPrototype
    /// </summary>
    internal class DataErrorsItemPrototype
    {
        private int _personId;
        private IPerson _person;
        public IPerson Person => _person;
        private List<string> _errors;
        private string _personName;

        public string PersonName
        {
            get
            {
                // Double-checked lazy load: the unlocked read serves later calls, and the second
                // null test inside the lock lets only one thread format the name.
                if (_personName != null)
                    return _personName;
                lock (this)
                {
                    if (_personName == null)
                    {
                        // The name uses the "LFM" format, and a null result falls back to the
                        // unknown-name string.
                        _personName = _person.Name.ToString("LFM") ?? GlobalStrings.PersonNameUnknown;
                    }

                    return _personName;
                }
            }
        }

        private IFact _birthFact;

        public IFact BirthFact
        {
            get
            {
                // A person with no birth fact leaves the cache null, so each read takes the lock
                // and looks the fact up again.
                if (_birthFact != null)
                    return _birthFact;
                lock (this)
                {
                    if (_birthFact == null)
                    {
                        _birthFact = _person?.Birth;
                    }

                    return _birthFact;
                }
            }
        }

		internal DataErrorsItemPrototype(IPerson person, List<string> errors)
        {
			_person = person;
            // A null person gives an id of 0.
            _personId = (int?) _person?.ID ?? 0;
            _errors = errors;
        }

        protected internal DataErrorsItem CreateItem(
            int idx, DataErrorsContext ctx)
        {
            // `sb` stays null when `_errors` is null, so `Errors` becomes null rather than empty.
            // An empty list gives "".
            StringBuilder sb = null;
            if (_errors != null)
            {
                sb = new StringBuilder();
                bool firstTime = true;
                // Line breaks go only between errors. For example, ["A", "B"] gives "A", a line
                // break, then "B", with no trailing break.
                foreach (string error in _errors)
                {
                    if (firstTime)
                    {
                        firstTime = false;
                    }
                    else
                    {
                        sb.AppendLine();
                    }

                    sb.Append(error);
                }
            }

            string date = null;
            // A date is shown only when the person has a birth fact, the preferred birth fact is
            // not private, and that fact has a date. The text itself is read from `_person.Birth`.
            if (BirthFact != null && !ReportUtils.PreferredFactIsPrivate(_person, FactTypeID.BIRT) &&
                BirthFact.Date != null)
                date = _person.Birth.Date.ToString();

            return new DataErrorsItem(idx, ctx)
            {
                Birth = date,
                Errors = sb?.ToString(),
                PersonID = _person.ID,
                Name = _person.Name.ToString("LFM"),
                NameExtras = FormatExtras.ExtrasWithHyperlinkToPerson(_person)
            };
        }

        internal void AddIndexedPersons(IBaseReportRenderContext brrc)
        {
            // Registers the person's ID with the render context's index. A null person adds
            // nothing.
            if (_person != null)
            {
                brrc.ProcessPersonIndex(null, _person.ID);
            }
        }
    }

    /// <summary>
    /// Report item for DataErrorsReport
    /// </summary>
    public class DataErrorsItem : ReportDataItemGeneric<DataErrorsContext>
    {
        /// <summary>
        /// Serves as the table id of every item, so all rows share one table.
        /// </summary>
        internal const string HEADER = "DataErrorsHeader";
        public string Name { get; set; }
        public object NameExtras { get; set; }
        public PersonID PersonID { get; set; }
        public string Birth { get; set; }
        public string Errors { get; set; }
        public override string DataTemplateKey => "DataErrorsItem";
        public override string TableId => HEADER;
        internal DataErrorsItem(int idx, DataErrorsContext ctx) : base(idx, ctx)
        {
        }
    }

    /// <summary>
    /// The final report object
    /// </summary>
    public class DataErrorsReport : BaseReport<DataErrorsContext, DataErrorsSource>
    {
        internal DataErrorsReport(IDataService ds) : base(ds)
        {
        }

        protected override XAMLResource LoadResources()
        {
            // Resources are located by the report name "DataErrors".
            return new XAMLResource(this.UriStringForReportResources("DataErrors"));
        }

        protected override DataErrorsContext CreateContext() =>
            new DataErrorsContext(this.DataService);

        /// <summary>
        /// The source is built around this report's `Context`.
        /// </summary>
        protected override DataErrorsSource CreateSource() =>
            new DataErrorsSource(this.Context);
    }
}
