/*
 * Shows a hover hint whose header sentence is split into words and wrapped across a row of
 * adjacent labels and, if needed, one extra line below. DisplayHeaderText or
 * DisplayHeaderTextError stores the words and picks which labels form the first line.
 * AdjustPanelLayout then resets the panel heights to the designer values, fills the labels and
 * measures leftover words against the remaining width. When words overflow, it grows the header
 * panel to show a second line. The layout is rerun on every resize, and clicking the link label
 * raises FamilySearchHoverHendel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FTM.UI.Common
{
    public partial class FamilySearchHoverPanel : UserControl
    {
        private bool _shifted = false;
        private TaldaTor.Shared.Interfaces.IPerson _person = null;
        private bool _connected;
        private bool _connectionError;
        /// <summary>
        /// Header words from the last Display call; while null, AdjustPanelLayout only resets the
        /// heights.
        /// </summary>
        string[] _headerText;
        /// <summary>
        /// Designer heights captured once in the constructor; every layout pass starts again from
        /// them, so the second line is never added twice.
        /// </summary>
        int _initialHeaderPanelHeight;
        int _initialResultsPanelHeight;
        /// <summary>
        /// Info panel height after the last layout: 56 with the designer heights (20 + 34 + 2), or
        /// 75 once the 19-pixel second line is added.
        /// </summary>
        int _supposedInfoPanelHeight;
        Label[] _firstLineLabels;
        Label[] _secondLineLabels;
        /// <summary>
        /// Created from the control handle on the first measurement and reused after that.
        /// </summary>
        Graphics _graphics;

        /// <summary>
        /// Starts with an empty delegate, so the link handler can raise it without a null check.
        /// </summary>
        public event System.Action FamilySearchHoverHendel = delegate { };

        public FamilySearchHoverPanel()
        {
            InitializeComponent();

            this.BackColor = FTM.Shared.Settings.Default.TreePersonHoverHints;
            _infoPanel.BackColor = FTM.Shared.Settings.Default.TreePersonHoverHints;
            _Panel3DAutoSearchHoverPanel.BackColor = FTM.Shared.Settings.Default.TreePersonHoverHints;
            labelRecordsImage.Image = FTM.Shared.GlobalResources.Source_record;
            this.BorderStyle = BorderStyle.FixedSingle;

            this.SizeChanged += FamilySearchHoverPanel_SizeChanged;

            // Must be read before any layout grows panel1, because these become the baseline
            // restored on every pass.
            _initialHeaderPanelHeight = panel1.Height;
            _initialResultsPanelHeight = panel2.Height;

            SetInitialHeightForPanels();
        }

        public void DisplayHeaderText(string text)
        {
            // Cleared before the whitespace check, so even ignored text changes whether the next
            // layout appends a colon.
            _connectionError = false;

            if (!string.IsNullOrWhiteSpace(text))
            {
                _headerText = text.Split(' ');

                labelGrowTree1.Show();
                labelGrowTree2.Show();
                // Normal mode uses three labels on the first line, with the link in the middle.
                _firstLineLabels = new Label[] { labelGrowTree, labelGrowTree1, labelGrowTree2 };
                _secondLineLabels = new Label[] { labelGrowTree3 };

                AdjustPanelLayout();
            }
        }

        public void DisplayHeaderTextError(string text)
        {
            _connectionError = true;

            if (!string.IsNullOrWhiteSpace(text))
            {
                _headerText = text.Split(' ');

                // Error mode hides the link and the label after it, so only labelGrowTree holds
                // first-line text and no colon is added.
                labelGrowTree1.Hide();
                labelGrowTree2.Hide();
                _firstLineLabels = new Label[] { labelGrowTree };
                _secondLineLabels = new Label[] { labelGrowTree3 };

                AdjustPanelLayout();
            }
        }

        public TaldaTor.Shared.Interfaces.IPerson Person
        {
            get { return _person; }
            set { _person = value; }
        }

        public bool Connected
        {
            get { return _connected; }
            set { _connected = value; }
        }

        public bool Shifted
        {
            get { return _shifted; }
            set
            {
                if (_shifted != value)
                {
                    _shifted = value;
                }
            }
        }

        public int SupposedInfoPanelHeight
        {
            get { return _supposedInfoPanelHeight; }
        }

        private void labelGrowTree1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.FamilySearchHoverHendel();
        }

        private void FamilySearchHoverPanel_SizeChanged(object sender, EventArgs e)
        {
            // Rewraps the header for the new width; with no header text this only restores the
            // base heights.
            AdjustPanelLayout();
            labelSourceRecords.Invalidate();
        }

        private void SetInitialHeightForPanels()
        {
            panel1.Height = _initialHeaderPanelHeight;
            panel2.Height = _initialResultsPanelHeight;

            _infoPanel.Height = _initialHeaderPanelHeight + _initialResultsPanelHeight + 2;   // 2 - for borders
            _supposedInfoPanelHeight = _infoPanel.Height;
        }

        private SizeF GetTextSize(string str, Font font)
        {
            // Blank strings measure as zero without creating the Graphics object.
            if (string.IsNullOrWhiteSpace(str))
                return new SizeF(0, 0);

            if (_graphics == null)
            {
                _graphics = Graphics.FromHwnd(Handle);
            }

            // A null font falls back to the control's own Font.
            if (font == null)
            {
                return _graphics.MeasureString(str, Font);
            }

            return _graphics.MeasureString(str, font);
        }

        private void AdjustPanelLayout()
        {
            SetInitialHeightForPanels();

            if (_headerText == null || _headerText.Length == 0)
                return;

            string colon = (_connectionError ? string.Empty : ":");
            // Width left for header text; each first-line label's width is subtracted below.
            int panelWidth = Width - panel1.Padding.Right - 3;

            // draw as many words as we can depending on width info box

            int i = 0;
            // Each first-line label takes one word, and the next label is moved to start one pixel
            // inside the current label's right edge.
            for (; i < _firstLineLabels.Length; i++)
            {
                Label label = _firstLineLabels[i];
                label.Text = _headerText[i];
                if (_firstLineLabels.Length > (i + 1))
                {
                    // move the next label adjacent to the current lablel
                    _firstLineLabels[i + 1].Location = new Point(label.Location.X + label.Width - 1, label.Location.Y);
                }

                panelWidth -= label.Width;
            }

            i--;  // now i token the length of a last line label

            // The last label is refilled with as many remaining words as fit, so its width is
            // given back; e.g. 262 minus labels of 69, 75 and 69 leaves 49, and adding back 69
            // gives 118.
            panelWidth += _firstLineLabels[i].Width;


            // try to draw only a part of a last word, so we will lost less space

            string s2 = string.Empty;

            // Runs only when there are words left beyond the last first-line label.
            if (_headerText.Length - 1 > i)  // no sense to try to fit something that was fitted before
            {
                string s11 = string.Empty;
                System.Text.StringBuilder resultStr = new System.Text.StringBuilder();
                System.Text.StringBuilder receiverStr = new System.Text.StringBuilder();

                // Words from the last label onward are appended one by one, and each prefix that
                // measures narrower than the room is kept in s11. A word that does not fit goes to
                // receiverStr for the second line but also stays in resultStr, so every later
                // measurement includes it.
                for (int k = i; k < _headerText.Length; k++)
                {
                    resultStr.Append(_headerText[k]);
                    int newWidth = (int)GetTextSize(resultStr.ToString(), _firstLineLabels[i].Font).Width;

                    if (panelWidth > newWidth)
                    {
                        s11 = resultStr.ToString();

                        if (k < _headerText.Length - 1)  // is not a last word
                        {
                            resultStr.Append(" ");
                        }
                    }
                    else
                    {
                        receiverStr.Append(_headerText[k]);

                        if (k < _headerText.Length - 1)  // is not a last word
                        {
                            receiverStr.Append(" ");
                        }
                    }
                }

                s2 = receiverStr.ToString();

                // The colon goes after whichever line ends the sentence: the first line if nothing
                // overflowed, otherwise the second.
                if (string.IsNullOrWhiteSpace(s2))
                    s11 += colon;
                else
                    s2 += colon;

                _firstLineLabels[i].Text = s11;
            }


            // draw the remains words that was not fitted on the first line

            if (!string.IsNullOrWhiteSpace(s2) && _secondLineLabels.Length != 0)
            {
                Label secondLineLabel = _secondLineLabels[0];
                // Overflowing words grow panel1 by the second-line label's height plus its top
                // margin. This uncovers labelGrowTree3, placed at y 19 just below the original
                // 20-pixel panel, and the info panel grows by the same amount.
                int deltaHeight = secondLineLabel.Height + secondLineLabel.Margin.Top;
                panel1.Height += deltaHeight;
                _infoPanel.Height += deltaHeight;
                _supposedInfoPanelHeight = _infoPanel.Height;

                secondLineLabel.Text = s2;
            }
        }
    }
}
