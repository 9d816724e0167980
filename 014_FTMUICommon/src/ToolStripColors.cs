/*
 * Supplies WPF brushes for menu highlighting that follow the colors of the current WinForms tool
 * strip renderer. A single shared instance is created lazily through Instance. Its constructor
 * hooks both system preference changes and renderer changes, and both end in RaiseColorsChanged,
 * which announces all three brush properties again so bound views fetch them anew. Each highlight
 * getter first asks UseProColors: when the renderer draws from its own professional color table,
 * the brush is built from that table, otherwise the system menu highlight brush is returned.
 */
using System;
using System.Windows.Forms;
using FTM.Shared.ViewModels;
using Microsoft.Win32;

namespace FTM.UI.Common
{
    public class ToolStripColors : BaseVM
    {
        private static ToolStripColors _instance;
        /// <summary>
        /// The constructor is private and only this property calls it, so the two static event
        /// handlers are attached once.
        /// </summary>
        public static ToolStripColors Instance => _instance ?? (_instance = new ToolStripColors());

        public System.Windows.Media.Brush MenuItemHighlightBorderBrush
        {
            get
            {
                if (!UseProColors())
                {
                    return System.Windows.SystemColors.MenuHighlightBrush;
                }
                return new System.Windows.Media.SolidColorBrush(ProColors.MenuItemBorder.ColorCast());
            }
        }

        public System.Windows.Media.Brush MenuItemHighlightBrush
        {
            get
            {
                if (!UseProColors())
                {
                    return System.Windows.SystemColors.MenuHighlightBrush;
                }
                // Both gradient stops use the same color, so this paints as one flat color; a new
                // brush is built on every read.
                return new System.Windows.Media.LinearGradientBrush(new System.Windows.Media.GradientStopCollection
                {
                    new System.Windows.Media.GradientStop(ProColors.MenuItemSelected.ColorCast(), 0),
                    new System.Windows.Media.GradientStop(ProColors.MenuItemSelected.ColorCast(), 1)
                });
            }
        }

        public System.Windows.Media.Brush MenuItemGrayTextBrush => System.Windows.SystemColors.GrayTextBrush;

        private ToolStripColors()
        {
            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
            ToolStripManager.RendererChanged += ToolStripManager_RendererChanged;
        }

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
            RaisePropertyChanged(() => MenuItemHighlightBorderBrush);
            RaisePropertyChanged(() => MenuItemHighlightBrush);
            RaisePropertyChanged(() => MenuItemGrayTextBrush);
        }

        /// <summary>
        /// True only when the active renderer is a ToolStripProfessionalRenderer whose color table
        /// exists and does not defer to system colors; any other renderer yields false.
        /// </summary>
        private static bool UseProColors()
        {
            ToolStripProfessionalRenderer renderer = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
            if (renderer != null && renderer.ColorTable != null && !renderer.ColorTable.UseSystemColors)
            {
                return true;
            }
            return false;
        }

        private static ProfessionalColorTable ProColors
        {
            get
            {
                ToolStripProfessionalRenderer renderer = ToolStripManager.Renderer as ToolStripProfessionalRenderer;
                if ((renderer == null) || (renderer.ColorTable == null))
                {
                    return new ProfessionalColorTable();
                }
                return renderer.ColorTable;
            }
        }
    }
}
