/*
 * Carries the tree node that an event is about; the node is set at construction.
 */
using System;


namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    public class PlacesTreeEventArgs : EventArgs
    {
        public IPlacesTreeNode TreeNode { get; private set; }

        public PlacesTreeEventArgs(IPlacesTreeNode node)
        {
            TreeNode = node;
        }
    }
}
