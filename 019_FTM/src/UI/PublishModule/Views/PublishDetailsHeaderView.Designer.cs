using System.Drawing;
namespace FTM.UI.PublishModule.Views
{
    partial class PublishDetailsHeaderView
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsHeaderView));
            this.buttonActualSize = new System.Windows.Forms.Button();
            this.buttonFitToView = new System.Windows.Forms.Button();
            this.comboBoxZoom = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelPageCountNumber = new System.Windows.Forms.Label();
            this.labelPaperSize = new System.Windows.Forms.Label();
            this.labelChartSize = new System.Windows.Forms.Label();
            this.checkBox_PosterBageBreaks = new System.Windows.Forms.CheckBox();
            this.imageList_PosterViewStyles = new System.Windows.Forms.ImageList(this.components);
            this.labelPages = new System.Windows.Forms.Label();
            this.labelSize = new System.Windows.Forms.Label();
            this.labelForChartSize = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bottomBorder = new System.Windows.Forms.Label();
            this.checkBox_smartSnapping = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonActualSize
            // 
            resources.ApplyResources(this.buttonActualSize, "buttonActualSize");
            this.buttonActualSize.Name = "buttonActualSize";
            this.toolTip1.SetToolTip(this.buttonActualSize, resources.GetString("buttonActualSize.ToolTip"));
            this.buttonActualSize.UseVisualStyleBackColor = true;
            this.buttonActualSize.Click += new System.EventHandler(this.buttonActualSize_Click);
            // 
            // buttonFitToView
            // 
            resources.ApplyResources(this.buttonFitToView, "buttonFitToView");
            this.buttonFitToView.Name = "buttonFitToView";
            this.toolTip1.SetToolTip(this.buttonFitToView, resources.GetString("buttonFitToView.ToolTip"));
            this.buttonFitToView.UseVisualStyleBackColor = true;
            this.buttonFitToView.Click += new System.EventHandler(this.buttonFitToView_Click);
            // 
            // comboBoxZoom
            // 
            this.comboBoxZoom.FormattingEnabled = true;
            this.comboBoxZoom.Items.AddRange(new object[] {
            resources.GetString("comboBoxZoom.Items"),
            resources.GetString("comboBoxZoom.Items1"),
            resources.GetString("comboBoxZoom.Items2"),
            resources.GetString("comboBoxZoom.Items3"),
            resources.GetString("comboBoxZoom.Items4"),
            resources.GetString("comboBoxZoom.Items5"),
            resources.GetString("comboBoxZoom.Items6"),
            resources.GetString("comboBoxZoom.Items7"),
            resources.GetString("comboBoxZoom.Items8"),
            resources.GetString("comboBoxZoom.Items9"),
            resources.GetString("comboBoxZoom.Items10"),
            resources.GetString("comboBoxZoom.Items11"),
            resources.GetString("comboBoxZoom.Items12"),
            resources.GetString("comboBoxZoom.Items13"),
            resources.GetString("comboBoxZoom.Items14"),
            resources.GetString("comboBoxZoom.Items15"),
            resources.GetString("comboBoxZoom.Items16"),
            resources.GetString("comboBoxZoom.Items17")});
            resources.ApplyResources(this.comboBoxZoom, "comboBoxZoom");
            this.comboBoxZoom.Name = "comboBoxZoom";
            this.toolTip1.SetToolTip(this.comboBoxZoom, resources.GetString("comboBoxZoom.ToolTip"));
            this.comboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.comboBoxZoom_SelectedIndexChanged);
            this.comboBoxZoom.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxZoom_KeyUp);
            this.comboBoxZoom.Leave += new System.EventHandler(this.comboBoxZoom_Leave);
            // 
            // labelPageCountNumber
            // 
            resources.ApplyResources(this.labelPageCountNumber, "labelPageCountNumber");
            this.labelPageCountNumber.Name = "labelPageCountNumber";
            this.toolTip1.SetToolTip(this.labelPageCountNumber, resources.GetString("labelPageCountNumber.ToolTip"));
            // 
            // labelPaperSize
            // 
            resources.ApplyResources(this.labelPaperSize, "labelPaperSize");
            this.labelPaperSize.Name = "labelPaperSize";
            this.toolTip1.SetToolTip(this.labelPaperSize, resources.GetString("labelPaperSize.ToolTip"));
            // 
            // labelChartSize
            // 
            resources.ApplyResources(this.labelChartSize, "labelChartSize");
            this.labelChartSize.Name = "labelChartSize";
            this.toolTip1.SetToolTip(this.labelChartSize, resources.GetString("labelChartSize.ToolTip"));
            // 
            // checkBox_PosterBageBreaks
            // 
            resources.ApplyResources(this.checkBox_PosterBageBreaks, "checkBox_PosterBageBreaks");
            this.checkBox_PosterBageBreaks.Checked = true;
            this.checkBox_PosterBageBreaks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_PosterBageBreaks.ImageList = this.imageList_PosterViewStyles;
            this.checkBox_PosterBageBreaks.Name = "checkBox_PosterBageBreaks";
            this.toolTip1.SetToolTip(this.checkBox_PosterBageBreaks, resources.GetString("checkBox_PosterBageBreaks.ToolTip"));
            this.checkBox_PosterBageBreaks.UseVisualStyleBackColor = false;
            this.checkBox_PosterBageBreaks.CheckedChanged += new System.EventHandler(this.checkBox_PosterBageBreaks_CheckedChanged);
            this.checkBox_PosterBageBreaks.CheckStateChanged += new System.EventHandler(this.checkBox_PosterBageBreaks_CheckStateChanged);
            // 
            // imageList_PosterViewStyles
            // 
            this.imageList_PosterViewStyles.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_PosterViewStyles.ImageStream")));
            this.imageList_PosterViewStyles.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_PosterViewStyles.Images.SetKeyName(0, "Poster_Page_Breaks.png");
            this.imageList_PosterViewStyles.Images.SetKeyName(1, "Poster_Continuous.png");
            // 
            // labelPages
            // 
            resources.ApplyResources(this.labelPages, "labelPages");
            this.labelPages.Name = "labelPages";
            // 
            // labelSize
            // 
            resources.ApplyResources(this.labelSize, "labelSize");
            this.labelSize.Name = "labelSize";
            // 
            // labelForChartSize
            // 
            resources.ApplyResources(this.labelForChartSize, "labelForChartSize");
            this.labelForChartSize.Name = "labelForChartSize";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.labelPages);
            this.flowLayoutPanel1.Controls.Add(this.labelPageCountNumber);
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.labelSize);
            this.flowLayoutPanel1.Controls.Add(this.labelPaperSize);
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.labelForChartSize);
            this.flowLayoutPanel1.Controls.Add(this.labelChartSize);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // bottomBorder
            // 
            this.bottomBorder.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.bottomBorder, "bottomBorder");
            this.bottomBorder.Name = "bottomBorder";
            // 
            // checkBox_smartSnapping
            // 
            resources.ApplyResources(this.checkBox_smartSnapping, "checkBox_smartSnapping");
            this.checkBox_smartSnapping.Name = "checkBox_smartSnapping";
            this.checkBox_smartSnapping.UseVisualStyleBackColor = true;
            this.checkBox_smartSnapping.CheckedChanged += new System.EventHandler(this.checkBox_smartSnapping_CheckedChanged);
            // 
            // PublishDetailsHeaderView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(228)))), ((int)(((byte)(208)))));
            this.Controls.Add(this.checkBox_smartSnapping);
            this.Controls.Add(this.checkBox_PosterBageBreaks);
            this.Controls.Add(this.bottomBorder);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.buttonActualSize);
            this.Controls.Add(this.buttonFitToView);
            this.Controls.Add(this.comboBoxZoom);
            this.Name = "PublishDetailsHeaderView";
            resources.ApplyResources(this, "$this");
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonActualSize;
        private System.Windows.Forms.Button buttonFitToView;
        private System.Windows.Forms.ComboBox comboBoxZoom;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelPageCountNumber;
        private System.Windows.Forms.Label labelPages;
        private System.Windows.Forms.Label labelPaperSize;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.Label labelChartSize;
        private System.Windows.Forms.Label labelForChartSize;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label bottomBorder;
        private System.Windows.Forms.CheckBox checkBox_PosterBageBreaks;
        private System.Windows.Forms.ImageList imageList_PosterViewStyles;
        private System.Windows.Forms.CheckBox checkBox_smartSnapping;
    }
}
