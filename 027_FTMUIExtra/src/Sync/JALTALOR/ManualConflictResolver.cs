/*
 * Shows the conflict dialog for a list of sync conflicts, modally, and owned by the first open
 * Windows Forms form when there is one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using FTM.Data;
using FTM.Shared;
using Sync.JALTALOR;
using Sync.JALTALOR.Merge;
using static FTM.Data.FtmDatabaseQueryExtensions;
using static FTM.Data.FtmDatabaseUpdateExtensions;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    public class ManualConflictResolver : IManualConflictResolver
    {
        readonly TaldaTor.Shared.Interfaces.IDataService _dataManager;

        public ManualConflictResolver(TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            _dataManager = dataManager;
        }

        public bool Resolve(IList<Conflict> conflicts)
        {
            // An empty list shows nothing.
            if (conflicts.Any())
            {
                var viewModel = new AutoResolveConflictViewModel(conflicts, _dataManager);
                var view = new AutoResolveConflictWindow()
                {
                    DataContext = viewModel
                };
                // The native handle is created up front so the WinForms owner can be attached
                // before ShowDialog; with no open form the owner is IntPtr.Zero, meaning no owner.
                var helper = new WindowInteropHelper(view);
                helper.EnsureHandle();
                helper.Owner = System.Windows.Forms.Application.OpenForms.Count > 0 ? System.Windows.Forms.Application.OpenForms[0].Handle : System.IntPtr.Zero;

                view.ShowDialog();
            }


            return false;
        }
    }
}
