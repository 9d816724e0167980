/*
 * Modal message shown for a plugin that is an old version. The constructor puts the given text in
 * the label; the download button returns DialogResult OK, and the cancel button returns Cancel
 * through its DialogResult property. ModuleController opens the plugin's stored link in a browser
 * only when OK comes back.
 */
using System;
using System.Windows.Forms;
namespace FTM.Plugins
{
	/// <summary>
	/// Summary description for OldPluginDialog.
	/// </summary>
	public class OldPluginDialog : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnDowloadPlugin;

		public OldPluginDialog(string message)
		{
			InitializeComponent();
			label1.Text = message;
		}

		private void btnDowloadPlugin_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OldPluginDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnDowloadPlugin = new System.Windows.Forms.Button();
			this.SuspendLayout();

			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.btnDowloadPlugin, "btnDowloadPlugin");
			this.btnDowloadPlugin.Name = "btnDowloadPlugin";
			this.btnDowloadPlugin.UseVisualStyleBackColor = true;
			this.btnDowloadPlugin.Click += new System.EventHandler(this.btnDowloadPlugin_Click);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnDowloadPlugin);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OldPluginDialog";

			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
