namespace FTM.UI.Common
{
    partial class PlaceAuthorityDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceAuthorityDialog));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.DataGridViewPlaceAuthority = new System.Windows.Forms.DataGridView();
            this.UnrecognizedCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.UnrecognizedPlaceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SuggestedCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.SuggestedPlaceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Desc = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Ignore = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Other = new System.Windows.Forms.DataGridViewImageColumn();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelNoRows = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelCountNumber = new System.Windows.Forms.Label();
            this.labelCount = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.listItemLabel4 = new ListItemLabel(this.components);
            this.listItemLabel3 = new ListItemLabel(this.components);
            this.listItemLabel2 = new ListItemLabel(this.components);
            this.listItemLabel1 = new ListItemLabel(this.components);
            this.listItemLabel5 = new ListItemLabel(this.components);
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridViewPlaceAuthority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.helpProvider.SetHelpKeyword(this.ButtonHelp, resources.GetString("ButtonHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.ButtonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("ButtonHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.ButtonHelp, resources.GetString("ButtonHelp.HelpString"));
            this.ButtonHelp.Name = "ButtonHelp";
            this.helpProvider.SetShowHelp(this.ButtonHelp, ((bool)(resources.GetObject("ButtonHelp.ShowHelp"))));
            this.ButtonHelp.UseVisualStyleBackColor = true;
            this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.ButtonCancel, resources.GetString("ButtonCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.ButtonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("ButtonCancel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.ButtonCancel, resources.GetString("ButtonCancel.HelpString"));
            this.ButtonCancel.Name = "ButtonCancel";
            this.helpProvider.SetShowHelp(this.ButtonCancel, ((bool)(resources.GetObject("ButtonCancel.ShowHelp"))));
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.helpProvider.SetHelpKeyword(this.ButtonOK, resources.GetString("ButtonOK.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.ButtonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("ButtonOK.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.ButtonOK, resources.GetString("ButtonOK.HelpString"));
            this.ButtonOK.Name = "ButtonOK";
            this.helpProvider.SetShowHelp(this.ButtonOK, ((bool)(resources.GetObject("ButtonOK.ShowHelp"))));
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // DataGridViewPlaceAuthority
            // 
            resources.ApplyResources(this.DataGridViewPlaceAuthority, "DataGridViewPlaceAuthority");
            this.DataGridViewPlaceAuthority.AllowUserToAddRows = false;
            this.DataGridViewPlaceAuthority.AllowUserToDeleteRows = false;
            this.DataGridViewPlaceAuthority.AllowUserToResizeColumns = false;
            this.DataGridViewPlaceAuthority.AllowUserToResizeRows = false;
            this.DataGridViewPlaceAuthority.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.DataGridViewPlaceAuthority.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGridViewPlaceAuthority.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridViewPlaceAuthority.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridViewPlaceAuthority.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UnrecognizedCheck,
            this.UnrecognizedPlaceName,
            this.SuggestedCheck,
            this.SuggestedPlaceName,
            this.Desc,
            this.Ignore,
            this.Other});
            this.helpProvider.SetHelpKeyword(this.DataGridViewPlaceAuthority, resources.GetString("DataGridViewPlaceAuthority.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.DataGridViewPlaceAuthority, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("DataGridViewPlaceAuthority.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.DataGridViewPlaceAuthority, resources.GetString("DataGridViewPlaceAuthority.HelpString"));
            this.DataGridViewPlaceAuthority.MultiSelect = false;
            this.DataGridViewPlaceAuthority.Name = "DataGridViewPlaceAuthority";
            this.DataGridViewPlaceAuthority.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.DataGridViewPlaceAuthority.RowHeadersVisible = false;
            this.DataGridViewPlaceAuthority.RowTemplate.Height = 24;
            this.DataGridViewPlaceAuthority.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.helpProvider.SetShowHelp(this.DataGridViewPlaceAuthority, ((bool)(resources.GetObject("DataGridViewPlaceAuthority.ShowHelp"))));
            this.DataGridViewPlaceAuthority.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewPlaceAuthority_CellContentClick);
            // 
            // UnrecognizedCheck
            // 
            this.UnrecognizedCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.UnrecognizedCheck.FillWeight = 10F;
            this.UnrecognizedCheck.Frozen = true;
            resources.ApplyResources(this.UnrecognizedCheck, "UnrecognizedCheck");
            this.UnrecognizedCheck.Name = "UnrecognizedCheck";
            this.UnrecognizedCheck.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.UnrecognizedCheck.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // UnrecognizedPlaceName
            // 
            resources.ApplyResources(this.UnrecognizedPlaceName, "UnrecognizedPlaceName");
            this.UnrecognizedPlaceName.Name = "UnrecognizedPlaceName";
            this.UnrecognizedPlaceName.ReadOnly = true;
            this.UnrecognizedPlaceName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // SuggestedCheck
            // 
            this.SuggestedCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SuggestedCheck.FillWeight = 10F;
            resources.ApplyResources(this.SuggestedCheck, "SuggestedCheck");
            this.SuggestedCheck.Name = "SuggestedCheck";
            this.SuggestedCheck.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.SuggestedCheck.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // SuggestedPlaceName
            // 
            resources.ApplyResources(this.SuggestedPlaceName, "SuggestedPlaceName");
            this.SuggestedPlaceName.Name = "SuggestedPlaceName";
            this.SuggestedPlaceName.ReadOnly = true;
            this.SuggestedPlaceName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Desc
            // 
            this.Desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Desc, "Desc");
            this.Desc.Name = "Desc";
            this.Desc.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Desc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Ignore
            // 
            this.Ignore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Ignore, "Ignore");
            this.Ignore.Name = "Ignore";
            this.Ignore.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Ignore.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Other
            // 
            this.Other.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Other, "Other");
            this.Other.Image = global::FTM.UI.Common.Properties.Resources.place_unknown;
            this.Other.Name = "Other";
            this.Other.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.helpProvider.SetHelpKeyword(this.progressBar1, resources.GetString("progressBar1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.progressBar1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("progressBar1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.progressBar1, resources.GetString("progressBar1.HelpString"));
            this.progressBar1.Name = "progressBar1";
            this.helpProvider.SetShowHelp(this.progressBar1, ((bool)(resources.GetObject("progressBar1.ShowHelp"))));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.helpProvider.SetHelpKeyword(this.pictureBox1, resources.GetString("pictureBox1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.pictureBox1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBox1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.pictureBox1, resources.GetString("pictureBox1.HelpString"));
            this.pictureBox1.Image = global::FTM.UI.Common.Properties.Resources.place_unknown_lrg;
            this.pictureBox1.Name = "pictureBox1";
            this.helpProvider.SetShowHelp(this.pictureBox1, ((bool)(resources.GetObject("pictureBox1.ShowHelp"))));
            this.pictureBox1.TabStop = false;
            // 
            // labelNoRows
            // 
            resources.ApplyResources(this.labelNoRows, "labelNoRows");
            this.labelNoRows.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.labelNoRows.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.helpProvider.SetHelpKeyword(this.labelNoRows, resources.GetString("labelNoRows.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelNoRows, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNoRows.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelNoRows, resources.GetString("labelNoRows.HelpString"));
            this.labelNoRows.Name = "labelNoRows";
            this.helpProvider.SetShowHelp(this.labelNoRows, ((bool)(resources.GetObject("labelNoRows.ShowHelp"))));
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.AutoEllipsis = true;
            this.Label1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.helpProvider.SetHelpKeyword(this.Label1, resources.GetString("Label1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.Label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("Label1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.Label1, resources.GetString("Label1.HelpString"));
            this.Label1.Name = "Label1";
            this.helpProvider.SetShowHelp(this.Label1, ((bool)(resources.GetObject("Label1.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.helpProvider.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label2, resources.GetString("label2.HelpString"));
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // labelCountNumber
            // 
            resources.ApplyResources(this.labelCountNumber, "labelCountNumber");
            this.helpProvider.SetHelpKeyword(this.labelCountNumber, resources.GetString("labelCountNumber.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelCountNumber, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCountNumber.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelCountNumber, resources.GetString("labelCountNumber.HelpString"));
            this.labelCountNumber.Name = "labelCountNumber";
            this.helpProvider.SetShowHelp(this.labelCountNumber, ((bool)(resources.GetObject("labelCountNumber.ShowHelp"))));
            // 
            // labelCount
            // 
            resources.ApplyResources(this.labelCount, "labelCount");
            this.helpProvider.SetHelpKeyword(this.labelCount, resources.GetString("labelCount.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelCount.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelCount, resources.GetString("labelCount.HelpString"));
            this.labelCount.Name = "labelCount";
            this.helpProvider.SetShowHelp(this.labelCount, ((bool)(resources.GetObject("labelCount.ShowHelp"))));
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.progressBar1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelCountNumber, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelCount, 1, 0);
            this.helpProvider.SetHelpKeyword(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.tableLayoutPanel1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableLayoutPanel1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.HelpString"));
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.helpProvider.SetShowHelp(this.tableLayoutPanel1, ((bool)(resources.GetObject("tableLayoutPanel1.ShowHelp"))));
            // 
            // listItemLabel4
            // 
            resources.ApplyResources(this.listItemLabel4, "listItemLabel4");
            this.listItemLabel4.BulletPadding = new System.Windows.Forms.Padding(4);
            this.helpProvider.SetHelpKeyword(this.listItemLabel4, resources.GetString("listItemLabel4.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listItemLabel4, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listItemLabel4.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listItemLabel4, resources.GetString("listItemLabel4.HelpString"));
            this.listItemLabel4.ListItemStyle = ListItemStyle.Circle;
            this.listItemLabel4.Name = "listItemLabel4";
            this.helpProvider.SetShowHelp(this.listItemLabel4, ((bool)(resources.GetObject("listItemLabel4.ShowHelp"))));
            this.listItemLabel4.TabStop = false;
            // 
            // listItemLabel3
            // 
            resources.ApplyResources(this.listItemLabel3, "listItemLabel3");
            this.listItemLabel3.BulletPadding = new System.Windows.Forms.Padding(4);
            this.helpProvider.SetHelpKeyword(this.listItemLabel3, resources.GetString("listItemLabel3.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listItemLabel3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listItemLabel3.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listItemLabel3, resources.GetString("listItemLabel3.HelpString"));
            this.listItemLabel3.ListItemStyle = ListItemStyle.Circle;
            this.listItemLabel3.Name = "listItemLabel3";
            this.helpProvider.SetShowHelp(this.listItemLabel3, ((bool)(resources.GetObject("listItemLabel3.ShowHelp"))));
            this.listItemLabel3.TabStop = false;
            // 
            // listItemLabel2
            // 
            resources.ApplyResources(this.listItemLabel2, "listItemLabel2");
            this.listItemLabel2.BulletPadding = new System.Windows.Forms.Padding(4);
            this.helpProvider.SetHelpKeyword(this.listItemLabel2, resources.GetString("listItemLabel2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listItemLabel2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listItemLabel2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listItemLabel2, resources.GetString("listItemLabel2.HelpString"));
            this.listItemLabel2.ListItemStyle = ListItemStyle.Circle;
            this.listItemLabel2.Name = "listItemLabel2";
            this.helpProvider.SetShowHelp(this.listItemLabel2, ((bool)(resources.GetObject("listItemLabel2.ShowHelp"))));
            this.listItemLabel2.TabStop = false;
            // 
            // listItemLabel1
            // 
            resources.ApplyResources(this.listItemLabel1, "listItemLabel1");
            this.listItemLabel1.BulletPadding = new System.Windows.Forms.Padding(4);
            this.helpProvider.SetHelpKeyword(this.listItemLabel1, resources.GetString("listItemLabel1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listItemLabel1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listItemLabel1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listItemLabel1, resources.GetString("listItemLabel1.HelpString"));
            this.listItemLabel1.ListItemStyle = ListItemStyle.Circle;
            this.listItemLabel1.Name = "listItemLabel1";
            this.helpProvider.SetShowHelp(this.listItemLabel1, ((bool)(resources.GetObject("listItemLabel1.ShowHelp"))));
            this.listItemLabel1.TabStop = false;
            // 
            // listItemLabel5
            // 
            resources.ApplyResources(this.listItemLabel5, "listItemLabel5");
            this.listItemLabel5.BulletPadding = new System.Windows.Forms.Padding(4);
            this.helpProvider.SetHelpKeyword(this.listItemLabel5, resources.GetString("listItemLabel5.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listItemLabel5, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listItemLabel5.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listItemLabel5, resources.GetString("listItemLabel5.HelpString"));
            this.listItemLabel5.ListItemStyle = ListItemStyle.Circle;
            this.listItemLabel5.Name = "listItemLabel5";
            this.helpProvider.SetShowHelp(this.listItemLabel5, ((bool)(resources.GetObject("listItemLabel5.ShowHelp"))));
            this.listItemLabel5.TabStop = false;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Image = global::FTM.UI.Common.Properties.Resources.place_unknown;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // PlaceAuthorityDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.listItemLabel4);
            this.Controls.Add(this.listItemLabel3);
            this.Controls.Add(this.listItemLabel2);
            this.Controls.Add(this.listItemLabel1);
            this.Controls.Add(this.listItemLabel5);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.labelNoRows);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ButtonHelp);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.DataGridViewPlaceAuthority);
            this.Controls.Add(this.tableLayoutPanel1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MinimizeBox = false;
            this.Name = "PlaceAuthorityDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeChanged += new System.EventHandler(this.PlaceAuthorityDialog_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridViewPlaceAuthority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Button ButtonHelp;
        internal System.Windows.Forms.Button ButtonCancel;
        internal System.Windows.Forms.Button ButtonOK;
        internal System.Windows.Forms.DataGridView DataGridViewPlaceAuthority;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.Label labelNoRows;
        private ListItemLabel listItemLabel3;
        private ListItemLabel listItemLabel2;
        private ListItemLabel listItemLabel1;
        private ListItemLabel listItemLabel5;
        internal System.Windows.Forms.Label Label1;
        private ListItemLabel listItemLabel4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Label labelCountNumber;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn UnrecognizedCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnrecognizedPlaceName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SuggestedCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn SuggestedPlaceName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Desc;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Ignore;
        private System.Windows.Forms.DataGridViewImageColumn Other;
    }
}
