using System;
using System.Windows.Forms;
namespace FTM.Media.Views
{
    partial class MediaViewerDialog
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
            if (disposing)
            {
                if (_hiddenMenu != null)
                {
                    _hiddenMenu.Cleanup();
                }
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (this.mediaViewer != null)
                {
                    this.mediaViewer.DarkRoomOpening -= MediaViewer_DarkRoomOpening;
                    this.mediaViewer.DarkRoomClosed -= MediaViewer_DarkRoomClosed;

                    if (this.mediaViewer.gdImageViewer != null)
                        this.mediaViewer.gdImageViewer.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaViewerDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.imageListLinks = new System.Windows.Forms.ImageList(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnLinks = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnPrint = new System.Windows.Forms.Button();
            this.panelLayout = new System.Windows.Forms.TableLayoutPanel();
            this.mediaViewer = new FTM.Media.Views.MediaViewer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.buttonEditCategories = new System.Windows.Forms.Button();
            this.chkMarkPrivate = new System.Windows.Forms.CheckBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.linkLocationPath = new System.Windows.Forms.LinkLabel();
            this.labelDate = new System.Windows.Forms.Label();
            this.linkLabelFilename = new System.Windows.Forms.LinkLabel();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelLocation = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelFilename = new System.Windows.Forms.Label();
            this.textBoxCaption = new System.Windows.Forms.TextBox();
            this.labelCategoriesList = new System.Windows.Forms.Label();
            this.textBoxDate = new System.Windows.Forms.TextBox();
            this.labelCategories = new System.Windows.Forms.Label();
            this.tabNotes = new System.Windows.Forms.TabPage();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.fileWatcher = new System.IO.FileSystemWatcher();
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.panelLayout.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // elementHost
            // 
            this.Controls.Add(this.elementHost);
            this.elementHost.BackColor = System.Drawing.Color.Transparent;
            this.elementHost.Name = "darkRoomElementHost";
            this.elementHost.Child = null;
            this.elementHost.AutoSize = true;
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Visible = false;
            this.Controls.SetChildIndex(this.elementHost, 0);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // imageListLinks
            // 
            this.imageListLinks.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListLinks, "imageListLinks");
            this.imageListLinks.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // btnLinks
            // 
            resources.ApplyResources(this.btnLinks, "btnLinks");
            this.btnLinks.Name = "btnLinks";
            this.helpProvider.SetShowHelp(this.btnLinks, ((bool)(resources.GetObject("btnLinks.ShowHelp"))));
            this.btnLinks.UseVisualStyleBackColor = true;
            this.btnLinks.Click += new System.EventHandler(this.btnShowUsage_Click);
            // 
            // btnPrint
            // 
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Name = "btnPrint";
            this.helpProvider.SetShowHelp(this.btnPrint, ((bool)(resources.GetObject("btnPrint.ShowHelp"))));
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // panelLayout
            // 
            resources.ApplyResources(this.panelLayout, "panelLayout");
            this.panelLayout.Controls.Add(this.mediaViewer, 0, 0);
            this.panelLayout.Controls.Add(this.tabControl1, 1, 0);
            this.panelLayout.Controls.Add(this.panelButtons, 0, 1);
            this.panelLayout.Name = "panelLayout";
            this.helpProvider.SetShowHelp(this.panelLayout, ((bool)(resources.GetObject("panelLayout.ShowHelp"))));
            // 
            // mediaViewer
            // 
            this.mediaViewer.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mediaViewer, "mediaViewer");
            this.mediaViewer.Name = "mediaViewer";
            this.helpProvider.SetShowHelp(this.mediaViewer, ((bool)(resources.GetObject("mediaViewer.ShowHelp"))));
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabDetails);
            this.tabControl1.Controls.Add(this.tabNotes);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabControl1, ((bool)(resources.GetObject("tabControl1.ShowHelp"))));
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.buttonEditCategories);
            this.tabDetails.Controls.Add(this.chkMarkPrivate);
            this.tabDetails.Controls.Add(this.labelCaption);
            this.tabDetails.Controls.Add(this.linkLocationPath);
            this.tabDetails.Controls.Add(this.labelDate);
            this.tabDetails.Controls.Add(this.linkLabelFilename);
            this.tabDetails.Controls.Add(this.labelDescription);
            this.tabDetails.Controls.Add(this.labelLocation);
            this.tabDetails.Controls.Add(this.textBoxDescription);
            this.tabDetails.Controls.Add(this.labelFilename);
            this.tabDetails.Controls.Add(this.textBoxCaption);
            this.tabDetails.Controls.Add(this.labelCategoriesList);
            this.tabDetails.Controls.Add(this.textBoxDate);
            this.tabDetails.Controls.Add(this.labelCategories);
            resources.ApplyResources(this.tabDetails, "tabDetails");
            this.tabDetails.Name = "tabDetails";
            this.helpProvider.SetShowHelp(this.tabDetails, ((bool)(resources.GetObject("tabDetails.ShowHelp"))));
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // buttonEditCategories
            // 
            resources.ApplyResources(this.buttonEditCategories, "buttonEditCategories");
            this.buttonEditCategories.Name = "buttonEditCategories";
            this.helpProvider.SetShowHelp(this.buttonEditCategories, ((bool)(resources.GetObject("buttonEditCategories.ShowHelp"))));
            this.buttonEditCategories.UseVisualStyleBackColor = true;
            this.buttonEditCategories.Click += new System.EventHandler(this.buttonEditCategories_Click);
            // 
            // chkMarkPrivate
            // 
            resources.ApplyResources(this.chkMarkPrivate, "chkMarkPrivate");
            this.chkMarkPrivate.Name = "chkMarkPrivate";
            this.helpProvider.SetShowHelp(this.chkMarkPrivate, ((bool)(resources.GetObject("chkMarkPrivate.ShowHelp"))));
            this.chkMarkPrivate.UseVisualStyleBackColor = true;
            this.chkMarkPrivate.CheckedChanged += new System.EventHandler(this.chkMarkPrivate_CheckedChanged);
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            this.helpProvider.SetShowHelp(this.labelCaption, ((bool)(resources.GetObject("labelCaption.ShowHelp"))));
            // 
            // linkLocationPath
            // 
            resources.ApplyResources(this.linkLocationPath, "linkLocationPath");
            this.linkLocationPath.AutoEllipsis = true;
            this.linkLocationPath.Name = "linkLocationPath";
            this.helpProvider.SetShowHelp(this.linkLocationPath, ((bool)(resources.GetObject("linkLocationPath.ShowHelp"))));
            this.linkLocationPath.TabStop = true;
            this.linkLocationPath.UseMnemonic = false;
            this.linkLocationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelLocationPath_LinkClicked);
            // 
            // labelDate
            // 
            resources.ApplyResources(this.labelDate, "labelDate");
            this.labelDate.Name = "labelDate";
            this.helpProvider.SetShowHelp(this.labelDate, ((bool)(resources.GetObject("labelDate.ShowHelp"))));
            // 
            // linkLabelFilename
            // 
            resources.ApplyResources(this.linkLabelFilename, "linkLabelFilename");
            this.linkLabelFilename.AutoEllipsis = true;
            this.linkLabelFilename.Name = "linkLabelFilename";
            this.helpProvider.SetShowHelp(this.linkLabelFilename, ((bool)(resources.GetObject("linkLabelFilename.ShowHelp"))));
            this.linkLabelFilename.TabStop = true;
            this.linkLabelFilename.UseMnemonic = false;
            this.linkLabelFilename.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFilename_LinkClicked);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            this.helpProvider.SetShowHelp(this.labelDescription, ((bool)(resources.GetObject("labelDescription.ShowHelp"))));
            // 
            // labelLocation
            // 
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.labelLocation.Name = "labelLocation";
            this.helpProvider.SetShowHelp(this.labelLocation, ((bool)(resources.GetObject("labelLocation.ShowHelp"))));
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.helpProvider.SetShowHelp(this.textBoxDescription, ((bool)(resources.GetObject("textBoxDescription.ShowHelp"))));
            this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
            // 
            // labelFilename
            // 
            resources.ApplyResources(this.labelFilename, "labelFilename");
            this.labelFilename.Name = "labelFilename";
            this.helpProvider.SetShowHelp(this.labelFilename, ((bool)(resources.GetObject("labelFilename.ShowHelp"))));
            // 
            // textBoxCaption
            // 
            resources.ApplyResources(this.textBoxCaption, "textBoxCaption");
            this.textBoxCaption.Name = "textBoxCaption";
            this.helpProvider.SetShowHelp(this.textBoxCaption, ((bool)(resources.GetObject("textBoxCaption.ShowHelp"))));
            this.textBoxCaption.TextChanged += new System.EventHandler(this.textBoxCaption_TextChanged);
            this.textBoxCaption.Leave += new System.EventHandler(this.textBoxCaption_Leave);
            // 
            // labelCategoriesList
            // 
            resources.ApplyResources(this.labelCategoriesList, "labelCategoriesList");
            this.labelCategoriesList.AutoEllipsis = true;
            this.labelCategoriesList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCategoriesList.Name = "labelCategoriesList";
            this.helpProvider.SetShowHelp(this.labelCategoriesList, ((bool)(resources.GetObject("labelCategoriesList.ShowHelp"))));
            this.labelCategoriesList.UseMnemonic = false;
            this.labelCategoriesList.TextChanged += new System.EventHandler(this.labelCategoriesList_TextChanged);
            // 
            // textBoxDate
            // 
            resources.ApplyResources(this.textBoxDate, "textBoxDate");
            this.textBoxDate.Name = "textBoxDate";
            this.helpProvider.SetShowHelp(this.textBoxDate, ((bool)(resources.GetObject("textBoxDate.ShowHelp"))));
            this.textBoxDate.TextChanged += new System.EventHandler(this.textBoxDate_TextChanged);
            // 
            // labelCategories
            // 
            resources.ApplyResources(this.labelCategories, "labelCategories");
            this.labelCategories.Name = "labelCategories";
            this.helpProvider.SetShowHelp(this.labelCategories, ((bool)(resources.GetObject("labelCategories.ShowHelp"))));
            // 
            // tabNotes
            // 
            resources.ApplyResources(this.tabNotes, "tabNotes");
            this.tabNotes.Name = "tabNotes";
            this.helpProvider.SetShowHelp(this.tabNotes, ((bool)(resources.GetObject("tabNotes.ShowHelp"))));
            this.tabNotes.UseVisualStyleBackColor = true;
            // 
            // panelButtons
            // 
            this.panelLayout.SetColumnSpan(this.panelButtons, 2);
            this.panelButtons.Controls.Add(this.btnLinks);
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Controls.Add(this.btnPrint);
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            this.helpProvider.SetShowHelp(this.panelButtons, ((bool)(resources.GetObject("panelButtons.ShowHelp"))));
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1000;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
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
            // MediaViewerDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelLayout);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimizeBox = false;
            this.Name = "MediaViewerDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MediaViewerDialog_FormClosing);
            this.SizeChanged += new System.EventHandler(this.MediaViewerDialog_SizeChanged);
            this.panelLayout.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDetails.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileWatcher)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.LinkLabel linkLocationPath;
        private System.Windows.Forms.LinkLabel linkLabelFilename;
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.Label labelFilename;
        private System.Windows.Forms.Label labelCategoriesList;
        private System.Windows.Forms.Button buttonEditCategories;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.TextBox textBoxDate;
        private System.Windows.Forms.TextBox textBoxCaption;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelCaption;
        private ImageList imageListLinks;
        private Button btnOK;
        private Button btnLinks;
        private HelpProvider helpProvider;
        private Button btnPrint;
        private ToolTip toolTip;
        private TableLayoutPanel panelLayout;
        private Panel panelButtons;
        private System.IO.FileSystemWatcher fileWatcher;
        private CheckBox chkMarkPrivate;
        private MediaViewer mediaViewer;
        private TabControl tabControl1;
        private TabPage tabDetails;
        private TabPage tabNotes;
        private System.Windows.Forms.Integration.ElementHost elementHost;

    }
}
