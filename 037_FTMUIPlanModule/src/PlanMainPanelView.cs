using System;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.UIElements;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using static FTM.Shared.Utils;
using FTM.UI.Common;

namespace FTM.UI.PlanModule
{
    public partial class PlanMainPanelView : BaseView, IPrintChart
    {
        public PlanMainPanelView()
        {
            InitializeComponent();
            // Ties F1 help for this view to the Plan help topic.
            HelpContext = HelpReferenceUtility.GetHelpContext(HelpReferenceUtility.GenericHelpContexts.PlanView);
        }

        #region Private

        private void OnShown(object sender, EventArgs e)
        {
            // Fill is set once the view is shown, so the details panel takes up whatever space the
            // container has at that point.
            DetailsPanel.Dock = DockStyle.Fill;
        }
        #endregion

        #region Public

        /// <summary>
        /// Exposes the details panel as the area where charts are hosted.
        /// </summary>
        public Panel ChartMainPanel
        {
            get { return DetailsPanel; }
        }

        #endregion
    }
}
