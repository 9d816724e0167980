namespace FTM.UI.MediaModule
{
    partial class MediaDetailsEditMediaView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel labelLocationPath;
        private System.Windows.Forms.LinkLabel linkLabelFilename;
        private System.Windows.Forms.Label labelFilename;
        private System.Windows.Forms.Label labelCategoriesList;
        private System.Windows.Forms.Button buttonEditCategories;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.TextBox textBoxDate;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelCaption;
        private FTM.UI.Common.CaptionPanel captionPanelMedia;
        private FTM.Shared.Controls.HintTextBox textBoxCaption;
        private System.IO.FileSystemWatcher fileWatcher;
        private System.Windows.Forms.CheckBox chkMarkPrivate;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetailsEditMediaView));
            this.labelLocationPath = new System.Windows.Forms.LinkLabel();
            this.linkLabelFilename = new System.Windows.Forms.LinkLabel();
            this.labelFilename = new System.Windows.Forms.Label();
            this.labelCategoriesList = new System.Windows.Forms.Label();
            this.buttonEditCategories = new System.Windows.Forms.Button();
            this.labelCategories = new System.Windows.Forms.Label();
            this.textBoxDate = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.captionPanelMedia = new FTM.UI.Common.CaptionPanel();
            this.textBoxCaption = new FTM.Shared.Controls.HintTextBox(this.components);
            this.fileWatcher = new System.IO.FileSystemWatcher();
            this.chkMarkPrivate = new System.Windows.Forms.CheckBox();
            this.captionPanelMedia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCaption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // labelLocationPath
            // 
            resources.ApplyResources(this.labelLocationPath, "labelLocationPath");
            this.labelLocationPath.BackColor = System.Drawing.Color.Transparent;
            this.labelLocationPath.Name = "labelLocationPath";
            this.labelLocationPath.UseMnemonic = false;
            this.labelLocationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelLocationPath_LinkClicked);
            // 
            // linkLabelFilename
            // 
            resources.ApplyResources(this.linkLabelFilename, "linkLabelFilename");
            this.linkLabelFilename.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelFilename.Name = "linkLabelFilename";
            this.linkLabelFilename.UseMnemonic = false;
            this.linkLabelFilename.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFilename_LinkClicked);
            // 
            // labelFilename
            // 
            resources.ApplyResources(this.labelFilename, "labelFilename");
            this.labelFilename.Name = "labelFilename";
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
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.Name = "labelCategories";
            // 
            // textBoxDate
            // 
            resources.ApplyResources(this.textBoxDate, "textBoxDate");
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.Leave += new System.EventHandler(this.textBoxDate_Leave);
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.HideSelection = false;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Leave += new System.EventHandler(this.textBoxDescription_Leave);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            // 
            // captionPanelMedia
            // 
            resources.ApplyResources(this.captionPanelMedia, "captionPanelMedia");
            this.captionPanelMedia.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.captionPanelMedia.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
            this.captionPanelMedia.BorderRoundedBottom = false;
            this.captionPanelMedia.BorderRoundedTop = true;
            this.captionPanelMedia.CaptionFont = null;
            this.captionPanelMedia.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
            this.captionPanelMedia.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
            this.captionPanelMedia.CaptionGradientPaint = false;
            this.captionPanelMedia.CaptionHeight = 27;
            this.captionPanelMedia.CaptionTextWidth = -1;
            this.captionPanelMedia.CaptionVisible = true;
            this.captionPanelMedia.Controls.Add(this.chkMarkPrivate);
            this.captionPanelMedia.Controls.Add(this.textBoxCaption);
            this.captionPanelMedia.Controls.Add(this.labelLocationPath);
            this.captionPanelMedia.Controls.Add(this.buttonEditCategories);
            this.captionPanelMedia.Controls.Add(this.linkLabelFilename);
            this.captionPanelMedia.Controls.Add(this.textBoxDescription);
            this.captionPanelMedia.Controls.Add(this.labelFilename);
            this.captionPanelMedia.Controls.Add(this.labelCategoriesList);
            this.captionPanelMedia.Controls.Add(this.textBoxDate);
            this.captionPanelMedia.Controls.Add(this.labelCaption);
            this.captionPanelMedia.Controls.Add(this.labelDate);
            this.captionPanelMedia.Controls.Add(this.labelDescription);
            this.captionPanelMedia.Controls.Add(this.labelCategories);
            this.captionPanelMedia.FixResize = false;
            this.captionPanelMedia.Name = "captionPanelMedia";
            this.captionPanelMedia.PanelGradientPaint = false;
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
            // fileWatcher
            // 
            this.fileWatcher.EnableRaisingEvents = true;
            this.fileWatcher.SynchronizingObject = this;
            this.fileWatcher.Changed += new System.IO.FileSystemEventHandler(this.fileWatcher_Changed);
            this.fileWatcher.Created += new System.IO.FileSystemEventHandler(this.fileWatcher_Changed);
            this.fileWatcher.Deleted += new System.IO.FileSystemEventHandler(this.fileWatcher_Changed);
            this.fileWatcher.Renamed += new System.IO.RenamedEventHandler(this.fileWatcher_Renamed);
            // 
            // chkMarkPrivate
            // 
            resources.ApplyResources(this.chkMarkPrivate, "chkMarkPrivate");
            this.chkMarkPrivate.Name = "chkMarkPrivate";
            this.chkMarkPrivate.UseVisualStyleBackColor = true;
            this.chkMarkPrivate.CheckedChanged += new System.EventHandler(this.chkMarkPrivate_CheckedChanged);
            // 
            // MediaDetailsEditMediaView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.captionPanelMedia);
            this.MinimumSize = new System.Drawing.Size(150, 400);
            this.Name = "MediaDetailsEditMediaView";
            resources.ApplyResources(this, "$this");
            this.captionPanelMedia.ResumeLayout(false);
            this.captionPanelMedia.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCaption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
