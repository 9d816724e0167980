/*
 * Prompts for a name under which to save the current chart or report, showing the saved charts and
 * reports already there. The list is loaded first, because the suggested name and the duplicate
 * check both use the same sorted list. Picking a listed item copies its name into the text box,
 * and entering the text box clears the pick. On OK the name is checked. If a saved item already
 * uses it, the user is asked to replace it, and only after that is the publication created through
 * the assistant.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// Save Chart Dialog
    /// </summary>
    [ToolboxItem (false)]
    public partial class SaveChartDialog : Form
    {
        /// <summary>
        /// _filteredItems holds the saved charts and reports shown in the list. It is also used for
        /// name suggestion and duplicate checks.
        /// </summary>
        readonly PublicationManagerAssistant _pubManAss;
        readonly PublicationData _pubData;
        /// <summary>
        /// Filled by InitSavedItemsList and sorted by Name. It also serves as the list box's
        /// DataSource, so both name suggestion and duplicate detection see exactly the listed
        /// items.
        /// </summary>
        List<IPublication> _filteredItems;
        /// <summary>
        /// Compared with the saved-charts and saved-reports resource names to choose the title and
        /// labels. A value matching neither keeps the designer texts.
        /// </summary>
        readonly string _type;

        /// <summary>
        /// SaveChartDialog
        /// </summary>
        public SaveChartDialog()
        {
            // The parameterless constructor only builds the form and its help path. The full
            // constructor chains to it and then loads the data.
            this.InitializeComponent();
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// SaveChartDialog
        /// </summary>
        public SaveChartDialog(string suggestedChartName, PublicationManagerAssistant pubManagerAss, PublicationData pubData, string type)
            : this()
        {
            this.textBoxChartName.Text = suggestedChartName;
            this._pubManAss = pubManagerAss;
            this._pubData = pubData;
            this._type = type;

            // Must run before SuggestChartName, which reads _filteredItems.
            this.InitSavedItemsList();

            if (this._type.Equals(SavedPublicationsResources.I_SavedCharts.ToString()))
            {
                this.Text = string.Format(GlobalStrings.SaveReportChartTitle, GlobalStrings.ChartType);
                this.labelChartName.Text = string.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.ChartType);
                this.labelChartNote.Text = string.Format(GlobalStrings.SavedReportsChartsLabel, GlobalStrings.ChartType.ToLower());
            }
            else if (this._type.Equals(SavedPublicationsResources.J_SavedReports.ToString()))
            {
                this.Text = string.Format(GlobalStrings.SaveReportChartTitle, GlobalStrings.ReportType);
                this.labelChartName.Text = string.Format(GlobalStrings.SavedReportChartNameLabel, GlobalStrings.ReportType);
                this.labelChartNote.Text = string.Format(GlobalStrings.SavedReportsChartsLabel, GlobalStrings.ReportType.ToLower());
            }

            // The suggestion is built from the original parameter, not from the text box, so any
            // text written there while the list was bound is replaced here.
            suggestedChartName = this.textBoxChartName.Text = this.SuggestChartName(suggestedChartName);
            this.textBoxChartName.Invalidate();

            // FindStringExact returns -1 when no listed item matches, and assigning -1 leaves
            // nothing selected.
            int index = this.listBox1.FindStringExact(suggestedChartName);
            this.listBox1.SelectedIndex = index;
        }

        /// <summary>
        /// Provide context sensitive help
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                handled = true;
            }

            return handled;
        }

        private string SuggestChartName(string suggestedChartName)
        {
            return SavedPublicationAssistant.SuggestedPublicationName(suggestedChartName, this._filteredItems);
        }

        private void InitSavedItemsList()
        {
            this.listBox1.BeginUpdate();
            //1. get a list of all items from this._pubManAss.GetAll
            var result = this._pubManAss.GetAll();
            // Only the saved charts and reports (as the Publish list shows them) are kept.
            var myPublicationCategoryList = new List<PublicationCategory>
            {
                PublicationCategory.Chart,
                PublicationCategory.Report
            };
            var myPublicationAttributes = PublicationAttributes.None;
            var myPublicationAttributes2 = PublicationAttributes.None;

            this._filteredItems = new List<IPublication>();
            // Both attribute filters are None, so only the two categories limit which publications
            // are kept.
            this._filteredItems.AddRange(SavedPublicationAssistant.FilterTheseItems(result, myPublicationCategoryList, myPublicationAttributes, myPublicationAttributes2));

            this._filteredItems.Sort(delegate (IPublication p1, IPublication p2) { return p1.Name.CompareTo(p2.Name); });
            this.listBox1.DataSource = this._filteredItems;

            // Clears any selection left by binding, so no saved item starts out marked as the one
            // to overwrite.
            this.listBox1.SelectedIndex = -1;
            this.listBox1.EndUpdate();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The name is stored on the publication data before validation, so even a rejected
            // name stays in _pubData.Name.
            this._pubData.Name = this.textBoxChartName.Text;
            if (SavedPublicationAssistant.IsValidPublicationName(this.textBoxChartName.Text))
            {
                bool updateChart = true;

                // does a different item with this name already exist?
                var existingItemDlg = SavedPublicationAssistant.FindNonBookItemWithSameName(this._filteredItems, this._pubData.Name, true);
                // When a saved item already has this name, it is only replaced after the user
                // answers Yes. It is deleted before the new publication is created.
                if (null != existingItemDlg)
                {
                    string questionTitle = Resources.ReplaceItem;
                    string questionMessage = string.Format(Resources.ReplaceItemQuestion, this._pubData.Name);
                    DialogResult result = MessageBox.Show(questionMessage, questionTitle, MessageBoxButtons.YesNo);
                    if (DialogResult.Yes == result)
                    {
                        this._pubManAss.Delete(existingItemDlg);
                    }
                    else
                    {
                        updateChart = false;
                    }
                }

                if (updateChart)
                {
                    this._pubManAss.Create(this._pubData);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // buttonOK carries an OK DialogResult, so resetting to None keeps the dialog
                    // open after a declined replacement or an invalid name, letting the user edit
                    // the name.
                    this.DialogResult = DialogResult.None;
                }
            }
            else
            {
                MessageBox.Show(GlobalStrings.ValidNameRequest, GlobalStrings.InvalidValue, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (null != listBox)
            {
                // A cleared selection gives a null item and leaves the text box unchanged, which
                // is what lets textBoxChartName_Enter clear the list without erasing the typed
                // name.
                IPublication item = listBox.SelectedItem as IPublication;
                if (null != item)
                {
                    this.textBoxChartName.Text = item.Name;
                }
            }
        }

        private void textBoxChartName_Enter(object sender, EventArgs e)
        {
            this.listBox1.SelectedIndex = -1;
        }
    }
}
