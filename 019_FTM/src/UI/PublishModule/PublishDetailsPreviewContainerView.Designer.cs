namespace FTM.UI.PublishModule {
    partial class PublishDetailsPreviewContainerView {
        private System.ComponentModel.IContainer components;
        private FTM.UI.Common.CaptionPanel captionPanel1;
        private System.Windows.Forms.Panel panelPreviewControl;

        #region Component Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsPreviewContainerView));
            this.captionPanel1 = new FTM.UI.Common.CaptionPanel();
            this.panelPreviewControl = new System.Windows.Forms.Panel();
            this.captionPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // captionPanel1
            // 
            this.captionPanel1.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.captionPanel1.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
            this.captionPanel1.BorderRoundedBottom = false;
            this.captionPanel1.BorderRoundedTop = true;
            this.captionPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.captionPanel1.CaptionFont = null;
            this.captionPanel1.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
            this.captionPanel1.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
            this.captionPanel1.CaptionGradientPaint = false;
            this.captionPanel1.CaptionHeight = 27;
            resources.ApplyResources(this.captionPanel1, "captionPanel1");
            this.captionPanel1.CaptionTextWidth = -1;
            this.captionPanel1.CaptionVisible = true;
            this.captionPanel1.Controls.Add(this.panelPreviewControl);
            this.captionPanel1.FixResize = true;
            this.captionPanel1.Name = "captionPanel1";
            this.captionPanel1.PanelGradientPaint = false;
            // 
            // panelPreviewControl
            // 
            resources.ApplyResources(this.panelPreviewControl, "panelPreviewControl");
            this.panelPreviewControl.Name = "panelPreviewControl";
            // 
            // PublishDetailsPreviewContainerView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.captionPanel1);
            this.Name = "PublishDetailsPreviewContainerView";
            resources.ApplyResources(this, "$this");
            this.captionPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
