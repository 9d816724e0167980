/*
 * Derives an inline add-person dialog from AddPersonDialog and adds one checkbox, chkParent, which
 * starts checked. The caller can hide that checkbox, which also shrinks the form, and reads
 * NewFamily as its inverted state. On load the form colours the inline panel from the shared
 * settings and, when needed, moves itself up so its bottom edge stays on screen.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;


using Microsoft.Practices.SmartClient;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using FTM.Shared;

namespace FTM.UI.Common
{
    public class AddPersonInlineDialog2 : AddPersonDialog
    {
        private System.Windows.Forms.CheckBox chkParent;
        public bool ShowParentOption
        {
            set
            {
                this.chkParent.Visible = value;
                // Each assignment of false takes 26 pixels off the height, while true leaves the
                // height as it is.
                this.Height = this.Height - (value ? 0 : 26);
            }
        }
        public bool NewFamily
        {
            get
            {
                // Because chkParent starts checked, NewFamily is false unless the user clears the
                // box.
                return !this.chkParent.Checked;
            }
        }
        #region Constructors

        public AddPersonInlineDialog2(WorkItem workitem)
            : base(workitem)
        {

            InitializeComponent();

        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                this._Panel3DInlineEditPanel.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            }

            //ensure the dialog displays on the screen
            int bottom = Math.Min(Application.OpenForms[0].Bottom, SystemInformation.VirtualScreen.Height);
            // The limit is the lower of the first open form's bottom and the virtual screen
            // height; for example, with a limit of 800 and Bottom at 860, Top moves up by 60.
            if (this.Bottom > bottom)
            {
                this.Top -= (this.Bottom - bottom);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPersonInlineDialog2));
            this.chkParent = new System.Windows.Forms.CheckBox();
            this._Panel3DInlineEditPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Panel3DInlineEditPanel
            // 
            resources.ApplyResources(this._Panel3DInlineEditPanel, "_Panel3DInlineEditPanel");
            this._Panel3DInlineEditPanel.BorderRoundedBottom = true;
            this._Panel3DInlineEditPanel.BorderRoundedTop = true;
            this._Panel3DInlineEditPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._Panel3DInlineEditPanel.Controls.Add(this.chkParent);
            resources.ApplyResources(this._Panel3DInlineEditPanel, "_Panel3DInlineEditPanel");
            this._Panel3DInlineEditPanel.Controls.SetChildIndex(this.chkParent, 0);
            this._Panel3DInlineEditPanel.Controls.SetChildIndex(this.comboBoxSex, 0);
            this._Panel3DInlineEditPanel.Controls.SetChildIndex(this.textBoxName, 0);
            // 
            // chkParent
            // 
            this.chkParent.Checked = true;
            this.chkParent.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkParent, "chkParent");
            this.chkParent.Name = "chkParent";
            this.chkParent.UseVisualStyleBackColor = true;
            // 
            // AddPersonInlineDialog2
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AddPersonInlineDialog2";
            this.Controls.SetChildIndex(this._Panel3DInlineEditPanel, 0);
            this._Panel3DInlineEditPanel.ResumeLayout(false);
            this._Panel3DInlineEditPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
