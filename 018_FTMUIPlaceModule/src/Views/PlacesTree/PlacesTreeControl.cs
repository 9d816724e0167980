/*
 * Wraps a WPF tree view in a WinForms UserControl so WinForms callers can build and query a tree
 * of places. The constructor creates the view model, builds a PlacesTreeControlView, sets the view
 * model as its DataContext and puts the view into the ElementHost that the designer docks to fill.
 * Selection and check notices come from the view model and clicks from the view; each is raised
 * again as an event of this control. The API region passes node building, appearance and expand or
 * collapse on to the view model, converting System.Drawing colours to WPF colours on the way in
 * and back on the way out.
 */
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Media;
using DMColor = System.Drawing.Color;
using WMColor = System.Windows.Media.Color;
using BMPImage = System.Windows.Media.Imaging.BitmapSource;
using FTM.Shared.ViewModels;
using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;
using FTM.UI.PlaceModule.Views.PlacesTree;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Drawing;
using FTM.UI.PlaceModule.Properties;

namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    public partial class PlacesTreeControl : UserControl
    {
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler<PlacesTreeEventArgs> NodeClicked = (c, e) => { };
        public event EventHandler<PlacesTreeEventArgs> NodeDoubleClick = (c, e) => { };
        public event EventHandler<PlacesTreeEventArgs> AfterCheck = (c, e) => { };
        public event EventHandler<PlacesTreeEventArgs> AfterSelect = (c, e) => { };

        private bool _disposed;
        private PlacesTreeControlView _view;
        private PlacesTreeControlVM _vm;

        public PlacesTreeControl()
        {
            // The view model must exist before the view, because assigning it as DataContext below
            // is what makes the view subscribe to its NodeEnsureVisible event.
            _vm = new PlacesTreeControlVM();
            _vm.NodeCheck += _vm_NodeCheck;
            _vm.NodeSelect += _vm_NodeSelect;

            InitializeComponent();

            _view = new PlacesTreeControlView();
            _view.NodeClick += _view_NodeClick;
            _view.NodeMouseDoubleClick += _view_NodeMouseDoubleClick;

            _view.DataContext = _vm;

            elementHost1.Child = _view;
        }

        /// <summary>
        /// The managed cleanup runs once, and only when disposing is true: it detaches all four
        /// handlers, clears the DataContext and shuts the view model down. base.Dispose runs on
        /// every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _view.NodeMouseDoubleClick -= _view_NodeMouseDoubleClick;
                    _view.NodeClick -= _view_NodeClick;
                    _view.DataContext = null;
                    _view = null;

                    _vm.NodeSelect -= _vm_NodeSelect;
                    _vm.NodeCheck -= _vm_NodeCheck;
                    // Shutdown clears the image list and cuts each root node's link to the view
                    // model before the root list is emptied.
                    _vm.Shutdown();
                    _vm = null;
                    if (components != null)
                        components.Dispose();
                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides Control.DoubleClick. It is raised from the view's node double-click, with the WPF
        /// view as sender and empty arguments, and only when a subscriber exists.
        /// </summary>
        public new event EventHandler DoubleClick;

        private void _view_NodeMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DoubleClick != null)
                DoubleClick(sender, new EventArgs());
        }

        /// <summary>
        /// Holds the node most recently reported by the view model's NodeSelect, so SelectedNodes
        /// can often skip walking the tree.
        /// </summary>
        private IPlacesTreeNode _selectedNode;
        private void _vm_NodeSelect(PlacesTreeNode node)
        {
            _selectedNode = node;
            AfterSelect(this, new PlacesTreeEventArgs(node));
        }

        private void _vm_NodeCheck(PlacesTreeNode node)
        {
            AfterCheck(this, new PlacesTreeEventArgs(node));
        }

        private void _view_NodeClick(PlacesTreeNode node)
        {
            NodeClicked(this, new PlacesTreeEventArgs(node));
        }

        #region API

        public void ClearNodes()
        {
            _vm.ClearNodes();
        }

        public IPlacesTreeNode CreateNode(string nodeName)
        {
            return _vm.CreateNode(nodeName);
        }

        /// <summary>
        /// Only PlacesTreeNode instances are accepted here; the view model then also rejects nodes
        /// it did not create. Nodes from CreateNode pass both checks.
        /// </summary>
        public void AddNode(IPlacesTreeNode node)
        {
            PlacesTreeNode treeNode = node as PlacesTreeNode;

            if (treeNode == null)
                throw new ArgumentException("Wrong node");

            _vm.AddNode(treeNode);
        }

        /// <summary>
        /// Each item goes through AddNode, so a bad item throws part way and leaves the items
        /// before it added.
        /// </summary>
        public void AddRange(IEnumerable<IPlacesTreeNode> r)
        {
            foreach (var item in r)
                AddNode(item);
        }

        private WMColor GetWPFColor(DMColor c)
        {
            return WMColor.FromArgb(c.A, c.R, c.G, c.B);
        }

        private DMColor GetWinFormsColor(WMColor c)
        {
            return DMColor.FromArgb(c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// Yields exactly one element. It is the cached node if that node is still marked Selected,
        /// otherwise the result of a tree search, which is null when nothing is selected. Being an
        /// iterator, it runs only when enumerated.
        /// </summary>
        public IEnumerable<IPlacesTreeNode> SelectedNodes
        {
            get 
            {
                if (_selectedNode != null && _selectedNode.Selected)
                {
                    yield return _selectedNode;
                }
                else
                    yield return FindSelectedNode(Nodes);
            }
        }

        /// <summary>
        /// Depth-first and pre-order: a node is tested before its children, and the first Selected
        /// node found is returned.
        /// </summary>
        private IPlacesTreeNode FindSelectedNode(IEnumerable<IPlacesTreeNode> nodes)
        {
            foreach (var item in nodes)
            {
                if (item.Selected)
                    return item;

                var r = FindSelectedNode(item.Nodes);

                if (r != null)
                    return r;
            }

            return null;
        }

        /// <summary>
        /// A plain property that is not passed to the view model.
        /// </summary>
        public IPlacesTreeNode TopNode { get; set; }

        public IEnumerable<IPlacesTreeNode> Nodes
        {
            get { return _vm.Nodes; }
        }

        public int NodesCount
        {
            get { return _vm.NodesCount; }
        }

        public bool CheckBoxes
        {
            get { return _vm.CheckBoxes; }
            set { _vm.CheckBoxes = value; }
        }

        public int ItemHeight
        {
            // The view model ignores heights of 16 or less. For example, setting 12 leaves the
            // height at 16, and this getter returns 16.
            get { return (int)_vm.ItemHeight; }
            set { _vm.ItemHeight = value; }
        }

        public ImageList ImageList
        {
            get { return _vm.ImageList; }
            set { _vm.ImageList = value; }
        }

        /// <summary>
        /// The setter updates both the view model and the WinForms base colour; the getter reads
        /// only the view model. The conversion copies the four channels, so a named colour such as
        /// Color.Red comes back with the same channels but not as a named colour.
        /// </summary>
        public override DMColor BackColor
        {
            get { return GetWinFormsColor(_vm.BackColor); }
            set
            {
                _vm.BackColor = GetWPFColor(value);
                base.BackColor = value;
            }
        }

        /// <summary>
        /// This colour and the ones below are only stored in the view model, which raises no change
        /// notice for them.
        /// </summary>
        public DMColor SelectionColor
        {
            get { return GetWinFormsColor(_vm.SelectionColor); }
            set { _vm.SelectionColor = GetWPFColor(value); }
        }

        public DMColor SelectedTextColor
        {
            get { return GetWinFormsColor(_vm.SelectedTextColor); }
            set { _vm.SelectedTextColor = GetWPFColor(value); }
        }

        public DMColor UnfocusedSelectionColor
        {
            get { return GetWinFormsColor(_vm.UnfocusedSelectionColor); }
            set { _vm.UnfocusedSelectionColor = GetWPFColor(value); }
        }

        public DMColor UnfocusedSelectionTextColor
        {
            get { return GetWinFormsColor(_vm.UnfocusedSelectionTextColor); }
            set { _vm.UnfocusedSelectionTextColor = GetWPFColor(value); }
        }

        public DMColor HotTrackingColor
        {
            get { return GetWinFormsColor(_vm.HotTrackingColor); }
            set { _vm.HotTrackingColor = GetWPFColor(value); }
        }

        public void BeginUpdate()
        {
            // Nothing to do
        }

        public void BeginNodeListChange()
        {
        }

        public void EndUpdate()
        {
            // Nothing to do
        }

        public void EndNodeListChange()
        {
        }

        /// <summary>
        /// Sets Expanded on every node at every depth, starting from the roots.
        /// </summary>
        public void ExpandAll()
        {
            _vm.ExpandToggleAll(Nodes, true);
        }

        public void CollapseAll()
        {
            _vm.ExpandToggleAll(Nodes, false);
        }

        /// <summary>
        /// Asks the view model to raise NodeEnsureVisible; the view handles it by selecting the
        /// node's container and scrolling it into view.
        /// </summary>
        internal void EnsureVisible(IPlacesTreeNode node)
        {
            PlacesTreeNode treeNode = node as PlacesTreeNode;

            if (treeNode == null)
                throw new ArgumentException("Wrong node");

            _vm.OnNodeEnsureVisible(treeNode);
        }

        /// <summary>
        /// Write-only. The view model raises a change notice only when the value actually differs.
        /// </summary>
        public bool IsLoading
        {
            set
            {
                _vm.IsLoading = value;
            }
        }

        #endregion
    }
}
