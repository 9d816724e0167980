/*
 * Modal backup dialog: the user picks a destination folder (the project folder, a custom folder or
 * a removable or recordable drive), a backup file name and which optional data to include, and OK
 * checks that choice before calling the presenter's BackupFile. The presenter is injected through
 * the Presenter setter, which links it back to this view, gives it its data and sync services, and
 * calls Initialize to fill in default paths and a dated file name. The drive list is rebuilt
 * whenever the drive detector reports a device arriving or leaving, and also each time the list is
 * opened. The WritableDrive cache is filled there and read again when OK is pressed. The dialog
 * stays open after any failed check because the handler sets the parent form's DialogResult to
 * None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.Services;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using XPBurn;

namespace FTM.UI.PlanModule
{
	[ToolboxItem(false)]
	[SmartPart]
	public class BackupFileView : UserControl, IBackupFileView, ISmartPartInfoProvider
	{
		/// <summary>
		/// Writability cache keyed by drive root such as "E:\\". Once a drive is stored as false,
		/// later refreshes keep it false for the life of this view.
		/// </summary>
		private Dictionary<string, bool> WritableDrive = new Dictionary<string, bool>();

		/// <summary>
		/// Holds the custom-directory radio label with its placeholder still in it, so the label
		/// can be formatted again whenever a new folder is chosen.
		/// </summary>
		private string _customDirFormatText;

		private string _customDirectory;

		private string _defaultPath;

		private string[] _drives;

		private BackupFilePresenter _presenter;

		private string _backupDirectory;

		/// <summary>
		/// Parent height before the extra text was first shown; zero means it has not been recorded
		/// yet.
		/// </summary>
		private int _initParentHeight;

		private IContainer components;

		private GroupBox groupBox1;

		private RadioButton rbtnCustomDirectory;

		private RadioButton rbtnWorkingDirectory;

		private DriveListComboBox removableDriveList;

		private RadioButton rbtnRemovableMedia;

		private Button btnChangeDirectory;

		private CheckBox cboxIncludeExternalMedia;

		private Button btnOK;

		private Button btnCancel;

		private GroupBox groupBox2;

		private ProjectNameTextBox textBackupFileName;

		private Button button1;

		private HelpProvider helpProvider;

		private GroupBox groupBox3;

		private CheckBox chkIncludeSync;

		private CheckBox chkIncludeWebFavorites;

		private CheckBox chkIncludeHistoricalFacts;

		private Label label1;

		private Label lblHeading;

		private Label lblMoreText;

		private PictureBox pBoxIcon;

		internal const uint DDD_RAW_TARGET_PATH = 1u;

		internal const uint DDD_REMOVE_DEFINITION = 2u;

		internal const uint DDD_EXACT_MATCH_ON_REMOVE = 4u;

		internal const uint DDD_NO_BROADCAST_SYSTEM = 8u;

		private const string MAPPED_FOLDER_INDICATOR = "\\??\\";

		/// <summary>
		/// Removes a bracketed volume label from the stored directory, so "E:\\  [USB]" becomes
		/// "E:\\" once trimmed.
		/// </summary>
		public string BackupDirectory
		{
			get
			{
				string text = _backupDirectory;
				if (text.IndexOf("[") > -1)
				{
					text = _backupDirectory.Substring(0, text.IndexOf("[")).Trim();
				}
				return text;
			}
		}

		public bool IncludeLinkedMedia => cboxIncludeExternalMedia.Checked;

		public bool IncludeHistoricalFacts => chkIncludeHistoricalFacts.Checked;

		public bool IncludeWebFavorites => chkIncludeWebFavorites.Checked;

		/// <summary>
		/// A disabled sync checkbox counts as false even when it is ticked, because Initialize
		/// disables it whenever there is no current sync state.
		/// </summary>
		public bool IncludeSync
		{
			get
			{
				if (chkIncludeSync.Enabled)
				{
					return chkIncludeSync.Checked;
				}
				return false;
			}
		}

		public string BackupFileName => textBackupFileName.Text;

		/// <summary>
		/// Called by the builder on injection. Initialize runs only when an IDataService is
		/// registered; that service is cast to DataManager to reach its NextDB.
		/// </summary>
		[CreateNew]
		public BackupFilePresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;
				IDataService dataService = _presenter.WorkItem.Services.Get<IDataService>();
				if (dataService != null)
				{
					_presenter.SyncService = _presenter.WorkItem.Services.Get<ISyncService>();
					_presenter.DataService = dataService;
					Initialize(((DataManager)(object)dataService).NextDB);
				}
			}
		}

		/// <summary>
		/// Win32 calls in kernel32; QueryDosDevice writes the target device path of a DOS name such
		/// as "E:" into the buffer.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern bool DefineDosDevice(uint dwFlags, string lpDeviceName, string lpTargetPath);

		[DllImport("Kernel32.dll")]
		internal static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, uint ucchMax);

		/// <summary>
		/// Stores the label format text before Initialize formats the radio labels. The saved
		/// custom path is used only if it still exists; otherwise an allowed special folder is
		/// used.
		/// </summary>
		public BackupFileView()
		{
			InitializeComponent();
			label1.Visible = false;
			textBackupFileName.TextChanged += textBackupFileName_TextChanged;
			_customDirFormatText = rbtnCustomDirectory.Text;
			_customDirectory = ((string.IsNullOrEmpty(Properties.Settings.Default.BackupCustomPath) || !Directory.Exists(Properties.Settings.Default.BackupCustomPath)) ? Utils.GetAllowedSpecialFolder() : Properties.Settings.Default.BackupCustomPath);
			if (DriveDetector.Instance != null)
			{
				DriveDetector.Instance.DeviceArrived += OnDriveArrived;
				DriveDetector.Instance.DeviceRemoved += OnDriveRemoved;
			}
			SetRemovableDriveList();
			pBoxIcon.Image = SystemIcons.Information.ToBitmap();
			helpProvider.HelpNamespace = Utils.GetHelpFilePath();
			if (InstallerLib.RegistryManager.IsStarterEdition)
			{
				chkIncludeHistoricalFacts.Checked = false;
				chkIncludeHistoricalFacts.Visible = false;
			}
		}

		/// <summary>
		/// F1 always opens the help and is reported as handled, whatever the base class returned.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool result = base.ProcessCmdKey(ref msg, keyData);
			if (keyData == Keys.F1)
			{
				button1_Click(null, null);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Device events can come from another thread, so the refresh is posted to the UI thread.
		/// If BeginInvoke throws, for example because the control has no handle any more, both
		/// detector handlers are removed.
		/// </summary>
		private void OnDriveArrived(object sender, DriveDetectorEventArgs e)
		{
			try
			{
				BeginInvoke(new MethodInvoker(delegate
				{
					SetRemovableDriveList();
				}));
			}
			catch
			{
				if (DriveDetector.Instance != null)
				{
					DriveDetector.Instance.DeviceArrived -= OnDriveArrived;
					DriveDetector.Instance.DeviceRemoved -= OnDriveRemoved;
				}
			}
		}

		private void OnDriveRemoved(object sender, DriveDetectorEventArgs e)
		{
			try
			{
				BeginInvoke(new MethodInvoker(delegate
				{
					SetRemovableDriveList();
				}));
			}
			catch
			{
				if (DriveDetector.Instance != null)
				{
					DriveDetector.Instance.DeviceArrived -= OnDriveArrived;
					DriveDetector.Instance.DeviceRemoved -= OnDriveRemoved;
				}
			}
		}

		/// <summary>
		/// Compares two arrays element by element, with order and case counting.
		/// </summary>
		private bool AreEqual(string[] list1, string[] list2)
		{
			if (list1.Length != list2.Length)
			{
				return false;
			}
			for (int i = 0; i < list1.Length; i++)
			{
				if (!list1[i].Equals(list2[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Rebuilds the drive list while keeping the earlier selection when its text still matches.
		/// Removable drives are always considered. CD drives are considered only if the burner
		/// library reports at least one recorder, and then only if the drive is in that list.
		/// </summary>
		private void SetRemovableDriveList()
		{
			string[] logicalDrives = null;
			try
			{
				logicalDrives = Directory.GetLogicalDrives();
			}
			catch
			{
			}
			try
			{
				// Taken before Clear so the same entry can be selected again after the rebuild.
				string text = ((removableDriveList.SelectedItem == null) ? "" : ((object)removableDriveList.SelectedItem).ToString());
				removableDriveList.Items.Clear();
				((Control)removableDriveList).ResetText();
				_drives = logicalDrives;
				if (DriveDetector.Instance != null)
				{
					DriveDetector.Instance.DisableQueryRemove();
				}
				ArrayList arrayList = null;
				try
				{
					// A failure to create the burner object gives an empty recorder list, so CD
					// drives are left out of the list.
					XPBurnCD xPBurnCD = new XPBurnCD();
					arrayList = xPBurnCD.RecorderDrives;
				}
				catch
				{
					arrayList = new ArrayList();
				}
				string[] array = _drives;
				foreach (string text2 in array)
				{
					DriveInfo driveInfo = new DriveInfo(text2);
					if (driveInfo.DriveType != DriveType.Removable && (driveInfo.DriveType != DriveType.CDRom || arrayList.Count <= 0))
					{
						continue;
					}
					// Drives cached as not writable, and CD drives that are not recorders, are
					// marked false and skipped.
					if ((WritableDrive.ContainsKey(text2) && !WritableDrive[text2]) || (driveInfo.DriveType == DriveType.CDRom && !IsInRecorderList(arrayList, text2)))
					{
						WritableDrive[text2] = false;
						continue;
					}
					WritableDrive[text2] = true;
					try
					{
						// Reading VolumeLabel can throw when a drive is not ready; the catch below
						// then adds the entry without a label. "A:\\" never gets a label.
						if (!text2.Equals("A:\\") && driveInfo.VolumeLabel.Length > 0)
						{
							removableDriveList.Items.Add(new DriveItem(text2 + "  [" + driveInfo.VolumeLabel + "]", driveInfo.DriveType));
						}
						else
						{
							removableDriveList.Items.Add(new DriveItem(text2, driveInfo.DriveType));
						}
					}
					catch
					{
						removableDriveList.Items.Add(new DriveItem(text2, driveInfo.DriveType));
					}
				}
				if (removableDriveList.Items.Count > 0)
				{
					rbtnRemovableMedia.Enabled = true;
					// Falls back to the first entry when the earlier selection is gone.
					int selectedIndex = 0;
					if (text != null)
					{
						for (int j = 0; j < removableDriveList.Items.Count; j++)
						{
							if (((object)removableDriveList.Items[j]).ToString().Equals(text))
							{
								selectedIndex = j;
								break;
							}
						}
					}
					removableDriveList.SelectedIndex = selectedIndex;
				}
				else
				{
					// With no usable drives, the removable-media choice cannot be picked.
					rbtnRemovableMedia.Enabled = false;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Passes only the first two characters, such as "E:", and returns the device path the
		/// system maps that name to. IsInRecorderList compares this path with each recorder entry's
		/// text.
		/// </summary>
		private string GetDeviceMap(string driveLetter)
		{
			driveLetter = driveLetter.Substring(0, 2);
			StringBuilder stringBuilder = new StringBuilder(1024);
			QueryDosDevice(driveLetter, stringBuilder, 1024u);
			return stringBuilder.ToString();
		}

		private bool IsInRecorderList(ArrayList cdRecorders, string drive)
		{
			string deviceMap = GetDeviceMap(drive);
			foreach (object cdRecorder in cdRecorders)
			{
				if (((object)cdRecorder).ToString().Equals(deviceMap))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uses WMI Win32_CDROMDrive to find the entry whose Drive matches the first two
		/// characters, then checks whether its Capabilities array contains 4. Per-item and query
		/// errors are swallowed, and the method then returns false.
		/// </summary>
		private bool IsWritable(string physicalName)
		{
			physicalName = physicalName.Substring(0, 2);
			using (ManagementClass managementClass = new ManagementClass("Win32_CDROMDrive"))
			{
				ManagementObjectCollection instances = managementClass.GetInstances();
				try
				{
					if (instances != null)
					{
						foreach (object item in instances)
						{
							try
							{
								ManagementObject managementObject = item as ManagementObject;
								if (managementObject != null && managementObject["Drive"].ToString().ToString().Equals(physicalName))
								{
									ushort[] array = (ushort[])managementObject["Capabilities"];
									foreach (ushort num in array)
									{
										if (num == 4)
										{
											return true;
										}
									}
									return false;
								}
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
			}
			return false;
		}

		private string SpecialFolder(Environment.SpecialFolder folder, string path)
		{
			string folderPath = Environment.GetFolderPath(folder);
			if (folderPath.LastIndexOf(Path.DirectorySeparatorChar) > -1)
			{
				return folderPath.Substring(1 + folderPath.LastIndexOf(Path.DirectorySeparatorChar)) + path.Substring(folderPath.Length);
			}
			return folderPath;
		}

		/// <summary>
		/// Shortens a path for a radio label. Known user folders are shown by their short name.
		/// Paths under 40 characters, or with a single separator, are kept as they are. Other paths
		/// keep the root and the last segment, so "D:\\a\\b\\c\\...\\Backups" becomes
		/// "D:\\...\\Backups".
		/// </summary>
		private string ShortenPath(string path)
		{
			if (path == null)
			{
				path = "";
			}
			try
			{
				if (path.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return SpecialFolder(Environment.SpecialFolder.Personal, path);
				}
				if (path.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return SpecialFolder(Environment.SpecialFolder.Desktop, path);
				}
				if (path.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return SpecialFolder(Environment.SpecialFolder.DesktopDirectory, path);
				}
				if (path.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return SpecialFolder(Environment.SpecialFolder.MyMusic, path);
				}
				if (path.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					return SpecialFolder(Environment.SpecialFolder.MyPictures, path);
				}
			}
			catch
			{
			}
			if (path.Length < 40 || (path.IndexOf(Path.DirectorySeparatorChar) > -1 && path.IndexOf(Path.DirectorySeparatorChar) == path.LastIndexOf(Path.DirectorySeparatorChar)))
			{
				return path;
			}
			string pathRoot = Path.GetPathRoot(path);
			string text = path.Substring(path.LastIndexOf(Path.DirectorySeparatorChar));
			return pathRoot + "..." + text;
		}

		/// <summary>
		/// The working-directory label is formatted in place, so its placeholder is used up by the
		/// first call. The suggested file name has the form "Tree_YYYY-MM-DD.ftmb", built from the
		/// database file name without its extension.
		/// </summary>
		public void Initialize(IFtmDatabaseNext db)
		{
			if (db != null)
			{
				chkIncludeSync.Enabled = false;
				chkIncludeSync.Checked = false;
				if (_presenter != null)
				{
					_presenter.DB = db;
					if (_presenter.SyncService != null && _presenter.SyncService.GetCurrentState() != null)
					{
						chkIncludeSync.Enabled = true;
						chkIncludeSync.Checked = true;
					}
				}
				string text = ((IFtmDatabaseCore)db).FileName;
				_defaultPath = FTM.Shared.Settings.Default.ProjectFolder;
				rbtnWorkingDirectory.Text = string.Format(rbtnWorkingDirectory.Text, ShortenPath(_defaultPath));
				rbtnCustomDirectory.Text = string.Format(_customDirFormatText, ShortenPath(_customDirectory));
				_backupDirectory = _defaultPath;
				string text2 = Path.GetFileNameWithoutExtension(text);
				DateTime now = DateTime.Now;
				text2 = text2 + "_" + now.Year + "-" + TwoDigit(now.Month) + "-" + TwoDigit(now.Day);
				text2 += ".ftmb";
				textBackupFileName.Text = text2;
			}
		}

		/// <summary>
		/// Pads single-digit values, so month 3 becomes "03".
		/// </summary>
		private string TwoDigit(int number)
		{
			if (number < 10)
			{
				return "0" + Convert.ToString(number);
			}
			return Convert.ToString(number);
		}

		/// <summary>
		/// For window-type requests, returns a modal, fixed-border dialog centred on its parent,
		/// with OK and Cancel mapped to Enter and Escape. Any other type is created through
		/// Activator. Both paths get the same title and description.
		/// </summary>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			ISmartPartInfo obj;
			if (smartPartInfoType.IsAssignableFrom(typeof(Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo)))
			{
				Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo windowSmartPartInfo = new Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo();
				((Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo)windowSmartPartInfo).Modal = true;
				((Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo)windowSmartPartInfo).MinimizeBox = false;
				((Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo)windowSmartPartInfo).MaximizeBox = false;
				((Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo)windowSmartPartInfo).ControlBox = true;
				((IDictionary<string, object>)windowSmartPartInfo.Keys)["FormBorderStyle"] = FormBorderStyle.FixedDialog;
				((IDictionary<string, object>)windowSmartPartInfo.Keys)["AcceptButton"] = btnOK;
				((IDictionary<string, object>)windowSmartPartInfo.Keys)["CancelButton"] = btnCancel;
				((IDictionary<string, object>)windowSmartPartInfo.Keys)["FormStartPosition"] = FormStartPosition.CenterParent;
				((IDictionary<string, object>)windowSmartPartInfo.Keys)["ShowInTaskBar"] = false;
				((IDictionary<string, object>)windowSmartPartInfo.Keys)["ShowIcon"] = false;
				obj = windowSmartPartInfo;
			}
			else
			{
				obj = Activator.CreateInstance(smartPartInfoType) as ISmartPartInfo;
			}
			obj.Description = GlobalStrings.BackupDialogDescription;
			obj.Title = GlobalStrings.BackupDialogTitle;
			return obj;
		}

		/// <summary>
		/// Selects the custom option before the browser opens, so cancelling the browser still
		/// leaves custom selected with the folder unchanged. A folder where no test file can be
		/// created switches back to the working directory.
		/// </summary>
		private void btnChangeDirectory_Click(object sender, EventArgs e)
		{
			rbtnRemovableMedia.Checked = false;
			rbtnCustomDirectory.Checked = true;
			rbtnWorkingDirectory.Checked = false;
			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				folderBrowserDialog.SelectedPath = _customDirectory;
				if (DialogResult.OK != folderBrowserDialog.ShowDialog())
				{
					return;
				}
				try
				{
					if (!Utils.TestFileCreation(folderBrowserDialog.SelectedPath))
					{
						rbtnWorkingDirectory.Checked = true;
						rbtnCustomDirectory.Checked = false;
						return;
					}
					string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					// A folder under LocalApplicationData with "burn" after that prefix only
					// brings up a warning; it is still accepted below.
					if (folderBrowserDialog.SelectedPath.IndexOf(folderPath, 0, StringComparison.InvariantCultureIgnoreCase) == 0 && folderBrowserDialog.SelectedPath.IndexOf("burn", folderPath.Length, StringComparison.InvariantCultureIgnoreCase) > 0)
					{
						MessageBox.Show(GlobalStrings.BackupCDTempFolderWarning, GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					_customDirectory = folderBrowserDialog.SelectedPath;
					// Stored in the settings object so the constructor can reuse it the next time
					// the dialog opens.
					Properties.Settings.Default.BackupCustomPath = _customDirectory;
					rbtnCustomDirectory.Text = string.Format(_customDirFormatText, ShortenPath(_customDirectory));
					rbtnRemovableMedia.Checked = false;
					rbtnWorkingDirectory.Checked = false;
					rbtnCustomDirectory.Checked = true;
				}
				catch (NotSupportedException)
				{
					rbtnWorkingDirectory.Checked = true;
					rbtnCustomDirectory.Checked = false;
					MessageBox.Show(GlobalStrings.BackupSelectValidDirectory, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Each check that fails sets the parent form's DialogResult to None so the dialog stays
		/// open. The later radio check wins, so removable media overrides custom.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			_backupDirectory = _defaultPath;
			if (rbtnCustomDirectory.Checked)
			{
				_backupDirectory = _customDirectory;
			}
			if (rbtnRemovableMedia.Checked)
			{
				_backupDirectory = ((Control)removableDriveList).Text;
			}
			if (_backupDirectory.IndexOf("[") > -1)
			{
				// Cuts at the character before "[", then trims: "E:\\  [USB]" becomes "E:\\".
				_backupDirectory = _backupDirectory.Substring(0, _backupDirectory.IndexOf("[") - 1).Trim();
			}
			string text = (_backupDirectory.Length < 2) ? _backupDirectory : _backupDirectory.Substring(0, 2);
			// A leading "\\\\" marks a network share, which is never checked as a CD drive.
			bool flag = text == "\\\\";
			bool flag2 = false;
			if (!flag && text.Length > 0)
			{
				flag2 = new DriveInfo(text).DriveType == DriveType.CDRom;
			}
			bool value = false;
			// The key adds a backslash so "E:" matches the "E:\\" roots cached by
			// SetRemovableDriveList. A drive that is missing from the cache counts as not
			// writable.
			if (flag2 && !WritableDrive.TryGetValue(text + "\\", out value))
			{
				value = false;
			}
			if (_backupDirectory.Length == 0)
			{
				MessageBox.Show(GlobalStrings.BackupSelectValidDirectory, GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				((Form)Parent).DialogResult = DialogResult.None;
				return;
			}
			else if (!flag2 && !Directory.Exists(_backupDirectory))
			{
				// A network share that cannot be found gets the rights message instead of the
				// generic one.
				if (flag)
				{
					MessageBox.Show(string.Format(GlobalStrings.CannotCreateAFileInBecauseYouDoNotHaveRightsInThatDirectory, _backupDirectory), GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					((Form)Parent).DialogResult = DialogResult.None;
				}
				else
				{
					MessageBox.Show(GlobalStrings.BackupSelectValidDirectory, GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					((Form)Parent).DialogResult = DialogResult.None;
				}
			}
			else
			{
				if (flag2 && !value)
				{
					MessageBox.Show(GlobalStrings.BackupSelectValidDirectory, GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					((Form)Parent).DialogResult = DialogResult.None;
					return;
				}
				string text2 = textBackupFileName.Text.Trim();
				string extension = Path.GetExtension(text2);
				// Appends the extension if it is missing or different, so "Tree" and "Tree.bak"
				// become "Tree.ftmb" and "Tree.bak.ftmb".
				if (string.IsNullOrEmpty(extension) || !extension.Equals(".ftmb", StringComparison.InvariantCultureIgnoreCase))
				{
					textBackupFileName.Text = text2 = text2 + ".ftmb";
				}
				string fullPath = Path.GetFullPath(BackupDirectory + "\\" + BackupFileName);
				if (File.Exists(fullPath))
				{
					// Refuses a target that is the open project file itself.
					if (fullPath.Equals(Path.GetFullPath(_presenter.ProjectFileName), StringComparison.InvariantCultureIgnoreCase))
					{
						MessageBox.Show(GlobalStrings.BackupFileNameSameAsTreeName, GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						((Form)Parent).DialogResult = DialogResult.None;
						return;
					}
					if (DialogResult.Yes == MessageBox.Show(string.Format(GlobalStrings.BackupOverwriteFile, BackupFileName), GlobalStrings.BackupDialogTitle, MessageBoxButtons.YesNo))
					{
						((Form)Parent).DialogResult = btnOK.DialogResult;
					}
					else
					{
						((Form)Parent).DialogResult = DialogResult.None;
						return;
					}
				}
				else
				{
					((Form)Parent).DialogResult = btnOK.DialogResult;
				}
			}
			// A last test that a file can be written. Only after it passes are the drive handlers
			// removed and the backup run.
			if (!Utils.TestFileCreation(BackupDirectory))
			{
				((Form)Parent).DialogResult = DialogResult.None;
			}
			else
			{
				if (DriveDetector.Instance != null)
				{
					DriveDetector.Instance.DeviceArrived -= OnDriveArrived;
					DriveDetector.Instance.DeviceRemoved -= OnDriveRemoved;
				}
				_presenter.BackupFile();
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (DriveDetector.Instance != null)
			{
				DriveDetector.Instance.DeviceArrived -= OnDriveArrived;
				DriveDetector.Instance.DeviceRemoved -= OnDriveRemoved;
			}
		}

		/// <summary>
		/// Opening the list selects the removable-media option and refreshes the drives.
		/// </summary>
		private void removableDriveList_DropDown(object sender, EventArgs e)
		{
			rbtnRemovableMedia.Checked = true;
			rbtnCustomDirectory.Checked = false;
			rbtnWorkingDirectory.Checked = false;
			SetRemovableDriveList();
		}

		private void rbtnRemovableMedia_CheckedChanged(object sender, EventArgs e)
		{
			((Control)removableDriveList).Enabled = rbtnRemovableMedia.Checked;
			((Control)removableDriveList).ForeColor = (rbtnRemovableMedia.Checked ? SystemColors.WindowText : SystemColors.GrayText);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		private void rbtnWorkingDirectory_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void rbuttonCustomDirectory_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void BackupDialog_MouseMove(object sender, MouseEventArgs e)
		{
		}

		private void BackupDialog_Load(object sender, EventArgs e)
		{
		}

		private void BackupDialog_MouseDoubleClick(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// The first click records the base height. Later clicks toggle the extra text and grow or
		/// shrink the parent form by that text's height.
		/// </summary>
		private void lblHeading_Click(object sender, EventArgs e)
		{
			if (_initParentHeight == 0)
			{
				_initParentHeight = base.Parent.Height;
			}
			lblMoreText.Visible = !lblMoreText.Visible;
			base.Parent.Height = (lblMoreText.Visible ? (_initParentHeight + lblMoreText.Height) : _initParentHeight);
		}

		/// <summary>
		/// OK is enabled only when the trimmed name has a non-empty part before the extension;
		/// ".ftmb" alone keeps it disabled.
		/// </summary>
		private void textBackupFileName_TextChanged(object sender, EventArgs e)
		{
			((Control)btnOK).Enabled = false;
			string text = textBackupFileName.Text.Trim();
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(text)))
			{
				((Control)btnOK).Enabled = true;
			}
		}

		/// <summary>
		/// Disposes the injected presenter together with the designer components.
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

		/// <summary>
		/// Designer layout: localized text, positions and help settings come from the resources.
		/// The working-directory option and all include checkboxes start checked. OK carries
		/// DialogResult.OK, which btnOK_Click copies to the parent form after its checks pass.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(BackupFileView));
			groupBox1 = new GroupBox();
			btnChangeDirectory = new Button();
			rbtnCustomDirectory = new RadioButton();
			rbtnWorkingDirectory = new RadioButton();
			removableDriveList = new DriveListComboBox();
			rbtnRemovableMedia = new RadioButton();
			cboxIncludeExternalMedia = new CheckBox();
			btnOK = new Button();
			btnCancel = new Button();
			groupBox2 = new GroupBox();
			textBackupFileName = new ProjectNameTextBox();
			button1 = new Button();
			helpProvider = new HelpProvider();
			chkIncludeHistoricalFacts = new CheckBox();
			chkIncludeWebFavorites = new CheckBox();
			chkIncludeSync = new CheckBox();
			groupBox3 = new GroupBox();
			label1 = new Label();
			lblHeading = new Label();
			lblMoreText = new Label();
			pBoxIcon = new PictureBox();
			((Control)groupBox1).SuspendLayout();
			((Control)groupBox2).SuspendLayout();
			((Control)groupBox3).SuspendLayout();
			((ISupportInitialize)pBoxIcon).BeginInit();
			((Control)this).SuspendLayout();
			componentResourceManager.ApplyResources(groupBox1, "groupBox1");
			((Control)groupBox1).Controls.Add((Control)(object)btnChangeDirectory);
			((Control)groupBox1).Controls.Add((Control)(object)rbtnCustomDirectory);
			((Control)groupBox1).Controls.Add((Control)(object)rbtnWorkingDirectory);
			((Control)groupBox1).Controls.Add((Control)(object)removableDriveList);
			((Control)groupBox1).Controls.Add((Control)(object)rbtnRemovableMedia);
			((HelpProvider)helpProvider).SetHelpKeyword(groupBox1, componentResourceManager.GetString("groupBox1.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(groupBox1, (HelpNavigator)componentResourceManager.GetObject("groupBox1.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(groupBox1, componentResourceManager.GetString("groupBox1.HelpString"));
			((Control)groupBox1).Name = "groupBox1";
			((HelpProvider)helpProvider).SetShowHelp(groupBox1, (bool)componentResourceManager.GetObject("groupBox1.ShowHelp"));
			groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(btnChangeDirectory, "btnChangeDirectory");
			((HelpProvider)helpProvider).SetHelpKeyword(btnChangeDirectory, componentResourceManager.GetString("btnChangeDirectory.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(btnChangeDirectory, (HelpNavigator)componentResourceManager.GetObject("btnChangeDirectory.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(btnChangeDirectory, componentResourceManager.GetString("btnChangeDirectory.HelpString"));
			((Control)btnChangeDirectory).Name = "btnChangeDirectory";
			((HelpProvider)helpProvider).SetShowHelp(btnChangeDirectory, (bool)componentResourceManager.GetObject("btnChangeDirectory.ShowHelp"));
			((ButtonBase)btnChangeDirectory).UseVisualStyleBackColor = true;
			((Control)btnChangeDirectory).Click += btnChangeDirectory_Click;
			componentResourceManager.ApplyResources(rbtnCustomDirectory, "rbtnCustomDirectory");
			((HelpProvider)helpProvider).SetHelpKeyword(rbtnCustomDirectory, componentResourceManager.GetString("rbtnCustomDirectory.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(rbtnCustomDirectory, (HelpNavigator)componentResourceManager.GetObject("rbtnCustomDirectory.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(rbtnCustomDirectory, componentResourceManager.GetString("rbtnCustomDirectory.HelpString"));
			((Control)rbtnCustomDirectory).Name = "rbtnCustomDirectory";
			((HelpProvider)helpProvider).SetShowHelp(rbtnCustomDirectory, (bool)componentResourceManager.GetObject("rbtnCustomDirectory.ShowHelp"));
			((ButtonBase)rbtnCustomDirectory).TabStop = true;
			((ButtonBase)rbtnCustomDirectory).UseVisualStyleBackColor = true;
			rbtnCustomDirectory.CheckedChanged += rbuttonCustomDirectory_CheckedChanged;
			componentResourceManager.ApplyResources(rbtnWorkingDirectory, "rbtnWorkingDirectory");
			rbtnWorkingDirectory.Checked = true;
			((HelpProvider)helpProvider).SetHelpKeyword(rbtnWorkingDirectory, componentResourceManager.GetString("rbtnWorkingDirectory.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(rbtnWorkingDirectory, (HelpNavigator)componentResourceManager.GetObject("rbtnWorkingDirectory.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(rbtnWorkingDirectory, componentResourceManager.GetString("rbtnWorkingDirectory.HelpString"));
			((Control)rbtnWorkingDirectory).Name = "rbtnWorkingDirectory";
			((HelpProvider)helpProvider).SetShowHelp(rbtnWorkingDirectory, (bool)componentResourceManager.GetObject("rbtnWorkingDirectory.ShowHelp"));
			((ButtonBase)rbtnWorkingDirectory).TabStop = true;
			((ButtonBase)rbtnWorkingDirectory).UseVisualStyleBackColor = true;
			rbtnWorkingDirectory.CheckedChanged += rbtnWorkingDirectory_CheckedChanged;
			componentResourceManager.ApplyResources(removableDriveList, "removableDriveList");
			((ComboBox)removableDriveList).DrawMode = DrawMode.OwnerDrawFixed;
			((ComboBox)removableDriveList).DropDownStyle = ComboBoxStyle.DropDownList;
			((Control)removableDriveList).ForeColor = SystemColors.GrayText;
			((ListControl)removableDriveList).FormattingEnabled = true;
			((HelpProvider)helpProvider).SetHelpKeyword(removableDriveList, componentResourceManager.GetString("removableDriveList.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(removableDriveList, (HelpNavigator)componentResourceManager.GetObject("removableDriveList.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(removableDriveList, componentResourceManager.GetString("removableDriveList.HelpString"));
			((Control)removableDriveList).Name = "removableDriveList";
			((HelpProvider)helpProvider).SetShowHelp(removableDriveList, (bool)componentResourceManager.GetObject("removableDriveList.ShowHelp"));
			((ComboBox)removableDriveList).DropDown += removableDriveList_DropDown;
			componentResourceManager.ApplyResources(rbtnRemovableMedia, "rbtnRemovableMedia");
			((HelpProvider)helpProvider).SetHelpKeyword(rbtnRemovableMedia, componentResourceManager.GetString("rbtnRemovableMedia.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(rbtnRemovableMedia, (HelpNavigator)componentResourceManager.GetObject("rbtnRemovableMedia.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(rbtnRemovableMedia, componentResourceManager.GetString("rbtnRemovableMedia.HelpString"));
			((Control)rbtnRemovableMedia).Name = "rbtnRemovableMedia";
			((HelpProvider)helpProvider).SetShowHelp(rbtnRemovableMedia, (bool)componentResourceManager.GetObject("rbtnRemovableMedia.ShowHelp"));
			((ButtonBase)rbtnRemovableMedia).UseVisualStyleBackColor = true;
			rbtnRemovableMedia.CheckedChanged += rbtnRemovableMedia_CheckedChanged;
			componentResourceManager.ApplyResources(cboxIncludeExternalMedia, "cboxIncludeExternalMedia");
			cboxIncludeExternalMedia.Checked = true;
			((CheckBox)cboxIncludeExternalMedia).CheckState = CheckState.Checked;
			((HelpProvider)helpProvider).SetHelpKeyword(cboxIncludeExternalMedia, componentResourceManager.GetString("cboxIncludeExternalMedia.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(cboxIncludeExternalMedia, (HelpNavigator)componentResourceManager.GetObject("cboxIncludeExternalMedia.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(cboxIncludeExternalMedia, componentResourceManager.GetString("cboxIncludeExternalMedia.HelpString"));
			((Control)cboxIncludeExternalMedia).Name = "cboxIncludeExternalMedia";
			((HelpProvider)helpProvider).SetShowHelp(cboxIncludeExternalMedia, (bool)componentResourceManager.GetObject("cboxIncludeExternalMedia.ShowHelp"));
			((ButtonBase)cboxIncludeExternalMedia).UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(btnOK, "btnOK");
			btnOK.DialogResult = DialogResult.OK;
			((HelpProvider)helpProvider).SetHelpKeyword(btnOK, componentResourceManager.GetString("btnOK.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(btnOK, (HelpNavigator)componentResourceManager.GetObject("btnOK.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(btnOK, componentResourceManager.GetString("btnOK.HelpString"));
			((Control)btnOK).Name = "btnOK";
			((HelpProvider)helpProvider).SetShowHelp(btnOK, (bool)componentResourceManager.GetObject("btnOK.ShowHelp"));
			((ButtonBase)btnOK).UseVisualStyleBackColor = true;
			((Control)btnOK).Click += btnOK_Click;
			componentResourceManager.ApplyResources(btnCancel, "btnCancel");
			btnCancel.DialogResult = DialogResult.Cancel;
			((HelpProvider)helpProvider).SetHelpKeyword(btnCancel, componentResourceManager.GetString("btnCancel.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(btnCancel, (HelpNavigator)componentResourceManager.GetObject("btnCancel.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(btnCancel, componentResourceManager.GetString("btnCancel.HelpString"));
			((Control)btnCancel).Name = "btnCancel";
			((HelpProvider)helpProvider).SetShowHelp(btnCancel, (bool)componentResourceManager.GetObject("btnCancel.ShowHelp"));
			((ButtonBase)btnCancel).UseVisualStyleBackColor = true;
			((Control)btnCancel).Click += btnCancel_Click;
			componentResourceManager.ApplyResources(groupBox2, "groupBox2");
			((Control)groupBox2).Controls.Add((Control)(object)textBackupFileName);
			((HelpProvider)helpProvider).SetHelpKeyword(groupBox2, componentResourceManager.GetString("groupBox2.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(groupBox2, (HelpNavigator)componentResourceManager.GetObject("groupBox2.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(groupBox2, componentResourceManager.GetString("groupBox2.HelpString"));
			((Control)groupBox2).Name = "groupBox2";
			((HelpProvider)helpProvider).SetShowHelp(groupBox2, (bool)componentResourceManager.GetObject("groupBox2.ShowHelp"));
			groupBox2.TabStop = false;
			componentResourceManager.ApplyResources(textBackupFileName, "textBackupFileName");
			((HelpProvider)helpProvider).SetHelpKeyword(textBackupFileName, componentResourceManager.GetString("textBackupFileName.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(textBackupFileName, (HelpNavigator)componentResourceManager.GetObject("textBackupFileName.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(textBackupFileName, componentResourceManager.GetString("textBackupFileName.HelpString"));
			((LeaveOnEnterTextBox)textBackupFileName).LeaveOnEnter = false;
			((Control)textBackupFileName).Name = "textBackupFileName";
			((LeaveOnEnterTextBox)textBackupFileName).ResetTextOnEscape = false;
			((HelpProvider)helpProvider).SetShowHelp(textBackupFileName, (bool)componentResourceManager.GetObject("textBackupFileName.ShowHelp"));
			componentResourceManager.ApplyResources(button1, "button1");
			((HelpProvider)helpProvider).SetHelpKeyword(button1, componentResourceManager.GetString("button1.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(button1, (HelpNavigator)componentResourceManager.GetObject("button1.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(button1, componentResourceManager.GetString("button1.HelpString"));
			((Control)button1).Name = "button1";
			((HelpProvider)helpProvider).SetShowHelp(button1, (bool)componentResourceManager.GetObject("button1.ShowHelp"));
			((ButtonBase)button1).UseVisualStyleBackColor = true;
			((Control)button1).Click += button1_Click;
			componentResourceManager.ApplyResources(helpProvider, "helpProvider");
			componentResourceManager.ApplyResources(chkIncludeHistoricalFacts, "chkIncludeHistoricalFacts");
			chkIncludeHistoricalFacts.Checked = true;
			((CheckBox)chkIncludeHistoricalFacts).CheckState = CheckState.Checked;
			((HelpProvider)helpProvider).SetHelpKeyword(chkIncludeHistoricalFacts, componentResourceManager.GetString("chkIncludeHistoricalFacts.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(chkIncludeHistoricalFacts, (HelpNavigator)componentResourceManager.GetObject("chkIncludeHistoricalFacts.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(chkIncludeHistoricalFacts, componentResourceManager.GetString("chkIncludeHistoricalFacts.HelpString"));
			((Control)chkIncludeHistoricalFacts).Name = "chkIncludeHistoricalFacts";
			((HelpProvider)helpProvider).SetShowHelp(chkIncludeHistoricalFacts, (bool)componentResourceManager.GetObject("chkIncludeHistoricalFacts.ShowHelp"));
			((ButtonBase)chkIncludeHistoricalFacts).UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(chkIncludeWebFavorites, "chkIncludeWebFavorites");
			chkIncludeWebFavorites.Checked = true;
			((CheckBox)chkIncludeWebFavorites).CheckState = CheckState.Checked;
			((HelpProvider)helpProvider).SetHelpKeyword(chkIncludeWebFavorites, componentResourceManager.GetString("chkIncludeWebFavorites.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(chkIncludeWebFavorites, (HelpNavigator)componentResourceManager.GetObject("chkIncludeWebFavorites.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(chkIncludeWebFavorites, componentResourceManager.GetString("chkIncludeWebFavorites.HelpString"));
			((Control)chkIncludeWebFavorites).Name = "chkIncludeWebFavorites";
			((HelpProvider)helpProvider).SetShowHelp(chkIncludeWebFavorites, (bool)componentResourceManager.GetObject("chkIncludeWebFavorites.ShowHelp"));
			((ButtonBase)chkIncludeWebFavorites).UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(chkIncludeSync, "chkIncludeSync");
			chkIncludeSync.Checked = true;
			((CheckBox)chkIncludeSync).CheckState = CheckState.Checked;
			((HelpProvider)helpProvider).SetHelpKeyword(chkIncludeSync, componentResourceManager.GetString("chkIncludeSync.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(chkIncludeSync, (HelpNavigator)componentResourceManager.GetObject("chkIncludeSync.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(chkIncludeSync, componentResourceManager.GetString("chkIncludeSync.HelpString"));
			((Control)chkIncludeSync).Name = "chkIncludeSync";
			((HelpProvider)helpProvider).SetShowHelp(chkIncludeSync, (bool)componentResourceManager.GetObject("chkIncludeSync.ShowHelp"));
			((ButtonBase)chkIncludeSync).UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(groupBox3, "groupBox3");
			((Control)groupBox3).Controls.Add((Control)(object)label1);
			((Control)groupBox3).Controls.Add((Control)(object)chkIncludeSync);
			((Control)groupBox3).Controls.Add((Control)(object)chkIncludeWebFavorites);
			((Control)groupBox3).Controls.Add((Control)(object)chkIncludeHistoricalFacts);
			((Control)groupBox3).Controls.Add((Control)(object)cboxIncludeExternalMedia);
			((HelpProvider)helpProvider).SetHelpKeyword(groupBox3, componentResourceManager.GetString("groupBox3.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(groupBox3, (HelpNavigator)componentResourceManager.GetObject("groupBox3.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(groupBox3, componentResourceManager.GetString("groupBox3.HelpString"));
			((Control)groupBox3).Name = "groupBox3";
			((HelpProvider)helpProvider).SetShowHelp(groupBox3, (bool)componentResourceManager.GetObject("groupBox3.ShowHelp"));
			groupBox3.TabStop = false;
			componentResourceManager.ApplyResources(label1, "label1");
			((HelpProvider)helpProvider).SetHelpKeyword(label1, componentResourceManager.GetString("label1.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(label1, (HelpNavigator)componentResourceManager.GetObject("label1.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(label1, componentResourceManager.GetString("label1.HelpString"));
			((Control)label1).Name = "label1";
			((HelpProvider)helpProvider).SetShowHelp(label1, (bool)componentResourceManager.GetObject("label1.ShowHelp"));
			componentResourceManager.ApplyResources(lblHeading, "lblHeading");
			((HelpProvider)helpProvider).SetHelpKeyword(lblHeading, componentResourceManager.GetString("lblHeading.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(lblHeading, (HelpNavigator)componentResourceManager.GetObject("lblHeading.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(lblHeading, componentResourceManager.GetString("lblHeading.HelpString"));
			((Control)lblHeading).Name = "lblHeading";
			((HelpProvider)helpProvider).SetShowHelp(lblHeading, (bool)componentResourceManager.GetObject("lblHeading.ShowHelp"));
			((Control)lblHeading).Click += lblHeading_Click;
			componentResourceManager.ApplyResources(lblMoreText, "lblMoreText");
			((HelpProvider)helpProvider).SetHelpKeyword(lblMoreText, componentResourceManager.GetString("lblMoreText.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(lblMoreText, (HelpNavigator)componentResourceManager.GetObject("lblMoreText.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(lblMoreText, componentResourceManager.GetString("lblMoreText.HelpString"));
			((Control)lblMoreText).Name = "lblMoreText";
			((HelpProvider)helpProvider).SetShowHelp(lblMoreText, (bool)componentResourceManager.GetObject("lblMoreText.ShowHelp"));
			componentResourceManager.ApplyResources(pBoxIcon, "pBoxIcon");
			((HelpProvider)helpProvider).SetHelpKeyword((Control)(object)pBoxIcon, componentResourceManager.GetString("pBoxIcon.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator((Control)(object)pBoxIcon, (HelpNavigator)componentResourceManager.GetObject("pBoxIcon.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString((Control)(object)pBoxIcon, componentResourceManager.GetString("pBoxIcon.HelpString"));
			((Control)pBoxIcon).Name = "pBoxIcon";
			((HelpProvider)helpProvider).SetShowHelp((Control)(object)pBoxIcon, (bool)componentResourceManager.GetObject("pBoxIcon.ShowHelp"));
			((PictureBox)pBoxIcon).TabStop = false;
			componentResourceManager.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			((Control)this).Controls.Add((Control)(object)pBoxIcon);
			((Control)this).Controls.Add((Control)(object)lblHeading);
			((Control)this).Controls.Add((Control)(object)lblMoreText);
			((Control)this).Controls.Add((Control)(object)groupBox3);
			((Control)this).Controls.Add((Control)(object)button1);
			((Control)this).Controls.Add((Control)(object)groupBox2);
			((Control)this).Controls.Add((Control)(object)btnCancel);
			((Control)this).Controls.Add((Control)(object)btnOK);
			((Control)this).Controls.Add((Control)(object)groupBox1);
			((HelpProvider)helpProvider).SetHelpKeyword(this, componentResourceManager.GetString("$this.HelpKeyword"));
			((HelpProvider)helpProvider).SetHelpNavigator(this, (HelpNavigator)componentResourceManager.GetObject("$this.HelpNavigator"));
			((HelpProvider)helpProvider).SetHelpString(this, componentResourceManager.GetString("$this.HelpString"));
			((Control)this).Name = "BackupFileView";
			((HelpProvider)helpProvider).SetShowHelp(this, (bool)componentResourceManager.GetObject("$this.ShowHelp"));
			Load += BackupDialog_Load;
			((Control)this).MouseDoubleClick += BackupDialog_MouseDoubleClick;
			((Control)this).MouseMove += BackupDialog_MouseMove;
			((Control)groupBox1).ResumeLayout(false);
			((Control)groupBox1).PerformLayout();
			((Control)groupBox2).ResumeLayout(false);
			((Control)groupBox2).PerformLayout();
			((Control)groupBox3).ResumeLayout(false);
			((Control)groupBox3).PerformLayout();
			((ISupportInitialize)pBoxIcon).EndInit();
			((Control)this).ResumeLayout(false);
		}
	}
}
