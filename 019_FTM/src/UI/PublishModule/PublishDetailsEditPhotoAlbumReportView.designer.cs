using System.Windows.Forms;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule
{
    partial class PublishDetailsEditPhotoAlbumReportView
    {
        private System.ComponentModel.IContainer components;

        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.NumericUpDown spinPhotosPerRow;
        private System.Windows.Forms.Label labelGenerations;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxUsePersonPhotos;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.CheckBox checkBoxIncludeMediaDate;
        private System.Windows.Forms.CheckBox checkBoxIncludeMediaDescription;
        private System.Windows.Forms.ComboBox comboBoxReportType;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox checkBoxIncludePrivateMedia;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditPhotoAlbumReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.spinPhotosPerRow = new System.Windows.Forms.NumericUpDown();
            this.labelGenerations = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxUsePersonPhotos = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeMediaDate = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeMediaDescription = new System.Windows.Forms.CheckBox();
            this.comboBoxReportType = new System.Windows.Forms.ComboBox();
            this.labelType = new System.Windows.Forms.Label();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.checkBoxIncludePrivateMedia = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinPhotosPerRow)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
            // 
            // labelChartTitle
            // 
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            // 
            // chkPreparerInfo
            // 
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.UseVisualStyleBackColor = true;
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.UseVisualStyleBackColor = true;
            // 
            // formCreator
            // 
            resources.ApplyResources(this.formCreator, "formCreator");
            // 
            // watermarkControl
            // 
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            // 
            // txtReportTitle
            // 
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
            // 
            // toolStripExChartOptionsStrip
            // 
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFonts,
            this.toolStripButtonHeaderFooter,
            this.toolStripSeparator1,
            this.toolStripButtonPageSetup,
            this.toolStripButtonSaveSettings,
            this.toolStripButtonUseSettings,
            this.toolStripButtonSaveChart,
            this.toolStripSeparator2});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            this.toolStripExChartOptionsStrip.TabStop = true;
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonHeaderFooter
            // 
            this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonPageSetup
            // 
            this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonUseSettings
            // 
            this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // spinPhotosPerRow
            // 
            this.spinPhotosPerRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.spinPhotosPerRow, "spinPhotosPerRow");
            this.spinPhotosPerRow.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.spinPhotosPerRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinPhotosPerRow.Name = "spinPhotosPerRow";
            this.spinPhotosPerRow.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.spinPhotosPerRow.ValueChanged += new System.EventHandler(this.spinPhotosPerRow_ValueChanged);
            // 
            // labelGenerations
            // 
            resources.ApplyResources(this.labelGenerations, "labelGenerations");
            this.labelGenerations.Name = "labelGenerations";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // checkBoxUsePersonPhotos
            // 
            resources.ApplyResources(this.checkBoxUsePersonPhotos, "checkBoxUsePersonPhotos");
            this.checkBoxUsePersonPhotos.Name = "checkBoxUsePersonPhotos";
            this.checkBoxUsePersonPhotos.UseVisualStyleBackColor = true;
            this.checkBoxUsePersonPhotos.CheckedChanged += new System.EventHandler(this.checkBoxUsePersonPhotos_CheckedChanged);
            // 
            // checkBoxIncludeMediaDate
            // 
            resources.ApplyResources(this.checkBoxIncludeMediaDate, "checkBoxIncludeMediaDate");
            this.checkBoxIncludeMediaDate.Name = "checkBoxIncludeMediaDate";
            this.checkBoxIncludeMediaDate.UseVisualStyleBackColor = true;
            this.checkBoxIncludeMediaDate.CheckedChanged += new System.EventHandler(this.checkBoxIncludeMediaDate_CheckedChanged);
            // 
            // checkBoxIncludeMediaDescription
            // 
            resources.ApplyResources(this.checkBoxIncludeMediaDescription, "checkBoxIncludeMediaDescription");
            this.checkBoxIncludeMediaDescription.Name = "checkBoxIncludeMediaDescription";
            this.checkBoxIncludeMediaDescription.UseVisualStyleBackColor = true;
            this.checkBoxIncludeMediaDescription.CheckedChanged += new System.EventHandler(this.checkBoxIncludeMediaDescription_CheckedChanged);
            // 
            // comboBoxReportType
            // 
            this.comboBoxReportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReportType.FormattingEnabled = true;
            this.comboBoxReportType.Items.AddRange(new object[] {
            resources.GetString("comboBoxReportType.Items"),
            resources.GetString("comboBoxReportType.Items1"),
            resources.GetString("comboBoxReportType.Items2")});
            resources.ApplyResources(this.comboBoxReportType, "comboBoxReportType");
            this.comboBoxReportType.Name = "comboBoxReportType";
            this.comboBoxReportType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReportType_SelectedIndexChanged);
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // checkBoxIncludePrivateMedia
            // 
            resources.ApplyResources(this.checkBoxIncludePrivateMedia, "checkBoxIncludePrivateMedia");
            this.checkBoxIncludePrivateMedia.Name = "checkBoxIncludePrivateMedia";
            this.checkBoxIncludePrivateMedia.UseVisualStyleBackColor = true;
            this.checkBoxIncludePrivateMedia.CheckedChanged += new System.EventHandler(this.checkBoxIncludePrivateMedia_CheckedChanged);
            // 
            // PublishDetailsEditPhotoAlbumReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.comboBoxReportType);
            this.Controls.Add(this.checkBoxIncludeMediaDescription);
            this.Controls.Add(this.checkBoxIncludePrivateMedia);
            this.Controls.Add(this.checkBoxIncludeMediaDate);
            this.Controls.Add(this.checkBoxUsePersonPhotos);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.spinPhotosPerRow);
            this.Controls.Add(this.labelGenerations);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.labelChartTitle);
            this.Name = "PublishDetailsEditPhotoAlbumReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.labelGenerations, 0);
            this.Controls.SetChildIndex(this.spinPhotosPerRow, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.checkBoxUsePersonPhotos, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeMediaDate, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludePrivateMedia, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeMediaDescription, 0);
            this.Controls.SetChildIndex(this.comboBoxReportType, 0);
            this.Controls.SetChildIndex(this.labelType, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinPhotosPerRow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
