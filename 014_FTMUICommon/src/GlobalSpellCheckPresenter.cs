/*
 * Gives out a new GlobalSpellCheckHelper each time findHelper is read, stopping any helper still
 * running first.
 */
using System.Threading;
using FTM.Data;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class GlobalSpellCheckPresenter : Presenter<IGlobalSpellCheck>
    {
        private GlobalSpellCheckHelper _helper;
        private IDataService _dataManager;
        private bool _pauseOnFound = true;

        public GlobalSpellCheckHelper findHelper {
            get {
                // The data service is resolved from the WorkItem once and then cached.
                if (_dataManager == null) {
                    _dataManager = WorkItem.Services.Get<IDataService>();
                }

                if (_helper == null) {
                    _helper = new GlobalSpellCheckHelper(_dataManager, _pauseOnFound);
                } else {
                    // Resume lets a paused helper see the cancel request; WaitOne then blocks the
                    // caller until that helper finishes.
                    if (_helper.IsBusy) {
                        _helper.CancelAsync();
                        _helper.Resume();
                        _helper.WaitHandle.WaitOne();
                    }
                    _helper = new GlobalSpellCheckHelper(_dataManager, _pauseOnFound);
                }

                return _helper;
            }
        }
    }
}
