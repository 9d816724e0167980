/*
 * User control hosting a single Composite UI deck workspace from its designer code; the
 * constructor then applies the shared light background color and gives that workspace a
 * capitalized runtime name.
 */
using System.ComponentModel;
using System.Windows.Forms;


using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.SmartParts;

using FTM.Shared;

namespace FTM.UI.Common
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class NonSplitPanel : System.Windows.Forms.UserControl
    {
        #region Constructors

        public NonSplitPanel()
        {
            InitializeComponent();
            this.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            this.deckWorkspaceWholeWindow.Name = "DeckWorkspaceWholeWindow";
        }

        #endregion
    }
}
