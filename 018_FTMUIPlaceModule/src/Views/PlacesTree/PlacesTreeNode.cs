/*
 * A tree node holding a weak reference to the view model that created it. Through that reference
 * it asks for its image and reports check changes, without keeping the view model alive. Children
 * added through AddNode get this node as their parent, start unselected and take its checkbox
 * setting. After Shutdown drops the reference, Image returns null, Checked no longer notifies and
 * IsOwnedBy returns false.
 */
using System;
using BMPImage = System.Windows.Media.Imaging.BitmapSource;

namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    public class PlacesTreeNode : PlacesTreeViewModelBase, IPlacesTreeNode
    {
        public PlacesTreeNode(string nodeName, PlacesTreeControlVM ownerVM)
        {
            _ownerWeakRef = new WeakReference(ownerVM);
            this.Name = nodeName;
        }

        public override void Shutdown()
        { 
            _ownerWeakRef = null;
        }

        public bool IsOwnedBy(PlacesTreeControlVM control)
        {
            return _ownerWeakRef != null && _ownerWeakRef.IsAlive
                && _ownerWeakRef.Target == control;
        }

        /// <summary>
        /// Only PlacesTreeNode instances are accepted; unlike the view model's AddNode, no owner
        /// check is made.
        /// </summary>
        public void AddNode(IPlacesTreeNode node)
        {
            PlacesTreeNode treeNode = node as PlacesTreeNode;

            if (treeNode == null)
                throw new ArgumentException("Wrong node");

            AddNode(treeNode);
        }

        private void AddNode(PlacesTreeNode node)
        {
            node.ParentNode = this;
            node.Selected = false;
            node.ShowCheckbox = this.ShowCheckbox;

            _nodes.Add(node);
        }

        // Internal

        private WeakReference _ownerWeakRef;
        private bool _checked;

        public BMPImage Image
        {
            get 
            {
                // Worked out on each read through the owner's cache. The ImageIndex setter raises
                // PropertyChanged for "Image", so bindings read it again.
                if (_ownerWeakRef != null  && _ownerWeakRef.IsAlive && _ownerWeakRef.Target is PlacesTreeControlVM)
                    return (_ownerWeakRef.Target as PlacesTreeControlVM).OnNodeImageIndexChanged(this);
                else
                    return null;
            }
        }

        #region IPlacesTreeNode Members

        /// <summary>
        /// -1 means no image; the owner returns null for any index outside its image list.
        /// </summary>
        private int _imageIndex = -1;
        private bool _expanded = true;
        public void Expand()
        {
            Expanded = true;
        }

        /// <summary>
        /// Does nothing; scrolling to a node goes through the control's EnsureVisible.
        /// </summary>
        public void EnsureVisible()
        {
        }

        public IPlacesTreeNode ParentNode { get; set; }

        public bool ShowCheckbox { get; set; }

        public string Name { get; private set; }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                _imageIndex = value;
                RaisePropertyChanged("Image");
            }
        }

        /// <summary>
        /// A plain flag: set and cleared by the view's selection handler, and cleared again
        /// whenever the node is added.
        /// </summary>
        public bool Selected { get; set; }

        public object Tag { get; set; }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                RaisePropertyChanged("Expanded");
            }
        }

        #endregion

        /// <summary>
        /// Notifies the owner on every assignment, even when the value is unchanged, and raises no
        /// PropertyChanged.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                if (_ownerWeakRef != null && _ownerWeakRef.IsAlive && _ownerWeakRef.Target is PlacesTreeControlVM)
                    (_ownerWeakRef.Target as PlacesTreeControlVM).OnNodeChecked(this);
            }
        }
    }
}
