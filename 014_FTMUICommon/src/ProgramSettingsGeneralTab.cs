/*
 * A WinForms tab that shows the program's general preferences and writes the user's edits back
 * into Settings.Default. GeneralTabInit copies stored values into the controls while _UISetup is
 * raised, so the change handlers ignore those programmatic updates. After that, each handler marks
 * one area as dirty, and GeneralTabSave copies back only the areas that were marked. Two values
 * skip this path and are written at once: the printer driver and the project folder from the
 * Browse button. In the starter edition, a language list is also built from the language folders
 * found next to the executable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using InstallerLib;
using FTM.Shared;
using FTM.Shared.FileDownloader;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    public class ProgramSettingsGeneralTab : UserControl, IProgramSettingsGeneralTab, ISmartPartInfoProvider
    {
        /// <summary>
        /// LCIDs in the same order as the cbLanguage items, so a combo index is also an index into
        /// this list. It is only created in the starter edition and stays null otherwise, so every
        /// use is guarded by that edition check or by an empty combo.
        /// </summary>
        private readonly List<int> _lcids;
        /// <summary>
        /// LCID read from settings when the language list was filled. The language handler compares
        /// the new selection against it to decide whether to show the language-change message.
        /// </summary>
        private int _lcid;
        /// <summary>
        /// True only while GeneralTabInit is filling the controls. Every change handler checks it,
        /// so loading stored values neither marks an area changed nor writes a setting.
        /// </summary>
        private bool _UISetup;
        /// <summary>
        /// Keeps the language-change message to once per tab instance, however many times the
        /// selection changes.
        /// </summary>
        private bool _langMessageShown;
        /// <summary>
        /// Dirty flags set by the change handlers. Each one gates one section of GeneralTabSave,
        /// and nothing here clears them after a save.
        /// </summary>
        public bool _generalTabGeneralAreaChanged;
        public bool _generalTabFastFieldAreaChanged;
        public bool _generalTabSearchAreaChanged;
        public bool _generalTabFactDisplayAreaChanged;
        public bool _generalTabSearchHintsChanged;
        public bool _generalTabMergeDefaultChanged;
        private ProgramSettingsGeneralTabPresenter _presenter;
        /// <summary>
        /// Holds the merge-default tooltip text while the tooltip is blanked, so selecting index 0
        /// can put it back.
        /// </summary>
        private string _tooltipText = "";

        private IContainer components;
        private GroupBox groupBox3;
        private CheckBox checkBoxSearchOnline;
        private GroupBox groupBox2;
        private CheckBox checkBoxPlaceFields;
        private CheckBox checkBoxMasterSource;
        private CheckBox checkBoxNameFields;
        private GroupBox groupBox1;
        private CheckBox checkBoxLDSSupport;
        private Button buttonBrowse;
        private TextBox textBoxProjectDirectory;
        private Label labelDefaultProjectDirectory;
        private GroupBox groupBoxSecondaryAssertions;
        private FolderBrowserDialog dialogFolderBrowse;
        private CheckBox checkBoxShowFactNotes;
        private CheckBox checkBoxShowFactMedia;
        private CheckBox checkBoxLargeFonts;
        private HelpProvider helpProvider;
        private CheckBox checkBoxShowHelp;
        private CheckBox checkBoxAutoBackup;
        private CheckBox checkBoxUseCaptions;
        private CheckBox checkBoxCropImages;
        private CheckBox checkBoxExcludeMemberTrees;
        private ComboBox comboBoxColorScheme;
        private ComboBox comboBoxInternetConnection;
        private Label label1;
        private Label label2;
        private CheckBox checkBoxDescriptions;
        private Label label3;
        private ComboBox comboPrinterDriver;
        private CheckBox checkBoxAutoCheckForUpdates;
        private Label lblLanguage;
        private ComboBox cbLanguage;
        private Label label4;
        private ComboBox cbMergeDefault;
        private ToolTip toolTip1;
        private CheckBox checkBoxFamilySearchHints;
        private CheckBox checkBoxSyncWeatherBadge;
        private CheckBox checkBoxUseChromium;

        public ProgramSettingsGeneralTab()
        {
            // Must run first, because everything below touches controls that it creates.
            InitializeComponent();
            if (RegistryManager.IsStarterEdition)
            {
                lblLanguage.Visible = true;
                cbLanguage.Visible = true;
                _lcids = new List<int>();
                // The order of these calls fixes both the order of the combo items and the _lcids
                // indexes that GeneralTabSave reads back.
                AddLanguage("de", 1031);
                AddLanguage("sv", 1053);
                AddLanguage("es", 1034);
                AddLanguage("nl", 1043);
                AddLanguage("pl", 1045);
            }
            BackColor = SystemColors.Window;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            // These 2 controls are not needed for now
            label1.Visible = false;
            // Hiding the combo does not stop its index from being loaded in GeneralAreaSetup and
            // saved in GeneralTabSave.
            comboBoxInternetConnection.Visible = false;
        }

        /// <summary>
        /// Adds the LCID only if a folder named after langCode exists in the executable's
        /// directory. For example, with a "de" folder present, 1031 is appended; with it missing,
        /// German never appears in the list.
        /// </summary>
        private void AddLanguage(string langCode, int lcid)
        {
            if (Directory.Exists(Path.GetDirectoryName(Application.ExecutablePath) + @"\" + langCode))
            {
                _lcids.Add(lcid);
            }
        }

        /// <summary>
        /// The attribute has the builder create a new presenter and assign it here; the setter then
        /// points the presenter back at this view. The presenter is disposed together with this
        /// control.
        /// </summary>
        [CreateNew]
        public ProgramSettingsGeneralTabPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// The requested type is ignored; a tab descriptor with localized title and description is
        /// returned every time.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            TabSmartPartInfo info = new TabSmartPartInfo
            {
                Description = GlobalStrings.ProgramOptionsGeneralTabDescription,
                Title = GlobalStrings.ProgramOptionsGeneralTabTitle,
                ActivateTab = true
            };
            return info;
        }

        #endregion

        #region IProgramSettingsGeneralTab Members

        public void GeneralTabInit()
        {
            _UISetup = true;
            GeneralAreaSetup();
            FastFillAreaSetup();
            SearchAreaSetup();
            PrinterDriverSetup();
            if (RegistryManager.IsStarterEdition)
                LanguageSetup();
            _UISetup = false;
        }

        /// <summary>
        /// Each LCID is mapped to its neutral culture through its two-letter name, and the first
        /// letter of both names is capitalized to form "Native - English". For example, 1031 maps
        /// to "de" and gives "Deutsch - German". If the stored LCID is not in the list, i stays 0
        /// and the first language is selected.
        /// </summary>
        private void LanguageSetup()
        {
            _lcid = Settings.Default.LanguageLCID;
            int i = 0;
            foreach (int lcid in _lcids)
            {
                System.Globalization.CultureInfo _cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(
                    System.Globalization.CultureInfo.GetCultureInfo(lcid).TwoLetterISOLanguageName);
                string englishName = _cultureInfo.EnglishName[0].ToString().ToUpper() + _cultureInfo.EnglishName.Substring(1);
                string nativeName = _cultureInfo.NativeName[0].ToString().ToUpper() + _cultureInfo.NativeName.Substring(1);
                int index = cbLanguage.Items.Add(string.Format("{0} - {1}", nativeName, englishName));
                if (lcid == _lcid)
                {
                    i = index;
                }
            }
            if (cbLanguage.Items.Count > 0)
                cbLanguage.SelectedIndex = i;
        }

        /// <summary>
        /// Item 0 is always the "none" entry, and installed printers follow it. The printer whose
        /// name equals the stored one is selected. An exception while listing printers is
        /// swallowed, keeping whatever items were already added. If nothing matched, the selection
        /// falls back to item 0. Because _UISetup is raised, these selections do not write the
        /// setting back.
        /// </summary>
        private void PrinterDriverSetup()
        {
            comboPrinterDriver.Items.Clear();
            comboPrinterDriver.Items.Add(GlobalStrings.None);
            try
            {
                int index;
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                {
                    index = comboPrinterDriver.Items.Add(printerName);
                    if (Settings.Default.PublishPrinterDriver.Equals(printerName))
                    {
                        comboPrinterDriver.SelectedIndex = index;
                    }
                }
            }
            catch (Exception)
            {
            }
            if (comboPrinterDriver.SelectedIndex == -1)
            {
                comboPrinterDriver.SelectedIndex = 0;
            }
        }

        private void SearchAreaSetup()
        {
            // Enabled must be set here, because the search-online handler returns early during
            // setup and would not mirror the state.
            checkBoxSearchOnline.Checked = Settings.Default.AutoSearch;
            if (checkBoxSearchOnline.Checked)
            {
                checkBoxExcludeMemberTrees.Enabled = true;
            }
            else
            {
                checkBoxExcludeMemberTrees.Enabled = false;
            }
            checkBoxExcludeMemberTrees.Checked = Settings.Default.AutoSearchExcludeMemberTrees;
            checkBoxShowHelp.Checked = Settings.Default.ShowSearchHelp;
            checkBoxFamilySearchHints.Checked = Settings.Default.ShowFamilySearchPossibleMatches;
        }

        private void FastFillAreaSetup()
        {
            checkBoxMasterSource.Checked = Settings.Default.DisplayFastFieldsForMasterSources;
            checkBoxNameFields.Checked = Settings.Default.DisplayFastFieldsForNames;
            checkBoxPlaceFields.Checked = Settings.Default.DisplayFastFieldsForPlaces;
            checkBoxDescriptions.Checked = Settings.Default.DisplayFastFieldsForDescriptions;
        }

        /// <summary>
        /// Loads the general area, the fact display options and the merge default into their
        /// controls.
        /// </summary>
        private void GeneralAreaSetup()
        {
            textBoxProjectDirectory.Text = Settings.Default.ProjectFolder;
            checkBoxAutoCheckForUpdates.Checked = Settings.Default.AutoCheckForUpdates;
            checkBoxLDSSupport.Checked = Settings.Default.LDSSupport;

            var colorScheme = (ColorScheme) Settings.Default.ColorScheme;
            // System colors take precedence and use index 2, the same index as Classic. A
            // ColorScheme value outside the three cases leaves the combo unselected.
            if (Settings.Default.UseSystemColors)
            {
                comboBoxColorScheme.SelectedIndex = 2;
            }
            else
            {
                switch (colorScheme)
                {
                    case ColorScheme.Fenbera:
                        comboBoxColorScheme.SelectedIndex = 0;
                        break;

                    case ColorScheme.Windows:
                        comboBoxColorScheme.SelectedIndex = 1;
                        break;

                    case ColorScheme.Classic:
                        comboBoxColorScheme.SelectedIndex = 2;
                        break;
                }
            }
            // The stored enum value is used directly as an index, so it has to fall within the
            // five items loaded from resources.
            comboBoxInternetConnection.SelectedIndex = (int) Settings.Default.DownloadConnectionSpeed;
            checkBoxShowFactMedia.Checked = Settings.Default.DisplayFactMedia;
            checkBoxShowFactNotes.Checked = Settings.Default.DisplayFactNotes;
            checkBoxLargeFonts.Checked = Settings.Default.LargeFonts;
            checkBoxAutoBackup.Checked = Settings.Default.AutoBackup;
            checkBoxUseCaptions.Checked = Settings.Default.UseMediaCaptionInsteadOfFilename;
            checkBoxCropImages.Checked = Settings.Default.CropImages;
            checkBoxSyncWeatherBadge.Checked = Settings.Default.ShowSyncWeatherBadge;
            checkBoxUseChromium.Checked = Settings.Default.UseChromium;
            // The designer tooltip is captured before the index is set, so it can be restored
            // later even when it is blanked right below.
            _tooltipText = toolTip1.GetToolTip(cbMergeDefault);
            // The combo has two items, so the stored value must be 0 or 1.
            cbMergeDefault.SelectedIndex = Settings.Default.MergeDefault;
            if (cbMergeDefault.SelectedIndex != 0)
            {
                toolTip1.SetToolTip(cbMergeDefault, string.Empty);
            }
        }

        /// <summary>
        /// Only sections whose dirty flag is set are copied into Settings.Default. Persisting the
        /// settings store is not done here.
        /// </summary>
        public void GeneralTabSave()
        {
            #region General

            if (_generalTabGeneralAreaChanged)
            {
                Settings.Default.AutoCheckForUpdates = checkBoxAutoCheckForUpdates.Checked;
                Settings.Default.LDSSupport = checkBoxLDSSupport.Checked;
                Settings.Default.LargeFonts = checkBoxLargeFonts.Checked;
                Settings.Default.AutoBackup = checkBoxAutoBackup.Checked;
                Settings.Default.UseMediaCaptionInsteadOfFilename = checkBoxUseCaptions.Checked;
                Settings.Default.CropImages = checkBoxCropImages.Checked;
                Settings.Default.ShowSyncWeatherBadge = checkBoxSyncWeatherBadge.Checked;
                Settings.Default.UseChromium = checkBoxUseChromium.Checked;
                // Index 2 stands for system colors. For example, choosing index 2 saves
                // UseSystemColors true and ColorScheme 2, while index 1 saves false and 1.
                if (comboBoxColorScheme.SelectedIndex != 2)
                {
                    Settings.Default.UseSystemColors = false;
                }
                else
                {
                    Settings.Default.UseSystemColors = true;
                }
                // The combo index is stored as ColorScheme as it is, so the item order has to line
                // up with the values GeneralAreaSetup maps back: Fenbera 0, Windows 1, Classic 2.
                Settings.Default.ColorScheme = comboBoxColorScheme.SelectedIndex;
                // The selected index is cast straight to the enum, the reverse of
                // GeneralAreaSetup.
                Settings.Default.DownloadConnectionSpeed = (DownloadConnectionSpeed) comboBoxInternetConnection.SelectedIndex;
                // The edition check keeps the null _lcids from being indexed, and the index check
                // covers an empty combo with no selection.
                if (RegistryManager.IsStarterEdition)
                    if (cbLanguage.SelectedIndex >= 0)
                        Settings.Default.LanguageLCID = _lcids[cbLanguage.SelectedIndex];
            }

            #endregion

            #region Fast Fill

            if (_generalTabFastFieldAreaChanged)
            {
                Settings.Default.DisplayFastFieldsForMasterSources = checkBoxMasterSource.Checked;
                Settings.Default.DisplayFastFieldsForNames = checkBoxNameFields.Checked;
                Settings.Default.DisplayFastFieldsForPlaces = checkBoxPlaceFields.Checked;
                Settings.Default.DisplayFastFieldsForDescriptions = checkBoxDescriptions.Checked;
            }

            #endregion

            #region Search

            if (_generalTabSearchAreaChanged)
            {
                Settings.Default.AutoSearchExcludeMemberTrees = checkBoxExcludeMemberTrees.Checked;
                Settings.Default.AutoSearch = checkBoxSearchOnline.Checked;
                Settings.Default.ShowFamilySearchPossibleMatches = checkBoxFamilySearchHints.Checked;
                Settings.Default.ShowSearchHelp = checkBoxShowHelp.Checked;
            }

            #endregion

            #region Fact Display

            if (_generalTabFactDisplayAreaChanged)
            {
                Settings.Default.DisplayFactNotes = checkBoxShowFactNotes.Checked;
                Settings.Default.DisplayFactMedia = checkBoxShowFactMedia.Checked;
            }

            #endregion

            if (_generalTabMergeDefaultChanged)
            {
                // The combo index itself is stored, the same 0 or 1 that GeneralAreaSetup reads
                // back.
                Settings.Default.MergeDefault = cbMergeDefault.SelectedIndex;
            }
        }

        #endregion

        #region Changed Methods

        private void checkboxAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxLDSSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxShowFactMedia_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabFactDisplayAreaChanged = true;
            }
        }

        private void checkBoxShowFactNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabFactDisplayAreaChanged = true;
            }
        }

        private void checkBoxNameFields_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabFastFieldAreaChanged = true;
            }
        }

        private void checkBoxPlaceFields_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabFastFieldAreaChanged = true;
            }
        }

        private void checkBoxDescriptions_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabFastFieldAreaChanged = true;
            }
        }

        private void checkBoxMasterSource_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabFastFieldAreaChanged = true;
            }
        }

        /// <summary>
        /// Besides marking the area dirty, this keeps the member-trees option usable only while
        /// online search is on.
        /// </summary>
        private void checkBoxSearchOnline_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabSearchAreaChanged = true;
                if (checkBoxSearchOnline.Checked)
                {
                    checkBoxExcludeMemberTrees.Enabled = true;
                }
                else
                {
                    checkBoxExcludeMemberTrees.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Starts the dialog at the stored project folder when nothing has been picked yet. The
        /// dialog is shown again until a path passes TestFileCreation or the user cancels. A
        /// NotSupportedException shows an error, and a failed test silently resets the path before
        /// the dialog reopens. A valid choice is saved straight away instead of through the dirty
        /// flags.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(dialogFolderBrowse.SelectedPath))
            {
                // Used Preference Directory
                dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;
            }
            while (dialogFolderBrowse.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (Utils.TestFileCreation(dialogFolderBrowse.SelectedPath))
                    {
                        // save value
                        textBoxProjectDirectory.Text = dialogFolderBrowse.SelectedPath;
                        Settings.Default.ProjectFolder = dialogFolderBrowse.SelectedPath;
                        return;
                    }
                }
                catch (NotSupportedException)
                {
                    MessageBox.Show(GlobalStrings.SelectValidDirectory, GlobalStrings.ErrorCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;
            }
        }

        private void checkBoxLargeFonts_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxShowHelp_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabSearchAreaChanged = true;
            }
        }

        private void checkBoxAutoBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxUseCaptions_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxCropImages_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxExcludeMemberTrees_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabSearchAreaChanged = true;
            }
        }

        private void checkBoxFamilySearchHints_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabSearchAreaChanged = true;
            }
        }

        private void comboBoxColorScheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void comboBoxInternetConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void comboPrinterDriver_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Written immediately rather than in GeneralTabSave; the selected text, including
                // the "none" entry, becomes the stored value.
                Settings.Default.PublishPrinterDriver = comboPrinterDriver.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Index 0 restores the saved tooltip. Any other index first stores the current tooltip and
        /// then blanks it. For example, going from 0 to 1 stores the full text, and returning to 0
        /// brings it back.
        /// </summary>
        private void cbMergeDefault_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabMergeDefaultChanged = true;

                if (cbMergeDefault.SelectedIndex == 0) //index 0 = compare & merge)
                {
                    toolTip1.SetToolTip(cbMergeDefault, _tooltipText);
                }
                else
                {
                    _tooltipText = toolTip1.GetToolTip(cbMergeDefault);
                    toolTip1.SetToolTip(cbMergeDefault, string.Empty);
                }
            }
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
                // Indexing _lcids here relies on the combo only having items in the starter
                // edition. Choosing the originally loaded language again shows nothing, and after
                // the first message no later change shows one.
                if (!_langMessageShown && _lcid != _lcids[cbLanguage.SelectedIndex])
                {
                    MessageBox.Show(GlobalStrings.ProgramOptionsLanguageChanged,
                        GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    _langMessageShown = true;
                }
            }
        }

        #endregion

        private void checkBoxSyncWeatherBadge_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _generalTabGeneralAreaChanged = true;
            }
        }

        private void checkBoxUseChromium_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // When Chromium is absent, the box is unchecked again, which re-enters this
                // handler with Checked false. That second pass skips this branch and sets the
                // dirty flag, so the general area still gets saved.
                if (checkBoxUseChromium.Checked && !Utils.IsCEFInstalled())
                {
                    MessageBox.Show(
                        "Chromium is not installed. FTM should be re-installed with selected Chromium to be able to turn Chromium option ON in preferences.",
                        GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    checkBoxUseChromium.Checked = false;
                    return;
                }

                _generalTabGeneralAreaChanged = true;
            }
        }

        /// <summary>
        /// Releases the presenter injected through the Presenter setter and the designer
        /// components, including the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the controls and their layout from resources and wires every handler above. The
        /// combo item lists come from resources, so their order must match the indexes that the
        /// setup and save code map by.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgramSettingsGeneralTab));
            groupBox3 = new GroupBox();
            checkBoxFamilySearchHints = new CheckBox();
            checkBoxExcludeMemberTrees = new CheckBox();
            checkBoxShowHelp = new CheckBox();
            checkBoxSearchOnline = new CheckBox();
            groupBox2 = new GroupBox();
            checkBoxDescriptions = new CheckBox();
            checkBoxPlaceFields = new CheckBox();
            checkBoxMasterSource = new CheckBox();
            checkBoxNameFields = new CheckBox();
            groupBox1 = new GroupBox();
            checkBoxUseChromium = new CheckBox();
            checkBoxSyncWeatherBadge = new CheckBox();
            checkBoxAutoCheckForUpdates = new CheckBox();
            checkBoxUseCaptions = new CheckBox();
            label2 = new Label();
            label1 = new Label();
            comboBoxColorScheme = new ComboBox();
            checkBoxCropImages = new CheckBox();
            checkBoxAutoBackup = new CheckBox();
            checkBoxLargeFonts = new CheckBox();
            checkBoxLDSSupport = new CheckBox();
            buttonBrowse = new Button();
            textBoxProjectDirectory = new TextBox();
            labelDefaultProjectDirectory = new Label();
            comboBoxInternetConnection = new ComboBox();
            groupBoxSecondaryAssertions = new GroupBox();
            checkBoxShowFactNotes = new CheckBox();
            checkBoxShowFactMedia = new CheckBox();
            dialogFolderBrowse = new FolderBrowserDialog();
            helpProvider = new HelpProvider();
            lblLanguage = new Label();
            cbLanguage = new ComboBox();
            label3 = new Label();
            comboPrinterDriver = new ComboBox();
            label4 = new Label();
            cbMergeDefault = new ComboBox();
            toolTip1 = new ToolTip(components);
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBoxSecondaryAssertions.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(checkBoxFamilySearchHints);
            groupBox3.Controls.Add(checkBoxExcludeMemberTrees);
            groupBox3.Controls.Add(checkBoxShowHelp);
            groupBox3.Controls.Add(checkBoxSearchOnline);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            helpProvider.SetShowHelp(groupBox3, (bool) resources.GetObject("groupBox3.ShowHelp"));
            groupBox3.TabStop = false;
            // 
            // checkBoxFamilySearchHints
            // 
            resources.ApplyResources(checkBoxFamilySearchHints, "checkBoxFamilySearchHints");
            checkBoxFamilySearchHints.Name = "checkBoxFamilySearchHints";
            checkBoxFamilySearchHints.UseVisualStyleBackColor = true;
            checkBoxFamilySearchHints.CheckedChanged += new EventHandler(checkBoxFamilySearchHints_CheckedChanged);
            // 
            // checkBoxExcludeMemberTrees
            // 
            resources.ApplyResources(checkBoxExcludeMemberTrees, "checkBoxExcludeMemberTrees");
            checkBoxExcludeMemberTrees.Name = "checkBoxExcludeMemberTrees";
            helpProvider.SetShowHelp(checkBoxExcludeMemberTrees, (bool) resources.GetObject("checkBoxExcludeMemberTrees.ShowHelp"));
            checkBoxExcludeMemberTrees.UseVisualStyleBackColor = true;
            checkBoxExcludeMemberTrees.CheckedChanged += new EventHandler(checkBoxExcludeMemberTrees_CheckedChanged);
            // 
            // checkBoxShowHelp
            // 
            resources.ApplyResources(checkBoxShowHelp, "checkBoxShowHelp");
            checkBoxShowHelp.Name = "checkBoxShowHelp";
            helpProvider.SetShowHelp(checkBoxShowHelp, (bool) resources.GetObject("checkBoxShowHelp.ShowHelp"));
            checkBoxShowHelp.UseVisualStyleBackColor = true;
            checkBoxShowHelp.CheckedChanged += new EventHandler(checkBoxShowHelp_CheckedChanged);
            // 
            // checkBoxSearchOnline
            // 
            resources.ApplyResources(checkBoxSearchOnline, "checkBoxSearchOnline");
            checkBoxSearchOnline.Name = "checkBoxSearchOnline";
            helpProvider.SetShowHelp(checkBoxSearchOnline, (bool) resources.GetObject("checkBoxSearchOnline.ShowHelp"));
            checkBoxSearchOnline.UseVisualStyleBackColor = true;
            checkBoxSearchOnline.CheckedChanged += new EventHandler(checkBoxSearchOnline_CheckedChanged);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(checkBoxDescriptions);
            groupBox2.Controls.Add(checkBoxPlaceFields);
            groupBox2.Controls.Add(checkBoxMasterSource);
            groupBox2.Controls.Add(checkBoxNameFields);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            helpProvider.SetShowHelp(groupBox2, (bool) resources.GetObject("groupBox2.ShowHelp"));
            groupBox2.TabStop = false;
            // 
            // checkBoxDescriptions
            // 
            resources.ApplyResources(checkBoxDescriptions, "checkBoxDescriptions");
            checkBoxDescriptions.Name = "checkBoxDescriptions";
            helpProvider.SetShowHelp(checkBoxDescriptions, (bool) resources.GetObject("checkBoxDescriptions.ShowHelp"));
            checkBoxDescriptions.UseVisualStyleBackColor = true;
            checkBoxDescriptions.CheckedChanged += new EventHandler(checkBoxDescriptions_CheckedChanged);
            // 
            // checkBoxPlaceFields
            // 
            resources.ApplyResources(checkBoxPlaceFields, "checkBoxPlaceFields");
            checkBoxPlaceFields.Name = "checkBoxPlaceFields";
            helpProvider.SetShowHelp(checkBoxPlaceFields, (bool) resources.GetObject("checkBoxPlaceFields.ShowHelp"));
            checkBoxPlaceFields.UseVisualStyleBackColor = true;
            checkBoxPlaceFields.CheckedChanged += new EventHandler(checkBoxPlaceFields_CheckedChanged);
            // 
            // checkBoxMasterSource
            // 
            resources.ApplyResources(checkBoxMasterSource, "checkBoxMasterSource");
            checkBoxMasterSource.Name = "checkBoxMasterSource";
            helpProvider.SetShowHelp(checkBoxMasterSource, (bool) resources.GetObject("checkBoxMasterSource.ShowHelp"));
            checkBoxMasterSource.UseVisualStyleBackColor = true;
            checkBoxMasterSource.CheckedChanged += new EventHandler(checkBoxMasterSource_CheckedChanged);
            // 
            // checkBoxNameFields
            // 
            resources.ApplyResources(checkBoxNameFields, "checkBoxNameFields");
            checkBoxNameFields.Name = "checkBoxNameFields";
            helpProvider.SetShowHelp(checkBoxNameFields, (bool) resources.GetObject("checkBoxNameFields.ShowHelp"));
            checkBoxNameFields.UseVisualStyleBackColor = true;
            checkBoxNameFields.CheckedChanged += new EventHandler(checkBoxNameFields_CheckedChanged);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(checkBoxUseChromium);
            groupBox1.Controls.Add(checkBoxSyncWeatherBadge);
            groupBox1.Controls.Add(checkBoxAutoCheckForUpdates);
            groupBox1.Controls.Add(checkBoxUseCaptions);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(comboBoxColorScheme);
            groupBox1.Controls.Add(checkBoxCropImages);
            groupBox1.Controls.Add(checkBoxAutoBackup);
            groupBox1.Controls.Add(checkBoxLargeFonts);
            groupBox1.Controls.Add(checkBoxLDSSupport);
            groupBox1.Controls.Add(buttonBrowse);
            groupBox1.Controls.Add(textBoxProjectDirectory);
            groupBox1.Controls.Add(labelDefaultProjectDirectory);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            helpProvider.SetShowHelp(groupBox1, (bool) resources.GetObject("groupBox1.ShowHelp"));
            groupBox1.TabStop = false;
            // 
            // checkBoxUseChromium
            // 
            resources.ApplyResources(checkBoxUseChromium, "checkBoxUseChromium");
            checkBoxUseChromium.Name = "checkBoxUseChromium";
            helpProvider.SetShowHelp(checkBoxUseChromium, (bool) resources.GetObject("checkBoxUseChromium.ShowHelp"));
            checkBoxUseChromium.UseVisualStyleBackColor = true;
            checkBoxUseChromium.CheckedChanged += new EventHandler(checkBoxUseChromium_CheckedChanged);
            // 
            // checkBoxSyncWeatherBadge
            // 
            resources.ApplyResources(checkBoxSyncWeatherBadge, "checkBoxSyncWeatherBadge");
            checkBoxSyncWeatherBadge.Name = "checkBoxSyncWeatherBadge";
            checkBoxSyncWeatherBadge.UseVisualStyleBackColor = true;
            checkBoxSyncWeatherBadge.CheckedChanged += new EventHandler(checkBoxSyncWeatherBadge_CheckedChanged);
            // 
            // checkBoxAutoCheckForUpdates
            // 
            resources.ApplyResources(checkBoxAutoCheckForUpdates, "checkBoxAutoCheckForUpdates");
            checkBoxAutoCheckForUpdates.Name = "checkBoxAutoCheckForUpdates";
            helpProvider.SetShowHelp(checkBoxAutoCheckForUpdates, (bool) resources.GetObject("checkBoxAutoCheckForUpdates.ShowHelp"));
            checkBoxAutoCheckForUpdates.UseVisualStyleBackColor = true;
            checkBoxAutoCheckForUpdates.CheckedChanged += new EventHandler(checkboxAutoUpdate_CheckedChanged);
            // 
            // checkBoxUseCaptions
            // 
            resources.ApplyResources(checkBoxUseCaptions, "checkBoxUseCaptions");
            checkBoxUseCaptions.Name = "checkBoxUseCaptions";
            helpProvider.SetShowHelp(checkBoxUseCaptions, (bool) resources.GetObject("checkBoxUseCaptions.ShowHelp"));
            checkBoxUseCaptions.UseVisualStyleBackColor = true;
            checkBoxUseCaptions.CheckedChanged += new EventHandler(checkBoxUseCaptions_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            helpProvider.SetShowHelp(label2, (bool) resources.GetObject("label2.ShowHelp"));
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            helpProvider.SetShowHelp(label1, (bool) resources.GetObject("label1.ShowHelp"));
            // 
            // comboBoxColorScheme
            // 
            comboBoxColorScheme.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxColorScheme.FormattingEnabled = true;
            comboBoxColorScheme.Items.AddRange(new object[]
            {
                resources.GetString("comboBoxColorScheme.Items"),
                resources.GetString("comboBoxColorScheme.Items1"),
                resources.GetString("comboBoxColorScheme.Items2")
            });
            resources.ApplyResources(comboBoxColorScheme, "comboBoxColorScheme");
            comboBoxColorScheme.Name = "comboBoxColorScheme";
            helpProvider.SetShowHelp(comboBoxColorScheme, (bool) resources.GetObject("comboBoxColorScheme.ShowHelp"));
            comboBoxColorScheme.SelectedIndexChanged += new EventHandler(comboBoxColorScheme_SelectedIndexChanged);
            // 
            // checkBoxCropImages
            // 
            resources.ApplyResources(checkBoxCropImages, "checkBoxCropImages");
            checkBoxCropImages.Name = "checkBoxCropImages";
            helpProvider.SetShowHelp(checkBoxCropImages, (bool) resources.GetObject("checkBoxCropImages.ShowHelp"));
            checkBoxCropImages.UseVisualStyleBackColor = true;
            checkBoxCropImages.CheckedChanged += new EventHandler(checkBoxCropImages_CheckedChanged);
            // 
            // checkBoxAutoBackup
            // 
            resources.ApplyResources(checkBoxAutoBackup, "checkBoxAutoBackup");
            checkBoxAutoBackup.Name = "checkBoxAutoBackup";
            helpProvider.SetShowHelp(checkBoxAutoBackup, (bool) resources.GetObject("checkBoxAutoBackup.ShowHelp"));
            checkBoxAutoBackup.UseVisualStyleBackColor = true;
            checkBoxAutoBackup.CheckedChanged += new EventHandler(checkBoxAutoBackup_CheckedChanged);
            // 
            // checkBoxLargeFonts
            // 
            resources.ApplyResources(checkBoxLargeFonts, "checkBoxLargeFonts");
            checkBoxLargeFonts.Name = "checkBoxLargeFonts";
            helpProvider.SetShowHelp(checkBoxLargeFonts, (bool) resources.GetObject("checkBoxLargeFonts.ShowHelp"));
            checkBoxLargeFonts.UseVisualStyleBackColor = true;
            checkBoxLargeFonts.CheckedChanged += new EventHandler(checkBoxLargeFonts_CheckedChanged);
            // 
            // checkBoxLDSSupport
            // 
            resources.ApplyResources(checkBoxLDSSupport, "checkBoxLDSSupport");
            checkBoxLDSSupport.Name = "checkBoxLDSSupport";
            helpProvider.SetShowHelp(checkBoxLDSSupport, (bool) resources.GetObject("checkBoxLDSSupport.ShowHelp"));
            checkBoxLDSSupport.UseVisualStyleBackColor = true;
            checkBoxLDSSupport.CheckedChanged += new EventHandler(checkBoxLDSSupport_CheckedChanged);
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(buttonBrowse, "buttonBrowse");
            buttonBrowse.Name = "buttonBrowse";
            helpProvider.SetShowHelp(buttonBrowse, (bool) resources.GetObject("buttonBrowse.ShowHelp"));
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            // 
            // textBoxProjectDirectory
            // 
            resources.ApplyResources(textBoxProjectDirectory, "textBoxProjectDirectory");
            textBoxProjectDirectory.Name = "textBoxProjectDirectory";
            textBoxProjectDirectory.ReadOnly = true;
            helpProvider.SetShowHelp(textBoxProjectDirectory, (bool) resources.GetObject("textBoxProjectDirectory.ShowHelp"));
            // 
            // labelDefaultProjectDirectory
            // 
            resources.ApplyResources(labelDefaultProjectDirectory, "labelDefaultProjectDirectory");
            labelDefaultProjectDirectory.Name = "labelDefaultProjectDirectory";
            helpProvider.SetShowHelp(labelDefaultProjectDirectory, (bool) resources.GetObject("labelDefaultProjectDirectory.ShowHelp"));
            // 
            // comboBoxInternetConnection
            // 
            comboBoxInternetConnection.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxInternetConnection.FormattingEnabled = true;
            comboBoxInternetConnection.Items.AddRange(new object[]
            {
                resources.GetString("comboBoxInternetConnection.Items"),
                resources.GetString("comboBoxInternetConnection.Items1"),
                resources.GetString("comboBoxInternetConnection.Items2"),
                resources.GetString("comboBoxInternetConnection.Items3"),
                resources.GetString("comboBoxInternetConnection.Items4")
            });
            resources.ApplyResources(comboBoxInternetConnection, "comboBoxInternetConnection");
            comboBoxInternetConnection.Name = "comboBoxInternetConnection";
            helpProvider.SetShowHelp(comboBoxInternetConnection, (bool) resources.GetObject("comboBoxInternetConnection.ShowHelp"));
            comboBoxInternetConnection.SelectedIndexChanged += new EventHandler(comboBoxInternetConnection_SelectedIndexChanged);
            // 
            // groupBoxSecondaryAssertions
            // 
            groupBoxSecondaryAssertions.Controls.Add(checkBoxShowFactNotes);
            groupBoxSecondaryAssertions.Controls.Add(checkBoxShowFactMedia);
            resources.ApplyResources(groupBoxSecondaryAssertions, "groupBoxSecondaryAssertions");
            groupBoxSecondaryAssertions.Name = "groupBoxSecondaryAssertions";
            helpProvider.SetShowHelp(groupBoxSecondaryAssertions, (bool) resources.GetObject("groupBoxSecondaryAssertions.ShowHelp"));
            groupBoxSecondaryAssertions.TabStop = false;
            // 
            // checkBoxShowFactNotes
            // 
            resources.ApplyResources(checkBoxShowFactNotes, "checkBoxShowFactNotes");
            checkBoxShowFactNotes.Name = "checkBoxShowFactNotes";
            helpProvider.SetShowHelp(checkBoxShowFactNotes, (bool) resources.GetObject("checkBoxShowFactNotes.ShowHelp"));
            checkBoxShowFactNotes.UseVisualStyleBackColor = true;
            checkBoxShowFactNotes.CheckedChanged += new EventHandler(checkBoxShowFactNotes_CheckedChanged);
            // 
            // checkBoxShowFactMedia
            // 
            resources.ApplyResources(checkBoxShowFactMedia, "checkBoxShowFactMedia");
            checkBoxShowFactMedia.Name = "checkBoxShowFactMedia";
            helpProvider.SetShowHelp(checkBoxShowFactMedia, (bool) resources.GetObject("checkBoxShowFactMedia.ShowHelp"));
            checkBoxShowFactMedia.UseVisualStyleBackColor = true;
            checkBoxShowFactMedia.CheckedChanged += new EventHandler(checkBoxShowFactMedia_CheckedChanged);
            // 
            // lblLanguage
            // 
            resources.ApplyResources(lblLanguage, "lblLanguage");
            lblLanguage.Name = "lblLanguage";
            helpProvider.SetShowHelp(lblLanguage, (bool) resources.GetObject("lblLanguage.ShowHelp"));
            // 
            // cbLanguage
            // 
            resources.ApplyResources(cbLanguage, "cbLanguage");
            cbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLanguage.FormattingEnabled = true;
            cbLanguage.Name = "cbLanguage";
            helpProvider.SetShowHelp(cbLanguage, (bool) resources.GetObject("cbLanguage.ShowHelp"));
            cbLanguage.SelectedIndexChanged += new EventHandler(cbLanguage_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            helpProvider.SetShowHelp(label3, (bool) resources.GetObject("label3.ShowHelp"));
            // 
            // comboPrinterDriver
            // 
            comboPrinterDriver.DropDownStyle = ComboBoxStyle.DropDownList;
            comboPrinterDriver.FormattingEnabled = true;
            resources.ApplyResources(comboPrinterDriver, "comboPrinterDriver");
            comboPrinterDriver.Name = "comboPrinterDriver";
            helpProvider.SetShowHelp(comboPrinterDriver, (bool) resources.GetObject("comboPrinterDriver.ShowHelp"));
            comboPrinterDriver.SelectedIndexChanged += new EventHandler(comboPrinterDriver_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            helpProvider.SetShowHelp(label4, (bool) resources.GetObject("label4.ShowHelp"));
            // 
            // cbMergeDefault
            // 
            cbMergeDefault.DropDownStyle = ComboBoxStyle.DropDownList;
            cbMergeDefault.FormattingEnabled = true;
            cbMergeDefault.Items.AddRange(new object[]
            {
                resources.GetString("cbMergeDefault.Items"),
                resources.GetString("cbMergeDefault.Items1")
            });
            resources.ApplyResources(cbMergeDefault, "cbMergeDefault");
            cbMergeDefault.Name = "cbMergeDefault";
            helpProvider.SetShowHelp(cbMergeDefault, (bool) resources.GetObject("cbMergeDefault.ShowHelp"));
            toolTip1.SetToolTip(cbMergeDefault, resources.GetString("cbMergeDefault.ToolTip"));
            cbMergeDefault.SelectedIndexChanged += new EventHandler(cbMergeDefault_SelectedIndexChanged);
            // 
            // ProgramSettingsGeneralTab
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label4);
            Controls.Add(cbMergeDefault);
            Controls.Add(lblLanguage);
            Controls.Add(comboPrinterDriver);
            Controls.Add(label3);
            Controls.Add(comboBoxInternetConnection);
            Controls.Add(groupBoxSecondaryAssertions);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(cbLanguage);
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, (HelpNavigator) resources.GetObject("$this.HelpNavigator"));
            Name = "ProgramSettingsGeneralTab";
            helpProvider.SetShowHelp(this, (bool) resources.GetObject("$this.ShowHelp"));
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBoxSecondaryAssertions.ResumeLayout(false);
            groupBoxSecondaryAssertions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
