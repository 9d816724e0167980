/*
 * Subclass of FTM.UI.FtmWpfStyles that adds nothing, placed in this namespace.
 */
namespace FTM.UI.Extra.Helpers
{
    public class FtmWpfStyles : FTM.UI.FtmWpfStyles
    {
        public FtmWpfStyles() : base()
        {
        }
    }

}
