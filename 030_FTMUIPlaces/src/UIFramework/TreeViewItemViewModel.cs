using System.Collections.ObjectModel;
using System.ComponentModel;

namespace UIFramework
{
    /// <summary>
    /// An item of a tree bound to a view model tree. An item created with lazy loading holds one
    /// dummy child until it is expanded, so the tree shows an expander; expanding it replaces the
    /// dummy with the children InnerLoadChildren adds.
    /// </summary>
    public class TreeViewItemViewModel : INotifyPropertyChanged
    {
        protected static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();

        private readonly ObservableCollection<TreeViewItemViewModel> _children = new ObservableCollection<TreeViewItemViewModel>();
        private readonly TreeViewItemViewModel _parent;
        private bool _isExpanded;
        private bool _isSelected;

        protected TreeViewItemViewModel(TreeViewItemViewModel parent, bool lazyLoadChildren)
        {
            _parent = parent;
            if (lazyLoadChildren)
                _children.Add(DummyChild);
        }

        private TreeViewItemViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return _children; }
        }

        public TreeViewItemViewModel Parent
        {
            get { return _parent; }
        }

        public bool HasDummyChild
        {
            get { return _children.Count == 1 && _children[0] == DummyChild; }
        }

        internal virtual bool HasChildren
        {
            get { return _children.Count > 0; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
                // Expanding an item opens its parents and loads its children.
                if (_isExpanded && _parent != null)
                    _parent.IsExpanded = true;
                if (_isExpanded)
                    LoadChildren();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Replaces the dummy child with the real children; does nothing once they are loaded.
        /// </summary>
        internal virtual void LoadChildren()
        {
            if (HasDummyChild)
            {
                _children.Remove(DummyChild);
                InnerLoadChildren();
            }
        }

        protected virtual void InnerLoadChildren()
        {
        }

        public void ExpandAll()
        {
            IsExpanded = true;
            foreach (var child in _children)
                child.ExpandAll();
        }

        public void CollapseAll()
        {
            foreach (var child in _children)
                child.CollapseAll();
            IsExpanded = false;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
