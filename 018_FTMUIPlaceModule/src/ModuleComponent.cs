/*
 * Designer-built component holding a menu strip with one top-level place menu, whose dropdown
 * lists resolve, change, ignore, move-to-description and replace items, then a separator and a
 * delete item. Both constructors run InitializeComponent, which creates each item and loads its
 * text and other settings from this class's resources by name. Layout of the strip is suspended
 * until all items are added. mainMenu is internal so code in the same assembly can reach the
 * strip, while the items stay private and get no handlers here.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI.Configuration;

namespace FTM.UI.PlaceModule
{
    public class ModuleComponent : Component
    {
        private System.Windows.Forms.ToolStripMenuItem placeMenu;
        private System.Windows.Forms.ToolStripMenuItem menuChange;
        private System.Windows.Forms.ToolStripMenuItem menuResolve;
        private System.Windows.Forms.ToolStripMenuItem menuIgnore;
        private System.Windows.Forms.ToolStripMenuItem menuMoveToDescription;
        private System.Windows.Forms.ToolStripMenuItem menuReplace;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuDelete;
        internal System.Windows.Forms.MenuStrip mainMenu;

        public ModuleComponent()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container lets the container dispose this component along with its
        /// other members.
        /// </summary>
        public ModuleComponent(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called on every path so base Component cleanup runs whatever the components check
            // decides.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleComponent));
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.placeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuResolve = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChange = new System.Windows.Forms.ToolStripMenuItem();
            this.menuIgnore = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMoveToDescription = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.AccessibleDescription = null;
            this.mainMenu.AccessibleName = null;
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.BackgroundImage = null;
            this.mainMenu.Font = null;
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.placeMenu});
            this.mainMenu.Name = "mainMenu";
            // 
            // placeMenu
            // 
            this.placeMenu.AccessibleDescription = null;
            this.placeMenu.AccessibleName = null;
            resources.ApplyResources(this.placeMenu, "placeMenu");
            this.placeMenu.BackgroundImage = null;
            this.placeMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuResolve,
            this.menuChange,
            this.menuIgnore,
            this.menuMoveToDescription,
            this.menuReplace,
            this.toolStripSeparator1,
            this.menuDelete});
            this.placeMenu.Name = "placeMenu";
            this.placeMenu.ShortcutKeyDisplayString = null;
            // 
            // menuResolve
            // 
            this.menuResolve.AccessibleDescription = null;
            this.menuResolve.AccessibleName = null;
            resources.ApplyResources(this.menuResolve, "menuResolve");
            this.menuResolve.BackgroundImage = null;
            this.menuResolve.Name = "menuResolve";
            this.menuResolve.ShortcutKeyDisplayString = null;
            // 
            // menuChange
            // 
            this.menuChange.AccessibleDescription = null;
            this.menuChange.AccessibleName = null;
            resources.ApplyResources(this.menuChange, "menuChange");
            this.menuChange.BackgroundImage = null;
            this.menuChange.Name = "menuChange";
            this.menuChange.ShortcutKeyDisplayString = null;
            // 
            // menuIgnore
            // 
            this.menuIgnore.AccessibleDescription = null;
            this.menuIgnore.AccessibleName = null;
            resources.ApplyResources(this.menuIgnore, "menuIgnore");
            this.menuIgnore.BackgroundImage = null;
            this.menuIgnore.Name = "menuIgnore";
            this.menuIgnore.ShortcutKeyDisplayString = null;
            // 
            // menuMoveToDescription
            // 
            this.menuMoveToDescription.AccessibleDescription = null;
            this.menuMoveToDescription.AccessibleName = null;
            resources.ApplyResources(this.menuMoveToDescription, "menuMoveToDescription");
            this.menuMoveToDescription.BackgroundImage = null;
            this.menuMoveToDescription.Name = "menuMoveToDescription";
            this.menuMoveToDescription.ShortcutKeyDisplayString = null;
            // 
            // menuReplace
            // 
            this.menuReplace.AccessibleDescription = null;
            this.menuReplace.AccessibleName = null;
            resources.ApplyResources(this.menuReplace, "menuReplace");
            this.menuReplace.BackgroundImage = null;
            this.menuReplace.Name = "menuReplace";
            this.menuReplace.ShortcutKeyDisplayString = null;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // menuDelete
            // 
            this.menuDelete.AccessibleDescription = null;
            this.menuDelete.AccessibleName = null;
            resources.ApplyResources(this.menuDelete, "menuDelete");
            this.menuDelete.BackgroundImage = null;
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.ShortcutKeyDisplayString = null;
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
        }
        #endregion



        #endregion
    }
}
