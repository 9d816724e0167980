using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
namespace FTM.UI.Common
{
    public partial class UpdateAvailableDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.LinkLabel linkLabelUpdateInfo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private RadioButton radioButtonRemindMeLater;
        private RadioButton radioButtonUpdateNow;
        private RadioButton radioButtonSkipUpdate;
        private RadioButton radioButtonInTwoWeeks;
        private RadioButton radioButtonTomorrow;
        private RadioButton radioButtonOnNextStartup;
        private Label udpateRequiredLabel;
        private Panel panel1;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateAvailableDialog));
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.linkLabelUpdateInfo = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonInTwoWeeks = new System.Windows.Forms.RadioButton();
            this.radioButtonOnNextStartup = new System.Windows.Forms.RadioButton();
            this.radioButtonTomorrow = new System.Windows.Forms.RadioButton();
            this.udpateRequiredLabel = new System.Windows.Forms.Label();
            this.radioButtonSkipUpdate = new System.Windows.Forms.RadioButton();
            this.radioButtonRemindMeLater = new System.Windows.Forms.RadioButton();
            this.radioButtonUpdateNow = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonUpdate
            // 
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // linkLabelUpdateInfo
            // 
            resources.ApplyResources(this.linkLabelUpdateInfo, "linkLabelUpdateInfo");
            this.linkLabelUpdateInfo.Name = "linkLabelUpdateInfo";
            this.linkLabelUpdateInfo.TabStop = true;
            this.linkLabelUpdateInfo.UseCompatibleTextRendering = true;
            this.linkLabelUpdateInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpdateInfo_LinkClicked);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.udpateRequiredLabel);
            this.groupBox1.Controls.Add(this.radioButtonSkipUpdate);
            this.groupBox1.Controls.Add(this.radioButtonRemindMeLater);
            this.groupBox1.Controls.Add(this.radioButtonUpdateNow);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.radioButtonInTwoWeeks);
            this.panel1.Controls.Add(this.radioButtonOnNextStartup);
            this.panel1.Controls.Add(this.radioButtonTomorrow);
            this.panel1.Name = "panel1";
            // 
            // radioButtonInTwoWeeks
            // 
            resources.ApplyResources(this.radioButtonInTwoWeeks, "radioButtonInTwoWeeks");
            this.radioButtonInTwoWeeks.Name = "radioButtonInTwoWeeks";
            this.radioButtonInTwoWeeks.UseVisualStyleBackColor = true;
            // 
            // radioButtonOnNextStartup
            // 
            resources.ApplyResources(this.radioButtonOnNextStartup, "radioButtonOnNextStartup");
            this.radioButtonOnNextStartup.Checked = true;
            this.radioButtonOnNextStartup.Name = "radioButtonOnNextStartup";
            this.radioButtonOnNextStartup.TabStop = true;
            this.radioButtonOnNextStartup.UseVisualStyleBackColor = true;
            // 
            // radioButtonTomorrow
            // 
            resources.ApplyResources(this.radioButtonTomorrow, "radioButtonTomorrow");
            this.radioButtonTomorrow.Name = "radioButtonTomorrow";
            this.radioButtonTomorrow.UseVisualStyleBackColor = true;
            // 
            // udpateRequiredLabel
            // 
            resources.ApplyResources(this.udpateRequiredLabel, "udpateRequiredLabel");
            this.udpateRequiredLabel.ForeColor = System.Drawing.Color.Red;
            this.udpateRequiredLabel.Name = "udpateRequiredLabel";
            // 
            // radioButtonSkipUpdate
            // 
            resources.ApplyResources(this.radioButtonSkipUpdate, "radioButtonSkipUpdate");
            this.radioButtonSkipUpdate.Name = "radioButtonSkipUpdate";
            this.radioButtonSkipUpdate.UseVisualStyleBackColor = true;
            // 
            // radioButtonRemindMeLater
            // 
            resources.ApplyResources(this.radioButtonRemindMeLater, "radioButtonRemindMeLater");
            this.radioButtonRemindMeLater.Name = "radioButtonRemindMeLater";
            this.radioButtonRemindMeLater.UseVisualStyleBackColor = true;
            this.radioButtonRemindMeLater.CheckedChanged += new System.EventHandler(this.radioButtonRemindMeLater_CheckedChanged);
            // 
            // radioButtonUpdateNow
            // 
            resources.ApplyResources(this.radioButtonUpdateNow, "radioButtonUpdateNow");
            this.radioButtonUpdateNow.Checked = true;
            this.radioButtonUpdateNow.Name = "radioButtonUpdateNow";
            this.radioButtonUpdateNow.TabStop = true;
            this.radioButtonUpdateNow.UseVisualStyleBackColor = true;
            // 
            // UpdateAvailableDialog
            // 
            this.AcceptButton = this.buttonUpdate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.linkLabelUpdateInfo);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonUpdate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateAvailableDialog";
            this.ShowIcon = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
