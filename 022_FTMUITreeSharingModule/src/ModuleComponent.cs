/*
 * Builds a Windows Forms main menu strip holding one Connect item; the container constructor first
 * adds the component to the given container.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.TreeSharingModule
{
    public class ModuleComponent : Component
    {
        private IContainer components;

        public ModuleComponent()
        {
            InitializeComponent();
        }
        public ModuleComponent(IContainer container)
        {
            // Joining the container lets it dispose this component along with its other members.
            container.Add(this);
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        internal MenuStrip menuMain;
        private ToolStripMenuItem connectMenu;

        private void InitializeComponent()
        {
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.connectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectMenu});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(200, 24);
            this.menuMain.TabIndex = 0;
            this.menuMain.Text = "menuMain";
            // 
            // connectMenu
            // 
            this.connectMenu.Name = "connectMenu";
            this.connectMenu.Size = new System.Drawing.Size(64, 20);
            this.connectMenu.Text = "Connect";
            // 
            // ModuleComponent
            // 
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();

        }
    }
}
