/*
 * Builds and runs the About dialog. The constructor lets InitializeComponent create the controls,
 * then picks a splash image and legal text by the UI language code, fills the product, build,
 * version and company labels from assembly metadata and GlobalStrings, and trims credits for the
 * starter edition. The assembly-attribute properties read the executing assembly by reflection on
 * each access. Link labels carry their target URL in Tag and share one click handler. A core tab
 * is created in InitializeComponent but left out of the tab control; it appears once the user
 * double-clicks near the top-left corner of the form while over the Acknowledgements page, and the
 * mouse-move handler marks that spot with a hand cursor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using FTM.Shared;
using FTM.Properties;
using System.IO;
using InstallerLib;

using System.Diagnostics.CodeAnalysis;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM
{
    /// <summary>
    /// Summary description for FTMAboutBox.
    /// </summary>
    [ToolboxItem(false)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needs code cleanup")]
    internal class FTMAboutBox : Form
    {
        #region Data members

        /// <summary>
        /// Set once the core tab has been added by a double-click; both mouse handlers check it, so
        /// the tab is added at most once and the hand cursor stops appearing afterward.
        /// </summary>
        protected bool ftmCoreTabAdded = false;

        private System.ComponentModel.IContainer components;
        private Button btnSysInfo;
        private TabControl tabControl;
        private TabPage tabProductInfo;
        private TabPage tabAcknowledgements;
        private Button btnAck;
        private Button btnClose;
        private Label labelProductName;
        private TextBox textBoxDescription;
        private PictureBox logoPictureBox;
        private Label labelVersion;
        private Label labelCompanyName;
        private Label lblSpellCheck;
        private Label label1;
        private LinkLabel linkLoreSoft;
        private LinkLabel linkWollyGenes;
        private LinkLabel linkLabel1;
        private Label lblMapping;
        private TabPage tabPageFTMCore;
        private RichTextBox richTextBox1;
        private Label labelBuild;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of <see cref="FTMAboutBox">FTMAboutBox</see> class.
        /// </summary>
        public FTMAboutBox()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            RegistryManager.Default.GetFTMInstallEntry(false);
            // The UI language code drives both the splash image switch and the description
            // branches below; InitializeComponent must run first because it creates the controls
            // these steps assign to.
            int languageCode = Utils.GetApplicationUILanguageCode();

            // Only codes 4105, 3081 and 2057 have their own splash resource; any other code,
            // including 1809, falls back to FTMSmallSplash, the same image InitializeComponent
            // already set.
            switch (languageCode)
            {
                case 4105:
                    logoPictureBox.Image = Resources.FTMSmallSplash_4105; break;
                case 3081:
                    logoPictureBox.Image = Resources.FTMSmallSplash_3081; break;
                case 2057:
                    logoPictureBox.Image = Resources.FTMSmallSplash_2057; break;
                default:
                    logoPictureBox.Image = Resources.FTMSmallSplash; break;
            }

            // Link tags

            linkLabel1.Tag = LocationProvider.Current.BingMapsURL.AbsoluteUri;
            // Each LinkLabel's Tag is the URL that link_LinkClicked reads and opens in the
            // browser; the map link's URL comes from LocationProvider's current configuration
            // rather than a fixed string.
            linkWollyGenes.Tag = "https://www.whollygenes.com";
            linkLoreSoft.Tag = "https://www.loresoft.com";

            // Set the dialog box's values.

            this.labelProductName.Text = GlobalStrings.WindowTitleBlank;
            // In the starter edition the plain window title becomes the argument of the
            // ProductNameWorldExpress format string, so the label shows that wrapped form instead.
            if (RegistryManager.IsStarterEdition)
                this.labelProductName.Text = string.Format(GlobalStrings.ProductNameWorldExpress, this.labelProductName.Text);

            // The build label shows only BuildNumber, the low 16 bits of the version's revision,
            // while the version label formats a fixed "2024" string together with the full
            // four-part AssemblyVersion.
            this.labelBuild.Text = string.Format(GlobalStrings.AboutBuildText, this.BuildNumber);
            this.labelVersion.Text = string.Format(GlobalStrings.Version, "2024", this.AssemblyVersion);
            this.labelCompanyName.Text = this.AssemblyCompany;
            // Codes 2057 and 1809 get identical hard-coded legal text of three paragraphs; 3081
            // gets the same text without the closing manufacturing-licence sentence of the first
            // paragraph; every other code uses the FTMAboutDescription resource.
            if (languageCode == 2057)
            {
                this.textBoxDescription.Text = "© 2025 The Software GarriVik Company." +
                    " Family Tree Maker is a registered trademark, and Software GarriVik" +
                    " and the Software GarriVik logos are trademarks of The Software GarriVik" +
                    " Company. Fenbera, Fenbera.com are registered trademarks of Fenbera.com Operations, Inc." +
                    " Software platform logo (™ and © IEMA 2010. Microsoft, Windows, Vista/Windows 7 and the" +
                    " Vista/Windows 7 logo are registered trademarks of Microsoft Corporation" +
                    " in the U.S. and/or other countries). All other brands, product names," +
                    " logos, marks, copyrights and/or trademarks are the property of their" +
                    " respective owners. Manufactured and distributed under licence by BRITETIX Ltd.";

                // Two CRLF pairs leave one blank line between paragraphs in the description text
                // box.
                this.textBoxDescription.Text += "\r\n\r\n";
                this.textBoxDescription.Text += "Use of this product is subject to certain restrictions and limitations of warranty under the license agreement contained herein." +
                    " Your use of this product will be subject to your agreement its licensing terms.";

                this.textBoxDescription.Text += "\r\n\r\n";
                this.textBoxDescription.Text += "This product contains links to the Internet." +
                    " By purchasing and using the product you acknowledge and agree that" +
                    " The Software GarriVik Company is not responsible for, and will not have any liability" +
                    " arising from the use of the Internet or hyperlinks to Internet sites that are not under" +
                    " the control of The Software GarriVik Company";
            }
            else if (languageCode == 1809)
            {
                this.textBoxDescription.Text = "© 2025 The Software GarriVik Company." +
                    " Family Tree Maker is a registered trademark, and Software GarriVik" +
                    " and the Software GarriVik logos are trademarks of The Software GarriVik" +
                    " Company. Fenbera, Fenbera.com are registered trademarks of Fenbera.com Operations, Inc." +
                    " Software platform logo (™ and © IEMA 2010. Microsoft, Windows, Vista/Windows 7 and the" +
                    " Vista/Windows 7 logo are registered trademarks of Microsoft Corporation" +
                    " in the U.S. and/or other countries). All other brands, product names," +
                    " logos, marks, copyrights and/or trademarks are the property of their" +
                    " respective owners. Manufactured and distributed under licence by BRITETIX Ltd.";

                this.textBoxDescription.Text += "\r\n\r\n";
                this.textBoxDescription.Text += "Use of this product is subject to certain restrictions and limitations of warranty under the license agreement contained herein." +
                    " Your use of this product will be subject to your agreement its licensing terms.";

                this.textBoxDescription.Text += "\r\n\r\n";
                this.textBoxDescription.Text += "This product contains links to the Internet." +
                    " By purchasing and using the product you acknowledge and agree that" +
                    " The Software GarriVik Company is not responsible for, and will not have any liability" +
                    " arising from the use of the Internet or hyperlinks to Internet sites that are not under" +
                    " the control of The Software GarriVik Company";
            }
            else if (languageCode == 3081)
            {
                this.textBoxDescription.Text = "© 2025 The Software GarriVik Company." +
                    " Family Tree Maker is a registered trademark, and Software GarriVik" +
                    " and the Software GarriVik logos are trademarks of The Software GarriVik" +
                    " Company. Fenbera, Fenbera.com are registered trademarks of Fenbera.com Operations, Inc." +
                    " Software platform logo (™ and © IEMA 2010. Microsoft, Windows, Vista/Windows 7 and the" +
                    " Vista/Windows 7 logo are registered trademarks of Microsoft Corporation" +
                    " in the U.S. and/or other countries). All other brands, product names," +
                    " logos, marks, copyrights and/or trademarks are the property of their" +
                    " respective owners.";

                this.textBoxDescription.Text += "\r\n\r\n";
                this.textBoxDescription.Text += "Use of this product is subject to certain restrictions and limitations of warranty under the license agreement contained herein." +
                    " Your use of this product will be subject to your agreement its licensing terms.";

                this.textBoxDescription.Text += "\r\n\r\n";
                this.textBoxDescription.Text += "This product contains links to the Internet." +
                    " By purchasing and using the product you acknowledge and agree that" +
                    " The Software GarriVik Company is not responsible for, and will not have any liability" +
                    " arising from the use of the Internet or hyperlinks to Internet sites that are not under" +
                    " the control of The Software GarriVik Company";
            }
            else
            {
                // Every code other than 2057, 1809 and 3081 lands here and shows the
                // FTMAboutDescription resource string unchanged.
                this.textBoxDescription.Text = Properties.Resources.FTMAboutDescription;
            }

            // InitializeComponent builds tabPageFTMCore but adds only the product and
            // acknowledgements pages, so this keeps the core page out of the tab control until
            // tabAcknowledgements_DoubleClick adds it.
            this.tabControl.TabPages.Remove(this.tabPageFTMCore);

            // The starter edition hides the spell-check credit label together with its link,
            // leaving the other acknowledgements visible.
            if (RegistryManager.IsStarterEdition)
            {
                this.lblSpellCheck.Visible = false;
                this.linkLoreSoft.Visible = false;
            }
        }
        #endregion

        #region Properties

        #region Assembly attributes accessors

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class assembly title.
        /// </summary>
        public string AssemblyTitle
        {
            get
            {
                // Reads the title attribute of the executing assembly on every access; inherit is
                // false, so only attributes declared on the assembly itself count.
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                // With no title attribute, or an empty title, falls back to the assembly file name
                // without extension; for example, a CodeBase ending in /FTM.exe yields "FTM".
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class assembly version.
        /// </summary>
        public string AssemblyVersion
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class build number.
        /// </summary>
        public string BuildNumber
        {
            // MinorRevision is the low 16 bits of Revision: revision 5 yields "5", and revision
            // 65541 (0x10005) also yields "5".
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString(); }
        }

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class assembly description.
        /// </summary>
        public string AssemblyDescription
        {
            get
            {
                // Like the other attribute accessors, returns the first matching attribute's
                // value, or an empty string when the assembly declares none.
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((AssemblyDescriptionAttribute)attributes[0]).Description;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class assembly product.
        /// </summary>
        public string AssemblyProduct
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((AssemblyProductAttribute)attributes[0]).Product;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class assembly copyright.
        /// </summary>
        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="FTMAboutBox">FTMAboutBox</see> class assembly company.
        /// </summary>
        public string AssemblyCompany
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                else
                {
                    return ((AssemblyCompanyAttribute)attributes[0]).Company;
                }
            }
        }
        #endregion

        #endregion
        #region Events

        #region UI events

        /// <summary>
        /// Shared by all three link labels; casting the sender to Label works because LinkLabel
        /// derives from Label, and the Tag set in the constructor supplies the URL.
        /// </summary>
        private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Utils.OpenUrlInBrowser((sender as Label).Tag as string);
        }

        private void btnSysInfo_Click(object sender, EventArgs e)
        {
            // Starts the system information tool by executable name as a separate process; the
            // dialog does not wait for it.
            System.Diagnostics.Process.Start("msinfo32");
        }

        private void btnAck_Click(object sender, EventArgs e)
        {
            // Opens the acknowledgements file URL from Utils in the browser rather than showing it
            // inside the dialog.
            Utils.OpenUrlInBrowser(Utils.GetAcknowledgementsFileUrl());
        }

        private void tabAcknowledgements_DoubleClick(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates; converting with the form's PointToClient,
            // not the tab page's, makes the 20 by 40 pixel hot spot relative to the form's client
            // area.
            Point cursorPos = this.PointToClient(Cursor.Position);
            // Only a double-click inside the hot spot adds the core tab, and the flag stops a
            // second add of the same page.
            if (cursorPos.X < 20 && cursorPos.Y < 40 && !this.ftmCoreTabAdded)
            {
                this.tabControl.TabPages.Add(tabPageFTMCore);
                this.ftmCoreTabAdded = true;
            }
        }

        private void tabAcknowledgements_MouseMove(object sender, MouseEventArgs e)
        {
            // Uses the same form-relative hot spot and flag as the double-click handler, so the
            // hand cursor marks where a double-click would add the core tab.
            Point cursorPos = this.PointToClient(Cursor.Position);
            if ((cursorPos.X < 20) && (cursorPos.Y < 40) &&
                (Cursor.Current != Cursors.Hand) && !this.ftmCoreTabAdded)
            {
                Cursor.Current = Cursors.Hand;
            }
            else
            {
                // Outside the hot spot, or once the tab is added, the cursor is reset to the
                // arrow, skipping the assignment when it already is one.
                if (Cursor.Current != Cursors.Arrow)
                    Cursor.Current = Cursors.Arrow;
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Release the variables used by this form.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2213:DisposableFieldsShouldBeDisposed",
            Justification = "Disposed in Component.")]
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call and only when it exists;
            // base.Dispose still runs in every case so the form and its child controls are
            // released.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the UI components.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Needs code cleanup")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = " too complex")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTMAboutBox));
            this.btnSysInfo = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabProductInfo = new System.Windows.Forms.TabPage();
            this.tabAcknowledgements = new System.Windows.Forms.TabPage();
            this.labelBuild = new System.Windows.Forms.Label();
            this.labelProductName = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCompanyName = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkWollyGenes = new System.Windows.Forms.LinkLabel();
            this.linkLoreSoft = new System.Windows.Forms.LinkLabel();
            this.lblMapping = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSpellCheck = new System.Windows.Forms.Label();
            this.tabPageFTMCore = new System.Windows.Forms.TabPage();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAck = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabProductInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.tabPageFTMCore.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSysInfo
            // 
            resources.ApplyResources(this.btnSysInfo, "btnSysInfo");
            this.btnSysInfo.Name = "btnSysInfo";
            this.btnSysInfo.Click += new System.EventHandler(this.btnSysInfo_Click);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabProductInfo);
            this.tabControl.Controls.Add(this.tabAcknowledgements);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabProductInfo
            // 
            resources.ApplyResources(this.tabProductInfo, "tabProductInfo");
            this.tabProductInfo.Controls.Add(this.labelBuild);
            this.tabProductInfo.Controls.Add(this.labelProductName);
            this.tabProductInfo.Controls.Add(this.textBoxDescription);
            this.tabProductInfo.Controls.Add(this.logoPictureBox);
            this.tabProductInfo.Controls.Add(this.labelVersion);
            this.tabProductInfo.Controls.Add(this.labelCompanyName);
            this.tabProductInfo.Name = "tabProductInfo";
            this.tabProductInfo.UseVisualStyleBackColor = true;
            // 
            // labelBuild
            // 
            resources.ApplyResources(this.labelBuild, "labelBuild");
            this.labelBuild.Name = "labelBuild";
            // 
            // labelProductName
            // 
            resources.ApplyResources(this.labelProductName, "labelProductName");
            this.labelProductName.Name = "labelProductName";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.TabStop = false;
            // 
            // logoPictureBox
            // 
            resources.ApplyResources(this.logoPictureBox, "logoPictureBox");
            this.logoPictureBox.Image = global::FTM.Properties.Resources.FTMSmallSplash;
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.TabStop = false;
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // labelCompanyName
            // 
            resources.ApplyResources(this.labelCompanyName, "labelCompanyName");
            this.labelCompanyName.Name = "labelCompanyName";
            // 
            // tabAcknowledgements
            // 
            resources.ApplyResources(this.tabAcknowledgements, "tabAcknowledgements");
            this.tabAcknowledgements.Controls.Add(this.linkLabel1);
            this.tabAcknowledgements.Controls.Add(this.linkWollyGenes);
            this.tabAcknowledgements.Controls.Add(this.linkLoreSoft);
            this.tabAcknowledgements.Controls.Add(this.lblMapping);
            this.tabAcknowledgements.Controls.Add(this.label1);
            this.tabAcknowledgements.Controls.Add(this.lblSpellCheck);
            this.tabAcknowledgements.Name = "tabAcknowledgements";
            this.tabAcknowledgements.UseVisualStyleBackColor = true;
            this.tabAcknowledgements.DoubleClick += new System.EventHandler(this.tabAcknowledgements_DoubleClick);
            this.tabAcknowledgements.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tabAcknowledgements_MouseMove);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkWollyGenes
            // 
            resources.ApplyResources(this.linkWollyGenes, "linkWollyGenes");
            this.linkWollyGenes.Name = "linkWollyGenes";
            this.linkWollyGenes.TabStop = true;
            this.linkWollyGenes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // linkLoreSoft
            // 
            resources.ApplyResources(this.linkLoreSoft, "linkLoreSoft");
            this.linkLoreSoft.Name = "linkLoreSoft";
            this.linkLoreSoft.TabStop = true;
            this.linkLoreSoft.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_LinkClicked);
            // 
            // lblMapping
            // 
            resources.ApplyResources(this.lblMapping, "lblMapping");
            this.lblMapping.Name = "lblMapping";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblSpellCheck
            // 
            resources.ApplyResources(this.lblSpellCheck, "lblSpellCheck");
            this.lblSpellCheck.Name = "lblSpellCheck";
            // 
            // tabPageFTMCore
            // 
            resources.ApplyResources(this.tabPageFTMCore, "tabPageFTMCore");
            this.tabPageFTMCore.Controls.Add(this.richTextBox1);
            this.tabPageFTMCore.Name = "tabPageFTMCore";
            this.tabPageFTMCore.UseVisualStyleBackColor = true;
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // btnAck
            // 
            resources.ApplyResources(this.btnAck, "btnAck");
            this.btnAck.Name = "btnAck";
            this.btnAck.Click += new System.EventHandler(this.btnAck_Click);
            // 
            // FTMAboutBox
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAck);
            this.Controls.Add(this.btnSysInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FTMAboutBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tabControl.ResumeLayout(false);
            this.tabProductInfo.ResumeLayout(false);
            this.tabProductInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.tabPageFTMCore.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
