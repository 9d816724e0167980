/*
 * Presenter for the publish button panel: it turns panel actions into event-broker publications
 * and tracks the selection state the panel needs to decide which buttons to show and enable. Each
 * OnPublish_* method writes an instrumentation trace and then raises either the chart event or its
 * book counterpart, chosen by the boxed "BookMode" flag in the root WorkItem's State.
 * Subscriptions record the chosen category, the saved publication and an enable flag, which the
 * command handlers later pass back to the view. The query methods read the shared
 * "ChartReportTypeList" entry each time they are called rather than caching it. OnBuiltUp must
 * have run before DeletedSavedPublication, because it is what fetches the publication manager
 * assistant.
 */
using System;
using static FTM.Shared.Utils;
using System.Windows.Forms;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

using Microsoft.Practices.CompositeUI.Commands;

using FTM.Shared.Controls;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;

using FTM.Shared;

using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models;

using FTM.UI.PublishModule.Utilities;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;


namespace FTM.UI.PublishModule
{
    /// <summary>
    /// The View property is the IPublishButtonPanel this presenter drives; state changes here are
    /// pushed to it through calls such as LoadButtons and UpdateUIComponentsState.
    /// </summary>
    public class PublishButtonPanelPresenter : Presenter<IPublishButtonPanel>
    {
        /// <summary>
        /// Category name from the last Publish_Category_Selected event. It is empty until then, is
        /// reloaded by OnActivateViewCollection, and gates DeletedSavedPublication.
        /// </summary>
        private string _category = "";
        /// <summary>
        /// Set by OnPublish_Chart_Report_Selected and applied to the print and share buttons only
        /// when the details view is activated.
        /// </summary>
        private bool _enableButtons = true;
        /// <summary>
        /// Read from root WorkItem state in OnBuiltUp, so it is null until the presenter has been
        /// built up.
        /// </summary>
        private PublicationManagerAssistant publicationManagerAssistant;
        /// <summary>
        /// Publication chosen in the saved-publications list, or null when none is chosen or it was
        /// removed or deleted.
        /// </summary>
        private IPublication _savedPublication;
        /// <summary>
        /// Cache for DataManager; it stays null until that getter first runs.
        /// </summary>
        public IDataService _dbManager;

        /// <summary>
        /// Called once the builder has finished constructing the presenter, which is when WorkItem
        /// and its root State are available.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            publicationManagerAssistant = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
        }

        /// <summary>
        /// The State entry must exist and hold a boxed bool; unboxing a missing (null) entry
        /// throws.
        /// </summary>
        public bool BookMode
        {
            get
            {
                return (Boolean)WorkItem.RootWorkItem.State["BookMode"];
            }
        }

        public IPublication SavedPublication
        {
            get
            {
                return _savedPublication;
            }
            set
            {
                _savedPublication = value;
            }
        }

        /// <summary>
        /// Returns the "SelectedReportChart" string from root state as is, so null when that entry
        /// is not set.
        /// </summary>
        public string Info
        {
            get
            {
                return (String)WorkItem.RootWorkItem.State["SelectedReportChart"];
            }
        }

        /// <summary>
        /// Resolves the service on first access and caches it. If the service lookup yields null,
        /// it is retried on every later access.
        /// </summary>
        public IDataService DataManager
        {
            get
            {
                if (_dbManager == null)
                {
                    _dbManager = WorkItem.Services.Get<IDataService>();
                }
                return _dbManager;
            }
        }

        /// <summary>
        /// Each [EventPublication] registers its event with the composite UI event broker under the
        /// given topic, so subscribers anywhere in the WorkItem hierarchy receive it. Most chart
        /// events have a book twin that the OnPublish_* methods pick when BookMode is set.
        /// </summary>
        [EventPublication("Publish_PrintChart")]
        public event EventHandler<EventArgs> Publish_PrintChart;

        [EventPublication("Publish_PrintBook")]
        public event EventHandler<EventArgs> Publish_PrintBook;

        [EventPublication("Publish_ExportChartPDF")]
        public event EventHandler<EventArgs> Publish_ExportChartPDF;

        [EventPublication("Publish_PrintAtFamilyChartMasters")]
        public event EventHandler<EventArgs> Publish_PrintAtFamilyChartMasters;

        [EventPublication("Publish_ExportChartToOnePagePDF")]
        public event EventHandler<EventArgs> Publish_ExportChartToOnePagePDF;

        [EventPublication("Publish_ExportChartCSV")]
        public event EventHandler<EventArgs> Publish_ExportChartCSV;

