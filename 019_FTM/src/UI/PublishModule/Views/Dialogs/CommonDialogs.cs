/*
 * Holds two pieces of chart publishing UI: a list that pairs fact types with their labels, and a
 * modal dialog for choosing how person names appear with a fact. FactTypeList copies each fact
 * type into a FactTypeListItem, finds an item by fact type ID and keeps a selected index separate
 * from the list's contents. NameOptionsDialog edits a clone of the caller's IncludedItemOptions.
 * The constructor runs InitializeComponent, then fills the controls while _initializing is set so
 * the change handlers ignore those assignments. After that, each control change updates the clone,
 * redraws the sample name and re-enables OK only when the clone differs from the original.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Data;
using FTM.Shared.Controls;
using Microsoft.Win32;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;


using DevExpress.XtraReports.UI;

using FTM.Charting.Shared.Models;
#endregion

namespace FTM.UI.PublishModule.Views.Dialogs
{
    #region "FactTypeList Members"

    /// <summary>
    /// Items keep the order of the source list, and duplicates are kept.
    /// </summary>
    public class FactTypeList : List<FactTypeListItem>
    {
        /// <summary>
        /// -1 means nothing is selected; the list itself never changes this value.
        /// </summary>
        private int selectedIndex = -1;
        #region Constructors
        /// <summary>
        /// A null list throws when the foreach starts, and a null element throws when its Label is
        /// read.
        /// </summary>
        public FactTypeList(System.Collections.Generic.IList<IFactType> factTypes)
        {
            foreach (IFactType factType in factTypes)
            {
                FactTypeListItem item = new FactTypeListItem() { FactType = factType, FactTypeName = factType.Label };
                this.Add(item);
            }
        }

        #endregion

        #region Access to Items in the list

        /// <summary>
        /// Returns -1 when the ID is not valid or no item matches; with duplicate IDs the first
        /// match wins. Example: with items whose IDs are 4, 7 and 9, asking for 7 returns 1.
        /// </summary>
        public int IndexOfItemWithFactType(FactTypeID factTypeId)
        {
            int index = -1;
            if (factTypeId.IsValid)
            {
                for (int i = 0; i < this.Count; ++i)
                {
                    FactTypeListItem item = this[i];
                    // IDs are compared as ints, and items with a null fact type are skipped
                    // instead of throwing.
                    if (item != null && item.FactType != null && (int)item.FactType.ID == (int)factTypeId)
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads through the list indexer, so an index set beyond Count throws
        /// ArgumentOutOfRangeException here rather than returning null.
        /// </summary>
        public FactTypeListItem SelectedItem
        {
            get
            {
                if (this.selectedIndex != -1)
                {
                    return this[this.selectedIndex];
                }
                else
                {
                    return null;
                }
            }
        }

        public Int32 SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            // No range check, and the setter does not notify anything.
            set
            {
                this.selectedIndex = value;
            }
        }

        #endregion
    }

    #endregion

    #region FactTypeListItem

    public class FactTypeListItem
    {
        public IFactType FactType { get; set; }
        public string FactTypeName { get; set; }
    }

    #endregion

    #region NamePartsIncludedDialog

    /// <summary>
    /// This form displays and allows the selection of name elements to be
    /// included with a fact in a chart.
    /// </summary>
    [ToolboxItem(false)]
    public class NameOptionsDialog : Form
    {
        #region Private members

        /// <summary>
        /// The caller's options object; at startup only its NameFormatString is written, and the
        /// dirty check compares the clone against it.
        /// </summary>
        IncludedItemOptions _options;
        /// <summary>
        /// Working copy that every control edits and that Options exposes; the constructor replaces
        /// it with a clone.
        /// </summary>
        IncludedItemOptions _tempOptions = new IncludedItemOptions();

        /// <summary>
        /// Mirrors the enabled state of OK; the OK handler acts only while it is true.
        /// </summary>
        bool _dataChanged;
        /// <summary>
        /// True while the constructor loads the controls, so setting Checked or SelectedItem does
        /// not run the handlers' update logic.
        /// </summary>
        bool _initializing;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxName;
        private System.Windows.Forms.ComboBox comboBoxNameFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxUseAKA;
        private System.Windows.Forms.CheckBox checkBoxMarriedNames;
        private System.Windows.Forms.CheckBox checkBoxIncludeTitle;
        private System.Windows.Forms.CheckBox checkBoxNameInCapps;
        private System.Windows.Forms.GroupBox groupBoxSample;
        private System.Windows.Forms.Label labelSampleText;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.HelpProvider helpProvider;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// InitializeComponent must run first, because InitializeControls uses the controls it
        /// creates.
        /// </summary>
        public NameOptionsDialog(IncludedItemOptions options, string factName)
        {
            InitializeComponent();
            this.Text = string.Format(GlobalStrings.FactOptionsDialogTitle, factName);
            _options = options;

            // Cloning keeps checkbox and combo edits off the caller's object until the caller
            // reads Options.
            _tempOptions = (IncludedItemOptions)options.Clone();

            _initializing = true;
            this.InitializeControls();
            _initializing = false;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The base handler runs first; F1 then opens help whatever the base returned, and
        /// returning true marks the key as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                // Passing nulls works because the help handler does not read its arguments.
                this.buttonHelp_Click(null, null);
                result = true;
            }

            return result;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the working copy, so a caller that reads this after the dialog closes gets the
        /// edited values.
        /// </summary>
        public IncludedItemOptions Options
        {
            get { return _tempOptions; }
            set { _tempOptions = value; }
        }
        #endregion

        #region Public Methods
        public void SetupForReports()
        {

        }
        #endregion

        #region Private methods

        /// <summary>
        /// Each code-to-item mapping in the switch needs a matching Items.Add here. Otherwise the
        /// item cannot be selected and the combo Text stays empty.
        /// </summary>
        private void InitializeControls()
        {
            // setup all the name formats that are available
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFirstMiddleLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFirstMLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameLastFirstMiddle);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFirstLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFMLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFirstMiddleSlashLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFirstMSlashLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameLastSlashFirstMiddle);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFirstSlashLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFMSlashLast);
            this.comboBoxNameFormat.Items.Add(GlobalStrings.PersonNameFSlashLast);

            // initial value for controls
            this.checkBoxIncludeTitle.Checked = this._tempOptions.NameIncludeTitle;
            this.checkBoxMarriedNames.Checked = this._tempOptions.NameUseMarriedNames;
            this.checkBoxNameInCapps.Checked = this._tempOptions.NameLastNameInCapps;
            this.checkBoxUseAKA.Checked = this._tempOptions.NameUseAKA;

            // setup the combo box for Name Format 
            switch (this._tempOptions.NameFormat)
            {
                case "FML":
                case "G":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFirstMiddleLast;
                    break;

                case "FmL":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFirstMLast;
                    break;

                case "LFM":
                case "R":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameLastFirstMiddle;
                    break;

                case "FL":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFirstLast;
                    break;

                case "fmL":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFMLast;
                    break;

                case "fL":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFLast;
                    break;

                case "L":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameLast;
                    break;

                case "FM/L":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFirstMiddleSlashLast;
                    break;

                case "Fm/L":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFirstMSlashLast;
                    break;

                case "L/FM":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameLastSlashFirstMiddle;
                    break;

                case "F/L":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFirstSlashLast;
                    break;

                case "fm/L":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFMSlashLast;
                    break;

                case "f/L":
                    this.comboBoxNameFormat.SelectedItem = GlobalStrings.PersonNameFSlashLast;
                    break;
                default:
                    // An unknown code is used as the item itself, so the combo Text, and the
                    // format string built from it, depend on whether that value matches an entry.
                    this.comboBoxNameFormat.SelectedItem = this._tempOptions.NameFormat;
                    break;
            }

            // turn all of this on
            this._tempOptions.SetupNameFormatString(this.comboBoxNameFormat.Text, this.checkBoxNameInCapps.Checked);
            // Copying the built string onto the original means a recomputed but otherwise
            // unchanged format does not count as a change in CheckDirtyStatus.
            this._options.NameFormatString = this._tempOptions.NameFormatString;
            this.buildExampleNameString();
        }

        /// <summary>
        /// Compares each option field of the clone with the original and sets the OK button and
        /// _dataChanged together, so a change that is undone disables OK again.
        /// </summary>
        private void CheckDirtyStatus()
        {
            bool dirty = false;

            if (this._tempOptions.NameIncludeTitle != this._options.NameIncludeTitle)
                dirty = true;
            if (this._tempOptions.NameUseMarriedNames != this._options.NameUseMarriedNames)
                dirty = true;
            if (this._tempOptions.NameLastNameInCapps != this._options.NameLastNameInCapps)
                dirty = true;
            if (this._tempOptions.NameUseAKA != this._options.NameUseAKA)
                dirty = true;
            if (this._tempOptions.NameWordWrap != this._options.NameWordWrap)
                dirty = true;
            if (this._tempOptions.NameUseAKA != this._options.NameUseAKA)
                dirty = true;
            if (this._tempOptions.NameFormatString != this._options.NameFormatString)
                dirty = true;

            if (dirty)
            {
                this._dataChanged = true;
                this.buttonOK.Enabled = true;
            }
            else
            {
                this._dataChanged = false;
                this.buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// The sample is parsed again on every call from a resource string. Only the format string
        /// and the all-caps flag affect it; the title, married-name and AKA flags are not passed
        /// in.
        /// </summary>
        private void buildExampleNameString()
        {
            IPersonName name = new NameAuthority().ParseName(GlobalStrings.PersonNameOptionsSample);
            PersonNameFormatInfo info = new PersonNameFormatInfo();
            info.FamilyNamesInAllCaps = this.checkBoxNameInCapps.Checked;
            this.labelSampleText.Text = name.ToString(this._tempOptions.NameFormatString, info);
        }

        #endregion

        #region Event handlers

        private void checkBoxIncludeTitle_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._initializing)
            {
                this._tempOptions.NameIncludeTitle = ((CheckBox)sender).Checked;
                this.buildExampleNameString();
                this.CheckDirtyStatus();
            }
        }

        private void checkBoxMarriedNames_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._initializing)
            {
                this._tempOptions.NameUseMarriedNames = ((CheckBox)sender).Checked;
                this.buildExampleNameString();
                this.CheckDirtyStatus();
            }
        }

        private void checkBoxUseAKA_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._initializing)
            {
                this._tempOptions.NameUseAKA = ((CheckBox)sender).Checked;
                this.buildExampleNameString();
                this.CheckDirtyStatus();
            }
        }

        /// <summary>
        /// This is the one checkbox that rebuilds the format string, because SetupNameFormatString
        /// takes the caps flag as an argument.
        /// </summary>
        private void checkBoxNameInCapps_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._initializing)
            {
                this._tempOptions.NameLastNameInCapps = ((CheckBox)sender).Checked;
                this._tempOptions.SetupNameFormatString(this.comboBoxNameFormat.Text, this.checkBoxNameInCapps.Checked);
                this.buildExampleNameString();
                this.CheckDirtyStatus();
            }
        }

        /// <summary>
        /// The combo is a drop-down list, so its Text is always one of the item strings added in
        /// InitializeControls.
        /// </summary>
        private void comboBoxNameFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this._initializing)
            {
                this._tempOptions.SetupNameFormatString(((ComboBox)sender).Text, this.checkBoxNameInCapps.Checked);
                this.buildExampleNameString();
                this.CheckDirtyStatus();
            }
        }

        /// <summary>
        /// OK has no DialogResult of its own, so the dialog closes only through this handler and
        /// only when something changed. Cancel closes through its designer-set DialogResult.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this._dataChanged)
            {
                // This changes only the field's reference; the caller's object keeps the values it
                // already had, except the NameFormatString written at startup.
                this._options = this._tempOptions;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// The help namespace comes from the constructor, while the navigator and keyword are set
        /// on the form from resources in InitializeComponent.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout and text come from resources. Enter triggers buttonOK through AcceptButton and
        /// Escape triggers buttonCancel, and the change events are wired here, before
        /// InitializeControls sets any values.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NameOptionsDialog));
            this.groupBoxName = new System.Windows.Forms.GroupBox();
            this.checkBoxNameInCapps = new System.Windows.Forms.CheckBox();
            this.checkBoxMarriedNames = new System.Windows.Forms.CheckBox();
            this.checkBoxUseAKA = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeTitle = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxNameFormat = new System.Windows.Forms.ComboBox();
            this.groupBoxSample = new System.Windows.Forms.GroupBox();
            this.labelSampleText = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBoxName.SuspendLayout();
            this.groupBoxSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxName
            // 
            this.groupBoxName.Controls.Add(this.checkBoxNameInCapps);
            this.groupBoxName.Controls.Add(this.checkBoxMarriedNames);
            this.groupBoxName.Controls.Add(this.checkBoxUseAKA);
            this.groupBoxName.Controls.Add(this.checkBoxIncludeTitle);
            this.groupBoxName.Controls.Add(this.label2);
            this.groupBoxName.Controls.Add(this.comboBoxNameFormat);
            resources.ApplyResources(this.groupBoxName, "groupBoxName");
            this.groupBoxName.Name = "groupBoxName";
            this.helpProvider.SetShowHelp(this.groupBoxName, ((bool)(resources.GetObject("groupBoxName.ShowHelp"))));
            this.groupBoxName.TabStop = false;
            // 
            // checkBoxNameInCapps
            // 
            resources.ApplyResources(this.checkBoxNameInCapps, "checkBoxNameInCapps");
            this.checkBoxNameInCapps.Name = "checkBoxNameInCapps";
            this.helpProvider.SetShowHelp(this.checkBoxNameInCapps, ((bool)(resources.GetObject("checkBoxNameInCapps.ShowHelp"))));
            this.checkBoxNameInCapps.UseVisualStyleBackColor = true;
            this.checkBoxNameInCapps.CheckedChanged += new System.EventHandler(this.checkBoxNameInCapps_CheckedChanged);
            // 
            // checkBoxMarriedNames
            // 
            resources.ApplyResources(this.checkBoxMarriedNames, "checkBoxMarriedNames");
            this.checkBoxMarriedNames.Name = "checkBoxMarriedNames";
            this.helpProvider.SetShowHelp(this.checkBoxMarriedNames, ((bool)(resources.GetObject("checkBoxMarriedNames.ShowHelp"))));
            this.checkBoxMarriedNames.UseVisualStyleBackColor = true;
            this.checkBoxMarriedNames.CheckedChanged += new System.EventHandler(this.checkBoxMarriedNames_CheckedChanged);
            // 
            // checkBoxUseAKA
            // 
            resources.ApplyResources(this.checkBoxUseAKA, "checkBoxUseAKA");
            this.checkBoxUseAKA.Name = "checkBoxUseAKA";
            this.helpProvider.SetShowHelp(this.checkBoxUseAKA, ((bool)(resources.GetObject("checkBoxUseAKA.ShowHelp"))));
            this.checkBoxUseAKA.UseVisualStyleBackColor = true;
            this.checkBoxUseAKA.CheckedChanged += new System.EventHandler(this.checkBoxUseAKA_CheckedChanged);
            // 
            // checkBoxIncludeTitle
            // 
            resources.ApplyResources(this.checkBoxIncludeTitle, "checkBoxIncludeTitle");
            this.checkBoxIncludeTitle.Name = "checkBoxIncludeTitle";
            this.helpProvider.SetShowHelp(this.checkBoxIncludeTitle, ((bool)(resources.GetObject("checkBoxIncludeTitle.ShowHelp"))));
            this.checkBoxIncludeTitle.UseVisualStyleBackColor = true;
            this.checkBoxIncludeTitle.CheckedChanged += new System.EventHandler(this.checkBoxIncludeTitle_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // comboBoxNameFormat
            // 
            this.comboBoxNameFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNameFormat.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxNameFormat, "comboBoxNameFormat");
            this.comboBoxNameFormat.Name = "comboBoxNameFormat";
            this.helpProvider.SetShowHelp(this.comboBoxNameFormat, ((bool)(resources.GetObject("comboBoxNameFormat.ShowHelp"))));
            this.comboBoxNameFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxNameFormat_SelectedIndexChanged);
            // 
            // groupBoxSample
            // 
            this.groupBoxSample.Controls.Add(this.labelSampleText);
            resources.ApplyResources(this.groupBoxSample, "groupBoxSample");
            this.groupBoxSample.Name = "groupBoxSample";
            this.helpProvider.SetShowHelp(this.groupBoxSample, ((bool)(resources.GetObject("groupBoxSample.ShowHelp"))));
            this.groupBoxSample.TabStop = false;
            // 
            // labelSampleText
            // 
            resources.ApplyResources(this.labelSampleText, "labelSampleText");
            this.labelSampleText.Name = "labelSampleText";
            this.helpProvider.SetShowHelp(this.labelSampleText, ((bool)(resources.GetObject("labelSampleText.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // NameOptionsDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBoxSample);
            this.Controls.Add(this.groupBoxName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameOptionsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxName.ResumeLayout(false);
            this.groupBoxName.PerformLayout();
            this.groupBoxSample.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
    #endregion
}
