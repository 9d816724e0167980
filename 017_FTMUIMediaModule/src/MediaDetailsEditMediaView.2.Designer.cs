namespace FTM.UI.MediaModule
{
    partial class MediaDetailsEditMediaView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaDetailsEditMediaView));
            this.rootTabControl = new System.Windows.Forms.TabControl();
            this.mediaDetailsTabPage = new System.Windows.Forms.TabPage();
            this.captionPanelMedia = new FTM.UI.Common.CaptionPanel();
            this.hostWatermarkMediaPanel = new System.Windows.Forms.Integration.ElementHost();
            this.textBoxCaption = new FTM.Shared.Controls.HintTextBox(this.components);
            this.labelLocationPath = new System.Windows.Forms.LinkLabel();
            this.buttonEditCategories = new System.Windows.Forms.Button();
            this.linkLabelFilename = new System.Windows.Forms.LinkLabel();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelFilename = new System.Windows.Forms.Label();
            this.labelCategoriesList = new System.Windows.Forms.Label();
            this.textBoxDate = new System.Windows.Forms.TextBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelCategories = new System.Windows.Forms.Label();
            this.transcriptionTabPage = new System.Windows.Forms.TabPage();
            this.albumWalkTranscriptDeckWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.fileWatcher = new System.IO.FileSystemWatcher();
            this.rootTabControl.SuspendLayout();
            this.mediaDetailsTabPage.SuspendLayout();
            this.captionPanelMedia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCaption)).BeginInit();
            this.transcriptionTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // rootTabControl
            // 
            this.rootTabControl.Controls.Add(this.mediaDetailsTabPage);
            this.rootTabControl.Controls.Add(this.transcriptionTabPage);
            resources.ApplyResources(this.rootTabControl, "rootTabControl");
            this.rootTabControl.Name = "rootTabControl";
            this.rootTabControl.SelectedIndex = 0;
            // 
            // mediaDetailsTabPage
            // 
            this.mediaDetailsTabPage.Controls.Add(this.captionPanelMedia);
            resources.ApplyResources(this.mediaDetailsTabPage, "mediaDetailsTabPage");
            this.mediaDetailsTabPage.Name = "mediaDetailsTabPage";
            // 
            // captionPanelMedia
            // 
            this.captionPanelMedia.AnimationEnabled = true;
            this.captionPanelMedia.AnimationHeightStep = 30;
            this.captionPanelMedia.AnimationInterval = 10;
            this.captionPanelMedia.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.captionPanelMedia.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.captionPanelMedia.BorderRoundedBottom = false;
            this.captionPanelMedia.BorderRoundedTop = true;
            this.captionPanelMedia.CaptionFont = null;
            this.captionPanelMedia.CaptionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(64)))), ((int)(((byte)(96)))));
            this.captionPanelMedia.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.captionPanelMedia.CaptionGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
            this.captionPanelMedia.CaptionGradientPaint = false;
            this.captionPanelMedia.CaptionHeight = 27;
            resources.ApplyResources(this.captionPanelMedia, "captionPanelMedia");
            this.captionPanelMedia.CaptionTextWidth = -1;
            this.captionPanelMedia.CaptionVisible = false;
            this.captionPanelMedia.Controls.Add(this.hostWatermarkMediaPanel);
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
            this.captionPanelMedia.Exapandable = false;
            this.captionPanelMedia.ExpanderShiftX = -10;
            this.captionPanelMedia.ExpanderShiftY = 4;
            this.captionPanelMedia.ExpanderVisibility = false;
            this.captionPanelMedia.FixResize = false;
            this.captionPanelMedia.IsEnlarged = false;
            this.captionPanelMedia.IsEnlargerEnabled = false;
            this.captionPanelMedia.IsExpanded = true;
            this.captionPanelMedia.Name = "captionPanelMedia";
            this.captionPanelMedia.PanelGradientPaint = false;
            // 
            // hostWatermarkMediaPanel
            // 
            resources.ApplyResources(this.hostWatermarkMediaPanel, "hostWatermarkMediaPanel");
            this.hostWatermarkMediaPanel.Name = "hostWatermarkMediaPanel";
            this.hostWatermarkMediaPanel.Child = null;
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
            this.textBoxCaption.ReplaceNewLineWithSpaceOnPaste = false;
            this.textBoxCaption.ResetTextOnEscape = true;
            this.textBoxCaption.Leave += new System.EventHandler(this.textBoxCaption_Leave);
            // 
            // labelLocationPath
            // 
            resources.ApplyResources(this.labelLocationPath, "labelLocationPath");
            this.labelLocationPath.BackColor = System.Drawing.Color.Transparent;
            this.labelLocationPath.Name = "labelLocationPath";
            this.labelLocationPath.UseMnemonic = false;
            this.labelLocationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelLocationPath_LinkClicked);
            // 
            // buttonEditCategories
            // 
            resources.ApplyResources(this.buttonEditCategories, "buttonEditCategories");
            this.buttonEditCategories.Name = "buttonEditCategories";
            this.buttonEditCategories.UseVisualStyleBackColor = true;
            this.buttonEditCategories.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // linkLabelFilename
            // 
            resources.ApplyResources(this.linkLabelFilename, "linkLabelFilename");
            this.linkLabelFilename.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelFilename.Name = "linkLabelFilename";
            this.linkLabelFilename.UseMnemonic = false;
            this.linkLabelFilename.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFilename_LinkClicked);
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
            // labelCategoriesList
            // 
            resources.ApplyResources(this.labelCategoriesList, "labelCategoriesList");
            this.labelCategoriesList.AutoEllipsis = true;
            this.labelCategoriesList.BackColor = System.Drawing.Color.Transparent;
            this.labelCategoriesList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCategoriesList.Name = "labelCategoriesList";
            this.labelCategoriesList.UseMnemonic = false;
            // 
            // textBoxDate
            // 
            resources.ApplyResources(this.textBoxDate, "textBoxDate");
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.Leave += new System.EventHandler(this.textBoxDate_Leave);
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.Name = "labelCategories";
            // 
            // transcriptionTabPage
            // 
            this.transcriptionTabPage.Controls.Add(this.albumWalkTranscriptDeckWorkspace);
            resources.ApplyResources(this.transcriptionTabPage, "transcriptionTabPage");
            this.transcriptionTabPage.Name = "transcriptionTabPage";
            // 
            // albumWalkTranscriptDeckWorkspace
            // 
            resources.ApplyResources(this.albumWalkTranscriptDeckWorkspace, "albumWalkTranscriptDeckWorkspace");
            this.albumWalkTranscriptDeckWorkspace.Name = "albumWalkTranscriptDeckWorkspace";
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
            // MediaDetailsEditMediaView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.rootTabControl);
            resources.ApplyResources(this, "$this");
            this.Name = "MediaDetailsEditMediaView";
            this.rootTabControl.ResumeLayout(false);
            this.mediaDetailsTabPage.ResumeLayout(false);
            this.captionPanelMedia.ResumeLayout(false);
            this.captionPanelMedia.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxCaption)).EndInit();
            this.transcriptionTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl rootTabControl;
        private System.Windows.Forms.TabPage mediaDetailsTabPage;
        private System.Windows.Forms.TabPage transcriptionTabPage;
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
        private System.Windows.Forms.Integration.ElementHost hostWatermarkMediaPanel;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace albumWalkTranscriptDeckWorkspace;
    }
}