        [EventPublication("Publish_ExportChartHTML")]
        public event EventHandler<EventArgs> Publish_ExportChartHTML;

        [EventPublication("Publish_ExportChartRTF")]
        public event EventHandler<EventArgs> Publish_ExportChartRTF;

        [EventPublication("Publish_ExportChartImage")]
        public event EventHandler<EventArgs> Publish_ExportChartImage;

        [EventPublication("Publish_ShareChartPDF")]
        public event EventHandler<EventArgs> Publish_ShareChartPDF;

        [EventPublication("Publish_ShareChartCSV")]
        public event EventHandler<EventArgs> Publish_ShareChartCSV;

        [EventPublication("Publish_ShareChartRTF")]
        public event EventHandler<EventArgs> Publish_ShareChartRTF;

        [EventPublication("Publish_ShareChartImage")]
        public event EventHandler<EventArgs> Publish_ShareChartImage;

        [EventPublication("Publish_ExportBookPDF")]
        public event EventHandler<EventArgs> Publish_ExportBookPDF;

        [EventPublication("Publish_ExportBookRTF")]
        public event EventHandler<EventArgs> Publish_ExportBookRTF;

        [EventPublication("Publish_ShareBookPDF")]
        public event EventHandler<EventArgs> Publish_ShareBookPDF;

        [EventPublication("Publish_ShareBookRTF")]
        public event EventHandler<EventArgs> Publish_ShareBookRTF;

        /// <summary>
        /// Handles Publish_Chart_Report_Selected
        /// </summary>
        [EventSubscription("Publish_Chart_Report_Selected", ThreadOption.UserInterface)]
        public void OnPublish_Chart_Report_Selected(object sender, EventArgs eventArgs)
        {
            // The list and its SelectedItem must be present here, because Type is read before any
            // check.
            ChartReportType type = ((ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"]).SelectedItem.Type;
            // Outside book mode a FamilyBook selection disables print and share; any other type,
            // and every type in book mode, enables them. For example, FamilyBook with BookMode
            // false gives false, and with BookMode true gives true.
            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (type == ChartReportType.FamilyBook)
                {
                    _enableButtons = false;
                }
                else
                {
                    _enableButtons = true;
                }
            }
            else
            {
                _enableButtons = true;
            }
        }

        /// <summary>
        /// Handles SavedPublicationSelected
        /// </summary>
        /// <param name="e"></param>
        [EventSubscription("SavedPublicationSelected", ThreadOption.UserInterface)]
        public void SavedPublicationSelected(object sender, EventArgs<IPublication> e)
        {
            SavedPublication = e.Data;
            // The view re-queries presenter state, such as SavedPublication, to refresh its
            // controls.
            View.UpdateUIComponentsState();
        }

        [EventSubscription("PublicationDeselect", ThreadOption.UserInterface)]
        public void OnPublicationDeselect(object sender, EventArgs e)
        {
            SavedPublication = null;
            View.UpdateUIComponentsState();
        }

        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnChartOrReportRemovedFromDatabase(object sender, EventArgs<IPublication> e)
        {
            // Clears the held publication only when the removed one has the same ID; removals of
            // other publications leave the panel alone.
            if (SavedPublication != null)
            {
                if (SavedPublication.ID.Equals(e.Data.ID))
                {
                    SavedPublication = null;
                    View.UpdateUIComponentsState();
                }
            }
        }

        [EventSubscription("Publish_Category_Selected", ThreadOption.UserInterface)]
        public void Publish_Category_Selected(object sender, EventArgs<String> e)
        {
            _category = e.Data;
            // The category is kept so OnActivateViewCollection can rebuild the same button set
            // later.
            View.LoadButtons(_category);
        }

        [CommandHandler("Publish_ViewDetails")]
        public void OnActivateViewDetails(object sender, EventArgs eventArgs)
        {
            // The details view resets the buttons and applies the enable flag computed from the
            // selected chart or report type.
            View.ResetButtons();
            View.EnablePrintShare(_enableButtons);

        }

        [CommandHandler("Publish_ViewCollection")]
        public void OnActivateViewCollection(object sender, EventArgs eventArgs)
        {
            // The collection view rebuilds the stored category's buttons and always enables print
            // and share, ignoring _enableButtons.
            View.LoadButtons(_category);
            View.EnablePrintShare(true);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);

        }

