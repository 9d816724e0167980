using System.Windows.Forms;

namespace FTM.UI.Common
{
	partial class AddPersonDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_hiddenMenu != null)
				{
					_hiddenMenu.Cleanup();
				}
				if (components != null)
				{
					components.Dispose();
				}
				t?.Stop();
				t?.Dispose();
				t = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPersonDialog));
			this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this._Panel3DInlineEditPanel = new CaptionPanel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.comboBoxSex = new System.Windows.Forms.ComboBox();
			this.labelLifespan = new System.Windows.Forms.Label();
			this.buttonSelectPerson = new System.Windows.Forms.Button();
			this.textBoxName = new FTM.Shared.Controls.FastFillTextBox(this.components);
			this._Panel3DInlineEditPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolTip2
			// 
			this.toolTip2.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTip2_Popup);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.CausesValidation = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// _Panel3DInlineEditPanel
			// 
			this._Panel3DInlineEditPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
			this._Panel3DInlineEditPanel.BackColor = System.Drawing.SystemColors.Control;
			this._Panel3DInlineEditPanel.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
			this._Panel3DInlineEditPanel.BorderRoundedBottom = false;
			this._Panel3DInlineEditPanel.BorderRoundedTop = false;
			this._Panel3DInlineEditPanel.CaptionFont = null;
			this._Panel3DInlineEditPanel.CaptionForeColor = System.Drawing.Color.FromArgb(32, 64, 96);
			this._Panel3DInlineEditPanel.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
			this._Panel3DInlineEditPanel.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
			this._Panel3DInlineEditPanel.CaptionGradientPaint = false;
			this._Panel3DInlineEditPanel.CaptionHeight = 27;
			resources.ApplyResources(this._Panel3DInlineEditPanel, "_Panel3DInlineEditPanel");
			this._Panel3DInlineEditPanel.CaptionTextWidth = -1;
			this._Panel3DInlineEditPanel.CaptionVisible = false;
			this._Panel3DInlineEditPanel.Controls.Add(this.btnHelp);
			this._Panel3DInlineEditPanel.Controls.Add(this.comboBoxSex);
			this._Panel3DInlineEditPanel.Controls.Add(this.labelLifespan);
			this._Panel3DInlineEditPanel.Controls.Add(this.buttonSelectPerson);
			this._Panel3DInlineEditPanel.Controls.Add(this.buttonCancel);
			this._Panel3DInlineEditPanel.Controls.Add(this.buttonOK);
			this._Panel3DInlineEditPanel.Controls.Add(this.textBoxName);
			this._Panel3DInlineEditPanel.Cursor = System.Windows.Forms.Cursors.Hand;
			this._Panel3DInlineEditPanel.FixResize = false;
			this._Panel3DInlineEditPanel.Name = "_Panel3DInlineEditPanel";
			this._Panel3DInlineEditPanel.PanelGradientPaint = false;
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// comboBoxSex
			// 
			this.comboBoxSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSex.DropDownWidth = 75;
			this.comboBoxSex.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxSex, "comboBoxSex");
			this.comboBoxSex.Name = "comboBoxSex";
			// 
			// labelLifespan
			// 
			resources.ApplyResources(this.labelLifespan, "labelLifespan");
			this.labelLifespan.Name = "labelLifespan";
			// 
			// buttonSelectPerson
			// 
			resources.ApplyResources(this.buttonSelectPerson, "buttonSelectPerson");
			this.buttonSelectPerson.Name = "buttonSelectPerson";
			this.buttonSelectPerson.UseVisualStyleBackColor = true;
			this.buttonSelectPerson.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBoxName
			// 
			resources.ApplyResources(this.textBoxName, "textBoxName");
			this.textBoxName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
			this.textBoxName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.textBoxName.FastFillLetterMinimum = 4;
			this.textBoxName.FastFillMode = FTM.Shared.Controls.FastFillMode.LastWord;
			this.textBoxName.LeaveOnEnter = false;
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.ResetTextOnEscape = false;
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			this.textBoxName.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxName_Validating);
			// 
			// AddPersonDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this._Panel3DInlineEditPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddPersonDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this._Panel3DInlineEditPanel.ResumeLayout(false);
			this._Panel3DInlineEditPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		public CaptionPanel _Panel3DInlineEditPanel;
		public FTM.Shared.Controls.FastFillTextBox textBoxName;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.ComboBox comboBoxSex;
		private System.Windows.Forms.Button buttonSelectPerson;
		private System.Windows.Forms.Label labelLifespan;
		private System.Windows.Forms.ToolTip toolTip2;
		private System.Windows.Forms.Button btnHelp;
	}
}
