/*
 * The common base for the tree view model and its nodes. Each holds an observable collection of
 * child nodes, exposed as an enumerable with a count, and must provide Shutdown. ClearNodes
 * empties only this level's collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FTM.Shared.ViewModels;

namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    public abstract class PlacesTreeViewModelBase : ViewModelBase
    {
        protected ObservableCollection<PlacesTreeNode> _nodes = new ObservableCollection<PlacesTreeNode>();

        public abstract void Shutdown();

        public IEnumerable<IPlacesTreeNode> Nodes
        {
            get { return _nodes; }
        }

        public int NodesCount
        {
            get { return _nodes.Count; }
        }

        public void ClearNodes()
        {
            _nodes.Clear();
        }
    }
}
