/*
 * Shows a fixed grid of accented letters, currency signs and punctuation as buttons and reports
 * the one the user picks through the SymbolSelected event. The constructor builds the grid through
 * InitializeCode, which calls InsertSymbolIntoTable once per symbol. That call fills two
 * char-keyed lookups, one for the description and one for the Alt code, and adds a button made by
 * CreateSymbolButton. Focus, mouse clicks and the Up/Down keys all go through SetActiveButton,
 * which keeps the single highlighted button in _activeButton and refreshes the description and
 * shortcut labels from those lookups. Pressing Insert, or clicking the already active button a
 * second time within the system double-click time, raises SymbolSelected with the active button's
 * text; the dialog does not close when this happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using FTM.Data;

namespace FTM.Shared.Controls
{
    public partial class SymbolsDialog2 : Form
    {
        #region Private Fields (6) 

        /// <summary>
        /// The highlighted symbol button. It stays null until a symbol button is activated, and it
        /// is the starting point for Up/Down navigation and the source of Symbol.
        /// </summary>
        private Button _activeButton = null;
        /// <summary>
        /// Font family for every symbol button's 12-point bold font; it is set in the constructor
        /// before the grid is built.
        /// </summary>
        private FontFamily _font;
        /// <summary>
        /// Runs for one system double-click interval after a first click, then clears _doubleClick
        /// in timer_Tick.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// True between a first click and the next timer tick or focus change; a click on the
        /// active button while it is true counts as a double click.
        /// </summary>
        private bool _doubleClick = false;
        /// <summary>
        /// Maps each symbol to its description text; a symbol whose description is null or empty
        /// gets no entry.
        /// </summary>
        private Dictionary<char, string> _charNames;
        /// <summary>
        /// Maps each inserted symbol to its shortcut text, which is either "Alt+0" plus a code or
        /// an empty string.
        /// </summary>
        private Dictionary<char, string> _asciiShortcuts;

        #endregion Private Fields 

        #region Public Events (1) 

        /// <summary>
        /// Raised by the Insert button with the current Symbol, which is null when no symbol button
        /// is active.
        /// </summary>
        public event EventHandler<EventArgs<string>> SymbolSelected;

        #endregion Public Events 

        #region Properties (1) 

        /// <summary>
        /// Text of the highlighted button, or null before any symbol button has been activated.
        /// Only buttons from CreateSymbolButton carry a Tag, and only such buttons are passed to
        /// SetActiveButton.
        /// </summary>
        public string Symbol
        {
            get
            {
                if (_activeButton != null && _activeButton.Tag != null)
                {
                    return _activeButton.Text;
                }
                return null;
            }
        }

        #endregion Properties 

        #region Constructors (1) 

        /// <summary>
        /// Order matters here. InitializeComponent creates tableUpper and toolTip, and the font,
        /// both lookups and the timer must exist before InitializeCode runs, because
        /// InsertSymbolIntoTable writes to the lookups and CreateSymbolButton reads the font and
        /// the tooltip.
        /// </summary>
        public SymbolsDialog2()
        {
            InitializeComponent();

            _font = new FontFamily("Microsoft Sans Serif");
            _charNames = new Dictionary<char, string>();
            _asciiShortcuts = new Dictionary<char, string>();
            _timer = new Timer();
            // Tying the interval to the system double-click time makes the two-click insert follow
            // the user's mouse settings.
            _timer.Interval = SystemInformation.DoubleClickTime;
            _timer.Tick += new EventHandler(timer_Tick);

            InitializeCode();

            // btnHelp_Click, including its F1 path, reads this path back from HelpNamespace.
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Runs before the focused control handles a command key, so it can take over F1, Up and
        /// Down. The base is called first and its result is kept unless one of those keys is
        /// handled here; returning true stops any further processing of the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool ret = base.ProcessCmdKey(ref msg, keyData);
            // F1 always opens the dialog's help and reports the key as handled, whatever the base
            // returned.
            if (keyData == Keys.F1)
            {
                this.btnHelp_Click(null, null);
                ret = true;
            }

            // Left and Right are not handled here and keep their default behaviour. Any exception
            // raised while looking up cells is caught and ignored, leaving ret as it stands.
            try
            {
                // *** CURSOR KEYS ***
                if (keyData == Keys.Down)
                {
                    // Down scans the active button's column from the next row to the last,
                    // skipping cells with no button. For example, from the symbol at column 5, row
                    // 3, column 5 is empty in rows 4 and 5, so the button at row 6 becomes active.
                    // If no button lies below, nothing changes and ret keeps its earlier value.
                    TableLayoutPanelCellPosition cell = tableUpper.GetPositionFromControl(_activeButton);
                    for (int i = cell.Row + 1; i < tableUpper.RowCount; i++)
                    {
                        Control ctrl = tableUpper.GetControlFromPosition(cell.Column, i);
                        var button = ctrl as Button;
                        if (button != null)
                        {
                            // SetActiveButton runs before Focus so the highlight and labels update
                            // at once. The GotFocus handler then runs it again for the same button
                            // and also resets the double-click state.
                            this.SetActiveButton(button);
                            ret = true;
                            button.Focus();
                            break;
                        }
                    }
                }
                else if (keyData == Keys.Up)
                {
                    // Up mirrors Down: it scans from the row above back to row 0 and stops at the
                    // first button in the same column.
                    TableLayoutPanelCellPosition cell = tableUpper.GetPositionFromControl(_activeButton);
                    for (int i = cell.Row - 1; i >= 0; i--)
                    {
                        Control ctrl = tableUpper.GetControlFromPosition(cell.Column, i);
                        var button = ctrl as Button;
                        if (button != null)
                        {
                            this.SetActiveButton(button);
                            ret = true;
                            button.Focus();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return ret;

        }

        /// <summary>
        /// Places the dialog beside ctrl in screen coordinates and keeps it inside the working area
        /// of the screen that holds the form. It starts from ctrl's top-left corner shifted by (-2,
        /// -2) and moves right by ctrl's width, so the dialog opens just to the right of the
        /// control with its top aligned.
        /// </summary>
        public void SetLocation(Control ctrl)
        {
            Point origin = new Point(-2, -2);

            // Above and to the right
            Point point = ctrl.PointToScreen(origin);
            Point position = new Point(point.X + ctrl.Width, point.Y);

            Rectangle screenArea = Screen.GetWorkingArea(this);

            // Check left edge
            if (position.X < screenArea.X)
            {
                point = ctrl.PointToScreen(origin);
                position = new Point(point.X + ctrl.Width, point.Y);
            }

            // Check right edge
            if (position.X + Width > screenArea.Right)
            {
                // To the left
                point = ctrl.PointToScreen(origin);
                // Example: a control at screen X 1700 that is 100 pixels wide gives X = 1798. With
                // a 400-pixel-wide dialog and a working area ending at 1920, 1798 + 400 overflows,
                // so the dialog moves to 1698 - 400 = 1298, to the left of the control.
                position = new Point(point.X - Width, point.Y);
            }

            // Check top
            if (position.Y < screenArea.Y)
            {
                position.Y = screenArea.Y;
            }

            // Check bottom (align from top)
            if (position.Y + Height > screenArea.Bottom)
            {
                // The bottom check runs after the top check. A dialog taller than the working area
                // therefore ends up aligned to the bottom, with its top above the area.
                position.Y = screenArea.Bottom - Height;
            }

            Location = position;
        }

        #endregion Constructors 

        #region Private Methods (9) 

        /// <summary>
        /// Fills the 21-column grid; the arguments are column, then row. Rows 0 to 4 hold capitals,
        /// and rows 6 to 10 hold small letters plus three extra signs at the end of row 10. Row 12
        /// holds currency signs and punctuation. Rows 5 and 11 get no buttons, so Up/Down
        /// navigation jumps over them. Each character may appear only once, because
        /// InsertSymbolIntoTable uses Add on _asciiShortcuts.
        /// </summary>
        private void InitializeCode()
        {
            // Table contents
            InsertSymbolIntoTable(tableUpper, 0, 0, 'Á', Properties.Resources.SymbolDesc_193, " 193");
            InsertSymbolIntoTable(tableUpper, 1, 0, 'À', Properties.Resources.SymbolDesc_192, " 192");
            InsertSymbolIntoTable(tableUpper, 2, 0, 'Â', Properties.Resources.SymbolDesc_194, " 194");
            InsertSymbolIntoTable(tableUpper, 3, 0, 'Ä', Properties.Resources.SymbolDesc_196, " 196");
            InsertSymbolIntoTable(tableUpper, 4, 0, 'Ă', Properties.Resources.SymbolDesc_x102, "x102");
            InsertSymbolIntoTable(tableUpper, 5, 0, 'Ā', Properties.Resources.SymbolDesc_x100, "x100");
            InsertSymbolIntoTable(tableUpper, 6, 0, 'Ã', Properties.Resources.SymbolDesc_195, " 195");
            InsertSymbolIntoTable(tableUpper, 7, 0, 'Å', Properties.Resources.SymbolDesc_197, " 197");
            InsertSymbolIntoTable(tableUpper, 8, 0, 'Ą', Properties.Resources.SymbolDesc_x104, "x104");
            InsertSymbolIntoTable(tableUpper, 9, 0, 'Æ', Properties.Resources.SymbolDesc_198, " 198");
            InsertSymbolIntoTable(tableUpper, 10, 0, 'Ć', Properties.Resources.SymbolDesc_x106, "x106");
            InsertSymbolIntoTable(tableUpper, 11, 0, 'Ĉ', Properties.Resources.SymbolDesc_x108, "x108");
            InsertSymbolIntoTable(tableUpper, 12, 0, 'Č', Properties.Resources.SymbolDesc_x10c, "x10c");
            InsertSymbolIntoTable(tableUpper, 13, 0, 'Ç', Properties.Resources.SymbolDesc_199, " 199");
            InsertSymbolIntoTable(tableUpper, 14, 0, 'Ď', Properties.Resources.SymbolDesc_x10e, "x10e");
            InsertSymbolIntoTable(tableUpper, 15, 0, 'Ð', Properties.Resources.SymbolDesc_x110, "x110");
            InsertSymbolIntoTable(tableUpper, 16, 0, 'É', Properties.Resources.SymbolDesc_201, " 201");
            InsertSymbolIntoTable(tableUpper, 17, 0, 'È', Properties.Resources.SymbolDesc_200, " 200");
            InsertSymbolIntoTable(tableUpper, 18, 0, 'Ê', Properties.Resources.SymbolDesc_202, " 202");
            InsertSymbolIntoTable(tableUpper, 19, 0, 'Ë', Properties.Resources.SymbolDesc_203, " 203");
            InsertSymbolIntoTable(tableUpper, 20, 0, 'Ě', Properties.Resources.SymbolDesc_x11a, "x11a");
            InsertSymbolIntoTable(tableUpper, 0, 1, 'Ĕ', Properties.Resources.SymbolDesc_x114, "x114");
            InsertSymbolIntoTable(tableUpper, 1, 1, 'Ē', Properties.Resources.SymbolDesc_x112, "x112");
            InsertSymbolIntoTable(tableUpper, 2, 1, 'Ę', Properties.Resources.SymbolDesc_x118, "x118");
            InsertSymbolIntoTable(tableUpper, 3, 1, 'Ȩ', Properties.Resources.SymbolDesc_x228, "x228");
            InsertSymbolIntoTable(tableUpper, 4, 1, 'Ĝ', Properties.Resources.SymbolDesc_x11c, "x11c");
            InsertSymbolIntoTable(tableUpper, 5, 1, 'Ğ', Properties.Resources.SymbolDesc_x11e, "x11e");
            InsertSymbolIntoTable(tableUpper, 6, 1, 'Ģ', Properties.Resources.SymbolDesc_x122, "x122");
            InsertSymbolIntoTable(tableUpper, 7, 1, 'Ĥ', Properties.Resources.SymbolDesc_x124, "x124");
            InsertSymbolIntoTable(tableUpper, 8, 1, 'Ħ', Properties.Resources.SymbolDesc_x126, "x126");
            InsertSymbolIntoTable(tableUpper, 9, 1, 'Í', Properties.Resources.SymbolDesc_205, " 205");
            InsertSymbolIntoTable(tableUpper, 10, 1, 'Ì', Properties.Resources.SymbolDesc_204, " 204");
            InsertSymbolIntoTable(tableUpper, 11, 1, 'Î', Properties.Resources.SymbolDesc_206, " 206");
            InsertSymbolIntoTable(tableUpper, 12, 1, 'Ï', Properties.Resources.SymbolDesc_207, " 207");
            InsertSymbolIntoTable(tableUpper, 13, 1, 'Ĭ', Properties.Resources.SymbolDesc_x12c, "x12c");
            InsertSymbolIntoTable(tableUpper, 14, 1, 'Ī', Properties.Resources.SymbolDesc_x12a, "x12a");
            InsertSymbolIntoTable(tableUpper, 15, 1, 'Ĩ', Properties.Resources.SymbolDesc_x128, "x128");
            InsertSymbolIntoTable(tableUpper, 16, 1, 'Į', Properties.Resources.SymbolDesc_x12e, "x12e");
            InsertSymbolIntoTable(tableUpper, 17, 1, 'Ĵ', Properties.Resources.SymbolDesc_x134, "x134");
            InsertSymbolIntoTable(tableUpper, 18, 1, 'Ķ', Properties.Resources.SymbolDesc_x136, "x136");
            InsertSymbolIntoTable(tableUpper, 19, 1, 'Ĺ', Properties.Resources.SymbolDesc_x139, "x139");
            InsertSymbolIntoTable(tableUpper, 20, 1, 'Ļ', Properties.Resources.SymbolDesc_x13b, "x13b");
            InsertSymbolIntoTable(tableUpper, 0, 2, 'Ł', Properties.Resources.SymbolDesc_x141, "x141");
            InsertSymbolIntoTable(tableUpper, 1, 2, 'Ń', Properties.Resources.SymbolDesc_x143, "x143");
            InsertSymbolIntoTable(tableUpper, 2, 2, 'Ň', Properties.Resources.SymbolDesc_x147, "x147");
            InsertSymbolIntoTable(tableUpper, 3, 2, 'Ñ', Properties.Resources.SymbolDesc_209, " 209");
            InsertSymbolIntoTable(tableUpper, 4, 2, 'Ņ', Properties.Resources.SymbolDesc_x145, "x145");
            InsertSymbolIntoTable(tableUpper, 5, 2, 'Ó', Properties.Resources.SymbolDesc_211, " 211");
            InsertSymbolIntoTable(tableUpper, 6, 2, 'Ò', Properties.Resources.SymbolDesc_210, " 210");
            InsertSymbolIntoTable(tableUpper, 7, 2, 'Ô', Properties.Resources.SymbolDesc_212, " 212");
            InsertSymbolIntoTable(tableUpper, 8, 2, 'Ö', Properties.Resources.SymbolDesc_214, " 214");
            InsertSymbolIntoTable(tableUpper, 9, 2, 'Ŏ', Properties.Resources.SymbolDesc_x14e, "x14e");
            InsertSymbolIntoTable(tableUpper, 10, 2, 'Ō', Properties.Resources.SymbolDesc_x14c, "x14c");
            InsertSymbolIntoTable(tableUpper, 11, 2, 'Õ', Properties.Resources.SymbolDesc_213, " 213");
            InsertSymbolIntoTable(tableUpper, 12, 2, 'Ǫ', Properties.Resources.SymbolDesc_x1ea, "x1ea");
            InsertSymbolIntoTable(tableUpper, 13, 2, 'Ø', Properties.Resources.SymbolDesc_216, " 216");
            InsertSymbolIntoTable(tableUpper, 14, 2, 'Ő', Properties.Resources.SymbolDesc_x140, "x140");
            InsertSymbolIntoTable(tableUpper, 15, 2, 'Œ', Properties.Resources.SymbolDesc_x150, "x150");
            InsertSymbolIntoTable(tableUpper, 16, 2, 'Ŕ', Properties.Resources.SymbolDesc_x154, "x154");
            InsertSymbolIntoTable(tableUpper, 17, 2, 'Ř', Properties.Resources.SymbolDesc_x158, "x158");
            InsertSymbolIntoTable(tableUpper, 18, 2, 'Ŗ', Properties.Resources.SymbolDesc_x156, "x156");
            InsertSymbolIntoTable(tableUpper, 19, 2, 'Ś', Properties.Resources.SymbolDesc_x15a, "x15a");
            InsertSymbolIntoTable(tableUpper, 20, 2, 'Ŝ', Properties.Resources.SymbolDesc_x15c, "x15c");
            InsertSymbolIntoTable(tableUpper, 0, 3, 'Š', Properties.Resources.SymbolDesc_138, " 138");
            InsertSymbolIntoTable(tableUpper, 1, 3, 'Ş', Properties.Resources.SymbolDesc_x15e, "x15e");
            InsertSymbolIntoTable(tableUpper, 2, 3, 'Ș', Properties.Resources.SymbolDesc_x218, "x218");
            InsertSymbolIntoTable(tableUpper, 3, 3, 'Ť', Properties.Resources.SymbolDesc_x164, "x164");
            InsertSymbolIntoTable(tableUpper, 4, 3, 'Ţ', Properties.Resources.SymbolDesc_x162, "x162");
            InsertSymbolIntoTable(tableUpper, 5, 3, 'Ț', Properties.Resources.SymbolDesc_x21a, "x21a");
            InsertSymbolIntoTable(tableUpper, 6, 3, 'Ú', Properties.Resources.SymbolDesc_218, " 218");
            InsertSymbolIntoTable(tableUpper, 7, 3, 'Ù', Properties.Resources.SymbolDesc_217, " 217");
            InsertSymbolIntoTable(tableUpper, 8, 3, 'Û', Properties.Resources.SymbolDesc_219, " 219");
            InsertSymbolIntoTable(tableUpper, 9, 3, 'Ü', Properties.Resources.SymbolDesc_220, " 220");
            InsertSymbolIntoTable(tableUpper, 10, 3, 'Ŭ', Properties.Resources.SymbolDesc_x16c, "x16c");
            InsertSymbolIntoTable(tableUpper, 11, 3, 'Ū', Properties.Resources.SymbolDesc_x16a, "x16a");
            InsertSymbolIntoTable(tableUpper, 12, 3, 'Ũ', Properties.Resources.SymbolDesc_x168, "x168");
            InsertSymbolIntoTable(tableUpper, 13, 3, 'Ų', Properties.Resources.SymbolDesc_x172, "x172");
            InsertSymbolIntoTable(tableUpper, 14, 3, 'Ů', Properties.Resources.SymbolDesc_x16e, "x16e");
            InsertSymbolIntoTable(tableUpper, 15, 3, 'Ű', Properties.Resources.SymbolDesc_x170, "x170");
            InsertSymbolIntoTable(tableUpper, 16, 3, 'Ŵ', Properties.Resources.SymbolDesc_x174, "x174");
            InsertSymbolIntoTable(tableUpper, 17, 3, 'Ý', Properties.Resources.SymbolDesc_221, " 221");
            InsertSymbolIntoTable(tableUpper, 18, 3, 'Ŷ', Properties.Resources.SymbolDesc_x176, "x176");
            InsertSymbolIntoTable(tableUpper, 19, 3, 'Ÿ', Properties.Resources.SymbolDesc_159, " 159");
            InsertSymbolIntoTable(tableUpper, 20, 3, 'Ź', Properties.Resources.SymbolDesc_x179, "x179");
            InsertSymbolIntoTable(tableUpper, 0, 4, 'Ż', Properties.Resources.SymbolDesc_x17a, "x17a");
            InsertSymbolIntoTable(tableUpper, 1, 4, 'Ž', Properties.Resources.SymbolDesc_142, " 142");
            // Small letters begin here, in the same columns as the capitals six rows higher. Down
            // from a row-4 button therefore passes over the empty row 5, so Ż at column 0 leads to
            // the button at column 0, row 6.
            InsertSymbolIntoTable(tableUpper, 0, 6, 'á', Properties.Resources.SymbolDesc_225, " 225");
            InsertSymbolIntoTable(tableUpper, 1, 6, 'à', Properties.Resources.SymbolDesc_224, " 224");
            InsertSymbolIntoTable(tableUpper, 2, 6, 'â', Properties.Resources.SymbolDesc_226, " 226");
            InsertSymbolIntoTable(tableUpper, 3, 6, 'ä', Properties.Resources.SymbolDesc_228, " 228");
            InsertSymbolIntoTable(tableUpper, 4, 6, 'ă', Properties.Resources.SymbolDesc_x103, "x103");
            InsertSymbolIntoTable(tableUpper, 5, 6, 'ā', Properties.Resources.SymbolDesc_x103, "x103");
            InsertSymbolIntoTable(tableUpper, 6, 6, 'ã', Properties.Resources.SymbolDesc_227, " 227");
            InsertSymbolIntoTable(tableUpper, 7, 6, 'å', Properties.Resources.SymbolDesc_229, " 229");
            InsertSymbolIntoTable(tableUpper, 8, 6, 'ą', Properties.Resources.SymbolDesc_x105, "x105");
            InsertSymbolIntoTable(tableUpper, 9, 6, 'æ', Properties.Resources.SymbolDesc_230, " 230");
            InsertSymbolIntoTable(tableUpper, 10, 6, 'ć', Properties.Resources.SymbolDesc_x107, "x107");
            InsertSymbolIntoTable(tableUpper, 11, 6, 'ĉ', Properties.Resources.SymbolDesc_x109, "x109");
            InsertSymbolIntoTable(tableUpper, 12, 6, 'č', Properties.Resources.SymbolDesc_x10d, "x10d");
            InsertSymbolIntoTable(tableUpper, 13, 6, 'ç', Properties.Resources.SymbolDesc_231, " 231");
            InsertSymbolIntoTable(tableUpper, 14, 6, 'ď', Properties.Resources.SymbolDesc_x10f, "x10f");
            InsertSymbolIntoTable(tableUpper, 15, 6, 'đ', Properties.Resources.SymbolDesc_x111, "x111");
            InsertSymbolIntoTable(tableUpper, 16, 6, 'é', Properties.Resources.SymbolDesc_233, " 233");
            InsertSymbolIntoTable(tableUpper, 17, 6, 'è', Properties.Resources.SymbolDesc_232, " 232");
            InsertSymbolIntoTable(tableUpper, 18, 6, 'ê', Properties.Resources.SymbolDesc_234, " 234");
            InsertSymbolIntoTable(tableUpper, 19, 6, 'ë', Properties.Resources.SymbolDesc_235, " 235");
            InsertSymbolIntoTable(tableUpper, 20, 6, 'ě', Properties.Resources.SymbolDesc_x11b, "x11b");
            InsertSymbolIntoTable(tableUpper, 0, 7, 'ĕ', Properties.Resources.SymbolDesc_x115, "x115");
            InsertSymbolIntoTable(tableUpper, 1, 7, 'ē', Properties.Resources.SymbolDesc_x113, "x113");
            InsertSymbolIntoTable(tableUpper, 2, 7, 'ę', Properties.Resources.SymbolDesc_x119, "x119");
            InsertSymbolIntoTable(tableUpper, 3, 7, 'ȩ', Properties.Resources.SymbolDesc_x229, "x229");
            InsertSymbolIntoTable(tableUpper, 4, 7, 'ĝ', Properties.Resources.SymbolDesc_x11d, "x11d");
            InsertSymbolIntoTable(tableUpper, 5, 7, 'ğ', Properties.Resources.SymbolDesc_x11f, "x11f");
            InsertSymbolIntoTable(tableUpper, 6, 7, 'ģ', Properties.Resources.SymbolDesc_x123, "x123");
            InsertSymbolIntoTable(tableUpper, 7, 7, 'ĥ', Properties.Resources.SymbolDesc_x125, "x125");
            InsertSymbolIntoTable(tableUpper, 8, 7, 'ħ', Properties.Resources.SymbolDesc_x125, "x125");
            InsertSymbolIntoTable(tableUpper, 9, 7, 'í', Properties.Resources.SymbolDesc_238, " 237");
            InsertSymbolIntoTable(tableUpper, 10, 7, 'ì', Properties.Resources.SymbolDesc_237, " 236");
            InsertSymbolIntoTable(tableUpper, 11, 7, 'î', Properties.Resources.SymbolDesc_239, " 238");
            InsertSymbolIntoTable(tableUpper, 12, 7, 'ï', Properties.Resources.SymbolDesc_240, " 239");
            InsertSymbolIntoTable(tableUpper, 13, 7, 'ĭ', Properties.Resources.SymbolDesc_x12d, "x12d");
            InsertSymbolIntoTable(tableUpper, 14, 7, 'ī', Properties.Resources.SymbolDesc_x12b, "x12b");
            InsertSymbolIntoTable(tableUpper, 15, 7, 'ĩ', Properties.Resources.SymbolDesc_x129, "x129");
            InsertSymbolIntoTable(tableUpper, 16, 7, 'į', Properties.Resources.SymbolDesc_x12f, "x12f");
            InsertSymbolIntoTable(tableUpper, 17, 7, 'ĵ', Properties.Resources.SymbolDesc_x135, "x135");
            InsertSymbolIntoTable(tableUpper, 18, 7, 'ķ', Properties.Resources.SymbolDesc_x137, "x137");
            InsertSymbolIntoTable(tableUpper, 19, 7, 'ĺ', Properties.Resources.SymbolDesc_x140, "x140");
            InsertSymbolIntoTable(tableUpper, 20, 7, 'ļ', Properties.Resources.SymbolDesc_x13c, "x13c");
            InsertSymbolIntoTable(tableUpper, 0, 8, 'ł', Properties.Resources.SymbolDesc_x142, "x142");
            InsertSymbolIntoTable(tableUpper, 1, 8, 'ń', Properties.Resources.SymbolDesc_x144, "x144");
            InsertSymbolIntoTable(tableUpper, 2, 8, 'ň', Properties.Resources.SymbolDesc_x148, "x148");
            InsertSymbolIntoTable(tableUpper, 3, 8, 'ñ', Properties.Resources.SymbolDesc_241, " 241");
            InsertSymbolIntoTable(tableUpper, 4, 8, 'ņ', Properties.Resources.SymbolDesc_x146, "x146");
            InsertSymbolIntoTable(tableUpper, 5, 8, 'ó', Properties.Resources.SymbolDesc_243, " 243");
            InsertSymbolIntoTable(tableUpper, 6, 8, 'ò', Properties.Resources.SymbolDesc_242, " 242");
            InsertSymbolIntoTable(tableUpper, 7, 8, 'ô', Properties.Resources.SymbolDesc_244, " 244");
            InsertSymbolIntoTable(tableUpper, 8, 8, 'ö', Properties.Resources.SymbolDesc_246, " 246");
            InsertSymbolIntoTable(tableUpper, 9, 8, 'ŏ', Properties.Resources.SymbolDesc_x14f, "x14f");
            InsertSymbolIntoTable(tableUpper, 10, 8, 'ō', Properties.Resources.SymbolDesc_x14d, "x14d");
            InsertSymbolIntoTable(tableUpper, 11, 8, 'õ', Properties.Resources.SymbolDesc_245, " 245");
            InsertSymbolIntoTable(tableUpper, 12, 8, 'ǫ', Properties.Resources.SymbolDesc_x1eb, "x1eb");
            InsertSymbolIntoTable(tableUpper, 13, 8, 'ø', Properties.Resources.SymbolDesc_248, " 248");
            InsertSymbolIntoTable(tableUpper, 14, 8, 'ő', Properties.Resources.SymbolDesc_x141, "x141");
            InsertSymbolIntoTable(tableUpper, 15, 8, 'œ', Properties.Resources.SymbolDesc_x151, "x151");
            InsertSymbolIntoTable(tableUpper, 16, 8, 'ŕ', Properties.Resources.SymbolDesc_x155, "x155");
            InsertSymbolIntoTable(tableUpper, 17, 8, 'ř', Properties.Resources.SymbolDesc_x159, "x159");
            InsertSymbolIntoTable(tableUpper, 18, 8, 'ŗ', Properties.Resources.SymbolDesc_x157, "x157");
            InsertSymbolIntoTable(tableUpper, 19, 8, 'ś', Properties.Resources.SymbolDesc_x15b, "x15b");
            InsertSymbolIntoTable(tableUpper, 20, 8, 'ŝ', Properties.Resources.SymbolDesc_x15d, "x15d");
            InsertSymbolIntoTable(tableUpper, 0, 9, 'š', Properties.Resources.SymbolDesc_139, " 139");
            InsertSymbolIntoTable(tableUpper, 1, 9, 'ş', Properties.Resources.SymbolDesc_x15f, "x15f");
            InsertSymbolIntoTable(tableUpper, 2, 9, 'ș', Properties.Resources.SymbolDesc_x219, "x219");
            InsertSymbolIntoTable(tableUpper, 3, 9, 'ť', Properties.Resources.SymbolDesc_x165, "x165");
            InsertSymbolIntoTable(tableUpper, 4, 9, 'ţ', Properties.Resources.SymbolDesc_x167, "x167");
            InsertSymbolIntoTable(tableUpper, 5, 9, 'ț', Properties.Resources.SymbolDesc_x21b, "x21b");
            InsertSymbolIntoTable(tableUpper, 6, 9, 'ú', Properties.Resources.SymbolDesc_250, " 250");
            InsertSymbolIntoTable(tableUpper, 7, 9, 'ù', Properties.Resources.SymbolDesc_249, " 249");
            InsertSymbolIntoTable(tableUpper, 8, 9, 'û', Properties.Resources.SymbolDesc_251, " 251");
            InsertSymbolIntoTable(tableUpper, 9, 9, 'ü', Properties.Resources.SymbolDesc_252, " 252");
            InsertSymbolIntoTable(tableUpper, 10, 9, 'ŭ', Properties.Resources.SymbolDesc_x16d, "x16d");
            InsertSymbolIntoTable(tableUpper, 11, 9, 'ū', Properties.Resources.SymbolDesc_x16b, "x16b");
            InsertSymbolIntoTable(tableUpper, 12, 9, 'ũ', Properties.Resources.SymbolDesc_x169, "x169");
            InsertSymbolIntoTable(tableUpper, 13, 9, 'ų', Properties.Resources.SymbolDesc_x173, "x173");
            InsertSymbolIntoTable(tableUpper, 14, 9, 'ů', Properties.Resources.SymbolDesc_x16f, "x16f");
            InsertSymbolIntoTable(tableUpper, 15, 9, 'ű', Properties.Resources.SymbolDesc_x171, "x171");
            InsertSymbolIntoTable(tableUpper, 16, 9, 'ŵ', Properties.Resources.SymbolDesc_x175, "x175");
            InsertSymbolIntoTable(tableUpper, 17, 9, 'ý', Properties.Resources.SymbolDesc_253, " 253");
            InsertSymbolIntoTable(tableUpper, 18, 9, 'ŷ', Properties.Resources.SymbolDesc_x177, "x177");
            InsertSymbolIntoTable(tableUpper, 19, 9, 'ÿ', Properties.Resources.SymbolDesc_255, " 255");
            InsertSymbolIntoTable(tableUpper, 20, 9, 'ź', Properties.Resources.SymbolDesc_x17a, "x17a");
            InsertSymbolIntoTable(tableUpper, 0, 10, 'ż', Properties.Resources.SymbolDesc_x17b, "x17b");
            InsertSymbolIntoTable(tableUpper, 1, 10, 'ž', Properties.Resources.SymbolDesc_158, " 158");
            InsertSymbolIntoTable(tableUpper, 18, 10, 'ß', Properties.Resources.SymbolDesc_223, " 223");
            InsertSymbolIntoTable(tableUpper, 19, 10, '¿', Properties.Resources.SymbolDesc_191, " 191");
            InsertSymbolIntoTable(tableUpper, 20, 10, '¡', Properties.Resources.SymbolDesc_161, " 161");
            // Row 12 uses two-digit codes padded with two spaces. After trimming in
            // InsertSymbolIntoTable, "  36" becomes "Alt+036".
            InsertSymbolIntoTable(tableUpper, 0, 12, '$', Properties.Resources.SymbolDesc_36, "  36");
            InsertSymbolIntoTable(tableUpper, 1, 12, '%', Properties.Resources.SymbolDesc_37, "  37");
            InsertSymbolIntoTable(tableUpper, 2, 12, '¢', Properties.Resources.SymbolDesc_162, " 162");
            InsertSymbolIntoTable(tableUpper, 3, 12, '£', Properties.Resources.SymbolDesc_163, " 163");
            InsertSymbolIntoTable(tableUpper, 4, 12, '€', Properties.Resources.SymbolDesc_128, " 128");
            InsertSymbolIntoTable(tableUpper, 5, 12, '¤', Properties.Resources.SymbolDesc_164, " 164");
            InsertSymbolIntoTable(tableUpper, 6, 12, '¥', Properties.Resources.SymbolDesc_165, " 165");
            InsertSymbolIntoTable(tableUpper, 7, 12, '©', Properties.Resources.SymbolDesc_169, " 169");
            InsertSymbolIntoTable(tableUpper, 8, 12, '®', Properties.Resources.SymbolDesc_174, " 174");
            InsertSymbolIntoTable(tableUpper, 9, 12, '™', Properties.Resources.SymbolDesc_153, " 153");
            InsertSymbolIntoTable(tableUpper, 10, 12, '§', Properties.Resources.SymbolDesc_167, " 167");
            InsertSymbolIntoTable(tableUpper, 11, 12, '¶', Properties.Resources.SymbolDesc_182, " 182");
            InsertSymbolIntoTable(tableUpper, 12, 12, '†', Properties.Resources.SymbolDesc_134, " 134");
            InsertSymbolIntoTable(tableUpper, 13, 12, '‡', Properties.Resources.SymbolDesc_135, " 135");
            InsertSymbolIntoTable(tableUpper, 14, 12, '¼', Properties.Resources.SymbolDesc_188, " 188");
            InsertSymbolIntoTable(tableUpper, 15, 12, '½', Properties.Resources.SymbolDesc_189, " 189");
            InsertSymbolIntoTable(tableUpper, 16, 12, '¾', Properties.Resources.SymbolDesc_190, " 190");
            InsertSymbolIntoTable(tableUpper, 17, 12, '·', Properties.Resources.SymbolDesc_183, " 183");
            InsertSymbolIntoTable(tableUpper, 18, 12, '•', Properties.Resources.SymbolDesc_149, " 149");
            InsertSymbolIntoTable(tableUpper, 19, 12, '–', Properties.Resources.SymbolDesc_150, " 150");
            InsertSymbolIntoTable(tableUpper, 20, 12, '—', Properties.Resources.SymbolDesc_151, " 151");
        }

        /// <summary>
        /// Registers one symbol: it stores the description and shortcut text under the character,
        /// then adds the symbol's button at (col, row) of table.
        /// </summary>
        private void InsertSymbolIntoTable(TableLayoutPanel table, int col, int row, char ascii, string name, string shortcut)
        {
            // A null or empty description stores nothing, so SetActiveButton later finds no name
            // and hides the description labels. If the same character came again, its first
            // description would be kept.
            if (!String.IsNullOrEmpty(name))
            {
                if (!_charNames.ContainsKey(ascii))
                {
                    _charNames.Add(ascii, name);
                }
            }
            // Shortcut strings starting with "x" carry no Alt code. The empty entry makes
            // SetActiveButton hide both shortcut labels.
            if (shortcut.StartsWith("x"))
            {
                _asciiShortcuts.Add(ascii, string.Empty);
            }
            else
            {
                // Otherwise the padded code is trimmed and prefixed, so " 193" becomes "Alt+0193".
                // Dictionary.Add throws on a repeated key, so a character inserted twice fails
                // here, before its button is added.
                _asciiShortcuts.Add(ascii, "Alt+0" + shortcut.Trim());
            }
            table.Controls.Add(CreateSymbolButton(ascii, name), col, row);
        }

        /// <summary>
        /// Builds one symbol button with black 12-point bold text in _font, docked to fill its
        /// cell. The code is kept in Tag and the description is used as the tooltip.
        /// </summary>
        private Button CreateSymbolButton(int ascii, string name)
        {
            if (_font == null)
            {
                _font = new FontFamily("Microsoft San Serif");
            }

            Button button = new Button();
            button.FlatAppearance.BorderSize = 0;
            button.FlatStyle = FlatStyle.Standard;
            button.Padding = new Padding(0);
            button.Size = new Size(30, 30);
            // Docking to Fill lets the table cell decide the final size; the 30 by 30 size only
            // applies until layout runs.
            button.Dock = DockStyle.Fill;
            button.ForeColor = Color.Black;
            button.Font = new Font(_font, 12, FontStyle.Bold);
            // Tag holds the code as a boxed int. SetActiveButton converts it back with
            // Convert.ToChar for its lookups, and Symbol treats a non-null Tag as the mark of a
            // symbol button.
            button.Tag = ascii;
            if (ascii == 159)
            {
                button.Text = "Ÿ";
            }
            else
            {
                // The button shows the character itself, and Symbol passes this Text to
                // SymbolSelected subscribers.
                button.Text = String.Format("{0:c1}", (char)ascii);
            }

            button.TabStop = true;
            // Every button gets the dialog-wide handlers: MouseClick for the two-click insert,
            // GotFocus to become the active button, and KeyPress so Escape closes the dialog while
            // a symbol button has focus.
            button.Click += new EventHandler(SymbolButton_Click);
            button.MouseClick += new MouseEventHandler(SymbolButton_MouseClick);
            button.GotFocus += new EventHandler(SymbolButton_GotFocus);
            button.KeyPress += new KeyPressEventHandler(SymbolsDialog_KeyPress);

            toolTip.SetToolTip(button, name);

            return button;
        }

        /// <summary>
        /// Ends the double-click window. Once the system double-click time has passed after a first
        /// click, the next click on the same button only starts a new window.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            _doubleClick = false;
            _timer.Stop();
        }

        /// <summary>
        /// Moves the highlight to b and shows b's description and Alt code; b must not be null. The
        /// previous button goes back to black on white, matching the table's white background, and
        /// the new one becomes white on blue.
        /// </summary>
        private void SetActiveButton(Button b)
        {
            if (_activeButton != null)
            {
                _activeButton.BackColor = Color.White;
                _activeButton.ForeColor = Color.Black;
            }
            _activeButton = b;
            _activeButton.BackColor = Color.Blue;
            _activeButton.ForeColor = Color.White;

            string name;
            // TryGetValue leaves name null for a character without a description, which hides both
            // description labels.
            _charNames.TryGetValue(Convert.ToChar(b.Tag), out name);
            lblCharacter.Visible = !String.IsNullOrEmpty(name);
            lblCharName.Visible = !String.IsNullOrEmpty(name);
            lblCharName.Text = name;
            // The value label is kept on the same line as its caption by copying the caption's Y;
            // the shortcut pair below is aligned the same way.
            lblCharName.Location = new Point(lblCharName.Location.X, lblCharacter.Location.Y);

            string shortcut;
            // Symbols whose shortcut started with "x" map to an empty string, which hides both
            // shortcut labels. Others show text such as "Alt+0193".
            _asciiShortcuts.TryGetValue(Convert.ToChar(b.Tag), out shortcut);
            lblShortcut.Visible = !String.IsNullOrEmpty(shortcut);
            lblAsciiShortcut.Visible = !String.IsNullOrEmpty(shortcut);
            lblAsciiShortcut.Text = shortcut;
            lblAsciiShortcut.Location = new Point(lblAsciiShortcut.Location.X, lblShortcut.Location.Y);
        }

        private void SymbolButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Two clicks on the same active button within the double-click time insert the symbol.
        /// Mouse-down focuses a newly clicked button first, so GotFocus activates it and clears the
        /// flag, and this handler then only sets the flag and starts the timer. A second click on
        /// that button before timer_Tick runs finds the flag set and _activeButton equal to the
        /// sender, so it clicks Insert.
        /// </summary>
        private void SymbolButton_MouseClick(object sender, MouseEventArgs e)
        {
            Button b = sender as Button;
            if (_doubleClick && _activeButton == b)
            {
                // PerformClick raises btnInsert's Click, so a double click follows the same path
                // as pressing Insert. The flag and timer are then cleared, so a third click starts
                // over.
                btnInsert.PerformClick();
                _doubleClick = false;
                _timer.Stop();
            }
            else
            {
                _doubleClick = true;
                _timer.Start();
            }
        }

        /// <summary>
        /// Runs whenever a symbol button gains focus: by mouse, by Tab, or through the Up/Down
        /// handling in ProcessCmdKey. Clearing the flag and stopping the timer means a click on one
        /// button never completes a double click begun on another.
        /// </summary>
        private void SymbolButton_GotFocus(object sender, EventArgs e)
        {
            Button b = sender as Button;

            this.SetActiveButton(b);
            _doubleClick = false;
            _timer.Stop();
        }

        /// <summary>
        /// Closes the dialog on Escape, character 27. The handler is attached to the form, to
        /// Insert and to each symbol button, so Escape works from any of them.
        /// </summary>
        private void SymbolsDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)
            {
                this.Close();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens help with the namespace set in the constructor and the navigator and keyword the
        /// designer assigned to the form itself. ProcessCmdKey calls it with null arguments for F1,
        /// and this method does not use them.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace,this.helpProvider.GetHelpNavigator(this),this.helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Raises SymbolSelected with the current Symbol; without subscribers nothing happens. The
        /// dialog does not close here, so several symbols can be inserted while it stays open.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (SymbolSelected != null)
            {
                SymbolSelected(this, new EventArgs<string>(this.Symbol));
            }
        }

        #endregion Private Methods 
    }
}
