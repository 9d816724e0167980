/*
 * A dialog that asks the user to retype their password before an online tree is unlinked or
 * deleted. InitializeDialog picks the unlink or delete captions, texts and help topic. The action
 * button compares the typed text with the stored credentials' password, ignoring case. On a match
 * the dialog closes with OK. Otherwise the box is cleared and the error label is shown. A Caps
 * Lock warning is kept current, and F1 opens help.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;
using FTM.Services;

namespace WebServiceProxies
{
	[ToolboxItem(false)]
	public class ValidateForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label labelQuestion;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonUnlink;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.Label lblCapLockOn;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblWarning2;
		private System.Windows.Forms.Label lblTreeName;

		public ValidateForm()
		{
			InitializeComponent();

			this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
			this.pictureBox.Image = System.Drawing.SystemIcons.Exclamation.ToBitmap();
			// The wrong-password label stays hidden until a comparison fails.
			labelPassword.Visible = false;
			this.lblCapLockOn.Image = FTM.Shared.GlobalResources.warning;
			// The Caps Lock state is read at construction, so the warning is correct if the dialog
			// opens with Caps Lock already on.
			this.lblCapLockOn.Visible = System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.Capital);
		}
	
		/// <summary>
		/// When isDelete is false (the default), only the question text and help topic change, and
		/// the delete warning label keeps its designer visibility.
		/// </summary>
		public void InitializeDialog(string treeName, string projectName = null, bool isDelete = false) {
			lblTreeName.Text = treeName;
			if (isDelete == true) {
				this.Text = GlobalStrings.DeleteOnlineTreeCaption;
				lblWarning2.Visible = true;
				labelQuestion.Text = GlobalStrings.DeleteOnlineTree;
				labelInfo.Text = GlobalStrings.DeleteOnlineTreeInfo;
				buttonUnlink.Text = GlobalStrings.Delete;
				helpProvider.SetHelpKeyword(this, "z_CS_Help/Delete_Online_Tree.htm");
			}
			else {
				helpProvider.SetHelpKeyword(this, "z_CS_Help/Unlink_Trees.htm");
				labelQuestion.Text = GlobalStrings.UnlinkTreeFromFtm;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only when disposing is true, that is, when
			// Dispose is called explicitly rather than from finalization.
			if( disposing )
			{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			bool result = base.ProcessCmdKey(ref message, keys);
			// F1 shows help and reports the key as handled, whatever the base class returned.
			if (keys == Keys.F1) {
				buttonHelp_Click(null, null);
				result = true;
			}

			// The KeyCode mask strips modifiers, so Caps Lock is caught even when pressed with
			// Shift or Ctrl.
			if ((keys & Keys.KeyCode) == Keys.Capital)
			{
				lblCapLockOn.Visible = System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.Capital);
			}
			return result;
		}

		private void textBoxPassword_TextChanged(object sender, EventArgs arguments)
		{
			// The action button is enabled only while some text is entered. Any edit hides a
			// previous wrong-password message.
			buttonUnlink.Enabled = (textBoxPassword.Text.Length > 0);
			if (labelPassword.Visible) {
				labelPassword.Visible = false;
			}
		}

		private void buttonUnlink_Click(object sender, EventArgs arguments)
		{
			FTMSecurityContext credentials = FTMSecurity.GetCredentials();

			// A match sets DialogResult to OK, which closes the modal dialog. A mismatch keeps the
			// dialog open.
			if (string.Compare(textBoxPassword.Text, credentials.UserName.Password, StringComparison.OrdinalIgnoreCase) == 0) {
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			else {
				textBoxPassword.ResetText();
				labelPassword.Visible = true;
			}
		}

		private void buttonHelp_Click(object sender, EventArgs arguments)
		{
			HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		/// <summary>
		/// Designer layout: each control takes its text, size and help settings from the form's
		/// resources. AcceptButton makes Enter trigger the password check, and CancelButton makes
		/// Esc close with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidateForm));
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.labelQuestion = new System.Windows.Forms.Label();
			this.labelInfo = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.buttonUnlink = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.labelPassword = new System.Windows.Forms.Label();
			this.lblCapLockOn = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblWarning2 = new System.Windows.Forms.Label();
			this.lblTreeName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.helpProvider.SetHelpKeyword(this.pictureBox, resources.GetString("pictureBox.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.pictureBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBox.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.pictureBox, resources.GetString("pictureBox.HelpString"));
			this.pictureBox.Name = "pictureBox";
			this.helpProvider.SetShowHelp(this.pictureBox, ((bool)(resources.GetObject("pictureBox.ShowHelp"))));
			this.pictureBox.TabStop = false;
			// 
			// labelQuestion
			// 
			resources.ApplyResources(this.labelQuestion, "labelQuestion");
			this.helpProvider.SetHelpKeyword(this.labelQuestion, resources.GetString("labelQuestion.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.labelQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelQuestion.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.labelQuestion, resources.GetString("labelQuestion.HelpString"));
			this.labelQuestion.Name = "labelQuestion";
			this.helpProvider.SetShowHelp(this.labelQuestion, ((bool)(resources.GetObject("labelQuestion.ShowHelp"))));
			// 
			// labelInfo
			// 
			resources.ApplyResources(this.labelInfo, "labelInfo");
			this.helpProvider.SetHelpKeyword(this.labelInfo, resources.GetString("labelInfo.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.labelInfo, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelInfo.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.labelInfo, resources.GetString("labelInfo.HelpString"));
			this.labelInfo.Name = "labelInfo";
			this.helpProvider.SetShowHelp(this.labelInfo, ((bool)(resources.GetObject("labelInfo.ShowHelp"))));
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.helpProvider.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.label3, resources.GetString("label3.HelpString"));
			this.label3.Name = "label3";
			this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
			// 
			// textBoxPassword
			// 
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.helpProvider.SetHelpKeyword(this.textBoxPassword, resources.GetString("textBoxPassword.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.textBoxPassword, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPassword.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.textBoxPassword, resources.GetString("textBoxPassword.HelpString"));
			this.textBoxPassword.Name = "textBoxPassword";
			this.helpProvider.SetShowHelp(this.textBoxPassword, ((bool)(resources.GetObject("textBoxPassword.ShowHelp"))));
			this.textBoxPassword.UseSystemPasswordChar = true;
			this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
			// 
			// buttonUnlink
			// 
			resources.ApplyResources(this.buttonUnlink, "buttonUnlink");
			this.helpProvider.SetHelpKeyword(this.buttonUnlink, resources.GetString("buttonUnlink.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonUnlink, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUnlink.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonUnlink, resources.GetString("buttonUnlink.HelpString"));
			this.buttonUnlink.Name = "buttonUnlink";
			this.helpProvider.SetShowHelp(this.buttonUnlink, ((bool)(resources.GetObject("buttonUnlink.ShowHelp"))));
			this.buttonUnlink.UseVisualStyleBackColor = true;
			this.buttonUnlink.Click += new System.EventHandler(this.buttonUnlink_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonCancel, resources.GetString("buttonCancel.HelpString"));
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.helpProvider.SetHelpKeyword(this.buttonHelp, resources.GetString("buttonHelp.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonHelp.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonHelp, resources.GetString("buttonHelp.HelpString"));
			this.buttonHelp.Name = "buttonHelp";
			this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// labelPassword
			// 
			resources.ApplyResources(this.labelPassword, "labelPassword");
			this.labelPassword.ForeColor = System.Drawing.Color.Red;
			this.helpProvider.SetHelpKeyword(this.labelPassword, resources.GetString("labelPassword.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.labelPassword, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPassword.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.labelPassword, resources.GetString("labelPassword.HelpString"));
			this.labelPassword.Name = "labelPassword";
			this.helpProvider.SetShowHelp(this.labelPassword, ((bool)(resources.GetObject("labelPassword.ShowHelp"))));
			// 
			// lblCapLockOn
			// 
			resources.ApplyResources(this.lblCapLockOn, "lblCapLockOn");
			this.lblCapLockOn.ForeColor = System.Drawing.Color.Blue;
			this.helpProvider.SetHelpKeyword(this.lblCapLockOn, resources.GetString("lblCapLockOn.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblCapLockOn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblCapLockOn.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblCapLockOn, resources.GetString("lblCapLockOn.HelpString"));
			this.lblCapLockOn.Name = "lblCapLockOn";
			this.helpProvider.SetShowHelp(this.lblCapLockOn, ((bool)(resources.GetObject("lblCapLockOn.ShowHelp"))));
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.Red;
			this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// lblWarning2
			// 
			resources.ApplyResources(this.lblWarning2, "lblWarning2");
			this.lblWarning2.ForeColor = System.Drawing.Color.Red;
			this.helpProvider.SetHelpKeyword(this.lblWarning2, resources.GetString("lblWarning2.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblWarning2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblWarning2.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblWarning2, resources.GetString("lblWarning2.HelpString"));
			this.lblWarning2.Name = "lblWarning2";
			this.helpProvider.SetShowHelp(this.lblWarning2, ((bool)(resources.GetObject("lblWarning2.ShowHelp"))));
			// 
			// lblTreeName
			// 
			resources.ApplyResources(this.lblTreeName, "lblTreeName");
			this.lblTreeName.AutoEllipsis = true;
			this.lblTreeName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTreeName.ForeColor = System.Drawing.Color.Red;
			this.helpProvider.SetHelpKeyword(this.lblTreeName, resources.GetString("lblTreeName.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lblTreeName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblTreeName.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lblTreeName, resources.GetString("lblTreeName.HelpString"));
			this.lblTreeName.Name = "lblTreeName";
			this.helpProvider.SetShowHelp(this.lblTreeName, ((bool)(resources.GetObject("lblTreeName.ShowHelp"))));
			// 
			// ValidateForm
			// 
			this.AcceptButton = this.buttonUnlink;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.lblTreeName);
			this.Controls.Add(this.lblWarning2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblCapLockOn);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonUnlink);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.labelQuestion);
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ValidateForm";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
