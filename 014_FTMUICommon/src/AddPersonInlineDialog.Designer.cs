using System;
using System.Windows.Forms;
using FTM.Data;

using Microsoft.Practices.SmartClient;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.Common
{
    /// <summary>
    /// Add Person Dialog for use via double-clicking an empty avatar in an ancestor or descendent tree
    /// </summary>
    public class AddPersonInlineDialog : AddPersonDialog
    {
       
        #region Constructors

        public AddPersonInlineDialog(WorkItem workitem):base(workitem)
        {

            InitializeComponent();

        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                this._Panel3DInlineEditPanel.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            }



        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPersonInlineDialog));
            this._Panel3DInlineEditPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Panel3DInlineEditPanel
            // 
            this._Panel3DInlineEditPanel.BorderRoundedBottom = true;
            this._Panel3DInlineEditPanel.BorderRoundedTop = true;
            this._Panel3DInlineEditPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this._Panel3DInlineEditPanel, "_Panel3DInlineEditPanel");
            this._Panel3DInlineEditPanel.Controls.SetChildIndex(this.textBoxName, 0);
            this._Panel3DInlineEditPanel.Controls.SetChildIndex(this.comboBoxSex, 0);
            // 
            // AddPersonInlineDialog
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AddPersonInlineDialog";
            this.Controls.SetChildIndex(this._Panel3DInlineEditPanel, 0);
            this._Panel3DInlineEditPanel.ResumeLayout(false);
            this._Panel3DInlineEditPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
