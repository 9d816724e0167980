using System;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common.Constants;
using FTM.UI.PlaceModule.Properties;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// Puts the Places workspace button on the main toolbar; Places_View runs the places work item
    /// (PlaceCollectionController) the first time and activates it, which shows the workspace.
    /// </summary>
    public class Module : ModuleInit
    {
        private readonly WorkItem _rootWorkItem;
        private ControlledWorkItem<PlaceCollectionController> _placesWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            var button = new ToolStripButton(Resources.Places_ViewToolStripText, GlobalResources.ToolStripPlaces) {
                ToolTipText = Resources.Places_ViewTooltip
            };
            _rootWorkItem.Commands[CommandNames.Places_View].AddInvoker(button, "Click");
            _rootWorkItem.UIExtensionSites[UIExtensionSiteNames.MainToolbar].Add(button);
            _rootWorkItem.Commands[CommandNames.Places_View].ExecuteAction += OnPlacesView;
        }

        private void OnPlacesView(object sender, EventArgs e)
        {
            if (_placesWorkItem == null)
            {
                _placesWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<PlaceCollectionController>>();
                _placesWorkItem.Run();
            }
            _placesWorkItem.Activate();
        }
    }
}
