// Stand-in for the native family-viewer layout engine's managed bridge (ManagedClass.ViewerBridge): only the members
// the family viewer calls. The engine is not here; the layout holds the person alone, at the origin.
namespace ManagedClass
{
    public class ViewerBridge
    {
        public ViewerBridge(ViewerManagerWrap.ViewerManagerWrap viewerManager)
        {
        }

        /// <summary>
        /// The layout of the person's family: nodes "id:x:y" separated by ';'.
        /// </summary>
        public string GetValues(string personId, bool showStickyNotes)
        {
            return personId + ":0:0";
        }
    }
}
