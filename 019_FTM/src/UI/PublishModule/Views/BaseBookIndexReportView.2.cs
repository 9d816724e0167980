/*
 * Builds a toolbar holding one fonts button on top of the base publish view and forwards that
 * button's clicks to the inherited OnSelectFonts.
 */
using System.Windows.Forms;
using System.Drawing;

using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.UI.PublishModule.Commands;
using FTM.UI.PublishModule.Models;

namespace FTM.UI.PublishModule.Views
{
    public partial class BaseBookIndexReportView : BasePublishDetailsEditReportView
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public BaseBookIndexReportView()
        {
            // The flag stays true only while the designer controls, renderer and image are set up,
            // and is cleared at the end.
            bInitializing = true;
            InitializeComponent();

            // The cast below cannot yield null, because this renderer was just assigned.
            toolStripExChartOptionsStrip.Renderer = new ToolStripProfessionalRenderer(new FTM.UI.Common.BottomViewProfessionalColorTable());
            (toolStripExChartOptionsStrip.Renderer as ToolStripProfessionalRenderer).RoundedEdges = false;

            toolStripButtonFonts.Image = GlobalResources.publish_fonts;

            bInitializing = false;
        }

        protected void toolStripButtonFonts_Click(object sender, System.EventArgs e)
        {
            OnSelectFonts();
        }
    }
}
