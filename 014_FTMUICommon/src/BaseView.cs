using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// A workspace's main view: F1 opens the help topic of its help context, and the workspace's
    /// controller tells it when the workspace is activated or deactivated.
    /// </summary>
    public class BaseView : UserControl
    {
        private string _helpContext;

        /// <summary>
        /// The help topic F1 opens on this view.
        /// </summary>
        public string HelpContext
        {
            get { return _helpContext; }
            set
            {
                if (_helpContext == null)
                    HelpRequested += HelpUtility.HandleHelpRequested;
                _helpContext = value;
                HelpUtility.SetHelpKeyword(this, value);
            }
        }

        /// <summary>
        /// Called when the view's workspace is activated.
        /// </summary>
        public virtual void Activating()
        {
        }

        /// <summary>
        /// Called when the view's workspace is deactivated.
        /// </summary>
        public virtual void Deactivating()
        {
        }
    }
}
