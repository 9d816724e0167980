/*
 * Runs a regular-expression search over the collections of an IDataService on a BackgroundWorker
 * thread, raising MatchFound for each hit, ProgressChanged as items are visited and FindCompleted
 * when the run ends. DBObjectFinder owns the worker, the progress counters and two wait handles,
 * while FindReplaceHelper supplies DoWork, which totals the items to visit and then calls one
 * scanner per selected FindOptions flag. Each scanner checks for cancellation, tests text fields
 * against the Regex, hands hits to OnMatchFound, which may block until Resume, and advances
 * progress. Note text is flattened from RTF through one shared RichTextBox, with calls marshalled
 * onto the thread that owns it. Callers start a run with FindAsync and can block on WaitHandle
 * until the worker's DoWork has finished.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;

using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Data.DB;
using FTM.Data;

namespace FTM
{
    /// <summary>
    /// Provides event data for the <see cref="DBObjectFinder.MatchFound"/> event.
    /// </summary>
    public class MatchFoundEventArgs : EventArgs
    {
        private object _match;

        public MatchFoundEventArgs(object match)
        {
            _match = match;
        }

        /// <summary>
        /// Gets the object that matched the search.
        /// </summary>
        public object Match
        {
            get { return _match; }
        }
    }

    /// <summary>
    /// Provides event data for the <see cref="DBObjectFinder.FindCompleted"/> event.
    /// </summary>
    public class FindCompletedEventArgs : AsyncCompletedEventArgs
    {
        // simple class - does not add any additional funcitonality over base
        public FindCompletedEventArgs(Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
        }
    }

    /// <summary>
    /// Represents an object that can search for objects in a data service.
    /// </summary>
    public abstract class DBObjectFinder
    {
        private BackgroundWorker _bw; // used for threading
        protected IDataService _data; // data to search
        /// <summary>
        /// Set by the derived DoWork before scanning starts; UpdateProgress reports 0% while it is
        /// zero.
        /// </summary>
        protected int _total; // total number of objects to search
        protected int _count; // current number of objects searched
        /// <summary>
        /// Gate that OnMatchFound waits on. An AutoResetEvent (pauseOnFound) is consumed by each
        /// wait, so after one match passes the next blocks until Resume. A ManualResetEvent stays
        /// open unless Suspend is called.
        /// </summary>
        private System.Threading.EventWaitHandle _suspendHandle;

        /// <summary>
        /// Event occurs each time a match is found.
        /// </summary>
        public event EventHandler<MatchFoundEventArgs> MatchFound;

        /// <summary>
        /// Event occurs when progress of the search is changed.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Event occurs when the search has completed.
        /// </summary>
        public event EventHandler<FindCompletedEventArgs> FindCompleted;

        #region RTF Stripping

        /// <summary>
        /// One control shared by every finder and created by FindReplaceHelper's static
        /// constructor, so all RTF conversions run on the thread that owns it.
        /// </summary>
        protected static RichTextBox s_rtf; // used for rtf control process

        delegate string StripRTFDelegate(string txt);

        protected string StripRTF(string txt)
        {
            // Worker-thread calls are marshalled to the control's owning thread; Invoke blocks
            // until the conversion returns there.
            if (s_rtf.InvokeRequired)
            {
                return (string)s_rtf.Invoke(
                    new StripRTFDelegate(InnerStripRTF),
                    new object[] { txt });
            }
            else
            {
                return InnerStripRTF(txt);
            }
        }

        private string InnerStripRTF(string t)
        {
            try
            {
                // If the setter rejects the input as RTF, the input is assigned as plain Text
                // instead. Non-RTF text such as "abc" is therefore returned as "abc", and valid
                // RTF comes back without its markup.
                s_rtf.Rtf = t;
            }
            catch
            {
                s_rtf.Text = t;
            }

            return s_rtf.Text;
        }

        #endregion

        /// <summary>
        /// Starts set, is reset by FindAsync and set again in _bw_DoWork's finally. Waiters block
        /// until DoWork returns or throws, which can be before FindCompleted is raised.
        /// </summary>
        System.Threading.ManualResetEvent _waitHandle = new System.Threading.ManualResetEvent(true);
        public DBObjectFinder(IDataService data)
            : this(data, false)
        { }
        public DBObjectFinder(IDataService data, bool pauseOnFound)
        {
            if (pauseOnFound)
            {
                _suspendHandle = new System.Threading.AutoResetEvent(true);
            }
            else
            {
                _suspendHandle = new System.Threading.ManualResetEvent(true);
            }
            // setup threading
            _bw = new BackgroundWorker();

            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;

            _bw.DoWork += _bw_DoWork;
            _bw.ProgressChanged += _bw_ProgressChanged;
            _bw.RunWorkerCompleted += _bw_RunWorkerCompleted;

            _data = data;
        }

        /// <summary>
        /// Forwards the error and cancel state only. Exceptions other than
        /// OperationCanceledException arrive here through e.Error.
        /// </summary>
        void _bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (FindCompleted != null)
                FindCompleted(this, new FindCompletedEventArgs(
                    e.Error, e.Cancelled));
        }

        /// <summary>
        /// Rewraps the percentage so listeners see this finder as sender, with no user state.
        /// </summary>
        void _bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new ProgressChangedEventArgs(
                    e.ProgressPercentage, null));
        }

        /// <summary>
        /// OnCancel throws from inside a scanner callback to unwind the whole search. Catching it
        /// here turns that into a cancelled completion rather than an error, and the finally
        /// releases WaitHandle on every exit path.
        /// </summary>
        public void _bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DoWork(sender, e);
            }
            catch (OperationCanceledException)
            {
                e.Cancel = true;
            }
            finally
            {
                _waitHandle.Set();
            }
        }

        /// <summary>
        /// Find all matching objects asynchronously.
        /// </summary>
        /// <param name="findCriteria">Criteria to search for.</param>
        /// <param name="options">Determines where to search.</param>
        public void FindAsync(object findCriteria, FindOptions options)
        {
            // Only one run at a time; IsBusy stays true until the worker has completed.
            if (_bw.IsBusy)
                throw new InvalidOperationException();

            // Resetting before starting makes WaitHandle block for this run. Setting the suspend
            // handle clears any earlier Suspend or consumed auto-reset signal, so the first match
            // is not stalled.
            _waitHandle.Reset();
            _suspendHandle.Set();

            // Zeroed here; the derived DoWork fills _total once it knows the selected collections.
            _total = _count = 0;
            _bw.RunWorkerAsync(new FindArgs(findCriteria, options));
        }

        /// <summary>
        /// Cancel an asynchronous search.
        /// </summary>
        public void CancelAsync()
        {
            _bw.CancelAsync();
        }

        /// <summary>
        /// Return true if the finder is currently busy.
        /// </summary>
        public bool IsBusy
        {
            get { return _bw.IsBusy; }
        }

        /// <summary>
        /// Carries criteria and options together through DoWorkEventArgs.Argument.
        /// </summary>
        protected class FindArgs
        {
            private FindOptions _options;
            private object _findCriteria;

            internal FindArgs(object findCriteria, FindOptions options)
            {
                _options = options;
                _findCriteria = findCriteria;
            }

            public FindOptions Options { get { return _options; } }
            public object FindCriteria { get { return _findCriteria; } }
        }

        /// <summary>
        /// Called from the worker thread to perform the search.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data.</param>
        public abstract void DoWork(object sender, DoWorkEventArgs e);

        protected void OnCancel()
        {
            // Throwing lets a scanner escape the FindAll loop that calls its delegate; _bw_DoWork
            // converts the exception into e.Cancel.
            throw new OperationCanceledException();
        }

        protected void UpdateProgress(int delta)
        {
            _count += delta;
            // Integer percentage of items visited. With _total 200 and _count 50, 50*100/200
            // reports 25.
            _bw.ReportProgress(_total > 0 ? _count * 100 / _total : 0);
        }

        protected void OnMatchFound(object match)
        {
            // With pauseOnFound, the first match passes because FindAsync set the handle, and each
            // later match waits for Resume. Suspend makes the worker block here on the next match.
            _suspendHandle.WaitOne();    // suspend for filter throttle

            // A cancellation requested while waiting drops this match; the scanner throws on its
            // next item.
            if (_bw.CancellationPending) // check if we were cancelled during the suspend
                return;

            if (MatchFound != null)
                MatchFound(this, new MatchFoundEventArgs(match));
        }

        public System.Threading.WaitHandle WaitHandle
        {
            get
            {
                return _waitHandle;
            }
        }

        /// <summary>
        /// Closes the gate so the worker stops at its next match.
        /// </summary>
        public void Suspend()
        {
            _suspendHandle.Reset();
        }

        /// <summary>
        /// Reopens the gate. With the auto-reset handle this lets exactly one waiting match
        /// through.
        /// </summary>
        public void Resume()
        {
            _suspendHandle.Set();
        }
    }

    public class FindReplaceHelper : DBObjectFinder
    {
        /// <summary>
        /// CreateControl forces the window handle so InvokeRequired and Invoke work. The owning
        /// thread is whichever thread first touches FindReplaceHelper.
        /// </summary>
        static FindReplaceHelper()
        {
            s_rtf = new RichTextBox();
            s_rtf.CreateControl();
        }

        public FindReplaceHelper(IDataService data) : base(data) { }
        public FindReplaceHelper(IDataService data, bool pauseOnFound)
            : base(data, pauseOnFound)
        { }

        /// <summary>
        /// Expects FindCriteria to be a Regex, and for the fact search expects _data to be a
        /// FTM.Data.DataManager.
        /// </summary>
        public override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Disabled for the whole run and re-enabled in the finally, including on cancel or
                // error.
                WeakEventManagerHelper.DisableCleanup(true);

                using (new FTM.Shared.Commands.CommandIrreversible(false))
                {
                    BackgroundWorker bw = (BackgroundWorker)sender;

                    FindOptions findOptions = ((FindArgs)e.Argument).Options;

                    Regex criteria = (Regex)((FindArgs)e.Argument).FindCriteria;
                    
                    // Lets a cancellation issued right after FindAsync skip the counting step.
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Sums the selected collections to give _total. The Sources flag counts
                    // citations, master sources and repositories together. For example, only Notes
                    // (40) and Tasks (10) gives 50.
                    _total =
                        ((findOptions & FindOptions.Facts) > 0 ? _data.Facts.Count : 0) +
                        ((findOptions & FindOptions.Notes) > 0 ? _data.Notes.Count : 0) +
                        ((findOptions & FindOptions.Tasks) > 0 ? _data.Tasks.Count : 0) +
                        ((findOptions & FindOptions.Sources) > 0 ? _data.Citations.Count + _data.MasterSources.Count + _data.Repositories.Count : 0) +
                        ((findOptions & FindOptions.Media) > 0 ? _data.Media.Count : 0)
                        + ((findOptions & FindOptions.Places) > 0 ? _data.Places.Count : 0);

                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Facts are searched by the database through FindFactsNew, not by the
                    // in-memory FindFacts.
                    if ((findOptions & FindOptions.Facts) > 0)
                        FindFactsNew(bw, criteria, _data as FTM.Data.DataManager);

                    if ((findOptions & FindOptions.Notes) > 0)
                        FindNotes(bw, criteria, _data.Notes);

                    if ((findOptions & FindOptions.Sources) > 0)
                        FindRepositories(bw, criteria, _data);

                    if ((findOptions & FindOptions.Sources) > 0)
                        FindSources(bw, criteria, _data.MasterSources);

                    if ((findOptions & FindOptions.Sources) > 0)
                        FindCitations(bw, criteria, _data.Citations);

                    if ((findOptions & FindOptions.Media) > 0)
                        FindMedia(bw, criteria, _data.Media);

                    if ((findOptions & FindOptions.Tasks) > 0)
                        FindTasks(bw, criteria, _data.Tasks);

                // Places are scanned only when Facts is not also selected.
                if ((findOptions & FindOptions.Places) > 0 && (findOptions & FindOptions.Facts) == 0)
                    FindPlaces(bw, criteria, _data.Places);
                    
                    // Catches cancellation that ended a scanner without throwing, such as
                    // FindRepositories returning early, so the run still completes as cancelled.
                    if (bw.CancellationPending)
                        e.Cancel = true;
                }
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(false);
            }
        }

        private void FindTasks(BackgroundWorker bw, Regex expr, TaskManager tasks)
        {
            // The predicate always returns false. FindAll is used only to visit every task, and
            // its result is ignored.
            tasks.FindAll(delegate(ITask t)
            {
                if (bw.CancellationPending)
                    OnCancel();

                if (expr.IsMatch(t.Text))
                    OnMatchFound(t);

                UpdateProgress(1);

                return false;
            });
        }
        private void FindPlaces(BackgroundWorker bw, Regex expr, PlaceManager places)
        {
            places.FindAll(delegate(IPlace p)
            {
                if (bw.CancellationPending)
                    OnCancel();

                // A place matches on either its Name text or its DisplayName.
                if (expr.IsMatch(p.Name.ToString()) || expr.IsMatch(p.DisplayName))
                    OnMatchFound(p);

                UpdateProgress(1);

                return false;
            });
        }
        private void FindFacts(BackgroundWorker bw, Regex expr, FactManager facts)
        {
            facts.FindAll(delegate(IFact f)
            {
                if (bw.CancellationPending)
                    OnCancel();

                // Don't search story type
                if (f.Type.ID == FactTypeID.STORY)
                    return false;

                // Name facts are tested only on their default ToString; other facts are tested on
                // four formatted strings, and empty strings fill the rest.
                string p = string.Empty, p2 = string.Empty, t = string.Empty, d=string.Empty;

                if (f.Type.ID == FactTypeID.NAME)
                    t = f.ToString();
                else
                {
                    p = f.ToString("p");
                    p2 = f.ToString("psn");
                    t = f.ToString("t");
                    d = f.ToString("d");
                }
                
                if (expr.IsMatch(p) ||
                    expr.IsMatch(p2) ||
                    expr.IsMatch(t)||
                    expr.IsMatch(d))
                    OnMatchFound(f);

                UpdateProgress(1);

                return false;
            });
        }
        private void FindFactsNew(BackgroundWorker bw, Regex expr, FTM.Data.DataManager dataManager)
        {
            // Pages through a database-side regex search. Each call returns a pair (next start
            // position, fact id), or null when no more matches remain.
            var factManager = dataManager.NextDB.DbFactManager;
            int startPos = 0;
            // Regex.ToString yields only the pattern, so RegexOptions set on expr are not part of
            // what the database search receives.
            var searchString = expr.ToString();
            Tuple<int, int> findFact = null;
            do
            {
                if (bw.CancellationPending) OnCancel();
                findFact = (factManager as FTM.Data.NextDB.Managers.Extended.IExtendedDbFactManager).FindFactsByRegexp(searchString, startPos);
                if (findFact != null)
                {
                    // Advancing to Item1 resumes after this hit. For example, a call at 0
                    // returning (17, 5) reports fact 5, and the next call starts at 17.
                    startPos = findFact.Item1;
                    var fact = dataManager.Facts.Get(findFact.Item2);
                    // Story facts returned by the database search are still not reported.
                    if (fact.Type.ID != FactTypeID.STORY)
                    {
                        OnMatchFound(fact);
                    }
                }
                // Runs once per database call, including the final null call, so progress here
                // follows matches rather than the fact count used in _total.
                UpdateProgress(1);
            } while (findFact != null);
        }
        private void FindNotes(BackgroundWorker bw, Regex expr, NoteManager notes)
        {
            notes.FindAll(delegate(INote n)
            {
                if (bw.CancellationPending)
                    OnCancel();

                // Note text is stripped to plain text so the pattern does not match RTF control
                // words. Each call blocks on the RichTextBox's owning thread.
                string s = StripRTF(n.Text);

                if (expr.IsMatch(s))
                    OnMatchFound(n);

                UpdateProgress(1);

                return false;
            });
        }
        private void FindSources(BackgroundWorker bw, Regex expr, SourceManager sources)
        {
            sources.FindAll(delegate(IMasterSource ms)
            {
                if (bw.CancellationPending)
                    OnCancel();

                if (expr.IsMatch(ms.Title) ||
                    expr.IsMatch(ms.Author) ||
                    expr.IsMatch(ms.CallNumber) ||
                    expr.IsMatch(ms.Comment) ||
                    expr.IsMatch(ms.PublishDate) ||
                    expr.IsMatch(ms.PublisherLocation) ||
                    expr.IsMatch(ms.PublisherName))
                    OnMatchFound(ms);

                UpdateProgress(1);

                return false;
            });
        }

        private void FindRepositories(BackgroundWorker bw, Regex expr, IDataService data)
        {
            // Unlike the other scanners, this one returns on cancellation instead of throwing. The
            // following scanners throw on their own first item, and DoWork's final check marks the
            // run cancelled.
            foreach (IRepository r in data.Repositories.GetAll())
            {
                if (bw.CancellationPending)
                    return;

                if (expr.IsMatch(r.Name) ||
                    expr.IsMatch(r.Address) ||
                    expr.IsMatch(r.Email) ||
                    expr.IsMatch(r.Phone))
                    OnMatchFound(r);

                UpdateProgress(1);
            }
        }

        private void FindCitations(BackgroundWorker bw, Regex expr, CitationManager citations)
        {
            citations.FindAll(delegate(ICitation c)
            {
                if (bw.CancellationPending)
                    OnCancel();

                // A citation matches if any of its four text fields matches.
                if (expr.IsMatch(c.Abbreviation) ||
                    expr.IsMatch(c.CitationText) ||
                    expr.IsMatch(c.Footnote) ||
                    expr.IsMatch(c.Location))
                    OnMatchFound(c);

                UpdateProgress(1);

                return false;
            });
        }

        private void FindMedia(BackgroundWorker bw, Regex expr, MediaManager media)
        {
            media.FindAll(delegate(IMedia m)
            {
                if (bw.CancellationPending)
                    OnCancel();

                // Media are matched on caption or description only.
                if (expr.IsMatch(m.Caption) ||
                    expr.IsMatch(m.Description))
                    OnMatchFound(m);

                UpdateProgress(1);

                return false;
            });
        }
    }
}
