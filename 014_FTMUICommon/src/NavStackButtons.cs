/*
 * A Windows Forms user control with back and forward buttons driven by a NavigationManager that is
 * injected through the NavigationManager property. The buttons are enabled from the manager's
 * CanUndo and CanRedo, and are refreshed each time it raises StateChanged. A left click undoes or
 * redoes one step. A right click opens a menu built from the manager's Previous or Next commands,
 * and picking an entry undoes or redoes that many steps. The StateChanged subscription is dropped
 * when the manager is replaced or the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.UI.Common
{
    /// <summary>
    /// Navigation Stack buttons for forwards and backwards in the navigation list.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPartAttribute]
    public class NavStackButtons : UserControl
    {
        //******************************************************************
        public NavStackButtons()
        {
            // InitializeComponent must run first, because it creates the buttons and the tooltip
            // that the following lines configure.
            InitializeComponent();

            Cursor = Cursors.Hand;

            buttonNavStackBack.Image    = GlobalResources.NavStackBackButton;
            buttonNavStackForward.Image = GlobalResources.NavStackForwardButton;

            // Both buttons stay disabled until a manager is injected and its CanUndo and CanRedo
            // are read.
            buttonNavStackBack.Enabled    = false;
            buttonNavStackForward.Enabled = false;


            toolTip.SetToolTip(buttonNavStackBack,    GlobalStrings.NavigateBack);
            toolTip.SetToolTip(buttonNavStackForward, GlobalStrings.NavigateForward);

            // Detaching on disposal stops the manager's StateChanged event from still calling into
            // a disposed control.
            Disposed += new EventHandler(NavStackButtons_Disposed);
        }

        //******************************************************************
        private NavigationManager _navMgr;

        //******************************************************************
        void NavStackButtons_Disposed(object sender, EventArgs e)
        {
            // The field is null if no manager was ever injected, so there is nothing to detach.
            if(_navMgr != null)
                _navMgr.StateChanged -= StateChanged;
        }

        //******************************************************************
        [Dependency]
        public NavigationManager NavigationManager
        {
            set
            {
                // The old manager is unsubscribed first, so it can no longer toggle these buttons,
                // and setting the same manager twice does not attach the handler twice.
                if (_navMgr != null)
                    _navMgr.StateChanged -= StateChanged;

                _navMgr = value;

                _navMgr.StateChanged += StateChanged;

                // The buttons are synced at once, so they match the new manager without waiting
                // for its next StateChanged.
                buttonNavStackBack.Enabled    = _navMgr.CanUndo;
                buttonNavStackForward.Enabled = _navMgr.CanRedo;
            }
        }

        //******************************************************************
        void StateChanged(object sender, EventArgs e)
        {
            buttonNavStackBack.Enabled    = _navMgr.CanUndo;
            buttonNavStackForward.Enabled = _navMgr.CanRedo;
        }

        //******************************************************************
        private void buttonNavStackBack_Click(object sender, EventArgs e)
        {
            // A plain click moves back one step; the right-click menu allows multi-step jumps.
            _navMgr.Undo();
        }

        //******************************************************************
        private void buttonNavStackForward_Click(object sender, EventArgs e)
        {
            _navMgr.Redo();
        }

        //******************************************************************
        void HandleBack(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            // The position of the item in the menu becomes a step count: the item at index 0
            // undoes 1 step, and the item at index 2 calls Undo(3).
            int index = mi.Parent.MenuItems.IndexOf(mi);
            
            _navMgr.Undo(index + 1);
        }

        //******************************************************************
        void HandleForward(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            // This mirrors HandleBack: the item at index 1 in the forward menu calls Redo(2).
            int index = mi.Parent.MenuItems.IndexOf(mi);
            
            _navMgr.Redo(index + 1);
        }

        //******************************************************************
        private void buttonNavStackBack_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu; a left click is already handled by the Click
            // event.
            if(e.Button == MouseButtons.Right)
            {
                // A fresh menu is built on each click, so it lists the Previous entries as they
                // are at that moment.
                ContextMenu cm = new ContextMenu();

                foreach(NavigationCommand nc in _navMgr.Previous)
                {
                    MenuItem mi = new MenuItem(nc.ToString(), HandleBack);
                    // Tag keeps the command, but HandleBack works from the item's position, not
                    // from Tag.
                    mi.Tag = nc;

                    cm.MenuItems.Add(mi);
                }

                // The menu opens at an offset of (10, 10) inside the back button.
                cm.Show(buttonNavStackBack, new Point(10, 10));
            }
        }

        //******************************************************************
        private void buttonNavStackForward_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenu cm = new ContextMenu();

                // Entries come from Next, in the order it enumerates them, so they match the index
                // arithmetic in HandleForward.
                foreach (NavigationCommand nc in _navMgr.Next)
                {
                    MenuItem mi = new MenuItem(nc.ToString(), HandleForward);
                    mi.Tag = nc;

                    cm.MenuItems.Add(mi);
                }

                cm.Show(buttonNavStackForward, new Point(10, 10));
            }
        }

        //******************************************************************
        private IContainer components;
        private Button buttonNavStackBack;
        private Button buttonNavStackForward;
        private ToolTip toolTip;

        //******************************************************************
        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, so disposing it here releases the tooltip
            // too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //******************************************************************
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NavStackButtons));
            this.buttonNavStackBack = new Button();
            this.buttonNavStackForward = new Button();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // buttonNavStackBack
            // 
            resources.ApplyResources(this.buttonNavStackBack, "buttonNavStackBack");
            this.buttonNavStackBack.Name = "buttonNavStackBack";
            this.buttonNavStackBack.UseVisualStyleBackColor = true;
            this.buttonNavStackBack.Click += new EventHandler(this.buttonNavStackBack_Click);
            this.buttonNavStackBack.MouseUp += new MouseEventHandler(this.buttonNavStackBack_MouseUp);
            // 
            // buttonNavStackForward
            // 
            resources.ApplyResources(this.buttonNavStackForward, "buttonNavStackForward");
            this.buttonNavStackForward.Name = "buttonNavStackForward";
            this.buttonNavStackForward.UseVisualStyleBackColor = true;
            this.buttonNavStackForward.Click += new EventHandler(this.buttonNavStackForward_Click);
            this.buttonNavStackForward.MouseUp += new MouseEventHandler(this.buttonNavStackForward_MouseUp);
            // 
            // NavStackButtons
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonNavStackForward);
            this.Controls.Add(this.buttonNavStackBack);
            this.Name = "NavStackButtons";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
    }
}
