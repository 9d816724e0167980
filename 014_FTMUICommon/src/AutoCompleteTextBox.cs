using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A text box that drops down the suggestions (Items) whose text holds what is typed; picking
    /// one puts it in the box and raises ItemSelected.
    /// </summary>
    [ToolboxItem(false)]
    public class AutoCompleteTextBox<T> : TextBox
    {
        private readonly ToolStripDropDown _popup = new ToolStripDropDown { Padding = Padding.Empty };
        private readonly ListBox _list = new ListBox();
        private readonly ToolStripControlHost _host;

        public AutoCompleteTextBox()
        {
            _list.Click += (s, e) => PickSelected();
            _list.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    PickSelected();
                    e.Handled = true;
                }
            };
            _host = new ToolStripControlHost(_list) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false };
            _popup.Items.Add(_host);
        }

        public List<T> Items { get; } = new List<T>();

        public BorderStyle PopupBorderStyle
        {
            get { return _list.BorderStyle; }
            set { _list.BorderStyle = value; }
        }

        /// <summary>
        /// How many suggestions the list shows before it scrolls.
        /// </summary>
        public int VisibleItems { get; set; } = 8;

        /// <summary>
        /// The list's width; 0 takes the box's width.
        /// </summary>
        public int PopupWidth { get; set; }

        public T SelectedItem { get; private set; }

        public event EventHandler ItemSelected;

        /// <summary>
        /// Drops down the suggestions matching the text (ignoring case); none closes the list.
        /// </summary>
        public void ForceShowList()
        {
            object[] matches = Items.Where(i => i != null && i.ToString().IndexOf(Text, StringComparison.OrdinalIgnoreCase) >= 0).Cast<object>().ToArray();
            if (matches.Length == 0 || !IsHandleCreated)
            {
                _popup.Close();
                return;
            }
            _list.Items.Clear();
            _list.Items.AddRange(matches);
            _host.Size = new Size(PopupWidth > 0 ? PopupWidth : Width, _list.ItemHeight * Math.Min(VisibleItems, matches.Length) + 4);
            _popup.Show(this, new Point(0, Height));
            Focus();
        }

        private void PickSelected()
        {
            if (_list.SelectedItem is T item)
            {
                SelectedItem = item;
                Text = item.ToString();
                SelectionStart = Text.Length;
                _popup.Close();
                ItemSelected?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
