namespace FTM.UI.PlanModule
{
    partial class PlanMainPanelView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.DetailsPanel = new System.Windows.Forms.Panel();
            this.NewProjectPage = new System.Windows.Forms.Panel();
            this.dashboardWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.panelLogin = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonLogin = new System.Windows.Forms.Button();
            this.labelLoggedIn = new System.Windows.Forms.Label();
            this.panelLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // DetailsPanel
            // 
            this.DetailsPanel.Location = new System.Drawing.Point(0, 0);
            this.DetailsPanel.Name = "DetailsPanel";
            this.DetailsPanel.Size = new System.Drawing.Size(800, 600);
            this.DetailsPanel.TabIndex = 0;
            // 
            // NewProjectPage
            // 
            this.NewProjectPage.Name = "NewProjectPage";
            this.NewProjectPage.Size = new System.Drawing.Size(560, 570);
            this.NewProjectPage.TabIndex = 1;
            // 
            // dashboardWorkspace
            // 
            this.dashboardWorkspace.Dock = System.Windows.Forms.DockStyle.Right;
            this.dashboardWorkspace.Name = "dashboardWorkspace";
            this.dashboardWorkspace.Size = new System.Drawing.Size(240, 570);
            this.dashboardWorkspace.TabIndex = 2;
            // 
            // panelLogin
            // 
            this.panelLogin.AutoSize = true;
            this.panelLogin.Controls.Add(this.buttonLogin);
            this.panelLogin.Controls.Add(this.labelLoggedIn);
            this.panelLogin.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLogin.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.panelLogin.Name = "panelLogin";
            this.panelLogin.TabIndex = 3;
            // 
            // buttonLogin
            // 
            this.buttonLogin.AutoSize = true;
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.TabIndex = 0;
            this.buttonLogin.Text = "Log in";
            this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
            // 
            // labelLoggedIn
            // 
            this.labelLoggedIn.AutoSize = true;
            this.labelLoggedIn.Name = "labelLoggedIn";
            this.labelLoggedIn.TabIndex = 1;
            // 
            // PlanMainPanelView
            // 
            this.Controls.Add(this.DetailsPanel);
            this.Controls.Add(this.dashboardWorkspace);
            this.Controls.Add(this.panelLogin);
            this.Name = "PlanMainPanelView";
            this.Size = new System.Drawing.Size(800, 600);
            this.Load += new System.EventHandler(this.OnShown);
            this.panelLogin.ResumeLayout(false);
            this.panelLogin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel DetailsPanel;
        private System.Windows.Forms.Panel NewProjectPage;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace dashboardWorkspace;
        private System.Windows.Forms.FlowLayoutPanel panelLogin;
        private System.Windows.Forms.Button buttonLogin;
        private System.Windows.Forms.Label labelLoggedIn;
    }
}
