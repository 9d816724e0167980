/*
 * Windows Forms control that adds a tool strip with one fonts button to the inherited publish
 * report editor. The constructor builds the controls, gives the strip a square-edged renderer and
 * sets the button image, all while bInitializing is true. A button click goes to the inherited
 * OnSelectFonts, and a presenter change passes the presenter's work item to the watermark control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using FTM.Shared.Logging;
using FTM.Workspace.Publish.Reports;

namespace FTM.UI.PublishModule.Views
{
    public partial class BaseBookIndexReportView : BasePublishDetailsEditReportView
    {
        private IContainer components;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonFonts;

        public BaseBookIndexReportView()
        {
            bInitializing = true;
            InitializeComponent();

            // set up the look and feel of the tool strip
            ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
            // Square corners instead of the professional renderer's default rounded ones.
            renderer.RoundedEdges = false;
            this.toolStripExChartOptionsStrip.Renderer = renderer;

            // set up images on tool strip buttons
            toolStripButtonFonts.Image = GlobalResources.publish_fonts;

            bInitializing = false;
        }

        protected void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        protected override void OnPresenterChanged()
        {
            // Base handling runs first, then the watermark control takes the new presenter's work
            // item.
            base.OnPresenterChanged();
            this.watermarkControl.WorkItem = this.Presenter.WorkItem;
        }

        protected override void Dispose(bool disposing)
        {
            // Container components are released only on explicit disposal, not during
            // finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseBookIndexReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripExChartOptionsStrip
            // 
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFonts});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // BaseBookIndexReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Name = "BaseBookIndexReportView";
            resources.ApplyResources(this, "$this");
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