        /// <summary>
        /// Fills the template with {0} as the selected group, {1} as the selected type and {2} as
        /// pubFormat. For example, with group Charts, type Pedigree and "PDF",
        /// "Publish.{0}_{1}.Export{2}" becomes "Publish.Charts_Pedigree.ExportPDF".
        /// </summary>
        private void WriteInstrumentationTrace(string pubString, string pubFormat = "")
        {
            ChartReportGroup group = GetPublishGroup();
            ChartReportType type = GetPublishType();
            string tmpEvent = string.Format(pubString, group, type, pubFormat);
            // Written as an Information event with id 5 and no extra data.
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 5, tmpEvent, null);
        }

        public virtual void OnPublish_PrintChart(EventArgs eventArgs)
        {
            // The print template has no {2}, so the default empty pubFormat has no effect. The
            // trace is written even when no subscriber is attached.
            WriteInstrumentationTrace("Publish.{0}_{1}.Print");

            // In book mode the request goes out as Publish_PrintBook instead of
            // Publish_PrintChart; with no subscriber on the chosen event nothing is raised.
            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (Publish_PrintChart != null)
                {
                    Publish_PrintChart(this, eventArgs);
                    return;
                }
            }
            else
            {
                if (Publish_PrintBook != null)
                {
                    Publish_PrintBook(this, eventArgs);
                }
            }
        }

        public virtual void OnPublish_ExportChartPDF(EventArgs eventArgs)
        {
            // Traced as Export PDF in both modes; the mode then picks the chart or the book event.
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "PDF");

            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (Publish_ExportChartPDF != null)
                {
                    Publish_ExportChartPDF(this, eventArgs);
                }
            }
            else
            {
                if (Publish_ExportBookPDF != null)
                {
                    Publish_ExportBookPDF(this, eventArgs);
                }
            }
        }

        public virtual void OnPublish_PrintAtFamilyChartMasters(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "PrintAtFamilyChartMasters");
            // This event has no book counterpart, so in book mode the method only writes the
            // trace.
            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (Publish_PrintAtFamilyChartMasters != null)
                {
                    Publish_PrintAtFamilyChartMasters(this, eventArgs);
                }
            }
        }

        public virtual void OnPublish_ExportChartToOnePagePDF(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "PDF_OnePage");
            // One-page PDF, CSV, HTML and image exports have no book form and are raised whatever
            // BookMode is.
            if (Publish_ExportChartToOnePagePDF != null)
            {
                Publish_ExportChartToOnePagePDF(this, eventArgs);
            }
        }

        public virtual void OnPublish_ExportChartCSV(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "CSV");

            if (Publish_ExportChartCSV != null)
            {
                Publish_ExportChartCSV(this, eventArgs);
            }
        }

        public virtual void OnPublish_ExportChartRTF(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "RTF");
            // The RTF export switches to Publish_ExportBookRTF in book mode, like the PDF export.
            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (Publish_ExportChartRTF != null)
                {
                    Publish_ExportChartRTF(this, eventArgs);
                }
            }
            else
            {
                if (Publish_ExportBookRTF != null)
                {
                    Publish_ExportBookRTF(this, eventArgs);
                }
            }
        }

        public virtual void OnPublish_ExportChartHTML(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "HTML");

            if (Publish_ExportChartHTML != null)
            {
                Publish_ExportChartHTML(this, eventArgs);
            }
        }

        public virtual void OnPublish_ExportChartImage(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Export{2}", pubFormat: "Image");
            if (Publish_ExportChartImage != null)
            {
                Publish_ExportChartImage(this, eventArgs);
            }
        }

        public virtual void OnPublish_ShareChartPDF(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Share{2}", pubFormat: "PDF");
            // The share variants follow the export routing: PDF and RTF have book twins, while CSV
            // and image are chart-only.
            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (Publish_ShareChartPDF != null)
                {
                    Publish_ShareChartPDF(this, eventArgs);
                }
            }
            else
            {
                if (Publish_ShareBookPDF != null)
                {
                    Publish_ShareBookPDF(this, eventArgs);
                }
            }
        }

        public virtual void OnPublish_ShareChartCSV(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Share{2}", pubFormat: "CSV");
            if (Publish_ShareChartCSV != null)
            {
                Publish_ShareChartCSV(this, eventArgs);
            }
        }

        public virtual void OnPublish_ShareChartRTF(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Share{2}", pubFormat: "RTF");
            if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
            {
                if (Publish_ShareChartRTF != null)
                {
                    Publish_ShareChartRTF(this, eventArgs);
                }
            }
            else
            {
                if (Publish_ShareBookRTF != null)
                {
                    Publish_ShareBookRTF(this, eventArgs);
                }
            }
        }

        public virtual void OnPublish_ShareChartImage(EventArgs eventArgs)
        {
            WriteInstrumentationTrace("Publish.{0}_{1}.Share{2}", pubFormat: "Image");
            if (Publish_ShareChartImage != null)
            {
                Publish_ShareChartImage(this, eventArgs);
            }
        }

        internal void UploadToFenbera()
        {
            // The upload command is executed only while this WorkItem is active; in any other
            // status the call does nothing.
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                if (WorkItemStatus.Active == WorkItem.Status)
                {

                    WorkItem.Commands["UploadToFenbera"].Execute();

                }
            }
        }

        internal void UploadToFenberaPress()
        {
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                // Runs the press upload command under the same active-status condition.
                WorkItem.Commands["UploadToFenberaPress"].Execute();
            }
        }


        /// <summary>
        /// Always reports that the details view is not shown.
        /// </summary>
        public bool IsDetailsView()
        {
            return false;
        }

        /// <summary>
        /// Falls back to Undefined when the list is absent or nothing is selected (SelectedIndex
        /// -1), so traces still format.
        /// </summary>
        private ChartReportGroup GetPublishGroup()
        {
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            if (reportList != null && reportList.SelectedIndex != -1)
            {
                return reportList.SelectedItem.Group;
            }

            return ChartReportGroup.Undefined;
        }

        /// <summary>
        /// Same fallback rule as GetPublishGroup, returning ChartReportType.Undefined.
        /// </summary>
        private ChartReportType GetPublishType()
        {
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            if (reportList != null && reportList.SelectedIndex != -1)
            {
                return reportList.SelectedItem.Type;
            }

            return ChartReportType.Undefined;
        }

        /// <summary>
        /// Starts true. A selection tied to a saved publication is active only if that
        /// publication's category is Report. Without a publication, the listed ancestor chart types
        /// give false and every other type stays true, as does no selection at all.
        /// </summary>
        public bool ReportTypeActive()
        {
            bool itemActive = true;
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            if (reportList != null && reportList.SelectedIndex != -1)
            {

                ChartReportTypeInfo reportInfo = reportList.SelectedItem;
                if (reportInfo.Publication != null)
                {
                    // For example, a saved Chart publication gives false here even if its type is
                    // not in the ancestor list.
                    itemActive = reportInfo.Publication.Category == PublicationCategory.Report;
                }
                else
                    if (reportInfo.Type == ChartReportType.AncestorChart_A_Pedigree ||
                           reportInfo.Type == ChartReportType.AncestorChart_B_Descendant ||
                           reportInfo.Type == ChartReportType.AncestorChart_D_Hourglass ||
                          reportInfo.Type == ChartReportType.AncestorChart_E_VerticalPedigree ||
                          reportInfo.Type == ChartReportType.AncestorChart_G_HorizontalHourglass ||
                           reportInfo.Type == ChartReportType.AncestorChart_I_BowTie ||
                          reportInfo.Type == ChartReportType.AncestorChart_J_180fan ||
                          reportInfo.Type == ChartReportType.AncestorChart_K_ExtendedFamily ||
                           reportInfo.Type == ChartReportType.AncestorChart_K_Tree ||
                          reportInfo.Type == ChartReportType.AncestorChart_M_FanChart ||
                           reportInfo.Type == ChartReportType.AncestorChart_N_AllInOne)
                {
                    itemActive = false;
                }
            }

            return itemActive;
        }

        /// <summary>
        /// Answers false when there is no list, no selection or a null selected item.
        /// </summary>
        public bool IsChartReport()
        {
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            if (reportList != null && reportList.SelectedIndex != -1)
            {

                ChartReportTypeInfo reportInfo = reportList.SelectedItem;
                // Guards a list that reports an index while its selected item is null.
                if (reportInfo == null)
                    return false;

                // Pictographic charts count as charts along with the plain Charts group.
                return reportInfo.Group == ChartReportGroup.Charts || reportInfo.Group == ChartReportGroup.PictographicChart;
            }
            return false;
        }

        /// <summary>
        /// Mirror of ReportTypeActive: it starts false, a saved publication counts only if its
        /// category is Chart, and otherwise only the listed ancestor chart types give true.
        /// </summary>
        public bool ChartTypeActive()
        {
            bool itemActive = false;
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
            if (reportList != null && reportList.SelectedIndex != -1)
            {

                ChartReportTypeInfo reportInfo = reportList.SelectedItem;
                if (reportInfo.Publication != null)
                {
                    itemActive = reportInfo.Publication.Category == PublicationCategory.Chart;
                }
                else
                    if (reportInfo.Type == ChartReportType.AncestorChart_A_Pedigree ||
                           reportInfo.Type == ChartReportType.AncestorChart_B_Descendant ||
                           reportInfo.Type == ChartReportType.AncestorChart_D_Hourglass ||
                          reportInfo.Type == ChartReportType.AncestorChart_E_VerticalPedigree ||
                          reportInfo.Type == ChartReportType.AncestorChart_G_HorizontalHourglass ||
                           reportInfo.Type == ChartReportType.AncestorChart_I_BowTie ||
                          reportInfo.Type == ChartReportType.AncestorChart_J_180fan ||
                          reportInfo.Type == ChartReportType.AncestorChart_K_ExtendedFamily ||
                           reportInfo.Type == ChartReportType.AncestorChart_K_Tree ||
                          reportInfo.Type == ChartReportType.AncestorChart_M_FanChart ||
                           reportInfo.Type == ChartReportType.AncestorChart_N_AllInOne)
                {
                    itemActive = true;
                }
            }

            return itemActive;
        }


        /// <summary>
        /// Deletes the held saved publication after the user confirms, but only while the WorkItem
        /// is active and a saved-publication category is showing.
        /// </summary>
        internal void DeletedSavedPublication()
        {
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                if (WorkItemStatus.Active == WorkItem.Status)
                {
                    // Only the saved charts, saved reports and saved books categories allow
                    // deletion; for any other category the call does nothing.
                    if (_category.Equals(SavedPublicationsResources.I_SavedCharts) || _category.Equals(SavedPublicationsResources.J_SavedReports) || _category.Equals(SavedPublicationsResources.K_SavedBooks))
                    {
                        // The null check comes first, so no dialog is shown when nothing is
                        // selected. The prompt names the publication through its IPublicationInfo
                        // Name, and any answer other than OK leaves everything unchanged.
                        if (SavedPublication != null && DialogResult.OK == MessageBox.Show(String.Format(GlobalStrings.DeleteFactTypeMessage, ((IPublicationInfo)_savedPublication).Name.ToString()),
                                                                                      GlobalStrings.DeletePublicationTitle,
                                                                                      MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                        {
                            // The reference is copied and the field cleared before Delete runs, so
                            // a later PublicationRemovedFromDatabase event for it finds no held
                            // publication.
                            IPublication chart = _savedPublication;
                            _savedPublication = null;
                            publicationManagerAssistant.Delete(chart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the service up on each call instead of using DataManager, and answers false when
        /// no service is registered.
        /// </summary>
        internal bool IsReadOnly()
        {
            bool roMode = false;
            IDataService dbManager = WorkItem.Services.Get<IDataService>();
            if (dbManager != null)
            {
                roMode = dbManager.IsReadOnly;
            }

            return roMode;
        }

        internal bool CanExportToHtml()
        {
            bool enabled = true;
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];

            if (reportList != null && reportList.SelectedIndex != -1)
            {

                // The group comes from the list's GetGroup for the selected item, then is combined
                // with the item's type in the rules below.
                ChartReportGroup group = reportList.GetGroup(reportList.SelectedItem);
                ChartReportTypeInfo reportInfo = reportList.SelectedItem;

                // Pedigree is the one chart type that keeps HTML export. Every other Charts or
                // PictographicChart, and GrandparentReport, turns it off. Other reports, and no
                // selection at all, leave it on.
                if (group == ChartReportGroup.Charts && reportInfo.Type == ChartReportType.Pedigree)
                {
                    enabled = true;
                }
                else if (reportInfo.Type == ChartReportType.GrandparentReport || group == ChartReportGroup.Charts ||
                    group == ChartReportGroup.PictographicChart)
                {
                    enabled = false;
                }
            }
            return enabled;
        }

        /// <summary>
        /// Applies the same FamilyBook and BookMode rule as OnPublish_Chart_Report_Selected, but
        /// computes it on demand. It also returns false when nothing is selected. The list itself
        /// must exist in state, since it is used without a null check.
        /// </summary>
        internal bool CheckButtonState()
        {
            bool enabled = true;
            ChartReportTypesList reportList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];

            if (reportList.SelectedItem == null)
            {
                enabled = false;
            }
            else
            {
                ChartReportType reportType = reportList.SelectedItem.Type;

                // Outside book mode a FamilyBook selection disables the button; in book mode any
                // selected type leaves it enabled.
                if (!(Boolean)WorkItem.RootWorkItem.State["BookMode"])
                {
                    if (reportType == ChartReportType.FamilyBook)
                    {
                        enabled = false;
                    }
                }
            }

            return enabled;
        }
    }
}
