/*
 * Hover card for a pedigree node: a gradient 3D panel holding info, no-info and color-info child
 * controls, sized through a MinimumHeight derived from the current height and the children's own
 * minimums.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.UI.Common
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class PedigreeNodeHover : System.Windows.Forms.UserControl
    {
        private bool _shifted = false;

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

        /// <summary>
        /// Subtracts the larger child footprint (height plus margins and padding) from this
        /// control's height, then adds the larger child minimum; e.g. Height 120, footprints 80 and
        /// 60, minimums 40 and 30 give 120-80+40=80.
        /// </summary>
        public int MinimumHeight
        {
            get
            {
                int _infoPanelMinimumHeight = _infoPanel.Height + _infoPanel.Margin.Top + _infoPanel.Margin.Bottom + _infoPanel.Padding.Top + _infoPanel.Padding.Bottom;
                int _noInfoPanelMinimumHeight = _noInfoPanel.Height + _noInfoPanel.Margin.Top + _noInfoPanel.Margin.Bottom + _noInfoPanel.Padding.Top + _noInfoPanel.Padding.Bottom;

                return Height - Math.Max(_noInfoPanelMinimumHeight, _infoPanelMinimumHeight)
                    + Math.Max(_noInfoPanel.MinimumHeight, _infoPanel.MinimumHeight);
            }
        }

        public PedigreeNodeHover()
        {
            InitializeComponent();

            this.BackColor = Shared.Settings.Default.ControlLightLightColor;
            _Panel3DPedigreeNodeHover.BackColor = Shared.Settings.Default.ControlLightLightColor;
            // Replaces the background set just above, so this control ends with GrayTextColor
            // while the inner panel keeps ControlLightLightColor.
            BackColor = Shared.Settings.Default.GrayTextColor;

            BorderStyle = BorderStyle.FixedSingle;
        }
    }
}
