/*
 * Modal dialog that asks whether media files should be copied or only linked, offers to remember
 * that choice, and shows a category list. Callers set CopyFiles and AllowLinking before ShowDialog
 * and read CopyFiles and AlwaysUseOptions after it returns OK. The category list is filled in
 * OnLoad from the manager given to the second constructor, so that manager must be set before the
 * form is shown. F1 is routed to the same handler as the Help button.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using FTM.Shared;
using FTM.UI.Common.Categories;

namespace FTM.Media.Views
{
	/// <summary>
	/// Form to prompt to copy files on some action
	/// </summary>
	[ToolboxItem(false)]
	public class CopyAndCategorizeView : Form
	{
		#region Variables and Properties

		/// <summary>
		/// Current category manager
		/// </summary>
		CategoryManager categoryManager;

		private System.ComponentModel.IContainer components;
		private FTM.UI.Common.Categories.CategoryListView categoryListView;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.RadioButton radioButtonLink;
		private System.Windows.Forms.RadioButton radioButtonCopy;
		private System.Windows.Forms.CheckBox alwaysUseCheckBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Flag indicating copy media or link
		/// </summary>
		public bool CopyFiles
		{
			get { return this.radioButtonCopy.Checked; }
			set
			{
				// Both buttons are set so exactly one is checked; for example, CopyFiles = false
				// leaves radioButtonLink checked and radioButtonCopy clear.
				this.radioButtonCopy.Checked = value;
				this.radioButtonLink.Checked = !this.radioButtonCopy.Checked;
			}
		}

		/// <summary>
		/// If files can be linked, or not.
		/// Usually based on isRemovable flags
		/// </summary>
		public bool AllowLinking
		{
			get { return this.radioButtonLink.Enabled; }
			// Only the Enabled state changes; whichever option is checked stays checked.
			set { this.radioButtonLink.Enabled = value; }
		}

		/// <summary>
		/// Check box value if user wants to use these options every time
		/// </summary>
		public bool AlwaysUseOptions
		{
			get { return this.alwaysUseCheckBox.Checked; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Constructor
		/// </summary>
		public CopyAndCategorizeView()
		{
			InitializeComponent();

			// The help path is set here and again in OnLoad, so help is available before and after
			// the form loads.
			helpProvider.HelpNamespace = Utils.GetHelpFilePath();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="manager">CategoryManager</param>
		public CopyAndCategorizeView(CategoryManager manager)
			: this()
		{
			// categoryManager is read only in OnLoad; with the parameterless constructor it stays
			// null and null is passed to the category list.
			categoryManager = manager;
		}

		/// <summary>
		/// Show copy and link in plural wording
		/// </summary>
		public void ShowMultipleItemText()
		{
			this.radioButtonCopy.Text = GlobalStrings.MediaCopyPlural;
			this.radioButtonLink.Text = GlobalStrings.MediaLinkPlural;
		}

		/// <summary>
		/// Set up the form text, help and categories
		/// </summary>
		/// <param name="args">Event arguments</param>
		protected override void OnLoad(EventArgs args)
		{
			this.Text = GlobalStrings.MediaCopyFolder;

			helpProvider.HelpNamespace = Utils.GetHelpFilePath();

			this.categoryListView.InitializeCategories(categoryManager);
			
			// category
			this.categoryListView.HeaderText = GlobalStrings.Category;
			// These localized strings replace the fixed texts set in InitializeComponent.
			this.categoryListView.MessageText = GlobalStrings.Categories;

			base.OnLoad(args);
		}

		/// <summary>
		/// Process the key command
		/// </summary>
		/// <param name="message">incoming windows message</param>
		/// <param name="keys">keys pressed</param>
		/// <returns>True if key is handled</returns>
		protected override bool ProcessCmdKey(ref Message message, Keys keys)
		{
			// F1 is caught at form level so help opens whichever child control has focus;
			// returning true stops further key handling.
			if (keys == Keys.F1)
			{
				this.buttonHelp_Click(this, EventArgs.Empty);
				return true;
			}

			return base.ProcessCmdKey(ref message, keys);
		}
		#endregion

		#region Private Methods
		private void buttonHelp_Click(object sender, EventArgs args)
		{
			HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose, not from a
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// radioButtonCopy starts checked, so copying is the choice until CopyFiles is set.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyAndCategorizeView));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.alwaysUseCheckBox = new System.Windows.Forms.CheckBox();
			this.radioButtonLink = new System.Windows.Forms.RadioButton();
			this.radioButtonCopy = new System.Windows.Forms.RadioButton();
			this.categoryListView = new FTM.UI.Common.Categories.CategoryListView();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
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
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonOK, resources.GetString("buttonOK.HelpString"));
			this.buttonOK.Name = "buttonOK";
			this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// alwaysUseCheckBox
			// 
			resources.ApplyResources(this.alwaysUseCheckBox, "alwaysUseCheckBox");
			this.alwaysUseCheckBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.helpProvider.SetHelpKeyword(this.alwaysUseCheckBox, resources.GetString("alwaysUseCheckBox.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.alwaysUseCheckBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("alwaysUseCheckBox.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.alwaysUseCheckBox, resources.GetString("alwaysUseCheckBox.HelpString"));
			this.alwaysUseCheckBox.Name = "alwaysUseCheckBox";
			this.helpProvider.SetShowHelp(this.alwaysUseCheckBox, ((bool)(resources.GetObject("alwaysUseCheckBox.ShowHelp"))));
			this.alwaysUseCheckBox.UseVisualStyleBackColor = false;
			// 
			// radioButtonLink
			// 
			resources.ApplyResources(this.radioButtonLink, "radioButtonLink");
			this.helpProvider.SetHelpKeyword(this.radioButtonLink, resources.GetString("radioButtonLink.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioButtonLink, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonLink.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioButtonLink, resources.GetString("radioButtonLink.HelpString"));
			this.radioButtonLink.Name = "radioButtonLink";
			this.helpProvider.SetShowHelp(this.radioButtonLink, ((bool)(resources.GetObject("radioButtonLink.ShowHelp"))));
			this.radioButtonLink.UseVisualStyleBackColor = true;
			// 
			// radioButtonCopy
			// 
			resources.ApplyResources(this.radioButtonCopy, "radioButtonCopy");
			this.radioButtonCopy.Checked = true;
			this.helpProvider.SetHelpKeyword(this.radioButtonCopy, resources.GetString("radioButtonCopy.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioButtonCopy, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonCopy.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioButtonCopy, resources.GetString("radioButtonCopy.HelpString"));
			this.radioButtonCopy.Name = "radioButtonCopy";
			this.helpProvider.SetShowHelp(this.radioButtonCopy, ((bool)(resources.GetObject("radioButtonCopy.ShowHelp"))));
			this.radioButtonCopy.TabStop = true;
			this.radioButtonCopy.UseVisualStyleBackColor = true;
			// 
			// categoryListView
			// 
			resources.ApplyResources(this.categoryListView, "categoryListView");
			this.categoryListView.HeaderText = "Category";
			this.helpProvider.SetHelpKeyword(this.categoryListView, resources.GetString("categoryListView.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.categoryListView, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("categoryListView.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.categoryListView, resources.GetString("categoryListView.HelpString"));
			this.categoryListView.MessageText = "Ca&tegories:";
			this.categoryListView.Name = "categoryListView";
			this.helpProvider.SetShowHelp(this.categoryListView, ((bool)(resources.GetObject("categoryListView.ShowHelp"))));
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.alwaysUseCheckBox);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.radioButtonCopy);
			this.groupBox1.Controls.Add(this.radioButtonLink);
			this.helpProvider.SetHelpKeyword(this.groupBox1, resources.GetString("groupBox1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.groupBox1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.groupBox1, resources.GetString("groupBox1.HelpString"));
			this.groupBox1.Name = "groupBox1";
			this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// CopyAndCategorizeView
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.categoryListView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CopyAndCategorizeView";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
