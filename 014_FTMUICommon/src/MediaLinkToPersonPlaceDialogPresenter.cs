/*
 * Loads the person list for the link dialog, sorted by the current sort order, and lets the load
 * be abandoned. The load also records whether that order uses reversed names. LastPersonLinked
 * reads back the person that the dialog controller stores on the root work item.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.Interfaces;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    public class MediaLinkToPersonPlaceDialogPresenter : Presenter<IMediaLinkToPersonPlaceDialog>
    {
        private CancellationTokenSource _cancelSource;
        private bool _isReverseNameUsed;

        public IPerson LastPersonLinked
        {
            get { return (IPerson)WorkItem.RootWorkItem.State["LastPersonLinked"]; }
        }

        public Task<IFtmPersonSortedList> LoadPeople()
        {
            FtmPersonManager repo = (FtmPersonManager)WorkItem.Services.Get<IDataService>().People;
            Task<IFtmPersonSortedList> retVal = repo.GetSorted();
            var sortOrder = repo.GetCurrentSortedOrder();
            // Computed from the manager's current sort order when the load starts, so
            // IsReverseNameUsed is only meaningful after LoadPeople has been called.
            _isReverseNameUsed = sortOrder.Item1 == FtmPersonSortOrder.FullNameReversed || sortOrder.Item1 == FtmPersonSortOrder.PersonNameFormatterFunctionReversed;
            _cancelSource = new CancellationTokenSource();

            // The continuation yields null instead of propagating when the load faults or is
            // canceled, so callers must handle a null list.
            return retVal.ContinueWith<IFtmPersonSortedList>(t =>
            {
                IFtmPersonSortedList retVal2 = null;

                if (t.Status == TaskStatus.RanToCompletion)
                {
                    retVal2 = t.Result;
                }

                return retVal2;
            }, _cancelSource.Token);
        }

        /// <summary>
        /// Cancels only the token from the most recent LoadPeople call, since each load replaces
        /// _cancelSource; before any load this does nothing.
        /// </summary>
        public void Cancel()
        {
            if (_cancelSource != null)
            {
                _cancelSource.Cancel();
            }
        }

        public Boolean IsReverseNameUsed
        {
            get { return _isReverseNameUsed; }
        }
    }
}
