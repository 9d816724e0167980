/*
 * Dialog for adding or editing a web link made of a name and an address. Callers fill it through
 * the WebLink or WebLinkData setter, and later read WebLinkData, whose getter copies the current
 * text of both boxes back into the same object. Each text edit marks the dialog as changed and
 * re-evaluates the buttons. Leaving the address box also rewrites a valid address into its
 * absolute URI form. OK is enabled only when the address is valid, the name is non-empty and
 * something was edited since the form loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using FTM.Shared;
using FTM.Shared.Controls;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class AddEditWebLinkDialog : Form
    {
        private HiddenMenuManager _hiddenMenu;

        /// <summary>
        /// Set by every text change after load; the Load handler resets it so text filled in before
        /// showing does not count as an edit.
        /// </summary>
        private bool _textChanged;

        private IWebLink _webLink;

        private WebLinkData _webLinkData;

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private Label lblWebAddress;
        public TextBox txtWebbAddress;
        private ImageList imageList;
        private Button btnHelp;
        private HelpProvider helpProvider;
        public TextBox txtLinkName;
        private Label lblLinkName;
        private Button btnViewWebLink;
        private ToolTip toolTip1;

        public IWebLink WebLink
        {
            set
            {
                _webLink = value;
                _webLinkData = new WebLinkData(value);
                // Routes through the WebLinkData setter so both text boxes are filled from the new
                // wrapper.
                WebLinkData = _webLinkData;
            }
        }

        public WebLinkData WebLinkData
        {
            get
            {
                if (_webLinkData == null)
                {
                    _webLinkData = new WebLinkData();
                }
                // Name and URL are overwritten on every read, so the returned object always
                // mirrors the boxes' current text.
                _webLinkData.Name = txtLinkName.Text;
                _webLinkData.URL = txtWebbAddress.Text;
                return _webLinkData;
            }
            set
            {
                _webLinkData = value;
                txtLinkName.Text = _webLinkData.Name;
                txtWebbAddress.Text = _webLinkData.URL;
                // Selects the whole address so typing replaces it.
                txtWebbAddress.Select(0, txtWebbAddress.Text.Length);
            }
        }

        public string DialogTitle
        {
            set
            {
                Text = value;
            }
        }

        #region private methods
        public AddEditWebLinkDialog()
        {
            InitializeComponent();

            btnViewWebLink.Image = GlobalResources.rpane_weblinks;

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            txtWebbAddress.Select(txtWebbAddress.Text.Length, 0);

            _hiddenMenu = new HiddenMenuManager(this);
        }

        // Called when form is loaded.
        private void AddEditWebLinkDialog_Load(object sender, EventArgs e)
        {
            // Filling the boxes before the form is shown raises TextChanged, so the flag is
            // cleared here and OK starts disabled.
            _textChanged = false;
            EnableButtons(false);

        }

        // Called when [F1] is pressed.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens help whatever the base handling returned, and the key is then reported as
            // handled.
            bool rtn = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                rtn = true;
            }
            return rtn;
        }

        // Called when edit control's text has changed.
        void text_TextChanged(object sender, EventArgs e)
        {
            _textChanged = true;
            // Passes false so the address is not rewritten while the user is still typing it.
            EnableButtons(false);
        }

        // Called when web address is edited.
        private void txtWebbAddress_Leave(object sender, EventArgs e)
        {
            EnableButtons(true);
        }

        // Called when the view link button is pressed.
        private void btnViewWebLink_Click(object sender, EventArgs e)
        {
            Utils.OpenUrlInBrowser(txtWebbAddress.Text);
        }

        // Called when [HELP] button is clicked.
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Shared.HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        // Enables OK button when the web address is valid.
        private void EnableButtons(bool updateWebAddress)
        {
            // Update the web address if new one specified.
            Uri webUri;
            bool isValidUrl = Utils.IsValidUrl(txtWebbAddress.Text, out webUri);
            if (updateWebAddress && isValidUrl && !txtWebbAddress.Text.Equals(webUri.AbsoluteUri, StringComparison.InvariantCultureIgnoreCase))
            {
                txtWebbAddress.Text = webUri.AbsoluteUri;
            }
            btnViewWebLink.Enabled = isValidUrl;
            bool validName = txtLinkName.Text.Length > 0;
            // The view button needs only a valid address, but OK also needs a name and an edit.
            btnOK.Enabled = isValidUrl && validName && _textChanged;
        }

        // Called when the form is to be closed.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The hidden menu is cleaned up before the designer components are disposed.
                if (_hiddenMenu != null)
                    _hiddenMenu.Cleanup();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Creates and lays out the dialog's controls.
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddEditWebLinkDialog));
            btnOK = new Button();
            btnCancel = new Button();
            lblWebAddress = new Label();
            txtWebbAddress = new TextBox();
            imageList = new ImageList(components);
            btnHelp = new Button();
            helpProvider = new HelpProvider();
            txtLinkName = new TextBox();
            lblLinkName = new Label();
            btnViewWebLink = new Button();
            toolTip1 = new ToolTip(components);
            SuspendLayout();

            // btnOK
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            helpProvider.SetShowHelp(btnOK, (bool)resources.GetObject("btnOK.ShowHelp"));
            btnOK.UseVisualStyleBackColor = true;

            // btnCancel
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            helpProvider.SetShowHelp(btnCancel, (bool)resources.GetObject("btnCancel.ShowHelp"));
            btnCancel.UseVisualStyleBackColor = true;

            // lblWebAddress
            resources.ApplyResources(lblWebAddress, "lblWebAddress");
            lblWebAddress.Name = "lblWebAddress";
            helpProvider.SetShowHelp(lblWebAddress, (bool)resources.GetObject("lblWebAddress.ShowHelp"));

            // txtWebbAddress
            txtWebbAddress.AcceptsReturn = true;
            resources.ApplyResources(txtWebbAddress, "txtWebbAddress");
            txtWebbAddress.Name = "txtWebbAddress";
            helpProvider.SetShowHelp(txtWebbAddress, (bool)resources.GetObject("txtWebbAddress.ShowHelp"));
            txtWebbAddress.TextChanged += new EventHandler(text_TextChanged);
            txtWebbAddress.Leave += new EventHandler(txtWebbAddress_Leave);

            // imageList
            imageList.ColorDepth = ColorDepth.Depth24Bit;
            resources.ApplyResources(imageList, "imageList");
            imageList.TransparentColor = Color.Fuchsia;

            // btnHelp
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            helpProvider.SetShowHelp(btnHelp, (bool)resources.GetObject("btnHelp.ShowHelp"));
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);

            // txtLinkName
            txtLinkName.AcceptsReturn = true;
            resources.ApplyResources(txtLinkName, "txtLinkName");
            txtLinkName.Name = "txtLinkName";
            helpProvider.SetShowHelp(txtLinkName, (bool)resources.GetObject("txtLinkName.ShowHelp"));
            txtLinkName.TextChanged += new EventHandler(text_TextChanged);

            // lblLinkName
            resources.ApplyResources(lblLinkName, "lblLinkName");
            lblLinkName.Name = "lblLinkName";
            helpProvider.SetShowHelp(lblLinkName, (bool)resources.GetObject("lblLinkName.ShowHelp"));

            // btnViewWebLink
            resources.ApplyResources(btnViewWebLink, "btnViewWebLink");
            btnViewWebLink.FlatAppearance.BorderColor = Color.Silver;
            btnViewWebLink.Name = "btnViewWebLink";
            toolTip1.SetToolTip(btnViewWebLink, resources.GetString("btnViewWebLink.ToolTip"));
            btnViewWebLink.UseVisualStyleBackColor = true;
            btnViewWebLink.Click += new EventHandler(btnViewWebLink_Click);

            // AddEditWebLinkDialog
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnViewWebLink);
            Controls.Add(txtLinkName);
            Controls.Add(lblLinkName);
            Controls.Add(btnHelp);
            Controls.Add(txtWebbAddress);
            Controls.Add(lblWebAddress);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddEditWebLinkDialog";
            helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            ShowInTaskbar = false;
            Load += new EventHandler(AddEditWebLinkDialog_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion //private methods
    }
}
