namespace FTM.UI.Common.RichTextEditor
{
  partial class RichTextEditor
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichTextEditor));
      this.lblSizeText = new System.Windows.Forms.Label();
      this.tipSize = new System.Windows.Forms.ToolTip(this.components);
      this.tbarZoomFactor = new System.Windows.Forms.TrackBar();
      this.lblSizeBarUsed = new System.Windows.Forms.Label();
      this.lblSizeBarBg = new System.Windows.Forms.Label();
      this.dlgColor = new System.Windows.Forms.ColorDialog();
      this.panelTrackBar = new System.Windows.Forms.Panel();
      this.panelSize = new System.Windows.Forms.Panel();
      this.toolStrip1 = new FTM.Shared.Controls.ToolStripEx();
      this.tsbPrivate = new System.Windows.Forms.ToolStripButton();
      this.tsbBold = new System.Windows.Forms.ToolStripButton();
      this.tsbItalic = new System.Windows.Forms.ToolStripButton();
      this.tsbUnderline = new System.Windows.Forms.ToolStripButton();
      this.tsbBullets = new System.Windows.Forms.ToolStripButton();
      this.tsbSymbols = new System.Windows.Forms.ToolStripButton();
      this.tsbColor = new System.Windows.Forms.ToolStripButton();
      this.tsbSpellCheck = new System.Windows.Forms.ToolStripButton();
      this.tsbPrint = new System.Windows.Forms.ToolStripButton();
      this.rtb = new RichTextBoxEx();
      ((System.ComponentModel.ISupportInitialize)(this.tbarZoomFactor)).BeginInit();
      this.panelTrackBar.SuspendLayout();
      this.panelSize.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblSizeText
      // 
      resources.ApplyResources(this.lblSizeText, "lblSizeText");
      this.lblSizeText.Name = "lblSizeText";
      // 
      // tbarZoomFactor
      // 
      resources.ApplyResources(this.tbarZoomFactor, "tbarZoomFactor");
      this.tbarZoomFactor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(220)))), ((int)(((byte)(238)))));
      this.tbarZoomFactor.LargeChange = 1;
      this.tbarZoomFactor.Maximum = 3;
      this.tbarZoomFactor.Name = "tbarZoomFactor";
      this.tbarZoomFactor.TickStyle = System.Windows.Forms.TickStyle.None;
      this.tipSize.SetToolTip(this.tbarZoomFactor, resources.GetString("tbarZoomFactor.ToolTip"));
      this.tbarZoomFactor.Value = 1;
      this.tbarZoomFactor.Scroll += new System.EventHandler(this.tbarZoomFactor_Scroll);
      // 
      // lblSizeBarUsed
      // 
      resources.ApplyResources(this.lblSizeBarUsed, "lblSizeBarUsed");
      this.lblSizeBarUsed.BackColor = System.Drawing.Color.Navy;
      this.lblSizeBarUsed.Name = "lblSizeBarUsed";
      // 
      // lblSizeBarBg
      // 
      resources.ApplyResources(this.lblSizeBarBg, "lblSizeBarBg");
      this.lblSizeBarBg.BackColor = System.Drawing.Color.White;
      this.lblSizeBarBg.Name = "lblSizeBarBg";
      // 
      // dlgColor
      // 
      this.dlgColor.SolidColorOnly = true;
      // 
      // panelTrackBar
      // 
      resources.ApplyResources(this.panelTrackBar, "panelTrackBar");
      this.panelTrackBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
      this.panelTrackBar.Controls.Add(this.tbarZoomFactor);
      this.panelTrackBar.Name = "panelTrackBar";
      this.panelTrackBar.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTrackBar_Paint);
      // 
      // panelSize
      // 
      resources.ApplyResources(this.panelSize, "panelSize");
      this.panelSize.BackColor = System.Drawing.SystemColors.Control;
      this.panelSize.Controls.Add(this.lblSizeText);
      this.panelSize.Controls.Add(this.lblSizeBarUsed);
      this.panelSize.Controls.Add(this.lblSizeBarBg);
      this.panelSize.Name = "panelSize";
      // 
      // toolStrip1
      // 
      this.toolStrip1.ClickThrough = true;
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbPrivate,
            this.tsbBold,
            this.tsbItalic,
            this.tsbUnderline,
            this.tsbBullets,
            this.tsbSymbols,
            this.tsbColor,
            this.tsbSpellCheck,
            this.tsbPrint});
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      this.toolStrip1.SuppressHighlighting = false;
      this.toolStrip1.TabStop = true;
      // 
      // tsbPrivate
      // 
      this.tsbPrivate.CheckOnClick = true;
      this.tsbPrivate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbPrivate, "tsbPrivate");
      this.tsbPrivate.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
      this.tsbPrivate.Name = "tsbPrivate";
      this.tsbPrivate.Click += new System.EventHandler(this.tsbPrivate_Click);
      // 
      // tsbBold
      // 
      this.tsbBold.CheckOnClick = true;
      this.tsbBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbBold, "tsbBold");
      this.tsbBold.Name = "tsbBold";
      this.tsbBold.Click += new System.EventHandler(this.tsbBold_Click);
      // 
      // tsbItalic
      // 
      this.tsbItalic.CheckOnClick = true;
      this.tsbItalic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbItalic, "tsbItalic");
      this.tsbItalic.Name = "tsbItalic";
      this.tsbItalic.Click += new System.EventHandler(this.tsbItalic_Click);
      // 
      // tsbUnderline
      // 
      this.tsbUnderline.CheckOnClick = true;
      this.tsbUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbUnderline, "tsbUnderline");
      this.tsbUnderline.Name = "tsbUnderline";
      this.tsbUnderline.Click += new System.EventHandler(this.tsbUnderline_Click);
      // 
      // tsbBullets
      // 
      this.tsbBullets.CheckOnClick = true;
      this.tsbBullets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbBullets, "tsbBullets");
      this.tsbBullets.Name = "tsbBullets";
      this.tsbBullets.Click += new System.EventHandler(this.tsbBullets_Click);
      // 
      // tsbSymbols
      // 
      this.tsbSymbols.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbSymbols, "tsbSymbols");
      this.tsbSymbols.Name = "tsbSymbols";
      this.tsbSymbols.Click += new System.EventHandler(this.tsbSymbols_Click);
      // 
      // tsbColor
      // 
      this.tsbColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.tsbColor, "tsbColor");
      this.tsbColor.Name = "tsbColor";
      this.tsbColor.Click += new System.EventHandler(this.tsbColor_Click);
      // 
      // tsbSpellCheck
      // 
      this.tsbSpellCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbSpellCheck, "tsbSpellCheck");
      this.tsbSpellCheck.Name = "tsbSpellCheck";
      this.tsbSpellCheck.Click += new System.EventHandler(this.tsbSpellCheck_Click);
      // 
      // tsbPrint
      // 
      this.tsbPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.tsbPrint, "tsbPrint");
      this.tsbPrint.Name = "tsbPrint";
      this.tsbPrint.Click += new System.EventHandler(this.tsbPrint_Click);
      // 
      // rtb
      // 
      this.rtb.AcceptsTab = true;
      this.rtb.AllowContextMenu = true;
      this.rtb.AllowMouseWheelZooming = false;
      this.rtb.AllowPasteDialog = true;
      resources.ApplyResources(this.rtb, "rtb");
      this.rtb.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.rtb.DetectUrls = false;
      this.rtb.FTMClipboardFormatName = "FTMNote";
      this.rtb.HideSelection = false;
      this.rtb.Name = "rtb";
      this.rtb.PastePlainTextOnly = false;
      this.rtb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RTB_MouseClick);
      this.rtb.TextChanged += new System.EventHandler(this.RTB_TextChanged);
      this.rtb.Enter += new System.EventHandler(this.rtb_Enter);
      this.rtb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RTB_KeyPress);
      this.rtb.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RTB_KeyUp);
      this.rtb.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.RTB_PreviewKeyDown);
      // 
      // NotesEditor
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.panelSize);
      this.Controls.Add(this.panelTrackBar);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.rtb);
      this.Name = "NotesEditor";
      resources.ApplyResources(this, "$this");
      this.Enter += new System.EventHandler(this.NotesEditor_Enter);
      this.Leave += new System.EventHandler(this.NotesEditor_Leave);
      this.ParentChanged += new System.EventHandler(this.NotesEditor_ParentChanged);
      ((System.ComponentModel.ISupportInitialize)(this.tbarZoomFactor)).EndInit();
      this.panelTrackBar.ResumeLayout(false);
      this.panelSize.ResumeLayout(false);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolStripButton tsbSymbols;
    private System.Windows.Forms.ToolStripButton tsbColor;
    private System.Windows.Forms.ToolStripButton tsbUnderline;
    private System.Windows.Forms.ToolStripButton tsbBullets;
    private System.Windows.Forms.Label lblSizeText;
    private System.Windows.Forms.ToolTip tipSize;
    private System.Windows.Forms.Label lblSizeBarUsed;
    private System.Windows.Forms.Label lblSizeBarBg;
    private System.Windows.Forms.ToolStripButton tsbItalic;
    private FTM.Shared.Controls.ToolStripEx toolStrip1;
    private System.Windows.Forms.ToolStripButton tsbPrivate;
    private System.Windows.Forms.ToolStripButton tsbBold;
    private System.Windows.Forms.ColorDialog dlgColor;
    private RichTextBoxEx rtb;
    private System.Windows.Forms.ToolStripButton tsbSpellCheck;
    private System.Windows.Forms.Panel panelTrackBar;
    private System.Windows.Forms.TrackBar tbarZoomFactor;
    private System.Windows.Forms.Panel panelSize;
    private System.Windows.Forms.ToolStripButton tsbPrint;
  }
}
