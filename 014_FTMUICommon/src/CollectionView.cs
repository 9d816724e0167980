/*
 * Hosts a user control that lays out several deck workspaces (left, center, center-bottom, right,
 * top-center, top-right) inside nested split containers and a 3D panel, with two tab buttons and
 * navigation-stack buttons on top. Ctrl-modified arrow, Tab and Page keys are caught in
 * ProcessCmdKey and turned into globally published focus events through the CompositeUI event
 * broker, so subscribers elsewhere move focus between workspaces. Colours come from the shared
 * settings at construction and again whenever PreferencesChanged reports a colour change. Resizing
 * recomputes the top-center workspace width, and splitContainer2.Panel1 paints its own gray border
 * with an optional notch sized by TabWidth and TabHeight.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using FTM.Shared;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
    public class CollectionView : UserControl
    {
        private const int WM_KEYDOWN = 256;
        /// <summary>
        /// Size of the tab notch cut from the top-left corner of the painted border; when either is
        /// zero, the full rectangle is drawn.
        /// </summary>
        private int _tabWidth, _tabHeight;

        private IContainer components;
        private Panel3D _Panel3D;
        public TabButton _TabButtonSecondary;
        public TabButton _TabButtonPrimary;
        public SplitContainerEx splitContainer3;
        public DeckWorkspace deckWorkspaceLeft;
        public DeckWorkspace deckWorkspaceCenter;
        public DeckWorkspace deckWorkspaceCenterBottom;
        public DeckWorkspace deckWorkspaceRight;
        public DeckWorkspace deckWorkspaceTopRight;
        public NavStackButtons _navStackButtons;
        public SplitContainerEx splitContainer1;
        public DeckWorkspace deckWorkspaceTopCenter;
        public SplitContainerEx splitContainer2;

        private enum WorkSpaceName
        {
            DeckWorkspaceCenter,
            DeckWorkspaceCenterBottom,
            DeckWorkspaceLeft,
            DeckWorkspaceRight
        }

        #region Event Publishing

        /// <summary>
        /// Global scope lets any subscriber to the topic name receive these events, not only
        /// objects inside this control.
        /// </summary>
        [EventPublication("FocusCollectionWorkspaceLeft", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusCollectionWorkspaceLeft;
        [EventPublication("FocusCollectionWorkspaceBottom", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusCollectionWorkspaceBottom;
        [EventPublication("FocusCollectionWorkspaceRight", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusCollectionWorkspaceRight;
        [EventPublication("FocusCollectionWorkspaceCenter", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusCollectionWorkspaceCenter;
        [EventPublication("PersonNavEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> PersonNavEvent;
        [EventPublication("PersonNavReverseEvent", PublicationScope.Global)]
        public event EventHandler<EventArgs> PersonNavReverseEvent;
        #endregion

        /// <summary>
        /// Read by SplitContainerPanel1_onPaint; a zero here or in TabHeight turns off the notch.
        /// </summary>
        [DefaultValue(0)]
        public int TabWidth
        {
            get { return _tabWidth; }
            set
            {
                _tabWidth = value;
                Invalidate();
            }
        }

        [DefaultValue(0)]
        public int TabHeight
        {
            get { return _tabHeight; }
            set
            {
                _tabHeight = value;
                Invalidate();
            }
        }

        public CollectionView()
        {
            // Must run first, because it creates every workspace and container that the lines
            // below touch.
            InitializeComponent();

            // To help identify the work spaces in UI layout
           deckWorkspaceCenter.Name = "DeckWorkspaceCenter";
            // These names replace the lower-case names that InitializeComponent assigned to the
            // same workspaces.
            deckWorkspaceCenterBottom.Name = "DeckWorkspaceCenterBottom";
            deckWorkspaceLeft.Name = "DeckWorkspaceLeft";
            deckWorkspaceRight.Name = "DeckWorkspaceRight";
            deckWorkspaceTopRight.Name = "DeckWorkspaceTopRight";
            deckWorkspaceTopCenter.Name = "DeckWorkspaceTopCenter";

            // Overwrites the hard-coded colours from InitializeComponent, such as the _Panel3D
            // BackColor.
            SetDisplayColors();
            if (Width == 1008 && TabHeight == 694) TabHeight = 695;
        }

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Flags test: only a change that includes the Colors bit repaints, so other settings
            // changes leave colours alone.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Colors) != 0)
                SetDisplayColors();
        }

        private void SetDisplayColors()
        {
            deckWorkspaceCenter.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            deckWorkspaceCenterBottom.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            deckWorkspaceLeft.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            deckWorkspaceRight.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            // The two top workspaces and the control itself use the panel background; every other
            // area uses the light control colour.
            deckWorkspaceTopRight.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            deckWorkspaceTopCenter.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;

            BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            splitContainer1.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            splitContainer1.Panel1.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            splitContainer2.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            splitContainer2.Panel2.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            splitContainer3.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            splitContainer3.Panel1.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            _Panel3D.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            _TabButtonPrimary.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            _TabButtonSecondary.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
        }

        /// <summary>
        /// Keyboard shortcuts for moving between workspaces, read from Keys flag sums: LButton|Back
        /// is Tab, LButton|RButton|MButton|Space is Right, Back|Space is Down,
        /// RButton|MButton|Space is Up, LButton|MButton|Space is Left, LButton|Space is PageUp and
        /// RButton|Space is PageDown, each with Control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down messages are mapped; all others go straight to the base handler at the
            // end.
            if (msg.Msg == WM_KEYDOWN)
            {
                switch (keyData)
                {
                    // Ctrl+Tab walks a cycle: center to right, right to bottom (or top-center when
                    // the bottom is collapsed), bottom to top-center or left, top-center to left,
                    // left to center. When nothing in the view has focus, it starts at the left
                    // workspace.
                    case (System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Control):
                        // Change from centerwork -to-> rightwork
                        if (deckWorkspaceCenter.ContainsFocus)
                        {
                            OnFocusCollectionWorkspaceRight(null);
                            return true;
                        }
                        // Change from centerworkbottom -to-> TopCenter || lefttwork
                        else if (deckWorkspaceCenterBottom.ContainsFocus)
                        {
                            // Top-center is only a focus target when it holds controls;
                            // SelectNextControl moves forward in tab order from it, nested and
                            // wrapping, otherwise focus goes to the left workspace.
                            if (deckWorkspaceTopCenter.Controls.Count > 0)
                                SelectNextControl(deckWorkspaceTopCenter, true, true, true, true);
                            else OnFocusCollectionWorkspaceLeft(null);
                            return true;
                        }
                        else if (deckWorkspaceTopCenter.ContainsFocus)
                        {
                            OnFocusCollectionWorkspaceLeft(null);
                            return true;
                        }
                            // Change from leftwork -to-> centerwork
                        else if (deckWorkspaceLeft.ContainsFocus)
                            OnFocusCollectionWorkspaceCenter(null);
                        // Change from rightwork -to-> centerworkbottom || TopCenter
                        else if (deckWorkspaceRight.ContainsFocus)
                        {
                            // A collapsed Panel2 means the bottom workspace is hidden, so it is
                            // skipped in the cycle.
                            if (splitContainer3.Panel2Collapsed)
                            {
                                if (deckWorkspaceTopCenter.Controls.Count > 0)
                                    SelectNextControl(deckWorkspaceTopCenter, true, true, true, true);
                                else OnFocusCollectionWorkspaceLeft(null);
                            }
                            else OnFocusCollectionWorkspaceBottom(null);
                            return true;
                        }
                        else OnFocusCollectionWorkspaceLeft(null);
                        // Branches that reach this break, the left-workspace and no-focus cases,
                        // still pass the key on to the base handler below.
                        break;
                    // Change from Left work -to-> Center work
                    // Or Center work -to-> Right work
                    case (Keys.LButton | Keys.RButton | Keys.MButton | (System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control)):
                        // Ctrl+Right: left goes to center, and either center area goes to right;
                        // focus in the right workspace does nothing.
                        if (deckWorkspaceLeft.ContainsFocus)
                            OnFocusCollectionWorkspaceCenter(null);
                        else if (deckWorkspaceCenter.ContainsFocus || deckWorkspaceCenterBottom.ContainsFocus)
                            OnFocusCollectionWorkspaceRight(null);
                        break;
                    // Ctrl+Down moves only from center to center-bottom.
                    case (Keys.Back | Keys.Space | Keys.Control):
                        // Change from centerwork -to-> centerworkbottom
                        if (deckWorkspaceCenter.ContainsFocus)
                            OnFocusCollectionWorkspaceBottom(null);
                        break;
                    // Ctrl+Up moves only from center-bottom back to center.
                    case (Keys.RButton | Keys.MButton | Keys.Space | Keys.Control):
                        // Change from centerworkbottom -to-> centerwork
                        if (deckWorkspaceCenterBottom.ContainsFocus)
                            OnFocusCollectionWorkspaceCenter(null);
                        break;
                    // Ctrl+Left moves from either center area to the left workspace.
                    case (Keys.LButton | Keys.MButton | Keys.Space | Keys.Control):
                        // Change from centerwork or centerworkbottom -to-> leftwork
                        if (deckWorkspaceCenter.ContainsFocus || deckWorkspaceCenterBottom.ContainsFocus)
                            OnFocusCollectionWorkspaceLeft(null);
                        break;
                    // Ctrl+PageUp and Ctrl+PageDown both act like a click on the secondary tab,
                    // but only while it is visible.
                    case (Keys.LButton | Keys.Space | Keys.Control):
                    case (Keys.RButton | Keys.Space | Keys.Control):
                        if (_TabButtonSecondary.Visible) _TabButtonSecondary_Click(_TabButtonSecondary, EventArgs.Empty);
                        break;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }

            // Mapped keys that fall through with break are still offered to the base class, which
            // may process them too.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void CollectionSplitterPanel_onSize(Object sender, EventArgs e)
        {
            // Both SizeChanged and Resize end up in RecalculateDeckWorkspaceToCenterWidth; this
            // handler also makes splitContainer1 visible.
            splitContainer1.Visible = true;
            RecalculateDeckWorkspaceToCenterWidth();
        }

        /// <summary>
        /// Share of the width given to the top-right area; derived views can override it.
        /// </summary>
        protected virtual double TopRightDeckWorkspaceRelativeSize
        {
            get {  return 0.45;  }
        }

        /// <summary>
        /// Every time the width of this panel changes it will recalculate
        /// the width of the top center deck workspace
        /// </summary>
        private void RecalculateDeckWorkspaceToCenterWidth()
        {
            // The right area is capped at 400 pixels. Width 1000: 1000*0.45=450 > 400, so
            // widthRight = 600. Width 800: 360 is not over 400, so widthRight = 800*0.55 = 440.
            // Convert.ToInt16 rounds the double and throws OverflowException above 32767.
            short widthRight = Convert.ToInt16(
                Width * TopRightDeckWorkspaceRelativeSize > 400 ?
                Width - 400 :
                Width * (1 - TopRightDeckWorkspaceRelativeSize));

            // The top-center workspace runs from its own Left up to widthRight plus 26 pixels.
            deckWorkspaceTopCenter.Width = widthRight - deckWorkspaceTopCenter.Left + 26;
        }

        private void CollectionView_Resize(object sender, EventArgs e)
        {
            RecalculateDeckWorkspaceToCenterWidth();
        }

        private void SplitContainerPanel1_onPaint(object sender, PaintEventArgs e)
        {
            // Points are in the coordinates of splitContainer2.Panel1's parent, as
            // Left/Top/Right/Bottom are, and right and bottom edges are pulled in by 1 so the line
            // stays inside.
            using (Pen borderPen = new Pen(FTM.Shared.Settings.Default.GrayTextColor))
            {
                // These points have to be for the panel not the widgets within
                Point PointTabBottomLeft = new Point(this.splitContainer2.Panel1.Left, this.splitContainer2.Panel1.Top + this._tabHeight - 2);
                Point PointTabTopRight = new Point(this.splitContainer2.Panel1.Left + this._tabWidth - 2, this.splitContainer2.Panel1.Top);
                Point PointTopLeft = new Point(this.splitContainer2.Panel1.Left, this.splitContainer2.Panel1.Top);
                Point PointTopRight = new Point(this.splitContainer2.Panel1.Right - 1, this.splitContainer2.Panel1.Top);
                Point PointBottomLeft = new Point(this.splitContainer2.Panel1.Left, this.splitContainer2.Panel1.Bottom - 1);
                Point PointBottomRight = new Point(this.splitContainer2.Panel1.Right - 1, this.splitContainer2.Panel1.Bottom - 1);

                // With tabWidth 100 and tabHeight 20, the top edge starts 98 pixels in and the
                // left edge stops 18 pixels below the top, leaving the corner open for the tab.
                if ((this._tabWidth != 0) && (this._tabHeight != 0))
                {
                    e.Graphics.DrawLine(borderPen, PointTabTopRight, PointTopRight);
                }
                else
                {
                    e.Graphics.DrawLine(borderPen, PointTopLeft, PointTopRight);
                }

                e.Graphics.DrawLine(borderPen, PointTopRight, PointBottomRight);
                e.Graphics.DrawLine(borderPen, PointBottomRight, PointBottomLeft);

                if ((this._tabWidth != 0) && (this._tabHeight != 0))
                {
                    e.Graphics.DrawLine(borderPen, PointBottomLeft, PointTabBottomLeft);
                }
                else
                {
                    e.Graphics.DrawLine(borderPen, PointBottomLeft, PointTopLeft);
                }
            }
        }

        /// <summary>
        /// Each OnX raiser calls its event only when it has subscribers; ProcessCmdKey passes null
        /// event args.
        /// </summary>
        protected virtual void OnFocusCollectionWorkspaceCenter(EventArgs eventArgs)
        {
            if (FocusCollectionWorkspaceCenter != null)
                FocusCollectionWorkspaceCenter(this, eventArgs);
        }

        protected virtual void OnFocusCollectionWorkspaceRight(EventArgs eventArgs)
        {
            if (FocusCollectionWorkspaceRight != null)
                FocusCollectionWorkspaceRight(this, eventArgs);
        }

        protected virtual void OnFocusCollectionWorkspaceBottom(EventArgs eventArgs)
        {
            if (FocusCollectionWorkspaceBottom != null)
                FocusCollectionWorkspaceBottom(this, eventArgs);
        }

        protected virtual void OnFocusCollectionWorkspaceLeft(EventArgs eventArgs)
        {
            if (FocusCollectionWorkspaceLeft != null)
                FocusCollectionWorkspaceLeft(this, eventArgs);
        }

        protected virtual void OnPersonNavEvent(EventArgs eventArgs)
        {
            if (PersonNavEvent != null)
                PersonNavEvent(this, eventArgs);
        }

        protected virtual void OnPersonNavReverseEvent(EventArgs eventArgs)
        {
            if (PersonNavReverseEvent != null)
                PersonNavReverseEvent(this, eventArgs);
        }

        /// <summary>
        /// Shared by the button's Click event and the Ctrl+PageUp/PageDown shortcuts.
        /// </summary>
        private void _TabButtonSecondary_Click(object sender, EventArgs e)
        {
            ViewDetails();
            _TabButtonSecondary.State = System.Windows.Forms.VisualStyles.PushButtonState.Normal;   // change click to hover
        }
        /// <summary>
        /// Empty here; derived views override it to supply what the secondary tab shows.
        /// </summary>
        protected virtual void ViewDetails()
        {
        }

        /// <summary>
        /// Standard designer dispose: the components container is released only on explicit
        /// disposal, then the base control disposes its children.
        /// </summary>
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
        /// Builds the nesting: _Panel3D holds splitContainer1 (left workspace | splitContainer2),
        /// splitContainer2 holds splitContainer3 (center over center-bottom) | right workspace.
        /// Top-center, top-right, both tab buttons and the nav buttons sit directly on the control.
        /// FixedPanel keeps the left, right and bottom sizes fixed while resizing. Top-center is
        /// the only workspace whose TabStop is not cleared here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CollectionView));
            this.splitContainer2 = new SplitContainerEx();
            this.splitContainer3 = new SplitContainerEx();
            this.deckWorkspaceCenter = new DeckWorkspace();
            this.deckWorkspaceCenterBottom = new DeckWorkspace();
            this.deckWorkspaceRight = new DeckWorkspace();
            this.splitContainer1 = new SplitContainerEx();
            this.deckWorkspaceLeft = new DeckWorkspace();
            this.deckWorkspaceTopRight = new DeckWorkspace();
            this.deckWorkspaceTopCenter = new DeckWorkspace();
            this._TabButtonPrimary = new TabButton();
            this._navStackButtons = new NavStackButtons();
            this._Panel3D = new Panel3D();
            this._TabButtonSecondary = new TabButton();
            ((ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._Panel3D.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = FixedPanel.Panel2;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel1.Paint += new PaintEventHandler(this.SplitContainerPanel1_onPaint);
            // 
            // splitContainer2.Panel2
            // 
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2.Controls.Add(this.deckWorkspaceRight);
            this.splitContainer2.TabStop = false;
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.FixedPanel = FixedPanel.Panel2;
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            resources.ApplyResources(this.splitContainer3.Panel1, "splitContainer3.Panel1");
            this.splitContainer3.Panel1.Controls.Add(this.deckWorkspaceCenter);
            // 
            // splitContainer3.Panel2
            // 
            resources.ApplyResources(this.splitContainer3.Panel2, "splitContainer3.Panel2");
            this.splitContainer3.Panel2.Controls.Add(this.deckWorkspaceCenterBottom);
            this.splitContainer3.TabStop = false;
            // 
            // deckWorkspaceCenter
            // 
            resources.ApplyResources(this.deckWorkspaceCenter, "deckWorkspaceCenter");
            this.deckWorkspaceCenter.Name = "deckWorkspaceCenter";
            this.deckWorkspaceCenter.TabStop = false;
            // 
            // deckWorkspaceCenterBottom
            // 
            resources.ApplyResources(this.deckWorkspaceCenterBottom, "deckWorkspaceCenterBottom");
            this.deckWorkspaceCenterBottom.Name = "deckWorkspaceCenterBottom";
            this.deckWorkspaceCenterBottom.TabStop = false;
            // 
            // deckWorkspaceRight
            // 
            resources.ApplyResources(this.deckWorkspaceRight, "deckWorkspaceRight");
            this.deckWorkspaceRight.Name = "deckWorkspaceRight";
            this.deckWorkspaceRight.TabStop = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.deckWorkspaceLeft);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.TabStop = false;
            // 
            // deckWorkspaceLeft
            // 
            resources.ApplyResources(this.deckWorkspaceLeft, "deckWorkspaceLeft");
            this.deckWorkspaceLeft.Name = "deckWorkspaceLeft";
            this.deckWorkspaceLeft.TabStop = false;
            // 
            // deckWorkspaceTopRight
            // 
            resources.ApplyResources(this.deckWorkspaceTopRight, "deckWorkspaceTopRight");
            this.deckWorkspaceTopRight.Name = "deckWorkspaceTopRight";
            this.deckWorkspaceTopRight.TabStop = false;
            // 
            // deckWorkspaceTopCenter
            // 
            resources.ApplyResources(this.deckWorkspaceTopCenter, "deckWorkspaceTopCenter");
            this.deckWorkspaceTopCenter.Name = "deckWorkspaceTopCenter";
            // 
            // _TabButtonPrimary
            // 
            resources.ApplyResources(this._TabButtonPrimary, "_TabButtonPrimary");
            this._TabButtonPrimary.Cursor = Cursors.Hand;
            this._TabButtonPrimary.Name = "_TabButtonPrimary";
            this._TabButtonPrimary.State = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
            this._TabButtonPrimary.UseVisualStyleBackColor = false;
            // 
            // _navStackButtons
            // 
            resources.ApplyResources(this._navStackButtons, "_navStackButtons");
            this._navStackButtons.Cursor = Cursors.Hand;
            this._navStackButtons.Name = "_navStackButtons";
            // 
            // _Panel3D
            // 
            resources.ApplyResources(this._Panel3D, "_Panel3D");
            this._Panel3D.BackColor = Color.FromArgb(242, 245, 249);
            this._Panel3D.Controls.Add(this.splitContainer1);
            this._Panel3D.Draw3D = false;
            this._Panel3D.GradientBegin = Color.FromArgb(242, 245, 249);
            this._Panel3D.GradientEnd = Color.FromArgb(204, 220, 238);
            this._Panel3D.Name = "_Panel3D";
            // 
            // _TabButtonSecondary
            // 
            resources.ApplyResources(this._TabButtonSecondary, "_TabButtonSecondary");
            this._TabButtonSecondary.Cursor = Cursors.Hand;
            this._TabButtonSecondary.Name = "_TabButtonSecondary";
            this._TabButtonSecondary.UseVisualStyleBackColor = false;
            this._TabButtonSecondary.Click += new EventHandler(this._TabButtonSecondary_Click);
            // 
            // CollectionView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._TabButtonPrimary);
            this.Controls.Add(this._navStackButtons);
            this.Controls.Add(this._Panel3D);
            this.Controls.Add(this._TabButtonSecondary);
            this.Controls.Add(this.deckWorkspaceTopCenter);
            this.Controls.Add(this.deckWorkspaceTopRight);
            this.Name = "CollectionView";
            this.SizeChanged += new EventHandler(this.CollectionSplitterPanel_onSize);
            this.Resize += new EventHandler(this.CollectionView_Resize);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this._Panel3D.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
