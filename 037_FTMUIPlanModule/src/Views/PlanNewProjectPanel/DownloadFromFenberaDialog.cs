namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel
{
    using FTM.UI.PlanModule.Views.PlanNewProjectPanel;
    using System;
    using System.Windows.Forms;

    public partial class DownloadFromFenberaDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Hosts the given view as the only child of pnlView, docked to fill it.
        /// </summary>
        public DownloadFromFenberaDialog(FenberaTreePanelNew view)
        {
            InitializeComponent();

            // Clearing first guarantees that Controls[0] below is the view just added.
            this.pnlView.Controls.Clear();
            this.pnlView.Controls.Add(view);
            this.pnlView.Controls[0].Dock = DockStyle.Fill;
            // Focus returns to the dialog each time the hosted view reports refreshed tree info.
            view.TreeInfoRefreshed += view_TreeInfoRefreshed;

            this.helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();

            // [FTM-TD3666] This code is here because of the problem with refreshing a dialog on startup, so if any other refresher issues,
            // so it should be at least checked before calling Refresh described in these threads:
            // https://stackoverflow.com/questions/35529347/online-offline-indicator-of-a-device-on-restarting-the-windows-service-using-exi?rq=1
            // https://stackoverflow.com/questions/18110397/showing-online-offline-in-c-how-not-to-make-application-unresponsive?rq=1
            view.RefreshOnlineState();
        }

        private void view_TreeInfoRefreshed(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// Shows help using the namespace, navigator and keyword that the designer registered for
        /// the form itself.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            FTM.Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }
    }
}
