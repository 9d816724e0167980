/*
 * Shows a modal grid of clickable character symbols in three tables and reports the one the user
 * picks. Each constructor sets the font, builds the designer controls, then fills the tables with
 * label "buttons" made from character codes. Clicking a label makes it the single highlighted
 * active button and shows its Alt+0 shortcut. Double-clicking, or pressing Insert, hands the
 * active symbol either to SymbolSelected subscribers or back through DialogResult.OK. F1 and
 * Escape are handled by key overrides on the form and on each label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Hidden from the designer toolbox; the dialog is created in code with one of its two
    /// constructors.
    /// </summary>
    [ToolboxItem(false)]
    public class SymbolsDialog : Form
    {
        /// <summary>
        /// The label currently drawn blue on white. It stays null until the first symbol label is
        /// created, which selects itself, so after construction one label is always active.
        /// </summary>
        private Label _activeButton;
        /// <summary>
        /// Font family for every symbol label; CreateSymbolButton falls back to Microsoft Sans
        /// Serif when this is null.
        /// </summary>
        private FontFamily _font;

        private IContainer components;
        private Button btnInsert;
        private Button btnCancel;
        private Label lblShortcutkey;
        private TableLayoutPanel tableUpper;
        private TableLayoutPanel tableLower;
        private Button btnHelp;
        private HelpProvider helpProvider;
        private TableLayoutPanel tableMonetary;

        /// <summary>
        /// Raised by the Insert button instead of closing the dialog when at least one handler is
        /// attached.
        /// </summary>
        public event EventHandler<EventArgs<string>> SymbolSelected;

        /// <summary>
        /// Get the selected symbol
        /// </summary>
        public string Symbol
        { 
            // Tag holds the character code set in CreateSymbolButton, so a non-null Tag marks a
            // real symbol label; the returned value is the label text, not the code.
            get
            {
                if(_activeButton != null && _activeButton.Tag != null)
                {
                    return _activeButton.Text;
                }
                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolsDialog"/> class.
        /// </summary>
        public SymbolsDialog()
        {
            // The font must be set before InitializeCode, because every symbol label is built with
            // it.
            _font = new FontFamily("Microsoft Sans Serif");
            //Create the member symbol buttons
            InitializeComponent();
            // Must follow InitializeComponent: the tables and lblShortcutkey it fills are created
            // there, and would be null before it.
            InitializeCode();
            // helpProvider only exists after InitializeComponent, so the help path is assigned
            // last.
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        public SymbolsDialog(FontFamily f)
        {
            // A null family is accepted here; CreateSymbolButton then uses the default font
            // family.
            _font = f;
            //Create the member symbol buttons
            InitializeComponent();
            InitializeCode();
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }


        
        /// <summary>
        /// Overridden to handle F1 key press event
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base handling runs first. F1 then opens help whatever the base returned, and
            // true marks the key as handled.
            bool bRet = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Do further UI initialization
        /// </summary>
        private void InitializeCode()
        {
            LoadSymbols();
        }

        /// <summary>
        /// Load the symbol buttons
        /// </summary>
        private void LoadSymbols()
        {
            //Row 1
            InsertSymbolIntoTable(tableUpper, 0, 0, 192);
            // Arguments are column, row and character code. Cells skipped in a row, such as
            // columns 9 and 10 here, stay empty. The first call of the whole sequence creates the
            // label that starts out selected.
            InsertSymbolIntoTable(tableUpper, 1, 0, 193);
            InsertSymbolIntoTable(tableUpper, 2, 0, 194);
            InsertSymbolIntoTable(tableUpper, 3, 0, 195);
            InsertSymbolIntoTable(tableUpper, 4, 0, 196);
            InsertSymbolIntoTable(tableUpper, 5, 0, 197);
            InsertSymbolIntoTable(tableUpper, 6, 0, 198);
            InsertSymbolIntoTable(tableUpper, 7, 0, 223);
            InsertSymbolIntoTable(tableUpper, 8, 0, 199);
            InsertSymbolIntoTable(tableUpper, 11, 0, 191);

            //Row 2
            InsertSymbolIntoTable(tableUpper, 0, 1, 200);
            InsertSymbolIntoTable(tableUpper, 1, 1, 201);
            InsertSymbolIntoTable(tableUpper, 2, 1, 202);
            InsertSymbolIntoTable(tableUpper, 3, 1, 203);
            InsertSymbolIntoTable(tableUpper, 4, 1, 204);
            InsertSymbolIntoTable(tableUpper, 5, 1, 205);
            InsertSymbolIntoTable(tableUpper, 6, 1, 206);
            InsertSymbolIntoTable(tableUpper, 7, 1, 207);
            InsertSymbolIntoTable(tableUpper, 8, 1, 209);

            //Row 3
            InsertSymbolIntoTable(tableUpper, 0, 2, 210);
            InsertSymbolIntoTable(tableUpper, 1, 2, 211);
            InsertSymbolIntoTable(tableUpper, 2, 2, 212);
            InsertSymbolIntoTable(tableUpper, 3, 2, 213);
            InsertSymbolIntoTable(tableUpper, 4, 2, 214);
            InsertSymbolIntoTable(tableUpper, 5, 2, 216);
            InsertSymbolIntoTable(tableUpper, 6, 2, 217);
            InsertSymbolIntoTable(tableUpper, 7, 2, 218);
            InsertSymbolIntoTable(tableUpper, 8, 2, 219);
            InsertSymbolIntoTable(tableUpper, 9, 2, 220);
            InsertSymbolIntoTable(tableUpper, 10, 2, 221);
            InsertSymbolIntoTable(tableUpper, 11, 2, 159);


            //Lower row 1
            InsertSymbolIntoTable(tableLower, 0, 0, 224);
            InsertSymbolIntoTable(tableLower, 1, 0, 225);
            InsertSymbolIntoTable(tableLower, 2, 0, 226);
            InsertSymbolIntoTable(tableLower, 3, 0, 227);
            InsertSymbolIntoTable(tableLower, 4, 0, 228);
            InsertSymbolIntoTable(tableLower, 5, 0, 229);
            InsertSymbolIntoTable(tableLower, 6, 0, 230);
            InsertSymbolIntoTable(tableLower, 8, 0, 231);

            //Row 2
            InsertSymbolIntoTable(tableLower, 0, 1, 232);
            InsertSymbolIntoTable(tableLower, 1, 1, 233);
            InsertSymbolIntoTable(tableLower, 2, 1, 234);
            InsertSymbolIntoTable(tableLower, 3, 1, 235);
            InsertSymbolIntoTable(tableLower, 4, 1, 236);
            InsertSymbolIntoTable(tableLower, 5, 1, 237);
            InsertSymbolIntoTable(tableLower, 6, 1, 238);
            InsertSymbolIntoTable(tableLower, 7, 1, 239);
            InsertSymbolIntoTable(tableLower, 8, 1, 241);

            //Row 3
            InsertSymbolIntoTable(tableLower, 0, 2, 242);
            InsertSymbolIntoTable(tableLower, 1, 2, 243);
            InsertSymbolIntoTable(tableLower, 2, 2, 244);
            InsertSymbolIntoTable(tableLower, 3, 2, 245);
            InsertSymbolIntoTable(tableLower, 4, 2, 246);
            InsertSymbolIntoTable(tableLower, 5, 2, 248);
            InsertSymbolIntoTable(tableLower, 6, 2, 249);
            InsertSymbolIntoTable(tableLower, 7, 2, 250);
            InsertSymbolIntoTable(tableLower, 8, 2, 251);
            InsertSymbolIntoTable(tableLower, 9, 2, 252);
            InsertSymbolIntoTable(tableLower, 10, 2, 253);
            InsertSymbolIntoTable(tableLower, 11, 2, 255);

            //Row 4
            InsertSymbolIntoTable(tableMonetary, 0, 0, 36);
            InsertSymbolIntoTable(tableMonetary, 1, 0, 37);
            InsertSymbolIntoTable(tableMonetary, 2, 0, 162);
            InsertSymbolIntoTable(tableMonetary, 3, 0, 163);
            InsertSymbolIntoTable(tableMonetary, 4, 0, 164);
            InsertSymbolIntoTable(tableMonetary, 5, 0, 165);
            InsertSymbolIntoTable(tableMonetary, 6, 0, 169);
            InsertSymbolIntoTable(tableMonetary, 7, 0, 174);
        }

        /// <summary>
        /// Create and insert a new symbol button into a table
        /// </summary>
        private void InsertSymbolIntoTable(TableLayoutPanel table, int col, int row, int ascii)
        {
            // The cell position is passed to Controls.Add, so the order of the calls does not
            // decide the layout.
            table.Controls.Add(CreateSymbolButton(ascii), col, row);
        }

        /// <summary>
        /// Create a new symbol button
        /// </summary>
        private Label CreateSymbolButton(int ascii)
        {
            // Covers a null family passed to the second constructor.
            if (_font == null)
            {
                _font = new FontFamily("Microsoft Sans Serif");
            }

            Label b = new Label();
            b.AutoSize = false;
            b.TextAlign = ContentAlignment.MiddleCenter;
            b.FlatStyle = FlatStyle.Flat;
            b.Padding = new Padding(0);
            // Width and Height give the starting size; Dock Fill then stretches the label to its
            // table cell.
            b.Width = 36;
            b.Height = 36;
            b.Dock = DockStyle.Fill;
            b.Margin = new Padding(0);
            b.BackColor = Color.White;
            b.ForeColor = Color.Black;
            b.Font = new Font(_font, 12f, FontStyle.Bold);
            // The raw code is kept in Tag. The Symbol property checks it, and the shortcut label
            // shows it, for example 36 gives "Alt+036".
            b.Tag = ascii;

            // The code is cast straight to a char. char is not IFormattable, so the c1 specifier
            // has no effect and the text is that one character. Code 159 is the only case whose
            // text is set directly; its Tag and shortcut still use 159.
            if (ascii != 159)
                b.Text = string.Format("{0:c1}", (char)ascii);
            else
                b.Text = "Ÿ";
            b.TabStop = true;

            // Both mouse events go to the same handler. A double click arrives with Clicks of 2,
            // which triggers Insert.
            b.MouseDoubleClick += new MouseEventHandler(SymbolButton_Click);
            b.MouseClick += new MouseEventHandler(SymbolButton_Click);
            b.KeyPress += new KeyPressEventHandler(SymbolsDialog_KeyPress);
            b.GotFocus += b_GotFocus;

            //If this is the first button, click it
            if (_activeButton == null)
            {
                // A synthetic single left click selects the first label created without inserting
                // it. It needs lblShortcutkey to exist already.
                SymbolButton_Click(b, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
            return b;
        }

        void b_GotFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Select the clicked button and update the UI
        /// </summary>
        private void SymbolButton_Click(object sender, MouseEventArgs e)
        {
            // Each caller passes a symbol label as sender.
            Label b = sender as Label;

            //Update the active button
            if (_activeButton != b)
            {
                // Clicking the active label again skips the recolouring and goes straight to the
                // double-click check.
                if (_activeButton != null)
                {
                    _activeButton.BackColor = Color.White;
                    _activeButton.ForeColor = Color.Black;
                }

                _activeButton = b;
                _activeButton.BackColor = Color.Blue;
                _activeButton.ForeColor = Color.White;
                // The shortcut is "Alt+0" followed by the code, for example Tag 192 gives
                // "Alt+0192", filled into the localized format string.
                lblShortcutkey.Text = string.Format(GlobalStrings.ShortcutKeyFormat, "Alt+0" + _activeButton.Tag.ToString());
            }

            //Insert on double click
            if (e.Clicks > 1)
            {
                // PerformClick sends the double click through btnInsert_Click, so event-or-close
                // handling lives in one place.
                btnInsert.PerformClick();
            }
        }

        /// <summary>
        /// Handle escape key to simulate cancel
        /// </summary>
        private void SymbolsDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 27 is the Escape character. Labels and btnInsert route their KeyPress here, so
            // Escape closes the dialog whichever of them has focus.
            if (e.KeyChar == 27)
            {
                Close();
                e.Handled = true;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Uses the help file path set in the constructor, with the keyword and navigator the
            // designer set for the form.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // With subscribers the dialog stays open and can insert several symbols; without them
            // it closes with OK, and the caller reads Symbol.
            if (SymbolSelected != null)
            {
                SymbolSelected(this, new EventArgs<string>(Symbol));
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit Dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the buttons, the three empty symbol tables and the help settings from the form's
        /// resources. btnCancel is both the CancelButton and a Cancel DialogResult, so it closes
        /// the dialog with Cancel. The form-level KeyPress repeats the Escape handling.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolsDialog));
            btnInsert = new Button();
            btnCancel = new Button();
            lblShortcutkey = new Label();
            tableUpper = new TableLayoutPanel();
            tableLower = new TableLayoutPanel();
            btnHelp = new Button();
            helpProvider = new HelpProvider();
            tableMonetary = new TableLayoutPanel();
            SuspendLayout();
            // 
            // btnInsert
            // 
            resources.ApplyResources(btnInsert, "btnInsert");
            helpProvider.SetHelpKeyword(btnInsert, resources.GetString("btnInsert.HelpKeyword"));
            helpProvider.SetHelpNavigator(btnInsert, (HelpNavigator)resources.GetObject("btnInsert.HelpNavigator"));
            helpProvider.SetHelpString(btnInsert, resources.GetString("btnInsert.HelpString"));
            btnInsert.Name = "btnInsert";
            helpProvider.SetShowHelp(btnInsert, (bool)resources.GetObject("btnInsert.ShowHelp"));
            btnInsert.UseVisualStyleBackColor = true;
            btnInsert.Click += new EventHandler(btnInsert_Click);
            btnInsert.KeyPress += new KeyPressEventHandler(SymbolsDialog_KeyPress);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            helpProvider.SetHelpKeyword(btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            helpProvider.SetHelpNavigator(btnCancel, (HelpNavigator)resources.GetObject("btnCancel.HelpNavigator"));
            helpProvider.SetHelpString(btnCancel, resources.GetString("btnCancel.HelpString"));
            btnCancel.Name = "btnCancel";
            helpProvider.SetShowHelp(btnCancel, (bool)resources.GetObject("btnCancel.ShowHelp"));
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblShortcutkey
            // 
            resources.ApplyResources(lblShortcutkey, "lblShortcutkey");
            helpProvider.SetHelpKeyword(lblShortcutkey, resources.GetString("lblShortcutkey.HelpKeyword"));
            helpProvider.SetHelpNavigator(lblShortcutkey, (HelpNavigator)resources.GetObject("lblShortcutkey.HelpNavigator"));
            helpProvider.SetHelpString(lblShortcutkey, resources.GetString("lblShortcutkey.HelpString"));
            lblShortcutkey.Name = "lblShortcutkey";
            helpProvider.SetShowHelp(lblShortcutkey, (bool)resources.GetObject("lblShortcutkey.ShowHelp"));
            // 
            // tableUpper
            // 
            resources.ApplyResources(tableUpper, "tableUpper");
            tableUpper.BackColor = Color.White;
            helpProvider.SetHelpKeyword(tableUpper, resources.GetString("tableUpper.HelpKeyword"));
            helpProvider.SetHelpNavigator(tableUpper, (HelpNavigator)resources.GetObject("tableUpper.HelpNavigator"));
            helpProvider.SetHelpString(tableUpper, resources.GetString("tableUpper.HelpString"));
            tableUpper.Name = "tableUpper";
            helpProvider.SetShowHelp(tableUpper, (bool)resources.GetObject("tableUpper.ShowHelp"));
            tableUpper.TabStop = true;
            // 
            // tableLower
            // 
            resources.ApplyResources(tableLower, "tableLower");
            tableLower.BackColor = Color.White;
            helpProvider.SetHelpKeyword(tableLower, resources.GetString("tableLower.HelpKeyword"));
            helpProvider.SetHelpNavigator(tableLower, (HelpNavigator)resources.GetObject("tableLower.HelpNavigator"));
            helpProvider.SetHelpString(tableLower, resources.GetString("tableLower.HelpString"));
            tableLower.Name = "tableLower";
            helpProvider.SetShowHelp(tableLower, (bool)resources.GetObject("tableLower.ShowHelp"));
            tableLower.TabStop = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            helpProvider.SetHelpKeyword(btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            helpProvider.SetHelpNavigator(btnHelp, (HelpNavigator)resources.GetObject("btnHelp.HelpNavigator"));
            helpProvider.SetHelpString(btnHelp, resources.GetString("btnHelp.HelpString"));
            btnHelp.Name = "btnHelp";
            helpProvider.SetShowHelp(btnHelp, (bool)resources.GetObject("btnHelp.ShowHelp"));
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(helpProvider, "helpProvider");
            // 
            // tableMonetary
            // 
            resources.ApplyResources(tableMonetary, "tableMonetary");
            tableMonetary.BackColor = Color.White;
            helpProvider.SetHelpKeyword(tableMonetary, resources.GetString("tableMonetary.HelpKeyword"));
            helpProvider.SetHelpNavigator(tableMonetary, (HelpNavigator)resources.GetObject("tableMonetary.HelpNavigator"));
            helpProvider.SetHelpString(tableMonetary, resources.GetString("tableMonetary.HelpString"));
            tableMonetary.MaximumSize = new Size(400, 36);
            tableMonetary.Name = "tableMonetary";
            helpProvider.SetShowHelp(tableMonetary, (bool)resources.GetObject("tableMonetary.ShowHelp"));
            tableMonetary.TabStop = true;
            // 
            // SymbolsDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(tableMonetary);
            Controls.Add(tableLower);
            Controls.Add(tableUpper);
            Controls.Add(lblShortcutkey);
            Controls.Add(btnHelp);
            Controls.Add(btnCancel);
            Controls.Add(btnInsert);
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SymbolsDialog";
            helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            KeyPress += new KeyPressEventHandler(SymbolsDialog_KeyPress);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
