/*
 * Exports the open tree. The user picks a format, a set of people (the whole file, a hand-picked
 * list or a saved list) and which private or optional data to include. OK then asks for a target
 * path and builds an export provider from those choices. The provider runs on a background thread
 * owned by a modal progress dialog, and its events feed the counters and progress bar through the
 * handlers here. A format change drives a chain of helpers that reset option states, file
 * extension, suggested name and password caption in a fixed order. Password input is checked
 * through Validated handlers that store messages in a per-textbox dictionary, which OK reads
 * before exporting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;
using FTM.Data.Sort;
using FTM.Export;
using FTM.Import;
using FTM.People.Collection;
using FTM.Shared;
using FTM.Sync.Composite;
using FTM.Sync.Shared;
using FTM.UI.Common;
using InstallerLib;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.PlanModule
{
    [ToolboxItem(false)]
    public partial class ExportDialog : Form, IPeopleFilterSupport
    {
        /// <summary>
        /// Open tree. It supplies the source file name for the suggested export name, the person
        /// lookup by ID and the group membership for saved lists, and it is cast to DataManager
        /// when the export starts.
        /// </summary>
        private IDataService _db;
        /// <summary>
        /// Work item used to create people filter dialogs and, for incremental sync, to look up the
        /// sync service.
        /// </summary>
        private WorkItem _workItem;
        /// <summary>
        /// Provider that RunExport builds anew for every run. The progress handlers and the
        /// background thread read it, so they rely on RunExport having set it first.
        /// </summary>
        private ExportProvider _exporter;
        /// <summary>
        /// GEDCOM character set and destination, chosen in btnOK_Click (from the options dialog, or
        /// fixed for the starter edition) and copied into the GEDCOM provider.
        /// </summary>
        private GedcomCharSet _gedcomCharSet;
        private GedcomDest _gedcomDest;
        /// <summary>
        /// Person picker. It is created on first use, or when preset persons are passed in, and
        /// kept so that a reopened picker starts from the last selection.
        /// </summary>
        private PeopleFilterDialog _pfd;
        /// <summary>
        /// People shown in the list box and exported in SelectedPersons mode. Null means there is
        /// no subset, which RunExport treats as the entire file.
        /// </summary>
        private List<IPerson> _filterList;
        /// <summary>
        /// Last picker result, kept apart from _filterList so that switching radio buttons can
        /// restore it without reopening the picker.
        /// </summary>
        private List<IPerson> _selectedPersons;
        /// <summary>
        /// Modal progress dialog for the current run. It is null before the first run, and every
        /// progress handler checks for that.
        /// </summary>
        private ProgressDialog progressDlg;
        /// <summary>
        /// Throttle for counter redraws, recomputed from each new progress range in
        /// SetProgressRange.
        /// </summary>
        private int updateDivisor;
        internal Stopwatch _stopwatch;
        /// <summary>
        /// Path of the project data file produced by a successful sync export, read by the caller
        /// after this dialog closes.
        /// </summary>
        public string ProjectDataFile { get; set; }

        /// <summary>
        /// How RunExport chooses the people it hands to the provider.
        /// </summary>
        private enum RunExportMode
        {
            EntireFile = 0,
            SelectedPersons = 1,
            SavedList = 2,
        }
        
        /// <summary>
        /// True once the user cancels in the progress dialog; IncrementProgressDialog copies it
        /// into the provider.
        /// </summary>
        protected bool IsCancelling
        {
            get { return progressDlg != null && progressDlg.IsCancelling; }
        }

        /// <summary>
        /// Current format and the extension passed to the provider. The combo handler and
        /// SetDefaultFileExt keep the two in step.
        /// </summary>
        private ExportFormats _selectedFormat = ExportFormats.FTM2012;
        private string _fileExt = "ftmb";

        /// <summary>
        /// Set by RunExport for each format and passed to InitExport.
        /// </summary>
        bool _createZip;
        /// <summary>
        /// Guard set while SetChkOnlySelectedItems changes the check box, so the box's handler does
        /// not record that change as the user's choice.
        /// </summary>
        private bool _chkOnlySelectedItemsWorking = false;
        /// <summary>
        /// User's last choice for the only-selected-items box, restored whenever the option applies
        /// again.
        /// </summary>
        private bool _chkOnlySelectedItemsValue = true;
        /// <summary>
        /// Set when the user leaves the saved-list radio for the selected-persons radio, so that an
        /// empty pick can fall back to the saved list.
        /// </summary>
        private bool savedFilterPreviouslySelected;
        private SavedListsVM _savedListsVm;

        /// <summary>
        /// Keys of the counter rows. They must match the first field of the phase strings built in
        /// InitializeProgressDialog, or SetText will not find the row.
        /// </summary>
        private static class Phases
        {
            public const string Individuals = "inds";
            public const string Families = "fams";
            public const string Sources = "srcs";
            public const string Media = "media";
            public const string Misc = "misc";
            public const string Errors = "errs";
        }

        // values for updating progress dialog for exporting gedcom, backup, zip.
        private int _numInd;
        /// <summary>
        /// Last reported counts, kept so that the save phase and PhaseCompleted can redraw the
        /// final figures.
        /// </summary>
        private int _numFam;
        private int _numSources;
        private int _numMedia;
        /// <summary>
        /// True while a constructor runs, so the radio handlers ignore the changes it makes.
        /// </summary>
        private bool isInitializing;
        /// <summary>
        /// Maps every format to its display text. The combo holds only some of these strings, and
        /// its handler maps the chosen text back to a format, so the texts must stay distinct.
        /// </summary>
        private Dictionary<ExportFormats, string> exportFormatStrings;
        /// <summary>
        /// Current validation message for each password box, null or empty when the box is valid.
        /// chkEnablePassword_CheckedChanged writes both keys before IsPasswordInputValid reads
        /// them.
        /// </summary>
        private readonly Dictionary<TextBox, string> errorProvider = new Dictionary<TextBox, string>(2);

        private ExportDialog()
        {
            isInitializing = true;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            isInitializing = false;
        }

        /// <summary>
        /// Order matters here. InitializeComponent wires the combo handler, so setting
        /// SelectedIndex in SetupFormatDropdown fires it and builds a name from the designer's file
        /// name; SetExportFileName(true) then replaces that with the dated name. isInitializing
        /// stops SetToThesePersons from triggering the radio handler, which is why that method
        /// enables btnSelect itself.
        /// </summary>
        public ExportDialog(IDataService db, WorkItem wi, IList<IPerson> selectedPersons)
        {
            isInitializing = true;
            _db = db;
            _workItem = wi;
            InitializeComponent();

            SetupFormatDropdown();
            SetExportFileName(true);

            // The starter edition forces living people to be privatized and hides the publications
            // option.
            if (RegistryManager.IsStarterEdition)
            {
                chkPrivatizeLivingPeople.Checked = true;
                chkIncludePublications.Checked = false;
                chkIncludePublications.Visible = false;
            }

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            if (selectedPersons != null)
            {
                SetToThesePersons(selectedPersons);
            }

            // The saved-lists view model is privatized for read-only trees. The saved-list radio
            // is usable only when filters exist, and the embedded combo stays disabled until that
            // radio is checked.
            _savedListsVm = new SavedListsVM(_db, this) { Privatized = _db.IsReadOnly };
            _savedListsVm.SelectedItemChanged += SavedListsVm_SelectedItemChanged;
            var savedListsComboBox = new SavedListsCombobox() { EnableWinFormStyle = true, EnableFirstItemButton = false, DataContext = _savedListsVm };
            elementHost.Child = savedListsComboBox;
            elementHost.Enabled = false;
            radioSavedFilter.Enabled = _savedListsVm.HasFilters;

            isInitializing = false;
        }

        /// <summary>
        /// F1 always opens the same help as the Help button and reports the key as handled,
        /// whatever the base class returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var result = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                result = true;

            }
            return result;
        }

        /// <summary>
        /// Only three formats reach the combo (FTM2017, FTM2014_1 and Gedcom55), but the dictionary
        /// holds all of them so that any display text maps back to its format. The starter edition
        /// starts on the GEDCOM entry at index 2; other editions start at index 0.
        /// </summary>
        private void SetupFormatDropdown()
        {
            exportFormatStrings = new Dictionary<ExportFormats, string>();
            exportFormatStrings.Add(ExportFormats.FTM2017, GlobalStrings.ExportOptionFamilyTreeMaker2017);
            exportFormatStrings.Add(ExportFormats.FTM2017_23, GlobalStrings.ExportOptionFamilyTreeMaker2017_23);
            exportFormatStrings.Add(ExportFormats.FTM2014_1, GlobalStrings.ExportOptionFamilyTreeMaker2014_1);
            exportFormatStrings.Add(ExportFormats.FTM2014, GlobalStrings.ExportOptionFamilyTreeMaker2014);
            exportFormatStrings.Add(ExportFormats.FTM2012, GlobalStrings.ExportOptionFamilyTreeMaker2012);
            exportFormatStrings.Add(ExportFormats.FTM2011, GlobalStrings.ExportOptionFamilyTreeMaker2011);
            exportFormatStrings.Add(ExportFormats.FTM2010, GlobalStrings.ExportOptionFamilyTreeMaker2010);
            exportFormatStrings.Add(ExportFormats.FTM2008_2009, GlobalStrings.ExportOptionFamilyTreeMaker2008_2009);
            exportFormatStrings.Add(ExportFormats.Gedcom55, GlobalStrings.ExportOptionGedcom55Standard);
            exportFormatStrings.Add(ExportFormats.GedcomFenbera, "GEDCOM for Fenbera Upload (DEBUG)");
            exportFormatStrings.Add(ExportFormats.GedcomMyCanvas, "GEDCOM for MyCanvas Upload (DEBUG)");
            exportFormatStrings.Add(ExportFormats.VeldaniaSyncBulk, "Sync to Fenbera.com Bulk (DEBUG)");
            exportFormatStrings.Add(ExportFormats.VeldaniaSyncIncremental, "Sync to Fenbera.com Incremental (DEBUG)");

            comboExportFormat.Items.Clear();
            comboExportFormat.Items.Add(exportFormatStrings[ExportFormats.FTM2017]);
            comboExportFormat.Items.Add(exportFormatStrings[ExportFormats.FTM2014_1]);

            var index = comboExportFormat.Items.Add(exportFormatStrings[ExportFormats.Gedcom55]);
            comboExportFormat.SelectedIndex = RegistryManager.IsStarterEdition ? index : 0;
        }

        /// <summary>
        /// Builds a suggested name in the tree's folder that does not collide with an existing
        /// file. With init, the base is the tree name plus an underscore and today's date in
        /// yyyy-MM-dd form. Without it, the base of the current dialog name is kept and only the
        /// extension changes.
        /// </summary>
        private void SetExportFileName(bool init)
        {
            // Init with unchanged filename but new extension
            var fi = new FileInfo(_db.FileName);
            dlgSavePath.InitialDirectory = fi.DirectoryName;

            var fileNameNoExt = init ?
                Path.GetFileNameWithoutExtension(_db.FileName) + "_" + DateTime.Now.ToString("yyyy-MM-dd") :
                Path.GetFileNameWithoutExtension(dlgSavePath.FileName);

            var ext = "." + dlgSavePath.DefaultExt;
            try
            {
                var fileName = string.Format("{0}\\{1}{2}", fi.DirectoryName, fileNameNoExt, ext);
                var fileExists = File.Exists(fileName);
                var index = 0;
                while (fileExists)
                {
                    // Two-digit suffix on collision: if base.ged exists the loop tries
                    // base_01.ged, then base_02.ged, and so on until a free name turns up.
                    fileName = string.Format("{0}\\{1}_{2:00}{3}", fi.DirectoryName, fileNameNoExt, ++index, ext);
                    fileExists = File.Exists(fileName);
                }

                // The protected marker is added after the collision check, so the final name
                // ending in " (Protected)" is not itself checked for existence. The builder keeps
                // only the file name and drops the directory.
                if (IsProtected)
                {
                    var builder = new StringBuilder(Path.GetFileNameWithoutExtension(fileName));
                    builder.Append(" (Protected)");
                    builder.Append(ext);
                    fileName = builder.ToString();
                }

                // Only the file name is stored; the folder comes from InitialDirectory. Any
                // exception in this block leaves the previous FileName in place.
                dlgSavePath.FileName = Path.GetFileName(fileName);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds and configures a provider for the chosen format, applies the people and privacy
        /// options, then runs it under the progress dialog and reports the outcome. Returns false
        /// when no converter exists, InitExport fails, the saved list cannot be loaded or the run
        /// does not end with OK.
        /// </summary>
        private bool RunExport()
        {
            var success = false;
            var runMode = RunExportMode.EntireFile;

            // A hand-picked subset is used only when it is non-empty and smaller than the full
            // list; picking all 250 of 250 people, for example, exports the entire file. The
            // saved-list check comes second, so it wins when both could apply.
            if (radioSelected.Checked && _pfd != null
                // if _filterList is null, no other file has been selected, and everyone in the old file is exported.
                && (_filterList != null && _filterList.Count > 0 && _filterList.Count != _pfd.PersonList.Count))
            {
                runMode = RunExportMode.SelectedPersons;
            }
            if (radioSavedFilter.Checked)
            {
                runMode = RunExportMode.SavedList;
            }

            // All three GEDCOM formats share one provider. Only the plain one keeps the chosen
            // character set, because the two zipped variants overwrite it below.
            if (_selectedFormat == ExportFormats.Gedcom55 ||
                _selectedFormat == ExportFormats.GedcomFenbera ||
                _selectedFormat == ExportFormats.GedcomMyCanvas)
            {
                _exporter = new GedcomExportProvider();
                ((GedcomExportProvider)_exporter).GedcomCharSet = _gedcomCharSet;
                ((GedcomExportProvider)_exporter).SubmitterInfo = ((DataManager) _db).Settings.SubmitterInfo;
                ((GedcomExportProvider)_exporter).GedcomDest = _gedcomDest;
                _createZip = false;
                // A Safe destination also switches the GEDCOM target.
                if (_gedcomDest == GedcomDest.Safe)
                {
                    ((GedcomExportProvider) _exporter).GedcomTarget = GedcomTarget.FTW;
                }

                // The zipped GEDCOM variants always use ANSI, write GUIDs and produce a zipped
                // package. High-resolution images are turned on for just one of the two.
                if (_selectedFormat == ExportFormats.GedcomFenbera || _selectedFormat == ExportFormats.GedcomMyCanvas)
                {
                    ((GedcomExportProvider)_exporter).GedcomCharSet = GedcomCharSet.Ansi;
                    ((GedcomExportProvider)_exporter).IncludeGUID = true;
                    ((GedcomExportProvider)_exporter).IsGedzExport = true;
                    _createZip = true;
                    _exporter.ExportHighResolutionImages = _selectedFormat == ExportFormats.GedcomMyCanvas;
                }
            }
            else if (_selectedFormat == ExportFormats.VeldaniaSyncBulk || _selectedFormat == ExportFormats.VeldaniaSyncIncremental)
            {
                // The sync formats use a generator. Only the incremental one is bound to the sync
                // service, and if the service is missing a message is shown while the run
                // continues.
                _exporter = new VeldaniaSyncExportGenerator();
                if (_selectedFormat == ExportFormats.VeldaniaSyncIncremental)
                {
                    ((VeldaniaSyncExportGenerator)_exporter).SyncManager =
                        _workItem.RootWorkItem.Services.Get<FTM.Shared.Services.ISyncService>(true) as
                            FTM.Sync.Manager.SyncManager;
                    if (_selectedFormat == ExportFormats.VeldaniaSyncBulk)
                    {
                        ((VeldaniaSyncExportGenerator) _exporter).ConfigForBulkExportTest();
                    }

                    if (((VeldaniaSyncExportGenerator) _exporter).SyncManager == null)
                    {
                        MessageBox.Show(GlobalStrings.SyncFileGenerationError);
                    }
                }
            }
            else // FTM export type
            {
                // FTM formats start from the current database file descriptor. Each older format
                // replaces it with its own fixed descriptor, while FTM2017 keeps the current one.
                _exporter = new FTMExportProvider();

                var fd = DbProviderFactory.Default.FileDescriptor;
                if (_selectedFormat == ExportFormats.FTM2008_2009)
                {
                    fd = new FileDescriptor(20070723, 1);
                }
                else if (_selectedFormat == ExportFormats.FTM2010)
                {
                    fd = new FileDescriptor(20090330, 0);
                }
                else if (_selectedFormat == ExportFormats.FTM2011)
                {
                    fd = new FileDescriptor(20100406, 0);
                }
                else if (_selectedFormat == ExportFormats.FTM2012)
                {
                    fd = new FileDescriptor(20110721, 1);
                }
                else if (_selectedFormat == ExportFormats.FTM2014)
                {
                    fd = new FileDescriptor(20140204, 0);
                }
                else if (_selectedFormat == ExportFormats.FTM2014_1)
                {
                    fd = new FileDescriptor(20160500, 0);
                }
                else if (_selectedFormat == ExportFormats.FTM2017_23)
                {
                    fd = new FileDescriptor(20170505, 0);
                }

                // A different descriptor means the export must be converted. If no converter
                // exists for that pair, the user is told and nothing is exported.
                if (DbProviderFactory.Default.FileDescriptor != fd)
                {
                    var fc = DbProviderFactory.GetConverter(DbProviderFactory.Default.FileDescriptor, fd);
                    if (fc == null)
                    {
                        MessageBox.Show(
                            String.Format(Properties.Resources.NoConverterAvailableMessage, DbProviderFactory.Default.FileDescriptor, fd),
                            GlobalStrings.ExportStatusTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    _exporter.FileConverter = fc;
                }

                // A plain .ftm file is written only when media is excluded and the second filter
                // entry is chosen. btnOK_Click adds that .ftm entry only in that case, so every
                // other choice is packaged.
                if (!chkIncludeMediaFiles.Checked && dlgSavePath.FilterIndex == 2)
                {
                    _createZip = false;
                }
                else
                {
                    _createZip = true;
                }
            }

            // The export thread raises these progress events, and they are routed to the handlers
            // below.
            _exporter.PreProcessingCompleted += _exporter_PreProcessingCompleted;
            _exporter.IncrementRecordsProcessed += IncrementProgressDialog;
            _exporter.RecordsProcessed += SetProgressPos;
            _exporter.RecordsToProcessUpdated += SetProgressRange;
            _exporter.IncrementedErrors += IncErrors;
            _exporter.IncrementedFamilies += IncFamilies;
            _exporter.IncrementedIndividuals += IncInds;
            _exporter.IncrementedOther += IncMisc;
            _exporter.IncrementedSources += IncSources;
            _exporter.IncrementedMedia += IncMedia;
            _exporter.SaveToFileStarted += _exporter_ProcessingCompleteSaveStarted;
            _exporter.FileDowngradeStarted += _exporter_FileDowngradeStarted;
            _exporter.ZipStarted += _exporter_ZipStarted;
            _exporter.PhaseCompleted += new EventHandler<EventArgs>(PhaseCompleted);

            _exporter.FileExt = _fileExt;
            _exporter.ZipPassword = txtPassword.Text;
            // Password ZIP packing is requested here only for plain GEDCOM; other formats receive
            // the password through ZipPassword alone.
            _exporter.PackToZip = _selectedFormat == ExportFormats.Gedcom55 && !string.IsNullOrEmpty(txtPassword.Text);
            // 2017 features are kept for the two 2017 formats only.
            _exporter.Include2017Features = _selectedFormat == ExportFormats.FTM2017_23 || _selectedFormat == ExportFormats.FTM2017;
            // InitExport must succeed before the people and options are applied. If it returns
            // false nothing runs and success stays false.
            if (_exporter.InitExport((DataManager)_db, dlgSavePath.FileName, _createZip))
            {
                switch (runMode)
                {
                    case RunExportMode.SavedList:
                        try
                        {
                            // Group member ids are long and are narrowed to int for the lookup.
                            // Any failure stops the export with a message rather than exporting
                            // the entire file.
                            var groupId = _savedListsVm.SelectedFilter.FilterGroupId;
                            var idList = _db.GetPersonsForGroup(groupId);
                            var persList = new List<IPerson>();
                            foreach (long pid in idList)
                            {
                                var person = _db.People.Get((int) pid);
                                persList.Add(person);
                            }
                            _exporter.SelectedPeople = persList;
                        }
                        catch (Exception)
                        {
                            _exporter.SelectedPeople = null;
                            MessageBox.Show(GlobalStrings.UnknownExportError, GlobalStrings.ExportStatusTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;

                    case RunExportMode.SelectedPersons:
                        // SelectedPersons mode exports the list shown in the box, not
                        // _selectedPersons.
                        _exporter.SelectedPeople = _filterList;
                        break;

                    // A null SelectedPeople means the whole tree.
                    default:
                    case RunExportMode.EntireFile:
                        _exporter.SelectedPeople = null;
                        break;
                }

                // Each include flag needs its box to be both enabled and checked, so when
                // SetOptionsEnabledState disables a box that data also leaves the export. Private
                // media additionally needs media to be included.
                _exporter.IncludeOnlySelectedItems = chkOnlySelectedItems.Enabled && chkOnlySelectedItems.Checked;

                // Privatizing living people is the inverse of including them.
                _exporter.IncludeLivingPeople = !chkPrivatizeLivingPeople.Checked;
                _exporter.IncludePrivateFacts = chkIncludePrivateFacts.Checked;
                _exporter.IncludePrivateNotes = chkIncludePrivateNotes.Checked;
                _exporter.IncludeMedia = chkIncludeMediaFiles.Enabled && chkIncludeMediaFiles.Checked;
                _exporter.IncludePrivateMedia = _exporter.IncludeMedia && chkIncludePrivateMedia.Enabled && chkIncludePrivateMedia.Checked;
                _exporter.IncludePublications = chkIncludePublications.Enabled && chkIncludePublications.Checked;
                _exporter.IncludeTasks = chkIncludeTasks.Enabled && chkIncludeTasks.Checked;
                
                // The zipped GEDCOM variants override the check boxes: media is always in and
                // private media always out.
                if (_selectedFormat == ExportFormats.GedcomFenbera || _selectedFormat == ExportFormats.GedcomMyCanvas)
                {
                    _exporter.IncludeMedia = true;
                    _exporter.IncludePrivateMedia = false;
                }

                // ShowDialog blocks until ExportThread sets the dialog result. OK counts as
                // success only if the target file exists; otherwise the provider's error type
                // chooses the message, and error types other than these two show no message.
                InitializeProgressDialog();
                success = progressDlg.ShowDialog(Parent) == DialogResult.OK;
                if (success && File.Exists(dlgSavePath.FileName))
                {
                    MessageBox.Show(GlobalStrings.ExportSuccessMessage, GlobalStrings.ExportStatusTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (_exporter.ExportError == ExportErrorType.DiskSpace)
                    {
                        MessageBox.Show(GlobalStrings.NotEnoughSpace, GlobalStrings.ExportStatusTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (_exporter.ExportError == ExportErrorType.Unknown)
                    {
                        MessageBox.Show(GlobalStrings.UnknownExportError, GlobalStrings.ExportStatusTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            // After a successful sync export, the project data file path is stored for the caller,
            // and the shared data zip, if open, is written and closed.
            if (success && _exporter is VeldaniaSyncExportGenerator)
            {
                ProjectDataFile = ((VeldaniaSyncExportGenerator) _exporter).ProjectDataFile;
                if (FtmDataZip.Instance != null)
                {
                    FtmDataZip.Instance.WriteZip(((VeldaniaSyncExportProvider)_exporter).Project.Id, FtmDataZip.Instance.ExtraData, null);
                    FtmDataZip.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Ends the indeterminate phase begun in InitializeProgressDialog: cancel is allowed again,
        /// the bar switches to blocks and the event value sets the range.
        /// </summary>
        private void _exporter_PreProcessingCompleted(object sender, EventArgs<int> e)
        {
            if (progressDlg != null)
            {
                progressDlg.SetCancellable(true);
                progressDlg.SetProgressBarStyle(ProgressBarStyle.Blocks);
                progressDlg.SetText(null, ImportStrings.ImportPercentComplete);
                this.SetProgressRange(sender, e);
                progressDlg.StepTo(0);
            }
        }

        /// <summary>
        /// When saving starts, the counters are redrawn with the last totals, the label changes to
        /// save progress and the bar restarts at 0 with the event's range.
        /// </summary>
        private void _exporter_ProcessingCompleteSaveStarted(object sender, EventArgs<int> e)
        {
            if (progressDlg != null)
            {
                progressDlg.SetText(Phases.Individuals, _numInd.ToString("N0"));
                progressDlg.SetText(Phases.Families, _numFam.ToString("N0"));
                progressDlg.SetText(Phases.Sources, _numSources.ToString("N0"));
                progressDlg.SetText(Phases.Media, _numMedia.ToString("N0"));
                progressDlg.PercentCompleteText = ImportStrings.SavePercentComplete;

                this.SetProgressRange(sender, e);
                progressDlg.StepTo(0);
            }
        }

        /// <summary>
        /// A downgrade cannot be cancelled and has no measurable progress, so the bar becomes a
        /// marquee labelled with the target format's display text.
        /// </summary>
        private void _exporter_FileDowngradeStarted(object sender, EventArgs e)
        {
            if (progressDlg != null)
            {
                progressDlg.SetCancellable(false);
                progressDlg.SetProgressBarStyle(ProgressBarStyle.Marquee);
                progressDlg.SetText(null, string.Format(ImportStrings.ConvertingFileToFormat, exportFormatStrings[_selectedFormat]));
            }
        }

        /// <summary>
        /// Zipping brings back a cancellable, measured bar ranged by the event value.
        /// </summary>
        private void _exporter_ZipStarted(object sender, EventArgs<int> e)
        {
            if (progressDlg != null)
            {
                progressDlg.SetCancellable(true);
                progressDlg.SetProgressBarStyle(ProgressBarStyle.Blocks);
                progressDlg.PercentCompleteText = ImportStrings.PackagingFilesProgress;

                this.SetProgressRange(sender, e);
                progressDlg.StepTo(0);
            }
        }

        /// <summary>
        /// Creates the progress dialog and the export thread it will run. Each phase entry is a
        /// pipe-separated string whose first field is the row key that SetText uses later. This
        /// must run after the provider is configured, because it reads PerformsPreProcessing.
        /// </summary>
        protected void InitializeProgressDialog()
        {
            int nItem = _db.People.Count;
            List<string> phaseList = new List<string>();

            phaseList.Add("file|p|" + ImportStrings.LabelFile + "|" + dlgSavePath.FileName);
            phaseList.Add(Phases.Individuals + "||" + ImportStrings.LabelIndividuals + "|0");
            phaseList.Add(Phases.Families + "||" + ImportStrings.LabelFamilies + "|0");
            phaseList.Add(Phases.Sources + "||" + ImportStrings.LabelSources + "|0");
            phaseList.Add(Phases.Media + "||" + ImportStrings.LabelMedia + "|0");
            phaseList.Add(Phases.Errors + "||" + ImportStrings.LabelErrors + "|0");
            phaseList.Add("comp|%c+||" + ImportStrings.ImportPercentComplete);

            // Background thread, so it does not keep the process alive. It copies the UI culture
            // so that resource strings looked up on it match the dialog.
            var thread = new Thread(ExportThread);
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.IsBackground = true;
            progressDlg = new ProgressDialog(GlobalStrings.ExportStatusTitle,
                false,
                nItem,
                thread,
                phaseList.ToArray());
            progressDlg.StartPosition = FormStartPosition.CenterParent;

            // Cancel in the dialog sets the provider's flag directly.
            progressDlg.Canceled += CancelExport;

            // Providers that pre-process start in a non-cancellable marquee state until
            // PreProcessingCompleted switches it.
            if (_exporter.PerformsPreProcessing)
            {
                progressDlg.SetCancellable(false);
                progressDlg.SetProgressBarStyle(ProgressBarStyle.Marquee);
                progressDlg.SetText(null, ImportStrings.AnalyzingFileProgress);
            }
        }

        /// <summary>
        /// Runs on the export thread, and any exception counts as failure. The finally block always
        /// sets the progress dialog's result, OK only when the provider returned true, so the modal
        /// wait in RunExport always ends.
        /// </summary>
        private void ExportThread()
        {
            var success = false;

            try
            {
                _stopwatch = new Stopwatch();
                _stopwatch.Start();
                success = _exporter.RunExport();
                _stopwatch.Stop();
            }
            catch (Exception)
            { }
            finally
            {
                progressDlg.CanCancel = true;
                progressDlg.DialogResult = success ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        private void CancelExport(object sender, EventArgs e)
        {
            _exporter.IsCancelling = true;
        }

        /// <summary>
        /// Throttles counter redraws: a call passes when forced, on the first item, when the
        /// divisor is zero, or on every updateDivisor-th item. With a divisor of 50, items 1, 50,
        /// 100 and so on update.
        /// </summary>
        private bool DoUpdateProgress(bool forceUpdate)
        {
            return progressDlg != null &&
                   (forceUpdate ||
                    _exporter.NumItems == 1 ||
                    updateDivisor == 0 ||
                    _exporter.NumItems % updateDivisor == 0);
        }

        /// <summary>
        /// Shows the count with thousands separators, for example 12345 as 12,345 in an English
        /// culture.
        /// </summary>
        private void SetText(string item, int count, bool forceUpdate = false)
        {
            if (DoUpdateProgress(forceUpdate))
            {
                progressDlg.SetText(item, count.ToString("N0"));
            }
        }

        private void SetProgressPos(object sender, EventArgs<int> args)
        {
            if (progressDlg != null)
            {
                progressDlg.StepTo(args.Data);
            }
        }

        /// <summary>
        /// Each record advances the bar one step and checks whether the user has cancelled.
        /// </summary>
        private void IncrementProgressDialog(object sender, EventArgs e)
        {
            if (progressDlg != null)
            {
                progressDlg.PerformStep();

                // If our Cancel flag is set, we need to set the provider's version as well.
                if (IsCancelling)
                {
                    _exporter.IsCancelling = true;
                }
            }
        }

        /// <summary>
        /// The divisor is a hundredth of the range, capped at 100. A range of 5,000 gives 50, a
        /// range of 50,000 gives 100, and a range under 100 gives 0, which makes every item update.
        /// </summary>
        private void SetProgressRange(object sender, EventArgs<int> args)
        {
            if (progressDlg != null)
            {
                progressDlg.SetRange(0, args.Data);
                updateDivisor = Math.Min(100, args.Data/100);
            }
        }

        private void ProgressSetStep(int val)
        {
            if (progressDlg != null)
            {
                progressDlg.SetPosition(val);
            }
        }

        /// <summary>
        /// Forces a redraw of the four main counters at the end of each phase, bypassing the
        /// throttle.
        /// </summary>
        private void PhaseCompleted(object sender, EventArgs e)
        {
            SetText(Phases.Individuals, _numInd, true);
            SetText(Phases.Families, _numFam, true);
            SetText(Phases.Sources, _numSources, true);
            SetText(Phases.Media, _numMedia, true);
        }

        private void IncErrors(object sender, EventArgs<int> args)
        {
            SetText(Phases.Errors, args.Data);
        }

        private void IncMisc(object sender, EventArgs<int> args)
        {
            SetText(Phases.Misc, args.Data);
        }

        /// <summary>
        /// These handlers receive running totals, not deltas, so each value replaces the stored
        /// count.
        /// </summary>
        private void IncInds(object sender, EventArgs<int> args)
        {
            _numInd = args.Data;
            SetText(Phases.Individuals, args.Data);
        }

        private void IncFamilies(object sender, EventArgs<int> args)
        {
            _numFam = args.Data;
            SetText(Phases.Families, args.Data);
        }

        private void IncSources(object sender, EventArgs<int> args)
        {
            _numSources = args.Data;
            SetText(Phases.Sources, args.Data);
        }

        private void IncMedia(object sender, EventArgs<int> args)
        {
            _numMedia = args.Data;
            SetText(Phases.Media, args.Data);
        }

        private void IncRepositories(object sender, EventArgs<int> args)
        {
            SetText(Phases.Misc, args.Data);
        }

        private void IncNotes(object sender, EventArgs<int> args)
        {
            SetText(Phases.Misc, args.Data);
        }

        private void IncSubmissions(object sender, EventArgs<int> args)
        {
            SetText(Phases.Misc, args.Data);
        }

        private void IncSubmitters(object sender, EventArgs<int> args)
        {
            SetText(Phases.Misc, args.Data);
        }

        /// <summary>
        /// Opens the person picker when the selected-persons radio is checked, reseeding it from
        /// the previous pick if the sizes differ. Picking everyone clears the subset so the export
        /// covers the whole file; cancelling keeps the old list. If the list is empty afterwards,
        /// the radio moves back to the saved list when that was the previous choice, or else to all
        /// people.
        /// </summary>
        private void OpenSelectPeople()
        {
            if (radioSelected.Checked)
            {
                if (_pfd == null)
                {
                    this._pfd = InitializePeopleFilterDialog(null);
                }
                else if (_selectedPersons != null && _selectedPersons.Count > 0)
                {
                    if (_pfd.FilterList == null || (_pfd.FilterList.Count != _selectedPersons.Count))
                    {
                        _pfd.FilterList = _selectedPersons.Select(person => (int)person.ID).ToList();
                    }
                }

                if (_pfd.ShowDialog(this) == DialogResult.OK)
                {
                    if (_pfd.FilterList != null && _pfd.FilterList.Count == _pfd.PersonList.Count)
                    {
                        // If everyone was selected, don't bother doing this
                        PopulatePersonList(null);
                    }
                    else
                    {
                        // The picker returns IDs, and each one is looked up to build the person
                        // list kept for later.
                        _selectedPersons = _pfd.FilterList.ToList()
                            .ConvertAll(persID => _db.People.Get(persID)).ToList();
                        PopulatePersonList(_selectedPersons);
                    }
                }

                if (listSelected.Items.Count == 0)
                {
                    if (savedFilterPreviouslySelected)
                    {
                        savedFilterPreviouslySelected = false;
                        radioSavedFilter.Checked = true;
                    }
                    else
                    {
                        radioAll.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Copied from other people controls
        /// </summary>
        /// <param name="initialPersons"></param>
        private PeopleFilterDialog InitializePeopleFilterDialog(IList<IPerson> initialPersons)
        {
            // The dialog is added to the work item and kept for reuse, unlike
            // ShowPeopleFilterDialog, which removes its dialog.
            PeopleFilterDialog dialog = _workItem.Items.AddNew<PeopleFilterDialog>();
            List<int> filterList = null;

            if (initialPersons != null)
            {
                filterList = initialPersons.ToList().ConvertAll(person => (int)person.ID);
            }

            dialog.FilterList = filterList;
            dialog.DataManager = _db;

            // Names are sorted with the formatter when any alternate-name option is on, and by
            // full name otherwise, with birth date as the second key. Two identical sorted lists
            // are requested for the dialog.
            var sortOrder = Settings.Default.NameOptionsUseAKA ||
                            Settings.Default.NameOptionsUseTitle ||
                            Settings.Default.NameOptionsUseMarriedName
                ? FtmPersonSortOrder.PersonNameFormatterFunction
                : FtmPersonSortOrder.FullName;

            var mgr = (FtmPersonManager) _db.People;
            var personListTask = mgr.GetSortedBySortOrder(sortOrder, FtmPersonSortOrder.BirthDate, PersonFormatInfo.Default);
            var personListTask2 = mgr.GetSortedBySortOrder(sortOrder, FtmPersonSortOrder.BirthDate, PersonFormatInfo.Default);
            dialog.SetPersonListTask(personListTask, personListTask2);

            return dialog;
        }

        /// <summary>
        /// Replaces both the list box contents and _filterList. Null or empty input leaves
        /// _filterList null, which RunExport reads as the entire file.
        /// </summary>
        public void PopulatePersonList(IList<IPerson> persons)
        {
            listSelected.Items.Clear();
            _filterList = null;

            if (persons != null && persons.Count > 0)
            {
                _filterList = new List<IPerson>(persons.Count);
                foreach (var person in persons)
                {
                    // Add to our internal filter list
                    _filterList.Add(person);

                    // Add to our listbox display list
                    listSelected.Items.Add(person.Name.ToString());
                }
            }
        }

        /// <summary>
        /// Presets the dialog to the given people. Null or empty input changes nothing, and the
        /// dialog stays on all people.
        /// </summary>
        public void SetToThesePersons(IList<IPerson> persons)
        {
            if (persons != null && persons.Count > 0)
            {
                this.PopulatePersonList(persons);
                this._pfd = this.InitializePeopleFilterDialog(persons);
                radioSelected.Checked = true;
                btnSelect.Enabled = true;
                SetChkOnlySelectedItems();
            }
        }

        /// <summary>
        /// Only user changes are remembered; programmatic changes arrive while the guard flag is
        /// set.
        /// </summary>
        private void chkOnlySelectedItems_CheckedChanged(object sender, EventArgs e)
        {
            if (!_chkOnlySelectedItemsWorking)
            {
                _chkOnlySelectedItemsValue = chkOnlySelectedItems.Checked;
            }
        }

        /// <summary>
        /// Any extension without "ftm" counts as non-FTM here, so ged, gedz, zip and xml do while
        /// ftmb does not. The stored choice is restored when the box is enabled or the export is
        /// non-FTM, and the box is cleared otherwise. The guard keeps this change from overwriting
        /// the stored choice.
        /// </summary>
        private void SetChkOnlySelectedItems()
        {
            var isGedcomExport = dlgSavePath.DefaultExt.ToLower().IndexOf("ftm") == -1;
            _chkOnlySelectedItemsWorking = true;
            if (chkOnlySelectedItems.Enabled || isGedcomExport)
            {
                chkOnlySelectedItems.Checked = _chkOnlySelectedItemsValue;
            }
            else
            {
                chkOnlySelectedItems.Checked = false;
            }
            _chkOnlySelectedItemsWorking = false;
        }

        /// <summary>
        /// Clearing password protection first also runs its handler, so typed passwords are erased
        /// on every format or radio change. The three newest formats enable media, tasks and
        /// publications; GEDCOM allows media only; every other format disables all three, which
        /// RunExport then treats as excluded.
        /// </summary>
        private void SetOptionsEnabledState()
        {
            chkEnablePassword.Checked = false;
            if (_selectedFormat == ExportFormats.FTM2017 ||
                _selectedFormat == ExportFormats.FTM2017_23 ||
                _selectedFormat == ExportFormats.FTM2014_1)
            {
                chkIncludeMediaFiles.Enabled = true;
                chkIncludeTasks.Enabled = true;
                chkIncludePublications.Enabled = true; // to be able to mark cite Publication
                chkIncludePublications.Checked = chkIncludePublications.Enabled;
            }
            else if (_selectedFormat == ExportFormats.Gedcom55)
            {
                chkIncludeMediaFiles.Enabled = true;
                chkIncludeTasks.Enabled = false;
                chkIncludePublications.Enabled = false;
            }
            else
            {
                chkIncludeMediaFiles.Enabled = false;
                chkIncludeTasks.Enabled = false;
                chkIncludePublications.Enabled = false;
            }
        }

        /// <summary>
        /// Focusing each box and calling Validate makes its Validated handler run and store its
        /// message. The password is checked before the confirmation, so an empty password is
        /// reported first.
        /// </summary>
        private bool IsPasswordInputValid()
        {
            if (IsProtected)
            {
                // Force Validation event - Validating seems to fire only when off-tab sequence.
                txtPassword.Focus();
                this.Validate();
                if (!string.IsNullOrEmpty(errorProvider[txtPassword]))
                {
                    return false;
                }

                txtConfirmPassword.Focus();
                this.Validate();
                if (!string.IsNullOrEmpty(errorProvider[txtConfirmPassword]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the passwords, sets save filters and extensions for the format, and asks for a
        /// path until a non-empty name is given or the user cancels. It then rejects optical
        /// drives, exports, and closes the dialog whatever RunExport returned.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (IsProtected)
            {
                if (!IsPasswordInputValid())
                {
                    return;
                }
            }

            // Plain GEDCOM needs a character set and destination. The starter edition uses fixed
            // ANSI and default values; other editions ask, and cancelling returns to this dialog.
            if (_selectedFormat == ExportFormats.Gedcom55)
            {
                if (RegistryManager.IsStarterEdition)
                {
                    _gedcomCharSet = GedcomCharSet.Ansi;
                    _gedcomDest = GedcomDest.Default;
                }
                else
                {
                    using (var dialog = new ExportGedcomOptionsDialog())
                    {
                        if (dialog.ShowDialog(this) != DialogResult.OK)
                        {
                            return;
                        }
                        _gedcomCharSet = dialog.CharSet;
                        _gedcomDest = dialog.Dest;
                    }
                }
                // Protected GEDCOM is saved as a ZIP, while _fileExt stays ged for the file inside
                // it.
                dlgSavePath.Filter = IsProtected ? "ZIP Package (*.zip)|*.zip" : "GEDCOM (*.ged)|*.ged";
                dlgSavePath.DefaultExt = IsProtected ? "zip" : "ged";
                _fileExt = "ged";
            }
            else if (_selectedFormat == ExportFormats.GedcomFenbera || _selectedFormat == ExportFormats.GedcomMyCanvas)
            {
                dlgSavePath.Filter = IsProtected ? "ZIP Package (*.zip)|*.zip" : "GEDCOM ZIPPED (*.gedz)|*.gedz";
                dlgSavePath.DefaultExt = IsProtected ? "zip" : "gedz";
                _fileExt = "gedz";
            }
            else if (_selectedFormat == ExportFormats.VeldaniaSyncBulk || _selectedFormat==ExportFormats.VeldaniaSyncIncremental)
            {
                // Sync output is XML and the suggested name switches to that extension; _fileExt
                // is left unchanged.
                dlgSavePath.Filter = "XML (*.xml)|*.xml";
                dlgSavePath.DefaultExt = "xml";
                dlgSavePath.FileName = System.IO.Path.ChangeExtension(dlgSavePath.FileName, dlgSavePath.DefaultExt);
            }
            else
            {
                // For older FTM formats, protection means a ZIP package; the three newest formats
                // keep .ftmb.
                dlgSavePath.Filter = IsProtected && 
                       _selectedFormat is not ExportFormats.FTM2017 and not ExportFormats.FTM2017_23 and not ExportFormats.FTM2014_1 ? "ZIP Package (*.zip)|*.zip" : "FTM Package (*.ftmb)|*.ftmb";
                dlgSavePath.DefaultExt = IsProtected &&
                        _selectedFormat is not ExportFormats.FTM2017 and not ExportFormats.FTM2017_23 and not ExportFormats.FTM2014_1 ? "zip" : "ftmb";
                _fileExt = "ftmb";

                // The .ftm option becomes filter index 2, which RunExport reads to skip packaging.
                if (!chkIncludeMediaFiles.Checked &&
                    !IsProtected &&
                    _selectedFormat is not ExportFormats.FTM2017 and not ExportFormats.FTM2017_23 and not ExportFormats.FTM2014_1)
                {
                    dlgSavePath.Filter = dlgSavePath.Filter + @"|FTM File (*.ftm)|*.ftm";
                }
            }

            var validSelection = false;
            var done = true;
            // Loops until a valid name is given or the user cancels. An ArgumentException is shown
            // and the save dialog reopens.
            while (!validSelection & done) // Valid State or Canceled
            {
                try
                {
                    // Set dir path
                    if (!string.IsNullOrEmpty(Settings.Default.DefaultExportLocation))
                    {
                        // When a last export folder is stored, it replaces the tree's folder as
                        // the start location.
                        dlgSavePath.InitialDirectory = Settings.Default.DefaultExportLocation;
                    }

                    if (dlgSavePath.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        string filename = Path.GetFileNameWithoutExtension(dlgSavePath.FileName);

                        // Save dir path
                        Settings.Default.DefaultExportLocation = Path.GetDirectoryName(dlgSavePath.FileName);

                        if (filename.Length > 0)
                        {
                            validSelection = true;
                            string cleanName = string.Empty;
                            Utils.CleanFileName2(filename, 100, out cleanName);
                        }
                    }
                    else
                    {
                        done = false;
                        validSelection = false;
                    }
                }
                catch (ArgumentException ex)
                {
                    validSelection = false;
                    MessageBox.Show(ex.Message, GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            if (validSelection)
            {
                // Make sure we do not write to the optical disk, they support read-only sequential access
                var isCdRom = false;
                // The first character of the path names the drive; a leading backslash means a
                // network path, which is not checked. For E:\tree.ftmb, DriveInfo is built from E.
                var path = dlgSavePath.FileName.Substring(0, 1);
                if (path != "\\")
                {
                    var di = new DriveInfo(path);
                    isCdRom = di.DriveType == DriveType.CDRom;
                }

                if (isCdRom)
                {
                    MessageBox.Show(GlobalStrings.ExportToCDNotSupported, GlobalStrings.ExportStatusTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                RunExport();
                Close();
            }
        }

        /// <summary>
        /// Maps the chosen display text back to its format, then updates the dependent state in
        /// order: option enabling (which also clears password protection), the extension, a file
        /// name using that new extension, the only-selected box and the password caption.
        /// </summary>
        private void comboExportFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            var displayVal = comboExportFormat.Items[comboExportFormat.SelectedIndex] as string;
            foreach (var format in exportFormatStrings.Keys)
            {
                if (displayVal.Equals(exportFormatStrings[format]))
                {
                    _selectedFormat = format;
                }
            }

            SetOptionsEnabledState();
            SetDefaultFileExt();
            SetExportFileName(false);
            SetChkOnlySelectedItems();
            SetPasswordEnableCheckBoxCaption();
        }

        /// <summary>
        /// The three newest formats get native password protection; other formats are wrapped in a
        /// password-protected ZIP.
        /// </summary>
        private void SetPasswordEnableCheckBoxCaption()
        {
            if (_selectedFormat is ExportFormats.FTM2017 or ExportFormats.FTM2017_23 or ExportFormats.FTM2014_1)
            {
                chkEnablePassword.Text = @"Enable password protection";
            }
            else
            {
                chkEnablePassword.Text = @"Export as password-protected ZIP file";
            }
        }

        /// <summary>
        /// Resets both the save dialog's default and the provider extension. Every format outside
        /// the GEDCOM ones, including the sync formats, gets ftmb here.
        /// </summary>
        private void SetDefaultFileExt()
        {
            if (_selectedFormat == ExportFormats.Gedcom55)
            {
                // Set to GEDCOM
                dlgSavePath.DefaultExt = "ged";
                _fileExt = "ged";
            }
            else if (_selectedFormat == ExportFormats.GedcomFenbera || _selectedFormat == ExportFormats.GedcomMyCanvas)
            {
                // Set to GEDZ
                dlgSavePath.DefaultExt = "gedz";
                _fileExt = "gedz";
            }
            else
            {
                // Set to ftmb
                dlgSavePath.DefaultExt = "ftmb";
                _fileExt = "ftmb";
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(
                helpProvider.HelpNamespace,
                helpProvider.GetHelpNavigator(this),
                helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Ignored while the constructor runs. When checked, the list is cleared and then either
        /// the picker opens, if there is no usable previous pick, or the previous pick is shown
        /// again.
        /// </summary>
        private void radioSelected_CheckedChanged(object sender, EventArgs e)
        {
            if (isInitializing)
                return;

            {
                btnSelect.Enabled = radioSelected.Checked;
                listSelected.Enabled = radioSelected.Checked;
                SetChkOnlySelectedItems();
                SetOptionsEnabledState();

                if (radioSelected.Checked)
                {
                    listSelected.Items.Clear();
                    if (_pfd == null || _selectedPersons == null || _selectedPersons.Count == 0)
                    {
                        OpenSelectPeople();
                    }
                    else
                    {
                        PopulatePersonList(_selectedPersons);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the chosen saved list when this radio is checked. When it is unchecked in favour
        /// of selected persons, that is remembered so OpenSelectPeople can fall back to it.
        /// </summary>
        private void radioSavedFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (isInitializing)
                return;

            elementHost.Enabled = radioSavedFilter.Checked;
            if (radioSavedFilter.Checked && _savedListsVm.SelectedFilter != null)
            {
                DisplaySavedList(_savedListsVm.SelectedFilter.FilterGroupId);
                listSelected.Enabled = true;
            }
            else if (radioSavedFilter.Checked == false && radioSelected.Checked)
            {
                savedFilterPreviouslySelected = true;
            }
        }

        /// <summary>
        /// Member IDs are long and are narrowed to int for the lookup, as in RunExport.
        /// </summary>
        private void DisplaySavedList(long groupId)
        {
            listSelected.Items.Clear();
            var groupMembers = _db.GetPersonsForGroup(groupId);
            IList<IPerson> persons = new List<IPerson>();
            foreach (long groupMemberId in groupMembers)
            {
                var person = _db.People.Get((int)groupMemberId);
                persons.Add(person);
            }
            PopulatePersonList(persons);
        }

        /// <summary>
        /// Choosing a different saved list refreshes the list box; a null item is ignored.
        /// </summary>
        private void SavedListsVm_SelectedItemChanged(EventArgs<FilterItem> obj)
        {
            if (obj?.Data == null)
                return;
            DisplaySavedList(obj.Data.FilterGroupId);
            listSelected.Enabled = true;
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            OpenSelectPeople();
        }

        /// <summary>
        /// Private media follows media: turning media off disables and clears it, and turning media
        /// on enables and checks it.
        /// </summary>
        private void chkIncludeMediaFiles_CheckedChanged(object sender, EventArgs e)
        {
            chkIncludePrivateMedia.Enabled = chkIncludeMediaFiles.Checked;
            chkIncludePrivateMedia.Checked = chkIncludePrivateMedia.Enabled;
        }

        private bool IsProtected { get => chkEnablePassword.Checked; }
        
        /// <summary>
        /// Toggling protection clears both passwords and their messages, which also creates the
        /// dictionary keys that IsPasswordInputValid needs. Older formats switch to a zip
        /// extension; otherwise the format's default returns. A fresh dated name is then built,
        /// with " (Protected)" when protection is on.
        /// </summary>
        private void chkEnablePassword_CheckedChanged(object sender, EventArgs e)
        {
            label1.Enabled = ((CheckBox)sender).Checked;
            panelPassworAndConfirm.Enabled = ((CheckBox)sender).Checked;
            labelPasswordInvalid.Visible = false;
            txtPassword.Text = txtConfirmPassword.Text = null;

            errorProvider[txtPassword] = null;
            errorProvider[txtConfirmPassword] = null;

            if (IsProtected && _selectedFormat is not ExportFormats.FTM2017_23 and not ExportFormats.FTM2014_1 and not ExportFormats.FTM2017)
            {
                dlgSavePath.DefaultExt = "zip";
            }
            else
            {
                SetDefaultFileExt();
            }

            SetExportFileName(true);
        }

        /// <summary>
        /// Only emptiness is checked, so any non-empty password is accepted.
        /// </summary>
        private void txtPassword_Validated(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                errorProvider[txtPassword] = @"Password required!";
                labelPasswordInvalid.Visible = true;
            }
            else
            {
                errorProvider[txtPassword] = null;
                labelPasswordInvalid.Visible = false;
            }
        }

        /// <summary>
        /// With password abc, an empty confirmation gives "Please confirm password" and abd gives
        /// "Passwords do not match"; two empty boxes pass. The red label is shared, so the last box
        /// validated decides whether it shows.
        /// </summary>
        private void txtConfirmPassword_Validated(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPassword.Text) == false &&
                string.IsNullOrEmpty(txtConfirmPassword.Text) == true)
            {
                errorProvider[txtConfirmPassword] = @"Please confirm password";
                labelPasswordInvalid.Visible = true;
            }
            else if(txtConfirmPassword.Text.Equals(txtPassword.Text)==false)
            {
                errorProvider[txtConfirmPassword] = @"Passwords do not match";
                labelPasswordInvalid.Visible = true;
            }
            else
            {
                errorProvider[txtConfirmPassword] = null;
                labelPasswordInvalid.Visible = false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Implements the filter support interface. It shows a fresh picker seeded with
        /// sourceFilter and returns a copy of the chosen IDs; unless the user confirms, cancelled
        /// stays true and the result is null. The dialog is removed from the work item before it is
        /// disposed.
        /// </summary>
        public List<int> ShowPeopleFilterDialog(List<int> sourceFilter, out bool cancelled)
        {
            List<int> filter = null;
            cancelled = true;

            using (var dialog = _workItem.Items.AddNew<PeopleFilterDialog>())
            {
                var sortOrder = Settings.Default.NameOptionsUseAKA ||
                                Settings.Default.NameOptionsUseTitle ||
                                Settings.Default.NameOptionsUseMarriedName
                    ? FtmPersonSortOrder.PersonNameFormatterFunction
                    : FtmPersonSortOrder.FullName;

                var mgr = (FtmPersonManager) _db.People;
                var personListTask = mgr.GetSortedBySortOrder(sortOrder, FtmPersonSortOrder.BirthDate, PersonFormatInfo.Default);
                var personListTask2 = mgr.GetSortedBySortOrder(sortOrder, FtmPersonSortOrder.BirthDate, PersonFormatInfo.Default);
                dialog.SetPersonListTask(personListTask, personListTask2);
                dialog.FilterList = sourceFilter;

                if (DialogResult.OK == dialog.ShowDialog())
                {
                    cancelled = false;
                    filter = dialog.FilterList.ToList();
                }

                _workItem.Items.Remove(dialog);
            }

            return filter;
        }

        /// <summary>
        /// Runs on both check and uncheck, so the list is disabled either way.
        /// </summary>
        private void radioAll_CheckedChanged(object sender, EventArgs e)
        {
            listSelected.Enabled = false;
        }
    }
}
