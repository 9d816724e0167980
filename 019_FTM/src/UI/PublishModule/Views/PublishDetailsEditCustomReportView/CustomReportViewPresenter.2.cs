/*
 * Presenter for a sortable custom report over selected individuals. The constructor loads the
 * preferred custom-report options and builds a CustomReportDocument from them, but it never links
 * the report object to that document. InitReport swaps in a fresh SortableCustomReport.
 * SetupReportSpecificSettings then gives it a sorted, initialised item list and display flags
 * taken from the options, so it must run after each InitReport. The items-to-include dialog gets
 * this presenter's modify and delete checks as delegates, so its edit decisions route back to
 * CanModifyIncludedItem here.
 */
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Models;
using FTM.Shared.Interfaces;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Library = FamilyTreeMonitor.Library;
using FtmModels = FTM.Shared.Models;

using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Events;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.Settings;
using FTM.UI.PublishModule.Models.PublicationOptions;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Services;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using Presentation = FTM.UI.PublishModule.Presentation;

using FtmCharting = FTM.Charting;
using Reports = FTM.UI.PublishModule.Reports;
using PublicationData = FTM.Services.Data.PublicationData;
using FTM.Charting.Models;
using FTM.UI.PublishModule.Views.FluentFilter;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
    // --------------------------------------------------------------------------------------
    public sealed class CustomReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Properties

        // ------------------------------------------------------------------------
        public CustomReportDocument ReportDocument
        {
            get
            {
                // The as cast returns null instead of throwing when _reportDoc is null or another
                // document type.
                return _reportDoc as CustomReportDocument;
            }
        }

        #endregion

        #region Constructors

        // ------------------------------------------------------------------------
        public CustomReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Options come first because the document constructor takes them.
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.CustomReport, dbManager);
            _reportDoc = new CustomReportDocument(_reportOptions, _dbManager);
            // The report starts with no data source until SetupReportSpecificSettings assigns one.
            _report = new SortableCustomReport();
        }

        #endregion

        #region Methods

        //---------------------------------------------------------------
        public override DialogResult LaunchItemsToIncludeDialog()
        {
            // Cancel is only a starting value. ShowDialog's result replaces it.
            DialogResult dr = System.Windows.Forms.DialogResult.Cancel;
            // The two checks are passed as delegates, so the dialog asks this presenter, including
            // its override below, before editing or deleting an item.
            using (Dialogs.ItemsToIncludeDialog d = new Dialogs.ItemsToIncludeDialog(this._reportOptions.ItemsToIncludeOptions, this.DataManager,
                 (Dialogs.CanModifyIncludedItem)CanModifyIncludedItem, (Dialogs.CanDeleteIncludedItem)CanDeleteIncludedItem))
            {
                // This configuration allows custom items, sorting, sources and notes. It offers
                // all facts rather than preferred ones only, and it turns off individual
                // numbering.
                d.IncludeCustomItems = true;
                d.AllLabelFormatting = true;
                d.PreferredFactsOnly = false;
                d.AllowIndividualNumbering = false;
                d.AllowSources = true;
				d.AllowNotes = true;
                d.IsForReport = true;
                d.IncludeSorting = true;
                dr = d.ShowDialog();

                // Only OK copies the dialog's options back through Set. Cancel keeps the existing
                // item options.
                if (DialogResult.OK == dr)
                {
                    this._reportOptions.ItemsToIncludeOptions.Set(d.Options);
                }
            }

            return dr;
        }

        //---------------------------------------------------------------
        protected override bool CanModifyIncludedItem(IncludedItemOptions itemOptions)
        {
            bool canModify;
            // The decision depends only on the item's custom type. For example, ctNote returns
            // true, ctPicture returns false, and any other type returns whatever the base
            // presenter decides.
            Charting.Shared.Models.CustomItemTypes customItemType = itemOptions.CustomType;
            // fact (event) can be modified (change tag, label, sources, &c.), but the type cannot be (e.g. regular items including ctFactBirth)
            // same for notes (just change tag, label) and child relationship, and spouse
            if ((Charting.Shared.Models.CustomItemTypes.ctNote == customItemType) ||
                (Charting.Shared.Models.CustomItemTypes.ctCustomFact == customItemType) ||
                (Charting.Shared.Models.CustomItemTypes.ctCustomChildRelationship == customItemType) ||
                (Charting.Shared.Models.CustomItemTypes.ctCustomSpouseRelationship == customItemType))
            {
                canModify = true;
            }
            else if ((Charting.Shared.Models.CustomItemTypes.ctLocation == customItemType) || // location
                    (Charting.Shared.Models.CustomItemTypes.ctPicture == customItemType)) // pictures
            {
                // Location and picture items are never modifiable here, even where the base rule
                // would allow it.
                canModify = false;
            }
            else
            {
                // Every type not listed above falls back to the base presenter's rule.
                canModify = base.CanModifyIncludedItem(itemOptions);
            }
            return canModify;
        }

        // ------------------------------------------------------------------------
        public override void InitReport()
        {
            // The new report has no data source or flags. SetupReportSpecificSettings must run
            // afterwards to supply them.
            this._report = new SortableCustomReport();
        }
        //------------------------------------------------------------------------
        public override void SetupReportSpecificSettings()
        {
            // Shared settings from the base presenter are applied before the custom ones below.
            base.SetupReportSpecificSettings();

            // This cast throws if the options are not SelectedIndividualReportOptions. The list is
            // built from the people, the included items, both sort fields, the data service and
            // the font options.
            MultiSortReportItemList dataSource = new MultiSortReportItemList(((SelectedIndividualReportOptions)_reportOptions).PersonList,
                _reportOptions.ItemsToIncludeOptions, _reportOptions.ItemsToIncludeOptions.PrimarySortField, _reportOptions.ItemsToIncludeOptions.SecondarySortField, this._dbManager, _reportOptions.FontOptions);
            // The list is initialised before the report receives it.
            dataSource.Init();

            // This relies on _report being a SortableCustomReport, as the constructor and
            // InitReport set it. Any other type gives null here.
            SortableCustomReport report = this._report as SortableCustomReport;
            report.ReportDataSource = dataSource;
            report.ShowDivider = ((SelectedIndividualReportOptions)_reportOptions).ShowDivider;

            // The citations setting of the included items decides whether the report shows
            // sources.
            report.IncludeSources = _reportOptions.ItemsToIncludeOptions.CitationsInclude;
            // The person's primary field is editable only when the primary sort is on the birth
            // fact. For example, sorting by any other fact type sets this to false.
            report.CanEditPersonPrimaryField = _reportOptions.ItemsToIncludeOptions.PrimarySortField.SortFieldFactTypeId == MainFactTypes.BirthID;
        }
        #endregion
    }
}
