namespace FTM.UI.PublishModule
{
    partial class PublishCollectionInfoView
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
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishCollectionInfoView));
            this.imageListChartExamples = new System.Windows.Forms.ImageList(this.components);
            this.captionPanel1 = new FTM.UI.Common.CaptionPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelLinkDescription = new System.Windows.Forms.Label();
            this.linkDestination = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnCreate = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.captionPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListChartExamples
            // 
            this.imageListChartExamples.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListChartExamples, "imageListChartExamples");
            this.imageListChartExamples.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // captionPanel1
            // 
            resources.ApplyResources(this.captionPanel1, "captionPanel1");
            this.captionPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.captionPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.captionPanel1.BorderRoundedBottom = false;
            this.captionPanel1.BorderRoundedTop = true;
            this.captionPanel1.CaptionFont = null;
            this.captionPanel1.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.captionPanel1.CaptionGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
            this.captionPanel1.CaptionGradientPaint = false;
            this.captionPanel1.CaptionHeight = 27;
            this.captionPanel1.CaptionTextWidth = -1;
            this.captionPanel1.CaptionVisible = true;
            this.captionPanel1.Controls.Add(this.flowLayoutPanel1);
            this.captionPanel1.FixResize = false;
            this.captionPanel1.Name = "captionPanel1";
            this.captionPanel1.PanelGradientPaint = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.labelDescription);
            this.flowLayoutPanel1.Controls.Add(this.labelLinkDescription);
            this.flowLayoutPanel1.Controls.Add(this.linkDestination);
            this.flowLayoutPanel1.Controls.Add(this.panel3);
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.SizeChanged += new System.EventHandler(this.flowLayoutPanel1_SizeChanged);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelLinkDescription
            // 
            resources.ApplyResources(this.labelLinkDescription, "labelLinkDescription");
            this.labelLinkDescription.Name = "labelLinkDescription";
            // 
            // linkDestination
            // 
            resources.ApplyResources(this.linkDestination, "linkDestination");
            this.linkDestination.Name = "linkDestination";
            this.linkDestination.TabStop = true;
            this.linkDestination.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.btnCreate);
            this.panel3.Name = "panel3";
            // 
            // btnCreate
            // 
            resources.ApplyResources(this.btnCreate, "btnCreate");
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.MaximumSize = new System.Drawing.Size(192, 192);
            this.pictureBox1.MinimumSize = new System.Drawing.Size(192, 192);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // PublishCollectionInfoView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.captionPanel1);
            this.Name = "PublishCollectionInfoView";
            resources.ApplyResources(this, "$this");
            this.captionPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private FTM.UI.Common.CaptionPanel captionPanel1;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imageListChartExamples;
        private System.Windows.Forms.Label labelLinkDescription;
        private System.Windows.Forms.LinkLabel linkDestination;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnCreate;
    }
}
