using System.Collections.Generic;

namespace FTM.UI.PlaceModule.Views.PlacesTree
{
    /// <summary>
    /// A node of the places tree as its hosts see it: a tag for what it stands for, its check
    /// box, selection and image, its parent and its child nodes.
    /// </summary>
    public interface IPlacesTreeNode
    {
        object Tag { get; set; }
        bool Checked { get; set; }
        bool Selected { get; set; }
        int ImageIndex { set; }
        IPlacesTreeNode ParentNode { get; }
        IEnumerable<IPlacesTreeNode> Nodes { get; }
        int NodesCount { get; }
        void AddNode(IPlacesTreeNode node);
        void Expand();
    }
}
