/*
 * Lays out a details screen as nested split containers holding named deck workspaces, and moves
 * keyboard focus between those workspaces. The constructor builds the control tree in
 * InitializeComponent, renames the workspaces and applies colors from Settings. Control-key
 * shortcuts in ProcessCmdKey raise globally published focus events for other code to act on.
 * Resize recomputes the widths and heights of the top-center and right-bottom workspaces.
 * PreferencesChanged reapplies colors when display settings change.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Drawing;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;

#endregion

namespace FTM.UI.Common
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox, and SmartPart marks it as
    /// a view that CompositeUI workspaces can show.
    /// </summary>
    [ToolboxItem(false)] // disable warning for Bug 9489 [Performance] Warning in event log and designer reload failures
    [SmartPart]
    public class DetailsView : UserControl
    {
        #region Fields

        /// <summary>
        /// The attribute turns off the code-analysis rule against public instance fields for this
        /// field only.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public TabButton _TabButtonSecondary;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public TabButton _TabButtonPrimary;
        public NavStackButtons _navStackButtons;

        private Panel3D _Details3DPanel;
        public SplitContainerEx splitContainer1;
        public DeckWorkspace deckWorkspaceCenter;
        public DeckWorkspace deckWorkspaceBottom;

        public DeckWorkspace deckWorkspaceTopRight;
        public DeckWorkspace deckWorkspaceRight;
        public DeckWorkspace deckWorkspaceTopCenter;
        public DeckWorkspace deckWorkspaceRightBottom;
        public DeckWorkspace deckWorkspaceRightTop;
        public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public SplitContainerEx splitContainer2;
        public System.Windows.Forms.SplitContainer splitContainer3;
        public DeckWorkspace deckWorkspaceDetailsLeft;
        /// <summary>
        /// Stays null unless something assigns it; Dispose disposes it only when it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the same Settings.Default instance that SetDisplayColors also reads directly.
        /// </summary>
        private Settings _settings = Settings.Default;

        #endregion Fields

        #region Constructors

        public DetailsView()
        {
            // Must come first, because every field used below is null until InitializeComponent
            // creates it.
            InitializeComponent();

            splitContainer1.Visible = true;

            // Replaces the lower-case names given in InitializeComponent with these capitalized
            // names.
            deckWorkspaceCenter.Name = "DeckWorkspaceCenter";
            deckWorkspaceBottom.Name = "DeckWorkspaceBottom";
            deckWorkspaceTopRight.Name = "DeckWorkspaceTopRight";
            deckWorkspaceTopCenter.Name = "DeckWorkspaceTopCenter";
            deckWorkspaceRightBottom.Name = "DeckWorkspaceRightBottom";
            deckWorkspaceRightTop.Name = "DeckWorkspaceRightTop";
            deckWorkspaceRight.Name = "DeckWorkspaceRight";
            deckWorkspaceDetailsLeft.Name = "DeckWorkspaceDetailsLeft";

            // Runs after InitializeComponent so these colors override the designer's, such as the
            // fixed back color of _Details3DPanel.
            SetDisplayColors();
        }
        #endregion Constructors

        #region Methods

       [EventPublication("FocusDetailsWorkspaceBottom", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusDetailsWorkspaceBottom;

        [EventPublication("FocusDetailsWorkspaceRightBottom", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusDetailsWorkspaceRightBottom;

        [EventPublication("FocusDetailsWorkspaceCenter", PublicationScope.Global)]
        public event EventHandler<EventArgs> FocusDetailsWorkspaceCenter;

        protected override bool ProcessCmdKey(ref Message msg,
                                              Keys keyData)
        {
            // Ctrl+Tab cycles focus: center to right-bottom, right to bottom, bottom to
            // top-center, top-center to center, and any other focus to center. Cases that only
            // break still fall through to base processing at the end.
            switch (keyData)
            {
                    // ctrl+tab
                case Keys.Control | Keys.Tab:
                    if (deckWorkspaceCenter.ContainsFocus)
                    {
                        OnFocusDetailsWorkspaceRightBottom(null);
                    }
                    else if (deckWorkspaceBottom.ContainsFocus)
                    {
                        // Top-center can take focus only when it holds a control; if it is empty,
                        // focus goes to center.
                        if (0 < deckWorkspaceTopCenter.Controls.Count)
                        {
                            // Calls SelectNextControl on the view, moving forward from
                            // deckWorkspaceTopCenter to the next tab-stop control, searching
                            // nested children and wrapping around.
                            SelectNextControl(deckWorkspaceTopCenter, true, true, true, true);
                        }
                        else
                        {
                            OnFocusDetailsWorkspaceCenter(null);
                        }
                        // Returning true marks the key as handled, so base processing is skipped
                        // for this branch only.
                        return true;
                    }
                    else if (deckWorkspaceTopCenter.ContainsFocus)
                    {
                        OnFocusDetailsWorkspaceCenter(null);
                    }
                    else if (deckWorkspaceRight.ContainsFocus)
                    {
                        // A collapsed bottom panel cannot take focus, so the cycle skips it and
                        // goes to top-center or center.
                        if (splitContainer2.Panel2Collapsed)
                        {
                            if (0 < deckWorkspaceTopCenter.Controls.Count)
                            {
                                SelectNextControl(deckWorkspaceTopCenter, true, true, true, true);
                            }
                            else
                            {
                                OnFocusDetailsWorkspaceCenter(null);
                            }
                        }
                        else
                        {
                            OnFocusDetailsWorkspaceBottom(null);
                        }
                    }
                    else
                    {
                        OnFocusDetailsWorkspaceCenter(null);
                    }
                    break;

                    // ctrl+right
                case Keys.Control | Keys.Right:

                    if (deckWorkspaceCenter.ContainsFocus)
                    {
                        OnFocusDetailsWorkspaceRightBottom(null);
                        return true;
                    }
                    break;

                    // ctrl+up
                case Keys.Control | Keys.Up:
                    if (deckWorkspaceBottom.ContainsFocus)
                    {
                        OnFocusDetailsWorkspaceCenter(null);
                    }
                    break;

                    // ctrl+down
                case Keys.Control | Keys.Down:
                    if (deckWorkspaceCenter.ContainsFocus)
                    {
                        OnFocusDetailsWorkspaceBottom(null);
                    }
                    break;

                    // ctrl+page up, ctrl+page down
                case Keys.Control | Keys.PageUp:
                case Keys.Control | Keys.PageDown:
                    // Ctrl+PageUp and Ctrl+PageDown both act like a click on the primary tab
                    // button.
                    _TabButtonPrimary_Click(_TabButtonPrimary, EventArgs.Empty);
                    break;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected virtual void OnFocusDetailsWorkspaceCenter(EventArgs eventArgs)
        {
            // Copying the delegate to a local first means a subscriber leaving between the null
            // check and the call cannot cause a null invocation.
            var handler = FocusDetailsWorkspaceCenter;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        protected virtual void OnFocusDetailsWorkspaceRightBottom(EventArgs eventArgs)
        {
            var handler = FocusDetailsWorkspaceRightBottom;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        protected virtual void OnFocusDetailsWorkspaceBottom(EventArgs eventArgs)
        {
            var handler = FocusDetailsWorkspaceBottom;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Empty in this class. A subclass can override it to react when the primary tab button is
        /// clicked or pressed.
        /// </summary>
        protected virtual void ViewCollection()
        {
        }

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Treats info as bit flags. Only the DisplayChanged bit triggers recoloring; other
            // bits are ignored.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.DisplayChanged) != 0)
            {
                SetDisplayColors();
            }
        }

        private void SetDisplayColors()
        {
            this.BackColor = Settings.Default.BackgroundPanel;
            splitContainer1.BackColor = _settings.ControlLightColor;
            splitContainer1.Panel1.BackColor = _settings.ControlLightColor;
            splitContainer2.BackColor = _settings.ControlLightColor;
            splitContainer2.Panel2.BackColor = _settings.ControlLightColor;
            this._Details3DPanel.BackColor = _settings.ControlLightColor;
            _TabButtonPrimary.BackColor = _settings.ControlLightColor;
            _TabButtonSecondary.BackColor = _settings.ControlLightColor;
        }

        /// <summary>
        /// Resets the button to its Normal state before calling the ViewCollection hook.
        /// </summary>
        private void _TabButtonPrimary_Click(object sender, EventArgs e)
        {
            _TabButtonPrimary.State = PushButtonState.Normal;
            ViewCollection();
        }

        /// <summary>
        /// Sets the fraction of the width used in the resize formula; a subclass can override it to
        /// change the split.
        /// </summary>
        protected virtual double TopRightDeckWorkspaceRelativeSize
        {
            get { return .2; }
        }
        /// <summary>
        /// Called when we are resized. Update the workspaces so they can draw their tabs and will auto resize and not 
        /// when tab control is visible
        /// </summary>
        /// <param name="e"></param>
        private void DetailsView_Resize(object sender,
                                         EventArgs e)
        {
            splitContainer1.Visible = true;
            // For widths up to 2000 the result is Width × (1 − 0.2), and above 2000 it is Width −
            // 400. Both give 1600 at 2000, so the value does not jump. At width 1000: 200 is not
            // above 400, so the result is 800. At width 3000: 600 is above 400, so the result is
            // 2600. Convert.ToInt16 rounds and throws OverflowException above 32767.
            short deckWorkspaceTopRightWidth = Convert.ToInt16(Width * TopRightDeckWorkspaceRelativeSize > 400
                                                                   ? (Width - 400)
                                                                   : Width *
                                                                     (1.0 - TopRightDeckWorkspaceRelativeSize));

            // Sets the width so that the right edge of top-center lands at the computed value plus
            // 26, whatever its Left is.
            deckWorkspaceTopCenter.Width = deckWorkspaceTopRightWidth - deckWorkspaceTopCenter.Left + 26;
            // Right-bottom gets whatever height of the right workspace is left after right-top.
            deckWorkspaceRightBottom.Height = deckWorkspaceRight.Height - deckWorkspaceRightTop.Height;
        }

        #endregion Methods

        /// <summary>
        /// Any key press has the same effect as a click: the state resets and the ViewCollection
        /// hook runs.
        /// </summary>
        private void _TabButtonPrimary_KeyPress(object sender, KeyPressEventArgs e)
        {
            _TabButtonPrimary.State = PushButtonState.Normal;
            ViewCollection();
        }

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
        /// Builds the control tree. _Details3DPanel holds splitContainer1. Its first panel holds
        /// splitContainer2, whose first panel holds splitContainer3 (left panel collapsed, center
        /// on the right) and whose second panel holds bottom. Its second panel holds right, which
        /// holds a table with right-top over right-bottom. Sizes and positions come from resources,
        /// and the view's minimum size is 700×500.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailsView));
            this.splitContainer1 = new SplitContainerEx();
            this.splitContainer2 = new SplitContainerEx();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.deckWorkspaceDetailsLeft = new DeckWorkspace();
            this.deckWorkspaceCenter = new DeckWorkspace();
            this.deckWorkspaceBottom = new DeckWorkspace();
            this.deckWorkspaceRight = new DeckWorkspace();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.deckWorkspaceRightTop = new DeckWorkspace();
            this.deckWorkspaceRightBottom = new DeckWorkspace();
            this.deckWorkspaceTopRight = new DeckWorkspace();
            this.deckWorkspaceTopCenter = new DeckWorkspace();
            this._TabButtonSecondary = new TabButton();
            this._Details3DPanel = new Panel3D();
            this._navStackButtons = new NavStackButtons();
            this._TabButtonPrimary = new TabButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.deckWorkspaceRight.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this._Details3DPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.deckWorkspaceRight);
            this.splitContainer1.TabStop = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2.Controls.Add(this.deckWorkspaceBottom);
            this.splitContainer2.TabStop = false;
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            resources.ApplyResources(this.splitContainer3.Panel1, "splitContainer3.Panel1");
            this.splitContainer3.Panel1.Controls.Add(this.deckWorkspaceDetailsLeft);
            this.splitContainer3.Panel1Collapsed = true;
            // 
            // splitContainer3.Panel2
            // 
            resources.ApplyResources(this.splitContainer3.Panel2, "splitContainer3.Panel2");
            this.splitContainer3.Panel2.Controls.Add(this.deckWorkspaceCenter);
            // 
            // deckWorkspaceDetailsLeft
            // 
            resources.ApplyResources(this.deckWorkspaceDetailsLeft, "deckWorkspaceDetailsLeft");
            this.deckWorkspaceDetailsLeft.Name = "deckWorkspaceDetailsLeft";
            this.deckWorkspaceDetailsLeft.TabStop = false;
            // 
            // deckWorkspaceCenter
            // 
            resources.ApplyResources(this.deckWorkspaceCenter, "deckWorkspaceCenter");
            this.deckWorkspaceCenter.Name = "deckWorkspaceCenter";
            this.deckWorkspaceCenter.TabStop = false;
            // 
            // deckWorkspaceBottom
            // 
            resources.ApplyResources(this.deckWorkspaceBottom, "deckWorkspaceBottom");
            this.deckWorkspaceBottom.Name = "deckWorkspaceBottom";
            this.deckWorkspaceBottom.TabStop = false;
            // 
            // deckWorkspaceRight
            // 
            resources.ApplyResources(this.deckWorkspaceRight, "deckWorkspaceRight");
            this.deckWorkspaceRight.Controls.Add(this.tableLayoutPanel1);
            this.deckWorkspaceRight.Name = "deckWorkspaceRight";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.deckWorkspaceRightTop, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.deckWorkspaceRightBottom, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // deckWorkspaceRightTop
            // 
            resources.ApplyResources(this.deckWorkspaceRightTop, "deckWorkspaceRightTop");
            this.deckWorkspaceRightTop.Name = "deckWorkspaceRightTop";
            this.deckWorkspaceRightTop.TabStop = false;
            // 
            // deckWorkspaceRightBottom
            // 
            resources.ApplyResources(this.deckWorkspaceRightBottom, "deckWorkspaceRightBottom");
            this.deckWorkspaceRightBottom.Name = "deckWorkspaceRightBottom";
            this.deckWorkspaceRightBottom.TabStop = false;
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
            // _TabButtonSecondary
            // 
            resources.ApplyResources(this._TabButtonSecondary, "_TabButtonSecondary");
            this._TabButtonSecondary.Cursor = System.Windows.Forms.Cursors.Hand;
            this._TabButtonSecondary.Name = "_TabButtonSecondary";
            this._TabButtonSecondary.State = PushButtonState.Pressed;
            this._TabButtonSecondary.UseVisualStyleBackColor = false;
            // 
            // _Details3DPanel
            // 
            resources.ApplyResources(this._Details3DPanel, "_Details3DPanel");
            this._Details3DPanel.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this._Details3DPanel.Controls.Add(this.splitContainer1);
            this._Details3DPanel.Draw3D = false;
            this._Details3DPanel.GradientBegin = System.Drawing.Color.FromArgb(242, 245, 249);
            this._Details3DPanel.GradientEnd = System.Drawing.Color.FromArgb(204, 220, 238);
            this._Details3DPanel.Name = "_Details3DPanel";
            // 
            // _navStackButtons
            // 
            resources.ApplyResources(this._navStackButtons, "_navStackButtons");
            this._navStackButtons.Cursor = System.Windows.Forms.Cursors.Hand;
            this._navStackButtons.Name = "_navStackButtons";
            // 
            // _TabButtonPrimary
            // 
            resources.ApplyResources(this._TabButtonPrimary, "_TabButtonPrimary");
            this._TabButtonPrimary.Cursor = System.Windows.Forms.Cursors.Hand;
            this._TabButtonPrimary.Name = "_TabButtonPrimary";
            this._TabButtonPrimary.UseVisualStyleBackColor = false;
            this._TabButtonPrimary.Click += new System.EventHandler(this._TabButtonPrimary_Click);
            // 
            // DetailsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._TabButtonSecondary);
            this.Controls.Add(this.deckWorkspaceTopCenter);
            this.Controls.Add(this._Details3DPanel);
            this.Controls.Add(this._navStackButtons);
            this.Controls.Add(this.deckWorkspaceTopRight);
            this.Controls.Add(this._TabButtonPrimary);
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "DetailsView";
            this.Resize += new System.EventHandler(this.DetailsView_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.deckWorkspaceRight.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this._Details3DPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
