/*
 * Lets the user edit the font, size, colour, alignment, style flags and outline of each text item
 * in a FontOptions set. All edits go to a clone, so the caller's object changes only when OK is
 * pressed. The constructor clones the options, fills the item and control lists, and selects the
 * first item. Selecting an item loads its values into the controls under the _initializing guard.
 * Each control handler writes one change into the selected clone entry, and CheckDirtyStatus
 * compares clone and original to enable OK and refresh the sample.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.Shared.Interfaces;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// ToolboxItem(false) keeps the form out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class FontDialog : Form
    {
        /// <summary>
        /// Optional filter used for Macro publications to decide which text types below 1000 are
        /// listed; when it is null, all of them are listed.
        /// </summary>
        private readonly CanAddItemToFormat _canAddItemToFormat;

        /// <summary>
        /// The caller's options; left untouched until OK, when Set copies the working clone into
        /// it.
        /// </summary>
        private readonly FontOptions _fontOptions;
        private bool _dataChanged;
        /// <summary>
        /// True while code sets control values, so the change handlers return instead of writing
        /// those values back into the options.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Exposes the working clone, not the caller's object, so before OK it includes unconfirmed
        /// edits.
        /// </summary>
        public FontOptions Options
        {
            get { return _tempFontOptions; }
            set { _tempFontOptions = value; }
        }

        private FontOptions _tempFontOptions = new FontOptions();

        /// <summary>
        /// The entry last loaded into the controls; UpdateSampleText styles the preview from it and
        /// skips styling while it is null.
        /// </summary>
        private TextOptions _selectedOptions;

        private IContainer components;
        private ComboBox comboBoxFonts;
        private CheckBox checkBoxUnderline;
        private ListBox listBoxTextItems;
        private GroupBox groupBoxSample;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelSize;
        private Label labelSampleText;
        private ComboBox comboBoxColorPicker;
        private Label label2;
        private Label labelFont;
        private Label labelColor;
        private ComboBox comboBoxSize;
        private ComboBox comboBoxAlignment;
        private Label labelAlignment;
        private CheckBox checkBoxBold;
        private CheckBox checkBoxItalics;
        private HelpProvider helpProvider;
        private CheckBox checkBoxOutline;

        /// <summary>
        /// Chains to the three-argument constructor, which builds the item list before the filter
        /// is assigned, then rebuilds the item list and alignment choices with the filter set.
        /// </summary>
        public FontDialog(FontOptions options, PublicationCategory publicationCategory, CanAddItemToFormat canAddItemToFormat)
            : this(options, publicationCategory, false)
        {
            _canAddItemToFormat = canAddItemToFormat;
            _initializing = true;
            listBoxTextItems.Items.Clear();
            InitializeBoxesList(publicationCategory);
            // Requires at least one listed item; reselecting reloads the controls from the rebuilt
            // list.
            listBoxTextItems.SelectedIndex = 0;
            _initializing = false;
        }

        public FontDialog(FontOptions options, PublicationCategory pubCategory) : this(options, pubCategory, false)
        {
            
        }

        public FontDialog(FontOptions options, PublicationCategory pubCategory, bool showOutlineButton)
        {
            InitializeComponent();

            _fontOptions = options;

            // The list items added below are this clone's dictionary values, so edits made through
            // the list land in the clone.
            _tempFontOptions = (FontOptions) options.Clone();
            _initializing = true;
            new ColorComboAgent(comboBoxColorPicker);
            InitializeBoxesList(pubCategory);
            // Fonts must be in the combo before the first item is selected, because loading an
            // item looks up its font name with FindString.
            InitializeControls();
            // Raises the list's SelectedIndexChanged, which loads the first item into the
            // controls.
            listBoxTextItems.SelectedIndex = 0;
            _initializing = false;

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            // The outline box is hidden unless requested, but its value is still loaded and
            // compared.
            checkBoxOutline.Visible = showOutlineButton;
        }

        /// <summary>
        /// After normal command-key processing, F1 runs the help handler and is reported as
        /// handled; the handler ignores its arguments, so nulls are passed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var retVal = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                buttonHelp_Click(null, null);
                retVal = true;
            }

            return retVal;
        }

        private void InitializeControls()
        {
            PopulateFontCombo();

            Cursor = Cursors.Default;
        }

        private void InitializeBoxesList(PublicationCategory pubCategory)
        {
            // Keys are copied and sorted, so each group below is listed in ascending key order.
            var optionKeys = new System.Collections.Generic.List<int>(_tempFontOptions.TextOptionsDictionary.Keys);
            optionKeys.Sort();

            //add macro titles
            foreach (var key in optionKeys)
            {
                // Keys of 1000 and above form the first group, above the divider.
                if (key >= 1000)
                {
                    listBoxTextItems.Items.Add(_tempFontOptions.TextOptionsDictionary[key]);
                }
            }

            // The two waveform entries, when present, are listed after that group.
            if (optionKeys.Contains(((int) TextType.WaveformLabel)))
            {
                listBoxTextItems.Items.Add(_tempFontOptions.TextOptionsDictionary[((int) TextType.WaveformLabel)]);
            }

            if (optionKeys.Contains(((int) TextType.WaveformTickLabels)))
            {
                listBoxTextItems.Items.Add(_tempFontOptions.TextOptionsDictionary[((int) TextType.WaveformTickLabels)]);
            }

            // The divider is added only if something was listed above it.
            if (listBoxTextItems.Items.Count > 0)
                listBoxTextItems.Items.Add(new ListDivider());

            //add micro titles
            foreach (var key in optionKeys)
            {
                if (key < 1000)
                {
                    bool addItem = true;
                    // Micro publications skip the waveform entries here, since they were already
                    // listed above the divider.
                    if (pubCategory == PublicationCategory.Micro)
                    {
                        if (key == (int) TextType.WaveformLabel || key == (int) TextType.WaveformTickLabels)
                        {
                            addItem = false;
                        }
                    }

                    if (pubCategory == PublicationCategory.Macro)
                    {
                        // Without a filter, every key below 1000 is listed for Macro.
                        if (_canAddItemToFormat != null)
                        {
                            addItem = _canAddItemToFormat((TextType) key);
                        }
                    }

                    if (addItem)
                        listBoxTextItems.Items.Add(_tempFontOptions.TextOptionsDictionary[key]);
                }
            }

            //align box list items
            comboBoxAlignment.Items.Clear();
            // Enum.GetValues returns values in ascending numeric order; UpdateUIWithTextOptions
            // assumes this places Left, Center and Right at indexes 0, 1 and 2.
            foreach (TextAlignment enumDescription in Enum.GetValues(typeof(TextAlignment)))
                switch (enumDescription)
                {
                    case TextAlignment.Left:
                        comboBoxAlignment.Items.Add(GlobalStrings.TextAlignLeft);
                        break;
                    case TextAlignment.Center:
                        comboBoxAlignment.Items.Add(GlobalStrings.TextAlignCenter);
                        break;
                    case TextAlignment.Right:
                        comboBoxAlignment.Items.Add(GlobalStrings.TextAlignRight);
                        break;
                }
        }

        private void PopulateFontCombo()
        {
            // These items are painted by comboBoxFonts_DrawItem, each in its own typeface.
            comboBoxFonts.Items.AddRange(FontBoss.FontNames);
        }

        /// <summary>
        /// The options are dirty when a clone key is missing from the original or any compared
        /// property differs; keys found only in the original are not checked. OK is enabled exactly
        /// when the options are dirty, so undoing an edit disables it again.
        /// </summary>
        private void CheckDirtyStatus()
        {
            var dirty = false;
            foreach (int key in _tempFontOptions.TextOptionsDictionary.Keys)
                if (_fontOptions.TextOptionsDictionary.Keys.Contains(key))
                    CheckTextOptionDirtyStatus(ref dirty, _fontOptions.TextOptionsDictionary[key],
                        _tempFontOptions.TextOptionsDictionary[key]);
                else
                    dirty = true;

            if (dirty)
            {
                _dataChanged = true;
                buttonOK.Enabled = true;
            }
            else
            {
                _dataChanged = false;
                buttonOK.Enabled = false;
            }

            UpdateSampleText();
        }

        /// <summary>
        /// Compares alignment, colour, font name, bold, size, italic, underline and outline; it
        /// only ever sets dirty to true, so a true value from an earlier key is kept.
        /// </summary>
        private void CheckTextOptionDirtyStatus(ref bool dirty, TextOptions option, TextOptions originalOption)
        {
            if (originalOption.TextAlignment != option.TextAlignment) dirty = true;
            if (originalOption.TextColor != option.TextColor) dirty = true;
            if (originalOption.TextFont.Name != option.TextFont.Name) dirty = true;
            if (originalOption.TextFont.Bold != option.TextFont.Bold) dirty = true;
            if (originalOption.TextFont.Size != option.TextFont.Size) dirty = true;
            if (originalOption.TextFont.Italic != option.TextFont.Italic) dirty = true;
            if (originalOption.TextFont.Underline != option.TextFont.Underline) dirty = true;
            if (originalOption.Outline != option.Outline) dirty = true;
        }

        /// <summary>
        /// Previews _selectedOptions in the sample label, looking up the colour by name with
        /// Color.FromName.
        /// </summary>
        private void UpdateSampleText()
        {
            if (_selectedOptions != null)
            {
                labelSampleText.Font = _selectedOptions.TextFont;
                labelSampleText.ForeColor = Color.FromName(_selectedOptions.TextColor);

                // Only the three known alignments change TextAlign; any other value leaves the
                // previous alignment in place.
                if (_selectedOptions.TextAlignment == TextAlignment.Left)
                    labelSampleText.TextAlign = ContentAlignment.MiddleLeft;
                else if (_selectedOptions.TextAlignment == TextAlignment.Center)
                    labelSampleText.TextAlign = ContentAlignment.MiddleCenter;
                else if (_selectedOptions.TextAlignment == TextAlignment.Right)
                    labelSampleText.TextAlign = ContentAlignment.MiddleRight;
            }

            labelSampleText.Text = GlobalStrings.TextFontDialogSampeText;
        }

        /// <summary>
        /// Callers hold _initializing true, so these control assignments do not fire writes back
        /// into the options.
        /// </summary>
        private void UpdateUIWithTextOptions(TextOptions options)
        {
            if (options != null)
            {
                if (_fontOptions != null)
                {
                    _selectedOptions = options;
                    if (options.TextAlignment == TextAlignment.Left)
                        comboBoxAlignment.SelectedIndex = 0;
                    else if (options.TextAlignment == TextAlignment.Center)
                        comboBoxAlignment.SelectedIndex = 1;
                    else if (options.TextAlignment == TextAlignment.Right)
                        comboBoxAlignment.SelectedIndex = 2;
                    // FindString matches the first item that starts with the text, ignoring case,
                    // and returns -1 when none does, which clears the selection.
                    comboBoxColorPicker.SelectedIndex = comboBoxColorPicker.FindString(options.TextColor);
                    comboBoxFonts.SelectedIndex = comboBoxFonts.FindString(options.TextFont.Name);
                    // The size is matched as text, for example 12f gives "12", and the prefix
                    // match takes the first entry that starts with it.
                    comboBoxSize.SelectedIndex = comboBoxSize.FindString(options.TextFont.Size.ToString());
                    checkBoxBold.Checked = options.TextFont.Bold;
                    checkBoxItalics.Checked = options.TextFont.Italic;
                    checkBoxUnderline.Checked = options.TextFont.Underline;
                    checkBoxOutline.Checked = options.Outline;
                }

                UpdateSampleText();
            }
        }

        /// <summary>
        /// Returns without closing when nothing differs; otherwise copies the clone into the
        /// caller's object and closes with OK.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!_dataChanged)
                return;

            _fontOptions.Set(_tempFontOptions);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Sets _initializing itself, so the controls load quietly whether or not the constructor
        /// is running; selecting the divider disables every editing control.
        /// </summary>
        private void listBoxTextItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            _initializing = true;
            var textOptions = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;

            if (textOptions != null)
            {
                EnabledStateForAllControls(true);
                UpdateUIWithTextOptions(textOptions);
            }
            else
                EnabledStateForAllControls(false);
            _initializing = false;
        }

        private void EnabledStateForAllControls(bool enabledness)
        {
            labelFont.Enabled = enabledness;
            comboBoxFonts.Enabled = enabledness;

            labelSize.Enabled = enabledness;
            comboBoxSize.Enabled = enabledness;

            labelColor.Enabled = enabledness;
            comboBoxColorPicker.Enabled = enabledness;

            labelAlignment.Enabled = enabledness;
            comboBoxAlignment.Enabled = enabledness;

            checkBoxBold.Enabled = enabledness;
            checkBoxItalics.Enabled = enabledness;
            checkBoxUnderline.Enabled = enabledness;

            checkBoxOutline.Enabled = enabledness;
        }

        /// <summary>
        /// Rebuilds the font with the chosen family, keeping size and style; the entry's font is
        /// replaced rather than changed in place.
        /// </summary>
        private void comboBoxFonts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                var font = FontFactory.CreateFont(comboBoxFonts.SelectedItem.ToString(), options.TextFont.Size, options.TextFont.Style);
                options.TextFont = font;
            }

            CheckDirtyStatus();
        }

        private void comboBoxSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // The chosen size text is parsed back to a float for the new font.
                var font = FontFactory.CreateFont(options.TextFont.Name, float.Parse(comboBoxSize.SelectedItem.ToString()), options.TextFont.Style);
                options.TextFont = font;
            }


            CheckDirtyStatus();
        }

        private void comboBoxColorPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // The colour is stored as the item's text, the same name UpdateSampleText passes
                // to Color.FromName.
                options.TextColor = comboBoxColorPicker.SelectedItem.ToString();
            }

            CheckDirtyStatus();
        }

        private void comboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // Maps the displayed text back through the same GlobalStrings that filled the
                // combo.
                if (comboBoxAlignment.SelectedItem.ToString() == GlobalStrings.TextAlignLeft)
                    options.TextAlignment = TextAlignment.Left;
                else if (comboBoxAlignment.SelectedItem.ToString() == GlobalStrings.TextAlignCenter)
                    options.TextAlignment = TextAlignment.Center;
                else if (comboBoxAlignment.SelectedItem.ToString() == GlobalStrings.TextAlignRight)
                    options.TextAlignment = TextAlignment.Right;
            }
            CheckDirtyStatus();
        }

        private void checkBoxBold_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // XOR flips only the Bold bit instead of reading Checked, so Bold|Italic ^ Bold
                // leaves Italic. This stays in step with the box because loads under _initializing
                // never reach this code.
                var font = FontFactory.CreateFont(options.TextFont.Name, options.TextFont.Size,
                                options.TextFont.Style ^ FontStyle.Bold);
                options.TextFont = font;
            }

            CheckDirtyStatus();
        }

        private void checkBoxItalics_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // The same bit toggle as bold, applied to Italic.
                var font = FontFactory.CreateFont(options.TextFont.Name, options.TextFont.Size,
                                options.TextFont.Style ^ FontStyle.Italic);
                options.TextFont = font;
            }

            CheckDirtyStatus();
        }

        private void checkBoxUnderline_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // The same bit toggle as bold, applied to Underline.
                var font = FontFactory.CreateFont(options.TextFont.Name, options.TextFont.Size,
                                options.TextFont.Style ^ FontStyle.Underline);
                options.TextFont = font;
            }

            CheckDirtyStatus();
        }

        private void checkBoxOutline_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            
            var options = listBoxTextItems.Items[listBoxTextItems.SelectedIndex] as TextOptions;
            if (options != null)
            {
                // Outline is a plain flag on the entry, copied straight from the box.
                options.Outline = checkBoxOutline.Checked;
            }

            CheckDirtyStatus();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Uses the help file path set in the constructor and the form's keyword and navigator
            // from resources.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this),
                helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Paints dividers as a grey line across the row and other entries as their ToString text,
        /// inverted to white on black when selected.
        /// </summary>
        private void listBoxTextItems_DrawItem(object sender, DrawItemEventArgs e)
        {

            var text = listBoxTextItems.Items[e.Index];

            if (text is ListDivider)
            {
                var boundry = e.Bounds;

                // For a 13-pixel row, 13/2f is 6.5, and Math.Round rounds that to even, giving 6.
                int verticalMidPoint = (int) Math.Round((boundry.Height/2f));

                var drawBrush = (e.State & DrawItemState.Selected) == DrawItemState.Selected
                                    ? Brushes.Black
                                    : Brushes.White;

                e.Graphics.FillRectangle(drawBrush, boundry);

                var startPoint = new Point(boundry.X, boundry.Top + verticalMidPoint);
                var endPoint = new Point(boundry.Right, boundry.Top + verticalMidPoint);

                using (var pen = new Pen(Brushes.Gray))
                {
                    e.Graphics.DrawLine(pen, startPoint, endPoint);
                }
            }
            else
            {
                var options = text as TextOptions;

                // A fresh copy of the list font is created for drawing and disposed afterwards.
                using (var font = FontFactory.CreateFont(listBoxTextItems.Font, listBoxTextItems.Font.Style))
                {
                    var foregroundColor = Color.Black;
                    var backgroundColor = Color.White;
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        foregroundColor = Color.White;
                        backgroundColor = Color.Black;
                    }

                    using (var brush = new SolidBrush(backgroundColor))
                    {
                        e.Graphics.FillRectangle(brush, e.Bounds);
                    }

                    using (var foreBrush = new SolidBrush(foregroundColor))
                    {
                        e.Graphics.DrawString(options.ToString(), font, foreBrush, e.Bounds, StringFormat.GenericDefault);
                    }
                }
            }
        }





        /// <summary>
        /// A list entry that separates the two groups; because it is not a TextOptions, selecting
        /// it disables editing.
        /// </summary>
        protected class ListDivider
        {
            public override string ToString()
            {
                return
                    "--------------";
            }
        }

        /// <summary>
        /// Draws each font name in its own typeface at the combo's size; the index is -1 when there
        /// is no item to draw.
        /// </summary>
        private void comboBoxFonts_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

            var itemText = (string) comboBoxFonts.Items[e.Index];

            using (var font = new Font(itemText, comboBoxFonts.Font.Size))
            {
                var brush = ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                                ? SystemBrushes.HighlightText
                                : SystemBrushes.ControlText;
                e.DrawBackground();
                e.Graphics.DrawString(itemText, font, brush, e.Bounds);
                e.DrawFocusRectangle();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components may be null, so it is disposed only when present.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: positions, texts, help flags and the 35 size entries come from the
        /// resource file. Cancel closes through its DialogResult and CancelButton, while OK closes
        /// only through buttonOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FontDialog));
            comboBoxFonts = new ComboBox();
            checkBoxUnderline = new CheckBox();
            listBoxTextItems = new ListBox();
            groupBoxSample = new GroupBox();
            labelSampleText = new Label();
            buttonHelp = new Button();
            buttonCancel = new Button();
            buttonOK = new Button();
            labelSize = new Label();
            comboBoxColorPicker = new ComboBox();
            label2 = new Label();
            labelFont = new Label();
            labelColor = new Label();
            comboBoxSize = new ComboBox();
            comboBoxAlignment = new ComboBox();
            labelAlignment = new Label();
            checkBoxBold = new CheckBox();
            checkBoxItalics = new CheckBox();
            helpProvider = new HelpProvider();
            checkBoxOutline = new CheckBox();
            groupBoxSample.SuspendLayout();
            SuspendLayout();
            // 
            // comboBoxFonts
            // 
            comboBoxFonts.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFonts.FormattingEnabled = true;
            resources.ApplyResources(comboBoxFonts, "comboBoxFonts");
            comboBoxFonts.Name = "comboBoxFonts";
            helpProvider.SetShowHelp(comboBoxFonts, (bool) resources.GetObject("comboBoxFonts.ShowHelp"));
            comboBoxFonts.DrawItem += comboBoxFonts_DrawItem;
            comboBoxFonts.SelectedIndexChanged += comboBoxFonts_SelectedIndexChanged;
            // 
            // checkBoxUnderline
            // 
            resources.ApplyResources(checkBoxUnderline, "checkBoxUnderline");
            checkBoxUnderline.Name = "checkBoxUnderline";
            helpProvider.SetShowHelp(checkBoxUnderline, (bool) resources.GetObject("checkBoxUnderline.ShowHelp"));
            checkBoxUnderline.UseVisualStyleBackColor = true;
            checkBoxUnderline.CheckedChanged += checkBoxUnderline_CheckedChanged;
            // 
            // listBoxTextItems
            // 
            resources.ApplyResources(listBoxTextItems, "listBoxTextItems");
            listBoxTextItems.FormattingEnabled = true;
            listBoxTextItems.Name = "listBoxTextItems";
            helpProvider.SetShowHelp(listBoxTextItems, (bool) resources.GetObject("listBoxTextItems.ShowHelp"));
            listBoxTextItems.DrawItem += listBoxTextItems_DrawItem;
            listBoxTextItems.SelectedIndexChanged += listBoxTextItems_SelectedIndexChanged;
            // 
            // groupBoxSample
            // 
            resources.ApplyResources(groupBoxSample, "groupBoxSample");
            groupBoxSample.Controls.Add(labelSampleText);
            groupBoxSample.Name = "groupBoxSample";
            helpProvider.SetShowHelp(groupBoxSample, (bool) resources.GetObject("groupBoxSample.ShowHelp"));
            groupBoxSample.TabStop = false;
            // 
            // labelSampleText
            // 
            resources.ApplyResources(labelSampleText, "labelSampleText");
            labelSampleText.BackColor = SystemColors.Control;
            labelSampleText.Name = "labelSampleText";
            helpProvider.SetShowHelp(labelSampleText, (bool) resources.GetObject("labelSampleText.ShowHelp"));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(buttonHelp, "buttonHelp");
            buttonHelp.Name = "buttonHelp";
            helpProvider.SetShowHelp(buttonHelp, (bool) resources.GetObject("buttonHelp.ShowHelp"));
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += buttonHelp_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            helpProvider.SetShowHelp(buttonCancel, (bool) resources.GetObject("buttonCancel.ShowHelp"));
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            helpProvider.SetShowHelp(buttonOK, (bool) resources.GetObject("buttonOK.ShowHelp"));
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            // 
            // labelSize
            // 
            resources.ApplyResources(labelSize, "labelSize");
            labelSize.Name = "labelSize";
            helpProvider.SetShowHelp(labelSize, (bool) resources.GetObject("labelSize.ShowHelp"));
            // 
            // comboBoxColorPicker
            // 
            comboBoxColorPicker.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxColorPicker.FormattingEnabled = true;
            resources.ApplyResources(comboBoxColorPicker, "comboBoxColorPicker");
            comboBoxColorPicker.Name = "comboBoxColorPicker";
            helpProvider.SetShowHelp(comboBoxColorPicker, (bool) resources.GetObject("comboBoxColorPicker.ShowHelp"));
            comboBoxColorPicker.SelectedIndexChanged += comboBoxColorPicker_SelectedIndexChanged;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            helpProvider.SetShowHelp(label2, (bool) resources.GetObject("label2.ShowHelp"));
            // 
            // labelFont
            // 
            resources.ApplyResources(labelFont, "labelFont");
            labelFont.Name = "labelFont";
            helpProvider.SetShowHelp(labelFont, (bool) resources.GetObject("labelFont.ShowHelp"));
            // 
            // labelColor
            // 
            resources.ApplyResources(labelColor, "labelColor");
            labelColor.Name = "labelColor";
            helpProvider.SetShowHelp(labelColor, (bool) resources.GetObject("labelColor.ShowHelp"));
            // 
            // comboBoxSize
            // 
            comboBoxSize.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSize.FormattingEnabled = true;
            comboBoxSize.Items.AddRange(new object[]
            {
                resources.GetString("comboBoxSize.Items"),
                resources.GetString("comboBoxSize.Items1"),
                resources.GetString("comboBoxSize.Items2"),
                resources.GetString("comboBoxSize.Items3"),
                resources.GetString("comboBoxSize.Items4"),
                resources.GetString("comboBoxSize.Items5"),
                resources.GetString("comboBoxSize.Items6"),
                resources.GetString("comboBoxSize.Items7"),
                resources.GetString("comboBoxSize.Items8"),
                resources.GetString("comboBoxSize.Items9"),
                resources.GetString("comboBoxSize.Items10"),
                resources.GetString("comboBoxSize.Items11"),
                resources.GetString("comboBoxSize.Items12"),
                resources.GetString("comboBoxSize.Items13"),
                resources.GetString("comboBoxSize.Items14"),
                resources.GetString("comboBoxSize.Items15"),
                resources.GetString("comboBoxSize.Items16"),
                resources.GetString("comboBoxSize.Items17"),
                resources.GetString("comboBoxSize.Items18"),
                resources.GetString("comboBoxSize.Items19"),
                resources.GetString("comboBoxSize.Items20"),
                resources.GetString("comboBoxSize.Items21"),
                resources.GetString("comboBoxSize.Items22"),
                resources.GetString("comboBoxSize.Items23"),
                resources.GetString("comboBoxSize.Items24"),
                resources.GetString("comboBoxSize.Items25"),
                resources.GetString("comboBoxSize.Items26"),
                resources.GetString("comboBoxSize.Items27"),
                resources.GetString("comboBoxSize.Items28"),
                resources.GetString("comboBoxSize.Items29"),
                resources.GetString("comboBoxSize.Items30"),
                resources.GetString("comboBoxSize.Items31"),
                resources.GetString("comboBoxSize.Items32"),
                resources.GetString("comboBoxSize.Items33"),
                resources.GetString("comboBoxSize.Items34")
            });
            resources.ApplyResources(comboBoxSize, "comboBoxSize");
            comboBoxSize.Name = "comboBoxSize";
            helpProvider.SetShowHelp(comboBoxSize, (bool) resources.GetObject("comboBoxSize.ShowHelp"));
            comboBoxSize.SelectedIndexChanged += comboBoxSize_SelectedIndexChanged;
            // 
            // comboBoxAlignment
            // 
            comboBoxAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAlignment.FormattingEnabled = true;
            resources.ApplyResources(comboBoxAlignment, "comboBoxAlignment");
            comboBoxAlignment.Name = "comboBoxAlignment";
            helpProvider.SetShowHelp(comboBoxAlignment, (bool) resources.GetObject("comboBoxAlignment.ShowHelp"));
            comboBoxAlignment.SelectedIndexChanged += comboBoxAlignment_SelectedIndexChanged;
            // 
            // labelAlignment
            // 
            resources.ApplyResources(labelAlignment, "labelAlignment");
            labelAlignment.Name = "labelAlignment";
            helpProvider.SetShowHelp(labelAlignment, (bool) resources.GetObject("labelAlignment.ShowHelp"));
            // 
            // checkBoxBold
            // 
            resources.ApplyResources(checkBoxBold, "checkBoxBold");
            checkBoxBold.Name = "checkBoxBold";
            helpProvider.SetShowHelp(checkBoxBold, (bool) resources.GetObject("checkBoxBold.ShowHelp"));
            checkBoxBold.Tag = "";
            checkBoxBold.UseVisualStyleBackColor = true;
            checkBoxBold.CheckedChanged += checkBoxBold_CheckedChanged;
            // 
            // checkBoxItalics
            // 
            resources.ApplyResources(checkBoxItalics, "checkBoxItalics");
            checkBoxItalics.Name = "checkBoxItalics";
            helpProvider.SetShowHelp(checkBoxItalics, (bool) resources.GetObject("checkBoxItalics.ShowHelp"));
            checkBoxItalics.Tag = "";
            checkBoxItalics.UseVisualStyleBackColor = true;
            checkBoxItalics.CheckedChanged += checkBoxItalics_CheckedChanged;
            // 
            // checkBoxOutline
            // 
            resources.ApplyResources(checkBoxOutline, "checkBoxOutline");
            checkBoxOutline.Name = "checkBoxOutline";
            helpProvider.SetShowHelp(checkBoxOutline, (bool) resources.GetObject("checkBoxOutline.ShowHelp"));
            checkBoxOutline.Tag = "";
            checkBoxOutline.UseVisualStyleBackColor = true;
            checkBoxOutline.CheckedChanged += checkBoxOutline_CheckedChanged;
            // 
            // FontDialog
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(checkBoxOutline);
            Controls.Add(checkBoxItalics);
            Controls.Add(checkBoxBold);
            Controls.Add(comboBoxAlignment);
            Controls.Add(labelAlignment);
            Controls.Add(comboBoxSize);
            Controls.Add(labelColor);
            Controls.Add(labelFont);
            Controls.Add(label2);
            Controls.Add(comboBoxColorPicker);
            Controls.Add(labelSize);
            Controls.Add(buttonHelp);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(groupBoxSample);
            Controls.Add(listBoxTextItems);
            Controls.Add(checkBoxUnderline);
            Controls.Add(comboBoxFonts);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, (HelpNavigator) resources.GetObject("$this.HelpNavigator"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FontDialog";
            helpProvider.SetShowHelp(this, (bool) resources.GetObject("$this.ShowHelp"));
            ShowIcon = false;
            ShowInTaskbar = false;
            groupBoxSample.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
