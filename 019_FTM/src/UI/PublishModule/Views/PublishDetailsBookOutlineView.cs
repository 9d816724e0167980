namespace FTM.UI.PublishModule.Views
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using FTM.UI.Common.ProgramSettingsInfoChanged;
    using TaldaTor.Shared.Interfaces;
    using FTM.Charting.Shared.Models;

    /// <summary>
    /// The outline of the book being built: its title and the list of its items in book order.
    /// Choosing an item hands it to the presenter, which shows it in the preview.
    /// </summary>
    [ToolboxItem(false), SmartPart]
    public class PublishDetailsBookOutlineView : UserControl, IPublishDetailsBookOutlineView
    {
        private PublishDetailsBookOutlineViewPresenter _presenter;
        private readonly Label labelTitle;
        private readonly ListView listItems;
        private bool _locked;

        public PublishDetailsBookOutlineView()
        {
            labelTitle = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24 };
            listItems = new ListView { Dock = DockStyle.Fill, View = View.List, MultiSelect = false, HideSelection = false };
            listItems.SelectedIndexChanged += (s, e) =>
            {
                IPublication pub = SelectedItem();
                if (pub != null && _presenter != null)
                    _presenter.SelectItem(pub);
            };
            Controls.Add(listItems);
            Controls.Add(labelTitle);
        }

        [CreateNew]
        public PublishDetailsBookOutlineViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            Invalidate(true);
        }

        public void ReceiveFocus()
        {
            listItems.Focus();
        }

        /// <summary>
        /// Makes the presenter's book from the saved publication and lists its saved items.
        /// </summary>
        public void LoadSavedBook(IPublication savedBook)
        {
            listItems.Items.Clear();
            PersistableBook book = _presenter.CreateSavedBook(savedBook);
            labelTitle.Text = book.BookProperties.BookTitle;
            foreach (KeyValuePair<int, BookItemProperties> item in book.SavedItems)
            {
                IPublication pub = _presenter.GetBookItem(item.Key);
                if (pub != null)
                    listItems.Items.Add(new ListViewItem(pub.Name) { Tag = pub });
            }
        }

        public void UnloadBook()
        {
            listItems.Items.Clear();
            labelTitle.Text = string.Empty;
        }

        public IPublication SelectedItem()
        {
            return listItems.SelectedItems.Count > 0 ? (IPublication)listItems.SelectedItems[0].Tag : null;
        }

        public void SelectPublicationItem(IPublication savedPublication)
        {
            foreach (ListViewItem item in listItems.Items)
                item.Selected = ((IPublication)item.Tag).ID == savedPublication.ID;
        }

        public void ReSelectPublicationItem(IPublication savedPublication)
        {
            UpdateListItem(savedPublication);
            SelectPublicationItem(savedPublication);
        }

        /// <summary>
        /// Adds the item at the end of the book, and the book is saved with it.
        /// </summary>
        public bool AddPublication(IPublication iPublication, bool headerFooter)
        {
            if (iPublication == null)
                return false;
            listItems.Items.Add(new ListViewItem(iPublication.Name) { Tag = iPublication });
            _presenter.AddBookItem(iPublication);
            return true;
        }

        public void SetWaitCursor()
        {
            Cursor = Cursors.WaitCursor;
        }

        public void SetDefaultCursor()
        {
            Cursor = Cursors.Default;
        }

        public void DisableView()
        {
            Enabled = false;
        }

        public void LockList()
        {
            _locked = true;
        }

        public void EnableView()
        {
            Enabled = true;
            _locked = false;
        }

        public bool ContainsIndex()
        {
            return ContainsType(ChartReportType.BookIndex);
        }

        public bool ContainsTOC()
        {
            return ContainsType(ChartReportType.TableOfContents);
        }

        private bool ContainsType(ChartReportType type)
        {
            foreach (ListViewItem item in listItems.Items)
                if (BasePublicationType.Type(((IPublication)item.Tag).Type) == type)
                    return true;
            return false;
        }

        public void UpdateListItem(IPublication selectedItem)
        {
            foreach (ListViewItem item in listItems.Items)
                if (((IPublication)item.Tag).ID == selectedItem.ID)
                {
                    item.Text = selectedItem.Name;
                    item.Tag = selectedItem;
                }
        }

        public void UpdateBookTitle(string p)
        {
            labelTitle.Text = p;
        }

        public void EnableControls()
        {
            _locked = false;
            listItems.Enabled = !_locked;
        }
    }
}
