/*
 * Exposes the protected BringIndexIntoView so TreeViewitemFinder can realize a virtualized index.
 */
using System.Windows.Controls;

namespace FTM.UI.Places
{
    public class MyVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            BringIndexIntoView(index);    
        }
    }
}
