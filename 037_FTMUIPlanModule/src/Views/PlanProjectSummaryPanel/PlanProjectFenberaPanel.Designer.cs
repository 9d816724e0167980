using FTM.UI.Common;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel
{
  partial class PlanProjectFenberaPanel
  {
    private IContainer components = null;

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
      this.panelSummary = new FTM.UI.Common.CaptionPanel();
      this._elementHost = new System.Windows.Forms.Integration.ElementHost();
      this._fenberaWidget = new FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera.FenberaWidget();
      this.panelSummary.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelSummary
      // 
      this.panelSummary.AnimationEnabled = true;
      this.panelSummary.AnimationHeightStep = 30;
      this.panelSummary.AnimationInterval = 10;
      this.panelSummary.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
      this.panelSummary.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
      this.panelSummary.BorderRoundedBottom = true;
      this.panelSummary.BorderRoundedTop = true;
      this.panelSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelSummary.CaptionFont = null;
      this.panelSummary.CaptionForeColor = System.Drawing.Color.FromArgb(32, 64, 96);
      this.panelSummary.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
      this.panelSummary.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
      this.panelSummary.CaptionGradientPaint = false;
      this.panelSummary.CaptionHeight = 27;
      this.panelSummary.CaptionText = "FamilySync® - Access Via Fenbera";
      this.panelSummary.CaptionTextWidth = -1;
      this.panelSummary.CaptionVisible = true;
      this.panelSummary.Controls.Add(this._elementHost);
      this.panelSummary.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelSummary.Exapandable = false;
      this.panelSummary.ExpanderShiftX = -10;
      this.panelSummary.ExpanderShiftY = 4;
      this.panelSummary.ExpanderVisibility = false;
      this.panelSummary.FixResize = true;
      this.panelSummary.ForeColor = System.Drawing.SystemColors.ControlText;
      this.panelSummary.IsEnlarged = false;
      this.panelSummary.IsEnlargerEnabled = false;
      this.panelSummary.IsExpanded = true;
      this.panelSummary.Location = new System.Drawing.Point(0, 0);
      this.panelSummary.Margin = new System.Windows.Forms.Padding(4);
      this.panelSummary.Name = "panelSummary";
      this.panelSummary.Padding = new System.Windows.Forms.Padding(0, 37, 0, 0);
      this.panelSummary.PanelGradientPaint = false;
      this.panelSummary.Size = new System.Drawing.Size(385, 246);
      this.panelSummary.TabIndex = 23;
      this.panelSummary.Text = "FamilySync® - Access Via Fenbera";
      // 
      // _elementHost
      // 
      this._elementHost.BackColorTransparent = true;
      this._elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
      this._elementHost.Location = new System.Drawing.Point(0, 37);
      this._elementHost.Margin = new System.Windows.Forms.Padding(4);
      this._elementHost.Name = "_elementHost";
      this._elementHost.Size = new System.Drawing.Size(385, 209);
      this._elementHost.TabIndex = 0;
      this._elementHost.ChildChanged += new System.EventHandler<System.Windows.Forms.Integration.ChildChangedEventArgs>(this.ElementHost_ChildChanged);
      this._elementHost.Child = this._fenberaWidget;
      // 
      // PlanProjectFenberaPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelSummary);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "PlanProjectFenberaPanel";
      this.Size = new System.Drawing.Size(385, 246);
      this.panelSummary.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    public CaptionPanel panelSummary;
    private System.Windows.Forms.Integration.ElementHost _elementHost;
    private Fenbera.FenberaWidget _fenberaWidget;

  }
}
