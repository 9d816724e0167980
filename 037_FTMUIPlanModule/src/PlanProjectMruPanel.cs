using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// The Plan workspace's start list: the start buttons (new tree, import, download) and the
    /// recently opened trees, newest first; a tree opens on double-click.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PlanProjectMruPanel : UserControl, IPlanProjectMruPanel
    {
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Name = "startButtons", Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown };
        private readonly RadioButton _newTree = new RadioButton { Name = "rbtnNewTree", AutoSize = true, Appearance = Appearance.Button, Text = GlobalStrings.PlanStartNewTree };
        private readonly RadioButton _importTree = new RadioButton { Name = "rbtnImportTree", AutoSize = true, Appearance = Appearance.Button, Text = GlobalStrings.PlanStartImportTree };
        private readonly RadioButton _downloadTree = new RadioButton { Name = "rbtnDownloadTree", AutoSize = true, Appearance = Appearance.Button, Text = GlobalStrings.PlanStartDownloadTree };
        private readonly Label _caption = new Label { Name = "labelRecentTrees", Dock = DockStyle.Top, AutoSize = true, Text = GlobalStrings.RecentTrees };
        private readonly ListView _list = new ListView { Name = "listMru", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HeaderStyle = ColumnHeaderStyle.None };

        public PlanProjectMruPanel()
        {
            _list.Columns.Add(string.Empty, 200);
            _list.Columns.Add(string.Empty, 140);
            _buttons.Controls.AddRange(new Control[] { _newTree, _importTree, _downloadTree });
            Controls.Add(_list);
            Controls.Add(_caption);
            Controls.Add(_buttons);
            _list.ItemActivate += OnItemActivate;
        }

        /// <summary>
        /// The Plan presenter: the recent trees and opening one.
        /// </summary>
        internal PlanMainPanelViewPresenter Presenter { get; set; }

        /// <summary>
        /// The start buttons the main view wires to the new-tree panel's views.
        /// </summary>
        internal RadioButton[] StartButtons => new[] { _newTree, _importTree, _downloadTree };

        public void DisplayMruList(string currentFtmDatabase)
        {
            _list.BeginUpdate();
            _list.Items.Clear();
            var mru = Presenter?.GetMruList();
            if (mru != null)
            {
                foreach (var entry in mru.OrderByDescending(e => e.Key))
                {
                    var item = new ListViewItem(new[] { Path.GetFileNameWithoutExtension(entry.Value), entry.Key.ToString("g") })
                    {
                        Tag = entry.Value,
                        ToolTipText = entry.Value,
                        Font = string.Equals(entry.Value, currentFtmDatabase, StringComparison.OrdinalIgnoreCase) ? new System.Drawing.Font(_list.Font, System.Drawing.FontStyle.Bold) : _list.Font
                    };
                    _list.Items.Add(item);
                }
            }
            _list.EndUpdate();
        }

        /// <summary>
        /// Checks the start button of that index (0 new tree, 1 import, 2 download); other values
        /// check none.
        /// </summary>
        public void SelectStartButton(int buttonID)
        {
            var buttons = StartButtons;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Checked = i == buttonID;
            }
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            Invalidate(true);
        }

        private void OnItemActivate(object sender, EventArgs e)
        {
            if (_list.SelectedItems.Count == 1 && Presenter != null)
            {
                Presenter.OpenFtmDatabase((string)_list.SelectedItems[0].Tag);
            }
        }
    }
}
