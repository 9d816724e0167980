/*
 * View model exposing WPF brushes for tooltips that follow the WinForms ToolStrip renderer's
 * colors. It subscribes to system preference changes and renderer changes, and on either it raises
 * PropertyChanged for BackgroundToolTip so bindings read it again. The background is computed on
 * every read, using the professional color table's drop-down background when that applies and
 * white otherwise. The foreground is a settable brush that starts black. The constructor is
 * public, so instances besides Instance can exist, and each one subscribes to the static events.
 */
using System;
using System.Windows.Forms;
using System.Windows.Media;
using Microsoft.Win32;
using FTM.Shared.ViewModels;

namespace FTM.WPFControls
{
    /// <summary>
    /// Class to track tool tip settings, as they change.
    /// </summary>
    public class ToolTipSettings : ViewModelBase
    {
        #region Constructor, Singleton

        /// <summary>
        /// Lazy builds the shared instance once, on first read of Instance.
        /// </summary>
        private static readonly Lazy<ToolTipSettings> _instance = new Lazy<ToolTipSettings>(() => { return new ToolTipSettings(); });

        public static ToolTipSettings Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public ToolTipSettings()
        {
            // These static events keep a reference to the instance for as long as it is
            // subscribed.
            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
            ToolStripManager.RendererChanged += ToolStripManager_RendererChanged;

            ForegroundToolTip = new SolidColorBrush(Colors.Black);
        }

        #endregion

        #region Events

        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            RaiseColorsChanged();
        }

        private void ToolStripManager_RendererChanged(object sender, EventArgs e)
        {
            RaiseColorsChanged();
        }

        private void RaiseColorsChanged()
        {
            // Only the background is derived from renderer colors. The foreground changes only
            // through its setter.
            RaisePropertyChanged("BackgroundToolTip");
        }

        #endregion

        /// <summary>
        /// Gets the background color for the tool tip.
        /// </summary>
        public Brush BackgroundToolTip
        {
            // Converts the System.Drawing color to a WPF Color channel by channel, including
            // alpha, and returns a new brush on each read.
            get { return UseProColors() ? new SolidColorBrush(Color.FromArgb(ProColors.ToolStripDropDownBackground.A, ProColors.ToolStripDropDownBackground.R, ProColors.ToolStripDropDownBackground.G, ProColors.ToolStripDropDownBackground.B)) : new SolidColorBrush(Colors.White); }
        }

        private Brush _foregroundToolTip;

        /// <summary>
        /// Gets or sets the foreground for the tool tip.
        /// </summary>
        public Brush ForegroundToolTip
        {
            get { return _foregroundToolTip; }
            set
            {
                _foregroundToolTip = value;
                RaisePropertyChanged("ForegroundToolTip");
            }
        }

        #region Private helper methods

        private static bool UseProColors()
        {
            var proRender = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
            // Professional colors apply only when the renderer is a ToolStripProfessionalRenderer
            // with a color table that does not use system colors.
            return (proRender != null) && (proRender.ColorTable != null) && (!proRender.ColorTable.UseSystemColors);
        }

        private static ProfessionalColorTable ProColors
        {
            get
            {
                ToolStripProfessionalRenderer proRender = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
                // Falls back to a default ProfessionalColorTable when there is no professional
                // renderer or color table.
                return ((proRender == null) || (proRender.ColorTable == null)) ? new ProfessionalColorTable() : proRender.ColorTable;
            }
        }

        #endregion
    }
}
