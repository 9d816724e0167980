using System.Collections.ObjectModel;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// The family viewer's list of nodes.
    /// </summary>
    public class ObservableCollectionWithReplace<T> : ObservableCollection<T>
    {
    }
}
