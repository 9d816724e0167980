/*
 * Shows a modal rename dialog for one file path. The constructor splits the path into directory,
 * name and extension and, when the file exists and the warning is wanted, proposes a free numbered
 * name. Every text change reruns ValidateFilename, which enables OK only for a non-empty name that
 * differs from the current one and does not already exist in the same directory. Closing with OK
 * rebuilds FileName from the stored directory and the typed name, restoring the old extension when
 * none was typed or the user declines an extension change. Two static helpers check a candidate
 * path and look up imported media by file name.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Data;

namespace FTM.Shared
{
	/// <summary>
	/// Summary description for RenameFileDialog.
	/// </summary>
	[ToolboxItem(false)]
	public class RenameFileDialog :  Form
	{
		private string _existingMedia;
		private string _fileName;
		private string _fileExtension;
		private string _nameOnly;
		private string _directoryOnly;
		/// <summary>
		/// True once the name text has changed after construction; Leave revalidates only then.
		/// </summary>
		private bool _textChanged;

		private System.ComponentModel.IContainer components;
        private Label labelDescription;
        private Label labelFileName;
        private TextBox textBoxFileName;
        private Button btnOK;
        private Button btnCancel;
        private Label labelAlreadyExists;
        private Button btnHelp;
        private HelpProvider helpProvider;

		public string FileName
		{
			get
			{
				return _fileName;
			}
		}

		public string IMedia
		{
			get
			{
				return _existingMedia;
			}
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string FileNameBoxLabel
		{
			get { return labelFileName.Text; }
			set { labelFileName.Text = value; }
		}

		#region Constructor/Destructor

		public RenameFileDialog(string fileName):
			this(fileName, true)
		{
		}

		public RenameFileDialog(string fileName, bool showFileExists)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			_fileName = fileName;

			try
			{
				FileInfo fileInfo = new FileInfo(fileName);

				textBoxFileName.Text = fileInfo.Name;

				_directoryOnly = fileInfo.DirectoryName;
				_fileExtension = fileInfo.Extension;
			}
			catch(PathTooLongException)
			{
				// When FileInfo rejects a long path, the name, directory and extension are split
				// by hand on the last backslash and the last dot.
				textBoxFileName.Text = fileName.Substring(fileName.LastIndexOf('\\') + 1);
				_directoryOnly = fileName.Substring(0, fileName.LastIndexOf('\\'));
				_fileExtension = fileName.LastIndexOf('.') < 0 ? string.Empty : fileName.Substring(fileName.LastIndexOf('.'));
			}

			_nameOnly = textBoxFileName.Text;

			labelAlreadyExists.Visible = false;

			if (File.Exists(fileName) & showFileExists)
			{
				labelDescription.Text = string.Format(GlobalStrings.FileExistsWarning, _nameOnly);

				string name = _nameOnly;
				int count = 0;

				// Counts up until a name is free: with photo.jpg taken it tries photo(1).jpg, then
				// photo(2).jpg; a name without a dot gets the suffix at the end, as notes(1).
				while (File.Exists(_directoryOnly + "\\" + name))
				{
					count++;

					int dot = _nameOnly.LastIndexOf(".");
					if (dot < 0)
					{
						dot = _nameOnly.Length;
					}
					name = _nameOnly.Substring(0, dot) + "(" + count.ToString() + ")" + _nameOnly.Substring(dot);
				}

				textBoxFileName.Text = name;

				ValidateFilename();
			}
			else
			{
				// Shrinks the form by the hidden label's height so no empty gap is left.
				Height -= labelDescription.Height;
				labelDescription.Visible = false;
			}            

			helpProvider.HelpNamespace = Utils.GetHelpFilePath();
			// Caps the typed name so directory, name and extension fit in 255 characters: a
			// 40-character directory and .jpg leave 211.
			textBoxFileName.MaxLength = 255 - _directoryOnly.Length - _fileExtension.Length;
			// Reset here because the constructor's own Text assignments fire TextChanged, which
			// sets the flag.
			_textChanged = false;
		}
		#endregion

        #region Help Util
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool ret = base.ProcessCmdKey(ref msg, keyData);

            // F1 opens help the same way as the Help button and is reported as handled.
            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                ret = true;
            }

            return ret;
        }
        #endregion Help Util
        #region Static method

		public static bool IsValidFileName(string fileName)
		{
			bool valid = false;
			
			// Any exception thrown by these checks leaves the result false.
			try
			{
				valid = !string.IsNullOrEmpty(fileName) &&
					!File.Exists(fileName) &&
					Utils.IsFileNameValid(Path.GetFileNameWithoutExtension(fileName));
			}
			catch { }

			return valid;
		}

		/// <summary>
		/// Gets the already imported media for the given file name
		/// </summary>
		/// <param name="fileName">The filename whose Media are to be retrieved</param>
		/// <returns> 
		///		IMedia if already imported
		///		null if not imported 
		/// </returns>
		public static IMedia FindExistingMedia(string fileName, IDataService dbManager)
		{
			// Linear scan over all media; the first match ignoring case in the current culture is
			// returned.
			foreach(IMedia m in dbManager.Media.GetAll())
			{
				if (m.Filename.Equals(fileName, StringComparison.CurrentCultureIgnoreCase))
				{
					return m;
				}
			}
			return null;
		}
		#endregion Static method

        #region Button events
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			CloseDialog(DialogResult.OK);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			CloseDialog(DialogResult.Cancel);
		}

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }
        #endregion Button events
        #region TextBox events

		private void textBoxFileName_KeyUp(object sender, KeyEventArgs e)
		{
		}

		private void textBoxFileName_Leave(object sender, System.EventArgs e)
		{
			if(_textChanged)
			{
				ValidateFilename();
			}
		}

		private void textBoxFileName_TextChanged(object sender, System.EventArgs e)
		{
			ValidateFilename();
			_textChanged = true;
		}
        #endregion TextBox events
        #region Validate/Close Util

		private bool ValidateFilename()
		{
			string filename = textBoxFileName.Text.Trim();

			if (!string.IsNullOrEmpty(filename) &&
				(Path.GetFileName(_fileName) != filename))
			{
				btnOK.Enabled = true;

				// A name typed without a dot gets the original name's extension before the
				// existence check.
				if (filename.IndexOf(".") < 0)
				{
					filename += Path.GetExtension(_nameOnly);
				}

				if (File.Exists(_directoryOnly + "\\" + filename))
				{
					labelAlreadyExists.Visible = true;
					btnOK.Enabled = false;
				}
				else
				{
					labelAlreadyExists.Visible = false;

					string FileNoExt;
					filename = Utils.CleanFileName2(filename, 200, out FileNoExt, false);

					// A non-empty out value from CleanFileName2 is shown in the warning with
					// commas removed, and the returned name is written back, which raises
					// TextChanged and reruns this check when the text differs.
					if (!string.IsNullOrEmpty(FileNoExt))
					{
						FileNoExt = "\n\n" + FileNoExt.Replace(",", "");

						MessageBox.Show(
							string.Format(GlobalStrings.FileInvalidCharacterWarning, FileNoExt),
							GlobalStrings.FileInvalidCharacterCaption,
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);

						textBoxFileName.Text = filename;
					}

					// Recomputed against the cleaned name, which may now be empty or equal to the
					// current file name.
					btnOK.Enabled = !string.IsNullOrEmpty(filename) && (Path.GetFileName(_fileName) != filename);
				}
			}
			else
			{
				btnOK.Enabled = false;
			}

			return btnOK.Enabled;

		}

		public bool SkipExtensionChangePrompt { get; set; }

		private void CloseDialog(DialogResult result)
		{
			if (result == DialogResult.OK)
			{
				string filename = textBoxFileName.Text.Trim();
				string fileExt = Path.GetExtension(filename);

				if (string.IsNullOrEmpty(fileExt))
				{
					// A name without an extension keeps the original one.
					filename += _fileExtension;
				}
				else if ((string.Compare(fileExt, _fileExtension, true) != 0) &&
					(SkipExtensionChangePrompt == false) &&
					(MessageBox.Show(
						string.Format("{0}\n\n{1}", GlobalStrings.RenameDialogMessage, GlobalStrings.RenameDialogQuestion),
						GlobalStrings.RenameDialogTitle,
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning) == DialogResult.No))
				{
					// When the user declines the extension change, the original extension is
					// restored and the result becomes None so the dialog stays open; FileName is
					// still updated, so typing b.png for a.jpg gives the directory plus b.jpg.
					filename = Path.GetFileNameWithoutExtension(filename);
					filename += _fileExtension;
					result = DialogResult.None;
				}

				_fileName = _directoryOnly + "\\" + filename;
			}

			DialogResult = result;

            // Both buttons pass OK or Cancel, so only the declined extension prompt leaves None
            // and keeps the form open.
            if (DialogResult != DialogResult.None)
            {
				Close();
            }
		}

		#endregion Validate/Close Util
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer-tracked components are released only on explicit disposal, not when called
			// from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameFileDialog));
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelFileName = new System.Windows.Forms.Label();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labelAlreadyExists = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.AutoEllipsis = true;
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            this.helpProvider.SetShowHelp(this.labelDescription, ((bool)(resources.GetObject("labelDescription.ShowHelp"))));
            // 
            // labelFileName
            // 
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.Name = "labelFileName";
            this.helpProvider.SetShowHelp(this.labelFileName, ((bool)(resources.GetObject("labelFileName.ShowHelp"))));
            // 
            // textBoxFileName
            // 
            resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
            this.textBoxFileName.Name = "textBoxFileName";
            this.helpProvider.SetShowHelp(this.textBoxFileName, ((bool)(resources.GetObject("textBoxFileName.ShowHelp"))));
            this.textBoxFileName.TextChanged += new System.EventHandler(this.textBoxFileName_TextChanged);
            this.textBoxFileName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxFileName_KeyUp);
            this.textBoxFileName.Leave += new System.EventHandler(this.textBoxFileName_Leave);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelAlreadyExists
            // 
            resources.ApplyResources(this.labelAlreadyExists, "labelAlreadyExists");
            this.labelAlreadyExists.ForeColor = System.Drawing.Color.Red;
            this.labelAlreadyExists.Name = "labelAlreadyExists";
            this.helpProvider.SetShowHelp(this.labelAlreadyExists, ((bool)(resources.GetObject("labelAlreadyExists.ShowHelp"))));
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // RenameFileDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.labelAlreadyExists);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.labelFileName);
            this.Controls.Add(this.labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameFileDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
