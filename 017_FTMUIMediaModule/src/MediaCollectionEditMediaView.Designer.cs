namespace FTM.UI.MediaModule
{
  partial class MediaCollectionEditMediaView
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaCollectionEditMediaView));
      this.labelCaption = new System.Windows.Forms.Label();
      this.textBoxCaption = new FTM.Shared.Controls.HintTextBox(this.components);
      this.labelDate = new System.Windows.Forms.Label();
      this.textBoxDate = new FTM.Shared.Controls.HintTextBox(this.components);
      this.labelCategories = new System.Windows.Forms.Label();
      this.labelCategoriesList = new System.Windows.Forms.Label();
      this.buttonEditCategories = new System.Windows.Forms.Button();
      this.labelDescription = new System.Windows.Forms.Label();
      this.textBoxDescription = new System.Windows.Forms.TextBox();
      this.labelFilename = new System.Windows.Forms.Label();
      this.linkLabelFilename = new System.Windows.Forms.LinkLabel();
      this.labelLocationPath = new System.Windows.Forms.LinkLabel();
      this.fileWatcher = new System.IO.FileSystemWatcher();
      this.hostWatermarkMediaPanel = new System.Windows.Forms.Integration.ElementHost();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxCaption)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxDate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).BeginInit();
      this.SuspendLayout();
      // 
      // labelCaption
      // 
      resources.ApplyResources(this.labelCaption, "labelCaption");
      this.labelCaption.Name = "labelCaption";
      // 
      // textBoxCaption
      // 
      resources.ApplyResources(this.textBoxCaption, "textBoxCaption");
      this.textBoxCaption.FastFillLetterMinimum = 4;
      this.textBoxCaption.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
      this.textBoxCaption.ForeColor = System.Drawing.SystemColors.GrayText;
      this.textBoxCaption.HintColor = System.Drawing.SystemColors.GrayText;
      this.textBoxCaption.HintText = "";
      this.textBoxCaption.LeaveOnEnter = true;
      this.textBoxCaption.Name = "textBoxCaption";
      this.textBoxCaption.PopupEnabled = true;
      this.textBoxCaption.ResetTextOnEscape = true;
      this.textBoxCaption.Leave += new System.EventHandler(this.textBoxCaption_Leave);
      // 
      // labelDate
      // 
      resources.ApplyResources(this.labelDate, "labelDate");
      this.labelDate.Name = "labelDate";
      // 
      // textBoxDate
      // 
      resources.ApplyResources(this.textBoxDate, "textBoxDate");
      this.textBoxDate.FastFillLetterMinimum = 4;
      this.textBoxDate.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
      this.textBoxDate.ForeColor = System.Drawing.SystemColors.GrayText;
      this.textBoxDate.HintColor = System.Drawing.SystemColors.GrayText;
      this.textBoxDate.HintText = "";
      this.textBoxDate.LeaveOnEnter = true;
      this.textBoxDate.Name = "textBoxDate";
      this.textBoxDate.PopupEnabled = true;
      this.textBoxDate.ResetTextOnEscape = true;
      this.textBoxDate.Leave += new System.EventHandler(this.textBoxDate_Leave);
      // 
      // labelCategories
      // 
      resources.ApplyResources(this.labelCategories, "labelCategories");
      this.labelCategories.Name = "labelCategories";
      // 
      // labelCategoriesList
      // 
      resources.ApplyResources(this.labelCategoriesList, "labelCategoriesList");
      this.labelCategoriesList.AutoEllipsis = true;
      this.labelCategoriesList.BackColor = System.Drawing.Color.Transparent;
      this.labelCategoriesList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelCategoriesList.Name = "labelCategoriesList";
      this.labelCategoriesList.UseMnemonic = false;
      // 
      // buttonEditCategories
      // 
      resources.ApplyResources(this.buttonEditCategories, "buttonEditCategories");
      this.buttonEditCategories.Name = "buttonEditCategories";
      this.buttonEditCategories.UseVisualStyleBackColor = true;
      this.buttonEditCategories.Click += new System.EventHandler(this.buttonEdit_Click);
      // 
      // labelDescription
      // 
      resources.ApplyResources(this.labelDescription, "labelDescription");
      this.labelDescription.Name = "labelDescription";
      // 
      // textBoxDescription
      // 
      resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
      this.textBoxDescription.HideSelection = false;
      this.textBoxDescription.Name = "textBoxDescription";
      this.textBoxDescription.Leave += new System.EventHandler(this.textBoxDescription_Leave);
      // 
      // labelFilename
      // 
      resources.ApplyResources(this.labelFilename, "labelFilename");
      this.labelFilename.Name = "labelFilename";
      // 
      // linkLabelFilename
      // 
      resources.ApplyResources(this.linkLabelFilename, "linkLabelFilename");
      this.linkLabelFilename.AutoEllipsis = true;
      this.linkLabelFilename.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelFilename.Name = "linkLabelFilename";
      this.linkLabelFilename.UseMnemonic = false;
      this.linkLabelFilename.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFilename_LinkClicked);
      // 
      // labelLocationPath
      // 
      resources.ApplyResources(this.labelLocationPath, "labelLocationPath");
      this.labelLocationPath.AutoEllipsis = true;
      this.labelLocationPath.BackColor = System.Drawing.Color.Transparent;
      this.labelLocationPath.Name = "labelLocationPath";
      this.labelLocationPath.UseMnemonic = false;
      this.labelLocationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelLocationPath_LinkClicked);
      // 
      // fileWatcher
      // 
      this.fileWatcher.EnableRaisingEvents = true;
      this.fileWatcher.SynchronizingObject = this;
      this.fileWatcher.Changed += new System.IO.FileSystemEventHandler(this.fileWatcher_Changed);
      this.fileWatcher.Created += new System.IO.FileSystemEventHandler(this.fileWatcher_Changed);
      this.fileWatcher.Deleted += new System.IO.FileSystemEventHandler(this.fileWatcher_Changed);
      this.fileWatcher.Renamed += new System.IO.RenamedEventHandler(this.fileWatcher_Renamed);
      // 
      // hostWatermarkMediaPanel
      // 
      resources.ApplyResources(this.hostWatermarkMediaPanel, "hostWatermarkMediaPanel");
      this.hostWatermarkMediaPanel.Name = "hostWatermarkMediaPanel";
      this.hostWatermarkMediaPanel.Child = null;
      // 
      // MediaCollectionEditMediaView
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.hostWatermarkMediaPanel);
      this.Controls.Add(this.textBoxCaption);
      this.Controls.Add(this.textBoxDate);
      this.Controls.Add(this.labelCategoriesList);
      this.Controls.Add(this.buttonEditCategories);
      this.Controls.Add(this.textBoxDescription);
      this.Controls.Add(this.labelFilename);
      this.Controls.Add(this.linkLabelFilename);
      this.Controls.Add(this.labelLocationPath);
      this.Controls.Add(this.labelCaption);
      this.Controls.Add(this.labelDate);
      this.Controls.Add(this.labelCategories);
      this.Controls.Add(this.labelDescription);
      this.Name = "MediaCollectionEditMediaView";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.textBoxCaption)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxDate)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label labelCaption;
    private FTM.Shared.Controls.HintTextBox textBoxCaption;
    private System.Windows.Forms.Label labelDate;
    private FTM.Shared.Controls.HintTextBox textBoxDate;
    private System.Windows.Forms.Label labelCategories;
    private System.Windows.Forms.Label labelCategoriesList;
    private System.Windows.Forms.Button buttonEditCategories;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.TextBox textBoxDescription;
    private System.Windows.Forms.Label labelFilename;
    private System.Windows.Forms.LinkLabel linkLabelFilename;
    private System.Windows.Forms.LinkLabel labelLocationPath;
    private System.IO.FileSystemWatcher fileWatcher;
    private System.Windows.Forms.Integration.ElementHost hostWatermarkMediaPanel;
  }
}
