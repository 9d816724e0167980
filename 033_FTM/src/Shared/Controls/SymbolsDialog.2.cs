/*
 * Shows a picker of character labels laid out in three TableLayoutPanel grids, and each label is
 * built from an integer character code. Both constructors set the font family, build the designer
 * controls and then fill the grids. Filling must come after InitializeComponent, because that is
 * where the grids and the shortcut label are created. The first label built becomes the selection,
 * and each click moves the highlight and updates the shortcut text tracked through _activeButton.
 * Insert either raises SymbolSelected with the chosen text and stays open, or, when no handler is
 * attached, closes with OK so the caller reads Symbol.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared.Controls {
    /// <summary>
    /// Opens a window with foreign letters and symbols.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class SymbolsDialog : Form {

        /// <summary>
        /// Text of the selected letter or symbol.
        /// </summary>
        public string Symbol {
            // Returns null when no label is selected or when the selected label has no Tag. Every
            // label from CreateSymbolButton gets its code as Tag, so after loading this returns
            // the label's text.
            get {
                if (_activeButton != null && _activeButton.Tag != null) {
                    return _activeButton.Text;
                } else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Creates a symbol dialog form.
        /// </summary>
        public SymbolsDialog() {
            // The help path is assigned last because helpProvider is only created inside
            // InitializeComponent.
            _font = new FontFamily("Microsoft Sans Serif");
            InitializeComponent();
            InitializeCode();
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Creates the symbol dialog form with a specified font.
        /// </summary>
        /// <param name="f">Font to use in symbols table.</param>
        public SymbolsDialog(FontFamily f) {
            // A null family is accepted here; CreateSymbolButton puts the default family in its
            // place when the first label is built.
            _font = f;
            InitializeComponent();
            InitializeCode();
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// F1 opens help whatever the base handling returned, and is reported as handled. All other
        /// keys keep the base result.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            bool retVal = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1) {
                btnHelp_Click(null, null);
                retVal = true;
            }
            return retVal;
        }


        #region Main Form Procedures

        private void InitializeCode() {
            LoadSymbols();
        }

        /// <summary>
        /// Each call places one label at (column, row) of a grid. Cells that are never named stay
        /// empty, such as columns 9 and 10 in the first two rows of tableUpper.
        /// </summary>
        private void LoadSymbols() {
            // Add characters to the tables.
            InsertSymbolIntoTable(tableUpper, 0, 0, 192);
            InsertSymbolIntoTable(tableUpper, 1, 0, 193);
            InsertSymbolIntoTable(tableUpper, 2, 0, 194);
            InsertSymbolIntoTable(tableUpper, 3, 0, 195);
            InsertSymbolIntoTable(tableUpper, 4, 0, 196);
            InsertSymbolIntoTable(tableUpper, 5, 0, 197);
            InsertSymbolIntoTable(tableUpper, 6, 0, 198);
            InsertSymbolIntoTable(tableUpper, 7, 0, 223);
            InsertSymbolIntoTable(tableUpper, 8, 0, 199);
            InsertSymbolIntoTable(tableUpper, 11, 0, 191);
            InsertSymbolIntoTable(tableUpper, 0, 1, 200);
            InsertSymbolIntoTable(tableUpper, 1, 1, 201);
            InsertSymbolIntoTable(tableUpper, 2, 1, 202);
            InsertSymbolIntoTable(tableUpper, 3, 1, 203);
            InsertSymbolIntoTable(tableUpper, 4, 1, 204);
            InsertSymbolIntoTable(tableUpper, 5, 1, 205);
            InsertSymbolIntoTable(tableUpper, 6, 1, 206);
            InsertSymbolIntoTable(tableUpper, 7, 1, 207);
            InsertSymbolIntoTable(tableUpper, 8, 1, 209);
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


            InsertSymbolIntoTable(tableLower, 0, 0, 224);
            InsertSymbolIntoTable(tableLower, 1, 0, 225);
            InsertSymbolIntoTable(tableLower, 2, 0, 226);
            InsertSymbolIntoTable(tableLower, 3, 0, 227);
            InsertSymbolIntoTable(tableLower, 4, 0, 228);
            InsertSymbolIntoTable(tableLower, 5, 0, 229);
            InsertSymbolIntoTable(tableLower, 6, 0, 230);
            InsertSymbolIntoTable(tableLower, 8, 0, 231);
            
            InsertSymbolIntoTable(tableLower, 0, 1, 232);
            InsertSymbolIntoTable(tableLower, 1, 1, 233);
            InsertSymbolIntoTable(tableLower, 2, 1, 234);
            InsertSymbolIntoTable(tableLower, 3, 1, 235);
            InsertSymbolIntoTable(tableLower, 4, 1, 236);
            InsertSymbolIntoTable(tableLower, 5, 1, 237);
            InsertSymbolIntoTable(tableLower, 6, 1, 238);
            InsertSymbolIntoTable(tableLower, 7, 1, 239);
            InsertSymbolIntoTable(tableLower, 8, 1, 241);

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


            // The third grid takes a single row of eight codes.
            InsertSymbolIntoTable(tableMonetary, 0, 0, 36);
            InsertSymbolIntoTable(tableMonetary, 1, 0, 37);
            InsertSymbolIntoTable(tableMonetary, 2, 0, 162);
            InsertSymbolIntoTable(tableMonetary, 3, 0, 163);
            InsertSymbolIntoTable(tableMonetary, 4, 0, 164);
            InsertSymbolIntoTable(tableMonetary, 5, 0, 165);
            InsertSymbolIntoTable(tableMonetary, 6, 0, 169);
            InsertSymbolIntoTable(tableMonetary, 7, 0, 174);
        }

        private void InsertSymbolIntoTable(TableLayoutPanel table, int col, int row, int ascii) {
            table.Controls.Add(CreateSymbolButton(ascii), col, row);
        }

        /// <summary>
        /// Builds a 36 by 36 cell that fills its grid slot. The code is kept as Tag, which feeds
        /// both the shortcut text and Symbol.
        /// </summary>
        private Label CreateSymbolButton(int ascii) {
            if (_font == null) {
                _font = new FontFamily("Microsoft Sans Serif");
            }

            Label btn = new Label();
            btn.AutoSize = false;
            btn.TextAlign = ContentAlignment.MiddleCenter;
            btn.FlatStyle = FlatStyle.Flat;
            btn.Padding = new Padding(0);
            btn.Width = 36;
            btn.Height = 36;
            btn.Dock = DockStyle.Fill;
            btn.Margin = new Padding(0);
            btn.BackColor = Color.White;
            btn.ForeColor = Color.Black;
            btn.Font = new Font(_font, 12, FontStyle.Bold);
            btn.Tag = ascii;
            // Code 159 is given a fixed literal instead of going through the char cast used for
            // every other code.
            if (ascii == 159) {
                btn.Text = "Ÿ";
            } else {
                // A char ignores the format specifier, so this yields the single character for the
                // code as text.
                btn.Text = string.Format("{0:c1}", (char)ascii);
            }

            btn.TabStop = true;

            // Both events go to one handler. A double-click arrives with Clicks of 2, which
            // triggers Insert.
            btn.MouseDoubleClick += SymbolButton_Click;
            btn.MouseClick += SymbolButton_Click;
            btn.KeyPress += SymbolsDialog_KeyPress;

            btn.GotFocus += b_GotFocus;

            // Only the first label built reaches this branch, which is the top-left cell of
            // tableUpper. It is selected with a single-click argument so it is highlighted without
            // inserting, and this requires lblShortcutkey to exist already.
            if (_activeButton == null) {
                SymbolButton_Click(btn, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }

            return btn;
        }

        void b_GotFocus(object sender, System.EventArgs e) {
        }

        private void SymbolButton_Click(object sender, MouseEventArgs e) {
            Label b = sender as Label;

            // Clicking the label that is already selected skips the recolouring, but a
            // double-click on it still reaches the insert step below.
            if (_activeButton != b) {
                if (_activeButton != null) {
                    _activeButton.BackColor = Color.White;
                    _activeButton.ForeColor = Color.Black;
                }

                _activeButton = b;

                _activeButton.BackColor = Color.Blue;
                _activeButton.ForeColor = Color.White;
                // For a Tag of 192 the inner text is "Alt+0192", which is then placed into the
                // localized format string.
                lblShortcutkey.Text =string.Format(GlobalStrings.ShortcutKeyFormat  ,    string.Format("Alt+0{0}", _activeButton.Tag.ToString()));
            }

            if (e.Clicks > 1) {
                btnInsert.PerformClick();
            }
        }

        private void SymbolsDialog_KeyPress(object sender, KeyPressEventArgs e) {
            // Character 27 is Escape. The labels, the Insert button and the form all send KeyPress
            // here, so Escape closes the dialog from any of them.
            if (e.KeyChar == (char)27) {
                Close();
                e.Handled = true;
            }
        }

        private void btnHelp_Click(object sender, EventArgs e) {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void btnInsert_Click(object sender, EventArgs e) {
            // With a handler attached the dialog stays open and can send several symbols in a row.
            // Without one it closes with OK and the caller reads Symbol.
            if (SymbolSelected != null) {
                SymbolSelected(this, new EventArgs<string>(Symbol));
            } else {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        /// <summary>
        /// The currently highlighted label; it is null only until the first label is created.
        /// </summary>
        private Label _activeButton;
        /// <summary>
        /// The family used for every label's font. It is set by the constructors and defaulted in
        /// CreateSymbolButton if null.
        /// </summary>
        private FontFamily _font;

        public event EventHandler<EventArgs<string>> SymbolSelected;

        #region Designer code
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolsDialog));
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblShortcutkey = new System.Windows.Forms.Label();
            this.tableUpper = new System.Windows.Forms.TableLayoutPanel();
            this.tableLower = new System.Windows.Forms.TableLayoutPanel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tableMonetary = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // btnInsert
            // 
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.helpProvider.SetHelpKeyword(this.btnInsert, resources.GetString("btnInsert.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnInsert, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnInsert.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnInsert, resources.GetString("btnInsert.HelpString"));
            this.btnInsert.Name = "btnInsert";
            this.helpProvider.SetShowHelp(this.btnInsert, ((bool)(resources.GetObject("btnInsert.ShowHelp"))));
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            this.btnInsert.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SymbolsDialog_KeyPress);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblShortcutkey
            // 
            resources.ApplyResources(this.lblShortcutkey, "lblShortcutkey");
            this.helpProvider.SetHelpKeyword(this.lblShortcutkey, resources.GetString("lblShortcutkey.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblShortcutkey, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblShortcutkey.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblShortcutkey, resources.GetString("lblShortcutkey.HelpString"));
            this.lblShortcutkey.Name = "lblShortcutkey";
            this.helpProvider.SetShowHelp(this.lblShortcutkey, ((bool)(resources.GetObject("lblShortcutkey.ShowHelp"))));
            // 
            // tableUpper
            // 
            resources.ApplyResources(this.tableUpper, "tableUpper");
            this.tableUpper.BackColor = System.Drawing.Color.White;
            this.helpProvider.SetHelpKeyword(this.tableUpper, resources.GetString("tableUpper.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.tableUpper, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableUpper.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.tableUpper, resources.GetString("tableUpper.HelpString"));
            this.tableUpper.Name = "tableUpper";
            this.helpProvider.SetShowHelp(this.tableUpper, ((bool)(resources.GetObject("tableUpper.ShowHelp"))));
            this.tableUpper.TabStop = true;
            // 
            // tableLower
            // 
            resources.ApplyResources(this.tableLower, "tableLower");
            this.tableLower.BackColor = System.Drawing.Color.White;
            this.helpProvider.SetHelpKeyword(this.tableLower, resources.GetString("tableLower.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.tableLower, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableLower.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.tableLower, resources.GetString("tableLower.HelpString"));
            this.tableLower.Name = "tableLower";
            this.helpProvider.SetShowHelp(this.tableLower, ((bool)(resources.GetObject("tableLower.ShowHelp"))));
            this.tableLower.TabStop = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // tableMonetary
            // 
            resources.ApplyResources(this.tableMonetary, "tableMonetary");
            this.tableMonetary.BackColor = System.Drawing.Color.White;
            this.helpProvider.SetHelpKeyword(this.tableMonetary, resources.GetString("tableMonetary.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.tableMonetary, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tableMonetary.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.tableMonetary, resources.GetString("tableMonetary.HelpString"));
            this.tableMonetary.MaximumSize = new System.Drawing.Size(400, 36);
            this.tableMonetary.Name = "tableMonetary";
            this.helpProvider.SetShowHelp(this.tableMonetary, ((bool)(resources.GetObject("tableMonetary.ShowHelp"))));
            this.tableMonetary.TabStop = true;
            // 
            // SymbolsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableMonetary);
            this.Controls.Add(this.tableLower);
            this.Controls.Add(this.tableUpper);
            this.Controls.Add(this.lblShortcutkey);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnInsert);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SymbolsDialog_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblShortcutkey;
        /// <summary>
        /// The three grids start empty here and are filled at runtime by LoadSymbols, which places
        /// labels by column and row.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableUpper;
        private System.Windows.Forms.TableLayoutPanel tableLower;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.HelpProvider helpProvider;
        private TableLayoutPanel tableMonetary;
        #endregion
    }
}
