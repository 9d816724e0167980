namespace FTM.UI.Common
{
    partial class NonSplitPanel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NonSplitPanel));
            this.deckWorkspaceWholeWindow = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this.SuspendLayout();
            // 
            // deckWorkspaceWholeWindow
            // 
            resources.ApplyResources(this.deckWorkspaceWholeWindow, "deckWorkspaceWholeWindow");
            this.deckWorkspaceWholeWindow.Name = "deckWorkspaceWholeWindow";
            this.deckWorkspaceWholeWindow.TabStop = false;
            // 
            // NonSplitPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.deckWorkspaceWholeWindow);
            this.Name = "NonSplitPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace deckWorkspaceWholeWindow;
    }
}
