using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data.Sort;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Find-as-you-type over a sorted person list. Each search replaces the one before it; the
    /// found index (or -1) reaches the UI through ISearchUIInterface on the thread that started
    /// the search. Names are matched in their reversed form ("Surname, Given"), as the list shows
    /// them.
    /// </summary>
    public class FindPersonManager
    {
        private readonly ISearchUIInterface _ui;
        private CancellationTokenSource _cancellation;

        public FindPersonManager(ISearchUIInterface ui)
        {
            _ui = ui;
        }

        /// <summary>
        /// With useFilter the typed text may stand anywhere in the full name; without it the name
        /// must start with it.
        /// </summary>
        public async Task SearchAsync(IFtmPersonSortedList list, string text, bool useFilter = false)
        {
            Cancel();
            if (list == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            CancellationTokenSource cancellation = new CancellationTokenSource();
            _cancellation = cancellation;

            _ui.BeginSearch();
            try
            {
                int index = await Task.Run(() => useFilter
                    ? list.FindFirstIndexAmongFullNameRegexp("(?i)" + Regex.Escape(text), true)
                    : list.FindFirstIndexAmongName(text, true), cancellation.Token);

                if (!cancellation.IsCancellationRequested)
                {
                    _ui.SearchResult(index);
                }
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                _ui.EndSearch();
            }
        }

        public void Cancel()
        {
            if (_cancellation != null)
            {
                _cancellation.Cancel();
                _cancellation = null;
            }
        }
    }
}
