using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// The chart's box, border and line styles, edited on a copy of the chart options: the boxes
    /// of men, women, people of unknown sex, the three markings and pictures (fill, border and
    /// shadow colours, transparency, rounded corners, double line, 3-D, shading), the background
    /// colour, the border round the chart and the lines joining the boxes. On OK, Options holds the
    /// copy and Recommendation says what the chart has to do to show it.
    /// </summary>
    public class BoxBorderLineDialog : Form
    {
        /// <summary>
        /// What the chart does to show the changed styles (one or more).
        /// </summary>
        [Flags]
        public enum RecommendedAction
        {
            NONE = 0x0,
            BACKGROUND_RELOAD = 0x1,
            BORDER_RELOAD = 0x2,
            CHART_RELOAD = 0x4,
            CHART_RESIZE = 0x8,
            CHART_REDRAW = 0x10
        }

        private readonly BasicChartOptions _original;
        private readonly BasicChartOptions _options;
        private readonly List<KeyValuePair<string, BoxOptions>> _boxes = new List<KeyValuePair<string, BoxOptions>>();
        private readonly ComboBox comboBoxBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox comboBoxFill = ColorBox();
        private readonly ComboBox comboBoxBorder = ColorBox();
        private readonly ComboBox comboBoxShadow = ColorBox();
        private readonly CheckBox checkBoxTransparent = new CheckBox { Text = "Transparent" };
        private readonly CheckBox checkBoxRounded = new CheckBox { Text = "Rounded corners" };
        private readonly CheckBox checkBoxDoubleLine = new CheckBox { Text = "Double line" };
        private readonly CheckBox checkBoxThreeD = new CheckBox { Text = "3-D" };
        private readonly CheckBox checkBoxShade = new CheckBox { Text = "Shade" };
        private readonly ComboBox comboBoxBackground = ColorBox();
        private readonly ComboBox comboBoxChartBorder = ColorBox();
        private readonly ComboBox comboBoxLines = ColorBox();
        private readonly NumericUpDown numericLineSize = new NumericUpDown { DecimalPlaces = 1, Increment = 0.5m, Minimum = 0.5m, Maximum = 10m };
        private readonly CheckBox checkBoxRestorePositions = new CheckBox { Text = "Keep box positions", Checked = true };
        private bool _loading;

        public BoxBorderLineDialog(BasicChartOptions options, IDataService dataService, WorkItem workItem)
        {
            _original = options;
            _options = (BasicChartOptions)options.Clone();

            _boxes.Add(new KeyValuePair<string, BoxOptions>("Male", _options.GetBoxOptions(0, Sex.Male)));
            _boxes.Add(new KeyValuePair<string, BoxOptions>("Female", _options.GetBoxOptions(0, Sex.Female)));
            _boxes.Add(new KeyValuePair<string, BoxOptions>("Unknown", _options.GetBoxOptions(0, Sex.Unknown)));
            _boxes.Add(new KeyValuePair<string, BoxOptions>("Marking 1", _options.GetBoxOptions(BoxType.Marking_1)));
            _boxes.Add(new KeyValuePair<string, BoxOptions>("Marking 2", _options.GetBoxOptions(BoxType.Marking_2)));
            _boxes.Add(new KeyValuePair<string, BoxOptions>("Marking 3", _options.GetBoxOptions(BoxType.Marking_3)));
            _boxes.Add(new KeyValuePair<string, BoxOptions>("Pictures", _options.GetBoxOptions(BoxType.Pictures)));

            Text = "Box, Border and Line Styles";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            AddRow(layout, "Box", comboBoxBox);
            AddRow(layout, "Fill color", comboBoxFill);
            AddRow(layout, "Border color", comboBoxBorder);
            AddRow(layout, "Shadow color", comboBoxShadow);
            foreach (CheckBox check in new[] { checkBoxTransparent, checkBoxRounded, checkBoxDoubleLine, checkBoxThreeD, checkBoxShade })
                AddRow(layout, string.Empty, check);
            AddRow(layout, "Background color", comboBoxBackground);
            AddRow(layout, "Chart border color", comboBoxChartBorder);
            AddRow(layout, "Line color", comboBoxLines);
            AddRow(layout, "Line width", numericLineSize);
            AddRow(layout, string.Empty, checkBoxRestorePositions);
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            foreach (var box in _boxes)
                comboBoxBox.Items.Add(box.Key);
            comboBoxBox.SelectedIndexChanged += (s, e) => LoadBox();
            foreach (Control control in new Control[] { comboBoxFill, comboBoxBorder, comboBoxShadow, checkBoxTransparent, checkBoxRounded, checkBoxDoubleLine, checkBoxThreeD, checkBoxShade })
            {
                if (control is CheckBox check)
                    check.CheckedChanged += (s, e) => StoreBox();
                else
                    control.TextChanged += (s, e) => StoreBox();
            }
            comboBoxBackground.Text = _options.ChartBackgroundColor;
            comboBoxChartBorder.Text = _options.ChartLineColor;
            comboBoxLines.Text = _options.PedigreeLineColor;
            numericLineSize.Value = Math.Min(numericLineSize.Maximum, Math.Max(numericLineSize.Minimum, (decimal)_options.PedigreeLineSize));
            comboBoxBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The edited copy of the chart options.
        /// </summary>
        public BasicChartOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Whether a reloaded chart keeps its scroll position as well as its layout.
        /// </summary>
        public bool RestorePositions
        {
            get { return checkBoxRestorePositions.Checked; }
        }

        /// <summary>
        /// A new background or chart border repaints those; a wider or narrower line lays the
        /// chart out again; a double line, 3-D or shaded box changes the boxes' size; any other
        /// change of box or line is drawn again.
        /// </summary>
        public RecommendedAction Recommendation
        {
            get
            {
                var action = RecommendedAction.NONE;
                if (_options.ChartBackgroundColor != _original.ChartBackgroundColor)
                    action |= RecommendedAction.BACKGROUND_RELOAD;
                if (_options.ChartLineColor != _original.ChartLineColor)
                    action |= RecommendedAction.BORDER_RELOAD;
                if (_options.PedigreeLineSize != _original.PedigreeLineSize)
                    action |= RecommendedAction.CHART_RELOAD;
                bool resize = false, redraw = _options.PedigreeLineColor != _original.PedigreeLineColor;
                for (int i = 0; i < _boxes.Count; i++)
                {
                    BoxOptions now = _boxes[i].Value, before = OriginalBox(i);
                    if (now.DoubleLine != before.DoubleLine || now.ThreeDimensional != before.ThreeDimensional || now.Shade != before.Shade)
                        resize = true;
                    if (now.FillColor != before.FillColor || now.BorderColor != before.BorderColor || now.ShadowColor != before.ShadowColor
                        || now.Transparent != before.Transparent || now.RoundedCorners != before.RoundedCorners)
                        redraw = true;
                }
                if (resize)
                    action |= RecommendedAction.CHART_RESIZE;
                if (redraw)
                    action |= RecommendedAction.CHART_REDRAW;
                return action;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                _options.ChartBackgroundColor = comboBoxBackground.Text;
                _options.ChartLineColor = comboBoxChartBorder.Text;
                _options.PedigreeLineColor = comboBoxLines.Text;
                _options.PedigreeLineSize = (float)numericLineSize.Value;
            }
            base.OnClosing(e);
        }

        private BoxOptions OriginalBox(int index)
        {
            switch (index)
            {
                case 0: return _original.GetBoxOptions(0, Sex.Male);
                case 1: return _original.GetBoxOptions(0, Sex.Female);
                case 2: return _original.GetBoxOptions(0, Sex.Unknown);
                case 3: return _original.GetBoxOptions(BoxType.Marking_1);
                case 4: return _original.GetBoxOptions(BoxType.Marking_2);
                case 5: return _original.GetBoxOptions(BoxType.Marking_3);
                default: return _original.GetBoxOptions(BoxType.Pictures);
            }
        }

        private void LoadBox()
        {
            BoxOptions box = _boxes[comboBoxBox.SelectedIndex].Value;
            _loading = true;
            comboBoxFill.Text = box.FillColor;
            comboBoxBorder.Text = box.BorderColor;
            comboBoxShadow.Text = box.ShadowColor;
            checkBoxTransparent.Checked = box.Transparent;
            checkBoxRounded.Checked = box.RoundedCorners;
            checkBoxDoubleLine.Checked = box.DoubleLine;
            checkBoxThreeD.Checked = box.ThreeDimensional;
            checkBoxShade.Checked = box.Shade;
            _loading = false;
        }

        private void StoreBox()
        {
            if (_loading || comboBoxBox.SelectedIndex < 0)
                return;
            BoxOptions box = _boxes[comboBoxBox.SelectedIndex].Value;
            box.FillColor = comboBoxFill.Text;
            box.BorderColor = comboBoxBorder.Text;
            box.ShadowColor = comboBoxShadow.Text;
            box.Transparent = checkBoxTransparent.Checked;
            box.RoundedCorners = checkBoxRounded.Checked;
            box.DoubleLine = checkBoxDoubleLine.Checked;
            box.ThreeDimensional = checkBoxThreeD.Checked;
            box.Shade = checkBoxShade.Checked;
        }

        private static void AddRow(TableLayoutPanel layout, string label, Control control)
        {
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(control);
        }

        /// <summary>
        /// A colour chosen by name from the known colours, or typed.
        /// </summary>
        private static ComboBox ColorBox()
        {
            var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 160 };
            foreach (KnownColor color in Enum.GetValues(typeof(KnownColor)))
            {
                if (!Color.FromKnownColor(color).IsSystemColor)
                    box.Items.Add(color.ToString());
            }
            return box;
        }
    }
}
