namespace FTM.UI.Common.Categories
{
	partial class CategorizeView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategorizeView));
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.labelCategories = new System.Windows.Forms.Label();
			this.comboBoxItems = new System.Windows.Forms.ComboBox();
			this.labelItem = new System.Windows.Forms.Label();
			this.checkedListBox = new System.Windows.Forms.CheckedListBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.helpProvider.SetShowHelp(this.buttonRemove, ((bool)(resources.GetObject("buttonRemove.ShowHelp"))));
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.helpProvider.SetShowHelp(this.buttonEdit, ((bool)(resources.GetObject("buttonEdit.ShowHelp"))));
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonReset
			// 
			resources.ApplyResources(this.buttonReset, "buttonReset");
			this.buttonReset.Name = "buttonReset";
			this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// buttonClear
			// 
			resources.ApplyResources(this.buttonClear, "buttonClear");
			this.buttonClear.Name = "buttonClear";
			this.helpProvider.SetShowHelp(this.buttonClear, ((bool)(resources.GetObject("buttonClear.ShowHelp"))));
			this.buttonClear.UseVisualStyleBackColor = true;
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// labelCategories
			// 
			resources.ApplyResources(this.labelCategories, "labelCategories");
			this.labelCategories.Name = "labelCategories";
			this.helpProvider.SetShowHelp(this.labelCategories, ((bool)(resources.GetObject("labelCategories.ShowHelp"))));
			// 
			// comboBoxItems
			// 
			resources.ApplyResources(this.comboBoxItems, "comboBoxItems");
			this.comboBoxItems.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxItems.DropDownWidth = 352;
			this.comboBoxItems.FormattingEnabled = true;
			this.comboBoxItems.Name = "comboBoxItems";
			this.helpProvider.SetShowHelp(this.comboBoxItems, ((bool)(resources.GetObject("comboBoxItems.ShowHelp"))));
			this.comboBoxItems.SelectedIndexChanged += new System.EventHandler(this.comboBoxItems_SelectedIndexChanged);
			// 
			// labelItem
			// 
			resources.ApplyResources(this.labelItem, "labelItem");
			this.labelItem.AutoEllipsis = true;
			this.labelItem.Name = "labelItem";
			this.helpProvider.SetShowHelp(this.labelItem, ((bool)(resources.GetObject("labelItem.ShowHelp"))));
			// 
			// checkedListBox
			// 
			resources.ApplyResources(this.checkedListBox, "checkedListBox");
			this.checkedListBox.CheckOnClick = true;
			this.checkedListBox.FormattingEnabled = true;
			this.checkedListBox.Name = "checkedListBox";
			this.helpProvider.SetShowHelp(this.checkedListBox, ((bool)(resources.GetObject("checkedListBox.ShowHelp"))));
			this.checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_ItemCheck);
			this.checkedListBox.SelectedIndexChanged += new System.EventHandler(this.checkedListBox_SelectedIndexChanged);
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
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.helpProvider.SetShowHelp(this.buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
			this.buttonOk.UseVisualStyleBackColor = true;
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.helpProvider.SetShowHelp(this.buttonAdd, ((bool)(resources.GetObject("buttonAdd.ShowHelp"))));
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// CategorizeView
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.buttonClear);
			this.Controls.Add(this.labelCategories);
			this.Controls.Add(this.comboBoxItems);
			this.Controls.Add(this.labelItem);
			this.Controls.Add(this.checkedListBox);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonAdd);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CategorizeView";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Label labelCategories;
		private System.Windows.Forms.Label labelItem;
		private System.Windows.Forms.CheckedListBox checkedListBox;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ComboBox comboBoxItems;
	}
}
