/*
 * Holds the state the WPF tree binds to: the root nodes from the base class, item height, colours,
 * a loading flag and a WinForms image list. Nodes made by CreateNode keep a weak reference back to
 * this view model. Through it they fetch their images from OnNodeImageIndexChanged and report
 * check changes to OnNodeChecked. The view reports selection through OnNodeSelected, and the
 * control's EnsureVisible comes in through OnNodeEnsureVisible. These calls are raised as the
 * NodeCheck, NodeSelect and NodeEnsureVisible events. Images converted from the image list are
 * cached by index until the image list is replaced.
 */
using FTM.Shared.ViewModels;
using FTM.UI.PlaceModule.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using BMPImage = System.Windows.Media.Imaging.BitmapSource;
using DMColor = System.Drawing.Color;
using DMTreeView = System.Windows.Forms.TreeView;
using WMColor = System.Windows.Media.Color;

namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    public class PlacesTreeControlVM : PlacesTreeViewModelBase
    {

        /// <summary>
        /// Floor for ItemHeight; it is also the starting value.
        /// </summary>
        const double kMinItemHeightDefault = 16.0;

        private double _itemHeight = kMinItemHeightDefault;
        private WMColor _backColor = Colors.White;
        private WMColor _selectionColor = Colors.Blue;
        private WMColor _selectedTextColor = Colors.Black;
        private WMColor _unfocusedSelectionColor = Colors.Blue;
        private WMColor _unfocusedSelectionTextColor = Colors.Black;
        private WMColor _hotTrackingColor = Colors.Black;
        private bool _isLoading;
        private System.Windows.Forms.ImageList _imageList;
        

        /// <summary>
        /// Converted images keyed by image-list index. The cache is cleared whenever ImageList is
        /// assigned, so images from an earlier list are never handed out.
        /// </summary>
        private SortedDictionary<int, BMPImage> _images = new SortedDictionary<int, BMPImage>();

        public event Action<PlacesTreeNode> NodeCheck = (c) => { };
        public event Action<PlacesTreeNode> NodeSelect = (c) => { };
        public event Action<PlacesTreeNode> NodeEnsureVisible = (c) => { };

        /// <summary>
        /// Shuts down only the root nodes, which drops their owner link, so their Image and Checked
        /// stop calling back here; child nodes are left as they are. The root list is emptied
        /// afterwards.
        /// </summary>
        public override void Shutdown()
        {
            ImageList = null;
            foreach (var item in _nodes)
            {
                item.Shutdown();
            }
            ClearNodes();
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (value == _isLoading)
                    return;
                _isLoading = value;
                RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Read only when a node is created or added at the root; changing it later does not update
        /// nodes that already exist.
        /// </summary>
        public bool CheckBoxes { get; set; }

        public double ItemHeight
        {
            get { return _itemHeight; }
            set
            {
                // Values at or below the floor are dropped, but PropertyChanged is still raised.
                // For example, setting 10 keeps 16.
                if (value > kMinItemHeightDefault)
                    _itemHeight = value;
                RaisePropertyChanged("ItemHeight");
            }
        }

        /// <summary>
        /// None of the colour setters raise PropertyChanged, so a binding that has already read a
        /// colour is not told when it changes.
        /// </summary>
        public WMColor BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
            }
        }

        public WMColor SelectionColor
        {
            get { return _selectionColor; }
            set
            {
                _selectionColor = value;
            }
        }

        public WMColor SelectedTextColor
        {
            get { return _selectedTextColor; }
            set
            {
                _selectedTextColor = value;
            }
        }

        public WMColor UnfocusedSelectionColor
        {
            get { return _unfocusedSelectionColor; }
            set
            {
                _unfocusedSelectionColor = value;
            }
        }

        public WMColor UnfocusedSelectionTextColor
        {
            get { return _unfocusedSelectionTextColor; }
            set
            {
                _unfocusedSelectionTextColor = value;
            }
        }

        public WMColor HotTrackingColor
        {
            get { return _hotTrackingColor; }
            set
            {
                _hotTrackingColor = value;
            }
        }

        public System.Windows.Forms.ImageList ImageList 
        {
            get { return _imageList; }
            set
            {
                _imageList = value;
                _images.Clear();

            }
        }

        public PlacesTreeNode CreateNode(string nodeName)
        {
            return new PlacesTreeNode(nodeName, this) { ShowCheckbox = this.CheckBoxes };
        }

        public void AddNode(PlacesTreeNode node)
        {
            // Rejects null, nodes created by another view model, and nodes whose owner link was
            // dropped by Shutdown.
            if (node == null || !node.IsOwnedBy(this))
                throw new ArgumentException("Wrong node");

            // A root node has no parent, starts unselected and follows this view model's checkbox
            // setting. Adding the same node twice is not checked, so it would be listed twice.
            node.ParentNode = null;
            node.Selected = false;
            node.ShowCheckbox = this.CheckBoxes;

            _nodes.Add(node);
        }

        /// <summary>
        /// Recurses into the children before setting the node itself. Nodes that are not
        /// PlacesTreeNode are not changed, but their children are still visited.
        /// </summary>
        public void ExpandToggleAll(IEnumerable<IPlacesTreeNode> nodes, bool expand)
        {
            if (nodes == null)
                return;

            foreach (var node in nodes)
            {
                ExpandToggleAll(node.Nodes, expand);

                if (node is PlacesTreeNode)
                    (node as PlacesTreeNode).Expanded = expand;
            }
        }

        internal void OnNodeChecked(PlacesTreeNode node)
        {
            NodeCheck(node);
        }

        internal void OnNodeSelected(PlacesTreeNode node)
        {
            NodeSelect(node);
        }

        internal void OnNodeEnsureVisible(PlacesTreeNode node)
        {
            NodeEnsureVisible(node);
        }

        /// <summary>
        /// Returns null when there is no image list or when the index is out of range, as the
        /// default -1 is. Otherwise the image is converted once: it is copied to a Bitmap, turned
        /// into a GDI HBITMAP, wrapped as a WPF BitmapSource and cached.
        /// </summary>
        internal BMPImage OnNodeImageIndexChanged(PlacesTreeNode placesTreeNode)
        {
            if (_imageList == null)
                return null;

            int i = placesTreeNode.ImageIndex;
            if (i < 0 || i >= _imageList.Images.Count)
                return null;

            if (_images.ContainsKey(i))
                return _images[i];

            using (Bitmap bmpTemp = new Bitmap(_imageList.Images[i]))
            {
                BMPImage result = null;
                IntPtr hBitmap = bmpTemp.GetHbitmap();
                try
                {
                    // A Win32Exception gives null. That null is cached too, so a failed index is
                    // not tried again until ImageList is replaced.
                    result = Imaging.CreateBitmapSourceFromHBitmap(
                             hBitmap,
                             IntPtr.Zero,
                             Int32Rect.Empty,
                             System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    result = null;
                }
                finally
                {
                    // Frees the GDI handle made by GetHbitmap, whether or not the conversion
                    // succeeded.
                    NativeMethods.DeleteObject(hBitmap);
                }

                _images.Add(i, result);
                return result;
            }
        }
    }
}
