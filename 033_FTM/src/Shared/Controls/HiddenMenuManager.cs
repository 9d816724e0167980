/*
 * Builds a hidden one-pixel MenuStripEx placed off-screen, holding one menu item with fourteen
 * invisible placeholder entries, and adds it to either a control collection or a container's
 * controls. The item is handed to an EditMenuManager through ConnectMenus. Cleanup disposes the
 * item and the strip and clears every reference. Both Dispose and the finalizer go through
 * Cleanup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    public class HiddenMenuManager : IDisposable
    {
        private ContainerControl _container = null;
        private Control.ControlCollection _collection = null;
        private MenuStripEx _menuStrip = null;
        private ToolStripMenuItem _menuItem = null;
        private EditMenuManager _editMenuManager = null;

        private HiddenMenuManager()
        {
        }

        /// <summary>
        /// The two constructors differ only in where the strip is added; PopulateMenuItems must run
        /// first so the strip exists.
        /// </summary>
        public HiddenMenuManager(Control.ControlCollection collection)
        {
            _collection = collection;
            PopulateMenuItems();
            _collection.Add(_menuStrip);
        }

        public HiddenMenuManager(ContainerControl container)
        {
            _container = container;
            PopulateMenuItems();
            _container.Controls.Add(_menuStrip);
        }

        private void PopulateMenuItems()
        {
            _menuItem = new ToolStripMenuItem();
            _menuItem.DropDownItems.Add("filler1").Visible = false;
            _menuItem.DropDownItems.Add("filler2").Visible = false;
            _menuItem.DropDownItems.Add("filler3").Visible = false;
            _menuItem.DropDownItems.Add("filler4").Visible = false;
            _menuItem.DropDownItems.Add("filler5").Visible = false;
            _menuItem.DropDownItems.Add("filler6").Visible = false;
            _menuItem.DropDownItems.Add("filler7").Visible = false;
            _menuItem.DropDownItems.Add("filler8").Visible = false;
            _menuItem.DropDownItems.Add("filler9").Visible = false;
            _menuItem.DropDownItems.Add("filler10").Visible = false;
            _menuItem.DropDownItems.Add("filler11").Visible = false;
            _menuItem.DropDownItems.Add("filler12").Visible = false;
            _menuItem.DropDownItems.Add("filler13").Visible = false;
            _menuItem.DropDownItems.Add("filler14").Visible = false;

            _menuStrip = new MenuStripEx();
            _menuStrip.Dock = DockStyle.None;
            _menuStrip.SuppressHighlighting = false;
            _menuStrip.ClickThrough = true;
            _menuStrip.Size = new Size(1, 1);
            // A negative location, 1x1 size and Visible false keep the strip out of the form's
            // visible area.
            _menuStrip.Location = new Point(-10, -10);
            _menuStrip.Visible = false;
            _menuStrip.Items.Add(_menuItem);
            // The strip holds its manager, so the finalizer cannot dispose a strip a form still hosts.
            _menuStrip.Tag = this;

            _editMenuManager = new EditMenuManager();
            _editMenuManager.ConnectMenus(_menuItem);
        }

        ~HiddenMenuManager()
        {
            Cleanup();
        }

        public void Cleanup()
        {
            // The first call nulls both owner references, so later calls from Dispose or the
            // finalizer skip the disposal.
            if (_container != null || _collection != null)
            {
                _editMenuManager = null;

                _menuItem.Dispose();
                _menuItem = null;

                _menuStrip.Dispose();
                _menuStrip = null;

                _container = null;
                _collection = null;
            }
        }

        /// <summary>
        /// Implemented explicitly, so callers reach it through an IDisposable reference or a using
        /// block; Cleanup is the public route.
        /// </summary>
        void IDisposable.Dispose()
        {
            Cleanup();
        }
    }
}
