/*
 * Rich text box that takes over cut, copy and paste so that formatting travels through a private
 * clipboard format and content from other programs is converted before insertion. Copy and cut
 * place the selection as RTF under FTMClipboardFormatName and FTMNote, as standard RTF, and as
 * plain text. Paste prefers the private format; otherwise it converts the clipboard through a
 * hidden RichTextBox, either to RTF holding plain text or to RTF rebuilt by the Itenso RTF
 * interpreter. A built-in context menu drives the same paths, and Ctrl+mouse-wheel zoom can be
 * blocked. Interop structs and a marker attribute are declared alongside.
 */
namespace FTM.UI.Common
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    using Itenso.Rtf;
    using Itenso.Rtf.Interpreter;
    using Itenso.Rtf.Support;
    using System.Threading;

    /// <summary>
    /// Marker attribute; the constructor discards the name, so the attribute carries no readable
    /// data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = true),
    Author("Doe, Jane")]
    internal class AuthorAttribute : Attribute
    {
        public AuthorAttribute(string authorName)
        {
        }
    }

    /// <summary>
    /// Sequential layout keeps the field order for marshaling to Win32 point structures.
    /// </summary>
    [Author("Doe, Jane"),
    StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;

        public POINT(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public POINT(Point point)
        {
            this.x = point.X;
            this.y = point.Y;
        }
    }
    /// <summary>
    /// Edges are unsigned, and Width and Height are plain differences, so they assume right &gt;=
    /// left and bottom &gt;= top.
    /// </summary>
    [Author("Doe, Jane"),
    StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public uint left;
        public uint top;
        public uint right;
        public uint bottom;
        public POINT Location
        {
            get { return new POINT((int)left, (int)top); }
            set
            {
                // Moves the rectangle and keeps its size through uint wraparound: with left 10,
                // right 50 and a new x of 20, right -= (10 - 20) wraps around and lands on 60, so
                // the width stays 40.
                this.right -= left - (uint)value.x;
                this.bottom -= this.top - (uint)value.y;
                this.left = (uint)value.x;
                this.top = (uint)value.y;
            }
        }
        public uint Width
        {
            get { return this.right - this.left; }
            // Setting Width or Height moves only right or bottom; left and top stay fixed.
            set { this.right = this.left + value; }
        }

        public uint Height
        {
            get { return this.bottom - this.top; }
            set { this.bottom = this.top + value; }
        }

        public override string ToString()
        {
            return this.left.ToString() + ":" + this.top.ToString() + ":" + this.right + ":" + bottom;
        }
}
    /// <summary>
    /// Mirrors the Win32 window-position record; ToString prints position, size, and the flags as
    /// SWP_Flags names.
    /// </summary>
    [Author("Doe, Jane"),
    StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public uint flags;

        public override string ToString()
        {
            return x.ToString() + ":" + y.ToString() + ":" + cx.ToString() + ":" + cy.ToString() + ":" +
                ((SWP_Flags)flags).ToString();
        }
}

/// <summary>
/// I tried to enhance this control so Copy, Cut, and Paste would work as before but
/// now it also has formatting.
/// </summary>
    [ToolboxItem(false)]
    public partial class RichTextBoxEx : RichTextBox
    {
        #region Member Variables
        /// <summary>
        /// Off-screen RichTextBox created on first use by the paste and plain-text helpers; it
        /// holds clipboard content only during a conversion and is cleared afterwards.
        /// </summary>
        RichTextBox _hiddenRTB;
        bool _allowContextMenu = true;
        #endregion Member Variables
        #region Public Properties
        public bool AllowContextMenu { get { return _allowContextMenu; } set { _allowContextMenu = value; } }
        /// <summary>
        /// When false, Ctrl+wheel messages are dropped so the text does not zoom.
        /// </summary>
        public bool AllowMouseWheelZooming { get; set; }
        /// <summary>
        /// Lets ScrubClipboardBeforePaste ask the user to choose between formatted and plain text
        /// when the clipboard holds RTF without HTML.
        /// </summary>
        public bool AllowPasteDialog { get; set; }
        public bool PastePlainTextOnly { get; set; }

        [Browsable(false)]
        public string FTMClipboardFormatName { get; set; }
        #endregion Public Properties
        #region Public Events
        /// <summary>
        /// Raised with null event args when AllowContextMenu blocks the context menu.
        /// </summary>
        public event EventHandler RightClickedDenied;
        #endregion Public Events

        public RichTextBoxEx()
            : base()
        {
            PastePlainTextOnly = false;
            AllowPasteDialog = false;
            FTMClipboardFormatName = "FTMNote";
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();
            // Menu handlers are attached here, after InitializeComponent creates the items; the
            // designer code only wires the Opening and KeyDown events.
            undoToolStripMenuItem.Click += new EventHandler(undoToolStripMenuItem_Click);
            cutToolStripMenuItem.Click += new EventHandler(cutToolStripMenuItem_Click);
            copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
            pasteToolStripMenuItem.Click += new EventHandler(pasteToolStripMenuItem_Click);
            deleteToolStripMenuItem.Click += new EventHandler(deleteToolStripMenuItem_Click);
            selectAllToolStripMenuItem.Click += new EventHandler(selectAllToolStripMenuItem_Click);
        }
        private const int WM_MOUSEWHEEL = 0x020A;
        /// <summary>
        /// Set on Ctrl down and cleared on any key release, so releasing another key while Ctrl is
        /// held also clears it.
        /// </summary>
        bool isControlKeyDown = false;
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isControlKeyDown = true;
            }
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            isControlKeyDown = false;
            base.OnKeyUp(e);
        }
        /// <summary>
        /// Drops the wheel message at the default-handling stage only when zooming is off and Ctrl
        /// is down; without Ctrl, wheel messages pass through.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            if ((m.Msg == WM_MOUSEWHEEL)
                && !AllowMouseWheelZooming && isControlKeyDown)
            {
                return;
            }
            else
            {
                base.DefWndProc(ref m);
            }
        }
        /// <summary>
        /// Builds one DataObject holding the selection as RTF under the private name, under FTMNote
        /// when the name differs, under the standard RTF format, and as plain text with \n turned
        /// into \r\n.
        /// </summary>
        private void CopyToClipboard()
        {
            DataObject data = new DataObject(); ;
            string rtf = this.SelectedRtf;
            data.SetData(FTMClipboardFormatName, rtf);
            if (FTMClipboardFormatName != "FTMNote")
                data.SetData("FTMNote", rtf);
            data.SetData(DataFormats.Rtf, rtf);
            data.SetData(DataFormats.Text, this.SelectedText.Replace("\n", "\r\n"));
            System.Windows.Forms.Clipboard.SetDataObject(data);
        }
        protected override void WndProc(ref Message m)
        {
            // Ctrl+V and Paste() both arrive as WM_PASTE and go through the menu paste handler.
            // Cut and copy use the custom clipboard path only on an STA thread, which the WinForms
            // Clipboard requires, and otherwise fall back to default handling. With an empty
            // selection, cut and copy do nothing.
            switch (m.Msg)
            {
                case WM_PASTE:
                    pasteToolStripMenuItem_Click(null, null);
                    break;

                case WM_CUT:
                    if (SelectedRtf.Length > 0)
                    {
                        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                        {
                            CopyToClipboard();
                            // Clearing SelectedRtf removes the selected text after the copy, which
                            // completes the cut.
                            SelectedRtf = string.Empty;
                            this.SelectionLength = 0;
                        }
                        else
                            base.WndProc(ref m);
                    }
                    break;

                case WM_COPY:
                    if (SelectedRtf.Length > 0)
                    {
                        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                        {
                            CopyToClipboard();
                        }
                        else
                            base.WndProc(ref m);
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Wired in InitializeComponent; SuppressKeyPress keeps Ctrl+A from also reaching the
        /// control as a character.
        /// </summary>
        protected void RichTextBoxEx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                this.SelectAll();
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// When the menu is blocked, it is cancelled and listeners are notified. Otherwise each
        /// item is enabled from the current state; for example, Select All is disabled once all
        /// text is selected.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_allowContextMenu)
            {
                e.Cancel = true;
                if (RightClickedDenied != null)
                    RightClickedDenied(this, null);
                return;
            }

            undoToolStripMenuItem.Enabled = (!this.ReadOnly && this.CanUndo && this.Focused);
            cutToolStripMenuItem.Enabled = (!this.ReadOnly && this.SelectionLength > 0);
            copyToolStripMenuItem.Enabled = (this.SelectionLength > 0);
            pasteToolStripMenuItem.Enabled = (!this.ReadOnly);
            deleteToolStripMenuItem.Enabled = (!this.ReadOnly && this.SelectionLength > 0);
            selectAllToolStripMenuItem.Enabled = (this.SelectionLength < this.Text.Length);
        }

        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Undo and Delete are sent as keystrokes to the focused control instead of calling
            // methods directly.
            SendKeys.Send("^(z)"); 
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Cut() and Copy() raise WM_CUT and WM_COPY, which WndProc routes into
            // CopyToClipboard.
            this.Cut();
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Copy();
        }
        /// <summary>
        /// Data in the private format is pasted as is; anything else goes through
        /// ScrubClipboardBeforePaste with the dialog allowed, and an empty result inserts nothing.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(Clipboard.ContainsData(FTMClipboardFormatName))
            {
                string rtf = Clipboard.GetData(FTMClipboardFormatName) as string;
                DoPasteRtf(rtf);
            }
            else
            {
                string rtf = ScrubClipboardBeforePaste(true);
                if (!string.IsNullOrEmpty(rtf))
                    DoPasteRtf(rtf);
            }
        }
        public void DoPasteRtf(string rtf)
        {
            // Setting SelectedRtf to an empty string removes the selection, so the paste menu
            // skips a cancelled or empty paste.
            SelectedRtf = rtf;
        }
        /// <summary>
        /// Converts through GetRtfFromPlainText so the text takes this control's current selection
        /// font and color.
        /// </summary>
        public void DoPastePlainText(string plainText)
        {
            SelectedRtf = GetRtfFromPlainText(plainText);
        }
        /// <summary>
        /// Gets clipboard data through a hidden control then prepares the RTF that is to be inserted
        /// </summary>
        /// <param name="showDialog">True capture and use the user selection from the dialog otherwise use defaults</param>
        /// <returns></returns>
        private string ScrubClipboardBeforePaste(bool showDialog)
        {
            // Same shortcut as the paste handler, so callers that reach here directly still get
            // private-format data unchanged.
            if (Clipboard.ContainsData(FTMClipboardFormatName))
            {
                return Clipboard.GetData(FTMClipboardFormatName) as string;
            }

            #region check for allowed paste content
            string rtf = string.Empty;
            bool hasText = Clipboard.ContainsText();
            bool hasRtf = Clipboard.ContainsText(TextDataFormat.Rtf);
            bool hasHtml = Clipboard.ContainsText(TextDataFormat.Html);
            bool hasCsv = Clipboard.ContainsText(TextDataFormat.CommaSeparatedValue);

            // A clipboard with none of text, RTF, HTML or CSV yields an empty string, which
            // callers treat as nothing to paste.
            if (!(hasText || hasRtf || hasHtml || hasCsv))
            {
                return string.Empty;
            }
            #endregion check for allowed paste content

            #region check for paste options (only if custom dialog enabled)
            // Default choice is plain text when plain-only is forced or when there is text but no
            // RTF; otherwise it is RTF.
            PasteResult result = (PastePlainTextOnly || (hasText && !hasRtf)) ? PasteResult.PlainText : PasteResult.RTF;

            // The dialog appears only for RTF without HTML, and its result replaces the default
            // choice.
            if ((AllowPasteDialog && PastePlainTextOnly == false) && showDialog && hasRtf && !hasHtml) // show the options
            {
                result = PasteResult.Cancel;
                using (RichTextBoxExPasteDialog dlg = new RichTextBoxExPasteDialog())
                {
                    // The first open form is used as the dialog owner.
                    dlg.ShowDialog(Application.OpenForms[0]);
                    result = dlg.Result;
                }
            }
            #endregion check for paste options (only if custom dialog enabled)

            if (result == PasteResult.Cancel)
            {
                rtf = string.Empty;
            }
            else
            {
                #region lazy instatiation of the hidden control used to hold the clipboard contents
                if (_hiddenRTB == null)
                {
                    _hiddenRTB = new RichTextBox();
                    // The hidden box copies this control's font and bullet indent so converted
                    // content starts from the same defaults; word wrap is turned off.
                    _hiddenRTB.Font = this.Font;
                    _hiddenRTB.BulletIndent = this.BulletIndent;
                    _hiddenRTB.WordWrap = false;
                    _hiddenRTB.Visible = false;
                }
                #endregion lazy instatiation of the hidden control used to hold the clipboard contents
                _hiddenRTB.Clear();
                // Paste the clipboard contents into hidden control
                _hiddenRTB.Paste();

                #region check whether the content is partially html
                if (hasHtml == false)
                {
                    // Text that contains '<' followed later by '>' counts as HTML; for "a <b> c",
                    // '<' is at 2 and '>' at 4, so the text is pasted as plain text.
                    int index = _hiddenRTB.Text.IndexOf('<');
                    hasHtml = (index > -1) && _hiddenRTB.Text.IndexOf('>', index + 1) > index;
                }
                #endregion check whether the content is partially html
                // The HTML and plain-text cases both use the Unicode clipboard text, wrapped in
                // RTF that carries this control's current font and color.
                if (result == PasteResult.PlainText || hasHtml)
                {
                    // plain text was selected use that
                    string clipbrdText = Clipboard.GetText(TextDataFormat.UnicodeText);
                    rtf = GetRtfFromPlainText(clipbrdText);
                }
                else if (hasRtf)
                {
                    // get the ftm formatting for the rtf data
                    IRtfGroup rtfDataRoot = RtfParserTool.Parse(_hiddenRTB.Rtf);
                    RtfFtmRtfConverter converter = new RtfFtmRtfConverter();
                    RtfInterpreterTool.Interpret(rtfDataRoot, converter);
                    // plain text plus formatting
                    rtf = converter.SimpleText;
                }
                // Cleared so the clipboard content does not linger in the hidden control.
                _hiddenRTB.Clear();
            }
            return rtf;
        }
        /// <summary>
        /// Returns RTF for the text using this control's selection color and selection font, or its
        /// base font when SelectionFont is null because the selection mixes fonts. Null or empty
        /// input returns an empty string.
        /// </summary>
        public string GetRtfFromPlainText(string plainText)
        {
            string rtfSpecificText = string.Empty;
            if (string.IsNullOrEmpty(plainText))
                return rtfSpecificText;
            #region lazy instatiation of the hidden control used to hold the clipboard contents
            if (_hiddenRTB == null)
            {
                _hiddenRTB = new RichTextBox();
                _hiddenRTB.Font = this.Font;
                _hiddenRTB.BulletIndent = this.BulletIndent;
                _hiddenRTB.WordWrap = false;
                _hiddenRTB.Visible = false;
            }
            #endregion lazy instatiation of the hidden control used to hold the clipboard contents
            _hiddenRTB.Clear();
            _hiddenRTB.Text = plainText;
            // All text is selected before the font and color are applied so the formatting covers
            // all of it; SelectedRtf then returns it as RTF.
            _hiddenRTB.SelectAll();
            _hiddenRTB.SelectionFont = this.SelectionFont ?? this.Font;
            _hiddenRTB.SelectionColor = this.SelectionColor;
            rtfSpecificText = _hiddenRTB.SelectedRtf;

            return rtfSpecificText;
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SendKeys.Send("{DELETE}");
        }
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectAll();
        }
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RichTextBoxEx));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.toolStripSeparator1,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator3,
            this.selectAllToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip.ShowImageMargin = false;
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // undoToolStripMenuItem
            // 
            resources.ApplyResources(this.undoToolStripMenuItem, "undoToolStripMenuItem");
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // cutToolStripMenuItem
            // 
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            // 
            // pasteToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // selectAllToolStripMenuItem
            // 
            resources.ApplyResources(this.selectAllToolStripMenuItem, "selectAllToolStripMenuItem");
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.contextMenuStrip;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RichTextBoxEx_KeyDown);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created members; the menu item fields get their Click handlers in the
        /// constructor.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        #endregion
        #region Win32 widow messages
        /// <summary>
        /// Win32 clipboard message numbers handled by WndProc.
        /// </summary>
        const int WM_PASTE = 0x0302;
        const int WM_CUT = 0x0300;
        const int WM_COPY = 0x0301;
        #endregion Win32 widow messages
    }
}
