/*
 * Lists every place whose code is null or 0 and lets the user decide, row by row, to keep it,
 * replace it with a suggested or looked-up name, turn it into fact description text, or mark it to
 * be ignored, then applies those choices to the database. LoadPlaces starts a background loader
 * that matches each place with PlaceAuthority. When the form's handle belongs to another thread,
 * results pass through a concurrent queue to a second thread, which marshals them one at a time
 * onto the UI thread to add grid rows and advance the progress bar. All three share one
 * cancellation source, which closing or cancelling the dialog trips before joining the loader. OK
 * runs ResolveChoices on a task that reads each row's check boxes, merges, renames, describes or
 * flags places, raises FactTypeChanged and closes with DialogResult OK.
 */
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// \ingroup grpformControls
    /// <summary>
    /// \brief Place authority implementation for Ignore, Descriptive or Correct action on place name.
    /// </summary>
    [ToolboxItem(false)]
    public partial class PlaceAuthorityDialog : Form
    {
        /// <summary>
        /// Data service used to enumerate, find, merge and delete places.
        /// </summary>
        private IDataService _dbManager;
        private WorkItem _workItem;
        /// <summary>
        /// Loader thread started by LoadPlaces; checked with IsAlive before it is cancelled and
        /// joined.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Matcher rebuilt at the start of every load.
        /// </summary>
        private PlaceAuthority pauth;
        /// <summary>
        /// Last fact type that ChangePlaceIntoDescription flagged with HasText; it is the value
        /// raised through FactTypeChanged.
        /// </summary>
        private IFactType _changedFactType;
        /// <summary>
        /// Task running ResolveChoices, paired with _cts; both are replaced each time OK is
        /// clicked.
        /// </summary>
        private Task _okTask;
        private CancellationTokenSource _cts;
        /// <summary>
        /// Running number of listed places shown in labelCountNumber; it goes up once per UI update
        /// and back down for places that were fixed automatically.
        /// </summary>
        private int _count;
        /// <summary>
        /// Hand-off from the loader thread to UpdatePlaceListProc holding the parsed name, the
        /// original place and the percent done; created and dropped per load.
        /// </summary>
        private ConcurrentQueue<Tuple<IPlaceName, IPlace, int>> _updatePlaceQueue;
        /// <summary>
        /// Signalled after each enqueue so the update thread wakes without waiting out its 500 ms
        /// timeout.
        /// </summary>
        private ManualResetEventSlim _placeAdded;
        /// <summary>
        /// Set by the loader in its finally block; volatile because UpdatePlaceListProc polls it
        /// from another thread to learn that no more items will arrive.
        /// </summary>
        private volatile bool _updateingPlaceNameWasFinished;
        /// <summary>
        /// Shared stop signal for the loader, the update thread and UI updates already queued with
        /// BeginInvoke; after a stop it is disposed and set to null, which UpdatePlaceList treats
        /// as cancelled.
        /// </summary>
        private CancellationTokenSource _resolvePlaceNameCancelationSrc;
        /// <summary>
        /// Places with a null or 0 code gathered by the most recent load.
        /// </summary>
        private IList<IPlace> _unrecognizedPlaces = new List<IPlace>();

        #region Events
        /// <summary>
        /// Event fired when user decides to apply changes.
        /// </summary>
        [EventPublication("FactTypeChanged", PublicationScope.WorkItem)]
        public event EventHandler<FTM.Shared.EventArgs<IFactType>> FactTypeChanged;
        #endregion

        /// <summary>
        /// Stores the data service and work item, builds the controls, then hooks closing and sets
        /// the help file; the help setup must come after InitializeComponent because helpProvider
        /// is created there.
        /// </summary>
        public PlaceAuthorityDialog(IDataService dbManager, WorkItem workItem)
        {
            _dbManager = dbManager;
            _workItem = workItem;

            InitializeComponent();

            this.FormClosing += new FormClosingEventHandler(PlaceAuthorityDialog_FormClosing);

            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Lets the base class handle the key first, then routes F1 to the same help as the Help
        /// button and reports the key as handled whatever the base returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool rval = base.ProcessCmdKey(ref msg, keyData);

            // F1?
            if (keyData == Keys.F1)
            {
                ButtonHelp_Click(null, null);
                rval = true;
            }

            return rval;
        }

        /// <summary>
        /// Stops a running load before the form goes away. The token is cancelled before Join so
        /// that UpdatePlaceListProc notices it within its 500 ms waits instead of waiting for UI
        /// calls that the blocked UI thread cannot run. Exceptions are swallowed so a failure while
        /// stopping does not block closing.
        /// </summary>
        void PlaceAuthorityDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (thread != null && thread.IsAlive)
                {
                    // The loader's finally block joins the update thread, so this Join waits for
                    // both threads.
                    _resolvePlaceNameCancelationSrc.Cancel();
                    thread.Join();
                    thread = null;
                    // With the source set to null, UpdatePlaceList calls still queued on the UI
                    // thread return without touching the grid.
                    _resolvePlaceNameCancelationSrc.Dispose();
                    _resolvePlaceNameCancelationSrc = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the data grid control with unrecognized Place name in a separate thread.
        /// </summary>
        public void LoadPlaces()
        {
            // OK stays disabled until the last row is shown or the loader finishes on a place with
            // an empty name; when there are no unrecognized places it is not enabled again by the
            // load.
            progressBar1.Visible = true;
            ButtonOK.Enabled = false;

            // A second call cancels and waits for the previous load, so only one loader writes to
            // the grid and the shared fields at a time.
            if (thread != null && thread.IsAlive)
            {
                _resolvePlaceNameCancelationSrc.Cancel();
                thread.Join();
                thread = null;
                _resolvePlaceNameCancelationSrc.Dispose();
                _resolvePlaceNameCancelationSrc = null;
            }

            _resolvePlaceNameCancelationSrc = new CancellationTokenSource();
            thread = new Thread(AddPlaceAuthorityPlaces);
            thread.IsBackground = true;
            // Copies the UI culture so that resources looked up on the loader use the same culture
            // as the form.
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start();

            this.Cursor = Cursors.Default;
        }

        private void AddPlaceAuthorityPlaces()
        {
            {
                // A fresh PlaceAuthority is built for every load. If it does not report
                // Initialized, nothing below runs, so the progress bar stays visible and OK stays
                // disabled.
                if (pauth != null)
                    pauth = null;
                pauth = new PlaceAuthority();
            }

            if (pauth.Initialized)
            {
                // data grid stuff
                if (this.InvokeRequired)
                    this.BeginInvoke(new MethodInvoker(() => DataGridViewPlaceAuthority.Rows.Clear()));
                else
                    DataGridViewPlaceAuthority.Rows.Clear();

                _unrecognizedPlaces.Clear();
                int tempcount = 0;
                var _qts = "FN";
                // Read once so that the queue path and its teardown in the finally block always
                // agree.
                bool invokeRequired = this.InvokeRequired;

                // Both casts assume the concrete data manager and place manager types, and any
                // other implementation throws InvalidCastException here. Every place is loaded by
                // ID before filtering.
                var allPlacesList = ((IDbManagersProvider)((DataManager)_dbManager).NextDB).DbPlaceManager.GetAllIDs().ToList();

                var allPlaces = allPlacesList.ConvertAll(
                    delegate(int id)
                    {
                        return ((Manager2<PlaceID, IPlace, Place>)_dbManager.Places).Get((PlaceID)id);
                    });
                foreach (IPlace p in allPlaces)
                {
                    // Any code other than null or 0 counts as recognized; only the remaining
                    // places are listed.
                    if (p.Code != null && p.Code != 0)
                        continue;

                    _unrecognizedPlaces.Add(p);
                }

                double percent = 0;
                if (_unrecognizedPlaces.Count > 0)
                {
                    // The update thread and its queue exist only when the form's handle belongs to
                    // another thread; otherwise FindPlaces adds rows directly.
                    Thread updateThread = null;
                    if (invokeRequired)
                    {
                        _updateingPlaceNameWasFinished = false;
                        _placeAdded = new ManualResetEventSlim();
                        _updatePlaceQueue = new ConcurrentQueue<Tuple<IPlaceName, IPlace, int>>();
                        updateThread = new Thread(UpdatePlaceListProc);
                        updateThread.Start();
                    }
                    try
                    {
                        foreach (IPlace unrecognizedPlace in _unrecognizedPlaces)
                        {
                            tempcount++;

                            // Share of places processed so far; with 4 places the calls carry 25,
                            // 50, 75 and 100. It is computed before the cancellation check.
                            percent = ((double)tempcount / (double)_unrecognizedPlaces.Count) * 100;

                            if (_resolvePlaceNameCancelationSrc.Token.IsCancellationRequested)
                            {
                                break;
                            }

                            // Places whose "FN" text is null or empty are skipped, so they get
                            // neither a row nor a progress update.
                            if (unrecognizedPlace.ToString(_qts) != null && unrecognizedPlace.ToString(_qts) != "")
                            {
                                // Only the match's name is passed on. It may be null, and
                                // UpdatePlaceList then lists the place with an empty suggestion.
                                var parsedPlaceName = pauth.FindMatch(unrecognizedPlace.ToString(_qts)).Name;
                                {
                                    if (invokeRequired)
                                    {
                                        EnqueueUpdatePlaceList(parsedPlaceName, unrecognizedPlace, Convert.ToInt32(percent));
                                    }
                                    else
                                    {
                                        FindPlaces(parsedPlaceName, unrecognizedPlace, Convert.ToInt32(percent));
                                    }
                                }
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // Cancelling first lets the update thread and the queued UI calls stop
                        // while the abort propagates.
                        _resolvePlaceNameCancelationSrc.Cancel();
                        throw;
                    }
                    finally
                    {
                        if (invokeRequired)
                        {
                            // The flag is raised before Join so the update thread drains whatever
                            // is still queued and then exits; the event and the queue are dropped
                            // only after it has stopped.
                            _updateingPlaceNameWasFinished = true;
                            updateThread.Join();
                            _placeAdded.Dispose();
                            _placeAdded = null;
                            updateThread = null;
                            _updatePlaceQueue = null;
                        }
                    }
                    // The last place gets no row when its "FN" name is empty, so the load is finished here.
                    if (!_resolvePlaceNameCancelationSrc.Token.IsCancellationRequested && string.IsNullOrEmpty(_unrecognizedPlaces[_unrecognizedPlaces.Count - 1].ToString(_qts)))
                    {
                        MethodInvoker finishLoad = () => { this.ButtonOK.Enabled = true; InnerDisableProgressBar(); };
                        if (this.InvokeRequired)
                            this.BeginInvoke(finishLoad);
                        else
                            finishLoad();
                    }
                }
                else
                {
                    DisableProgressBar();
                }
            }
        }

        /// <summary>
        /// Marshals InnerDisableProgressBar to the UI thread when called from the loader;
        /// BeginInvoke returns at once without waiting.
        /// </summary>
        void DisableProgressBar()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(InnerDisableProgressBar));
            }
            else
            {
                InnerDisableProgressBar();
            }
        }

        /// <summary>
        /// Hides the bar and then shows or hides labelNoRows according to the grid's row count.
        /// </summary>
        void InnerDisableProgressBar()
        {
            this.progressBar1.Visible = false;

            IsListEmpty();
        }

        /// <summary>
        /// Direct path used when the loader did not need invoking; the null format strings make
        /// UpdatePlaceList format the names itself.
        /// </summary>
        void FindPlaces(IPlaceName parsedPlaceName, IPlace place, int percent)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action<IPlaceName, IPlace, int, string, string>)UpdatePlaceList, parsedPlaceName, place, percent, null, null);
            }
            else
            {
                UpdatePlaceList(parsedPlaceName, place, percent, null, null);
            }
        }

        void EnqueueUpdatePlaceList(IPlaceName parsedPlaceName, IPlace place, int percent)
        {
            // The item is enqueued before Set so the woken update thread always finds it.
            _updatePlaceQueue.Enqueue(new Tuple<IPlaceName, IPlace, int>(parsedPlaceName, place, percent));
            _placeAdded.Set();
        }

        /// <summary>
        /// Consumer loop that runs until the loader has finished and the queue is empty, or until
        /// cancellation. Waiting in 500 ms slices rechecks both conditions even when no signal
        /// arrives.
        /// </summary>
        void UpdatePlaceListProc()
        {
            while ((!_updateingPlaceNameWasFinished || _updatePlaceQueue.Count > 0) && !_resolvePlaceNameCancelationSrc.Token.IsCancellationRequested)
            {
                try
                {
                    if (!_placeAdded.Wait(500))
                    {
                        continue;
                    }
                    // Reset happens before draining, so an item enqueued during the drain sets the
                    // event again and is picked up on the next pass instead of being lost.
                    _placeAdded.Reset();
                }
                catch (Exception) { return; }

                int cnt = 0;

                Tuple<IPlaceName, IPlace, int> nextPlaceToUpdate;
                while (_updatePlaceQueue.TryDequeue(out nextPlaceToUpdate))
                {
                    // The "FN" strings are built here, off the UI thread, so the UI call only has
                    // to add the row; the parsed name may be null, hence the ?. operator.
                    IAsyncResult asyncResult = BeginInvoke((Action<IPlaceName, IPlace, int, string, string>)UpdatePlaceList, nextPlaceToUpdate.Item1, nextPlaceToUpdate.Item2, nextPlaceToUpdate.Item3, nextPlaceToUpdate.Item1?.ToString("FN"), nextPlaceToUpdate.Item2.Name.ToString("FN"));

                    bool _break = false;
                    // Waits for that UI call in 500 ms slices, so rows are added one at a time and
                    // a cancellation made while the UI thread is blocked in Join ends the wait.
                    do
                    {
                        _break = _resolvePlaceNameCancelationSrc.Token.IsCancellationRequested;
                    } while (!asyncResult.AsyncWaitHandle.WaitOne(500) && !_break);

                    if (_break)
                        break;

                    cnt++;
                    // After every 10 rows the UI thread runs Application.DoEvents and this thread
                    // then pauses 100 ms, which gives input and painting a turn between batches.
                    if (cnt % 10 == 0)
                    {
                        IAsyncResult asyncResult2 = BeginInvoke((Action)Application.DoEvents);
                        do
                        {
                            _break = _resolvePlaceNameCancelationSrc.Token.IsCancellationRequested;
                        } while (!asyncResult2.AsyncWaitHandle.WaitOne(500) && !_break);
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread for each processed place. It either fixes the place at once or
        /// adds a grid row, then advances the progress bar.
        /// </summary>
        void UpdatePlaceList(IPlaceName parsedPlaceName, IPlace place, int percent, string parsedPlaceNameFullNameFormatInfo = null, string placeFullNameFormatInfo = null)
        {
            // A cancelled or stopped load can still have calls queued by BeginInvoke; those return
            // here without changing anything.
            if (_resolvePlaceNameCancelationSrc == null || _resolvePlaceNameCancelationSrc.Token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                _count++;

                // ProgressBar.Increment is relative, so the difference from the current value
                // moves the bar to percent.
                int percentInt = percent - this.progressBar1.Value;

                // auto fix the place name equal to the unrecognized name
                if (parsedPlaceName != null)
                {
                    // The format strings are null on the direct path and already built on the
                    // queued path.
                    if (parsedPlaceNameFullNameFormatInfo == null)
                    {
                        parsedPlaceNameFullNameFormatInfo = parsedPlaceName.ToString("FN");
                    }
                    if (placeFullNameFormatInfo == null)
                    {
                        placeFullNameFormatInfo = place.Name.ToString("FN");
                    }
                    // When the suggestion has a code and reads exactly like the place, no choice
                    // is needed. The place is merged into an existing place with that name or
                    // simply given the coded name, and no row is added.
                    if (parsedPlaceNameFullNameFormatInfo == placeFullNameFormatInfo && parsedPlaceName.Code.HasValue)
                    {
                        IPlace foundPlace = this._dbManager.Places.Find(parsedPlaceName);
                        // Undoes the increment above so auto-fixed places are not counted in
                        // labelCountNumber.
                        _count--;

                        if (foundPlace != null)
                        {
                            this.MergePlaces(place, foundPlace);
                        }
                        else
                        {
                            place.Name = parsedPlaceName;
                        }
                    }
                    // don't add to grid if datagridview columns aren't available
                    else if (this.DataGridViewPlaceAuthority.Columns.Count > 0)
                    {
                        if (parsedPlaceName.Code.HasValue)
                        {
                            // Row values follow the columns: keep checked, original text,
                            // suggestion unchecked, suggestion text, descriptive and ignore
                            // unchecked, and no image value. Cell 1 carries the place and cell 3
                            // the suggested name, for use by ResolveChoices.
                            var newIndex = this.DataGridViewPlaceAuthority.Rows.Add(new object[] { true, place.Name.ToString("FN"), false, parsedPlaceName.ToString("FN"), false, false, null });
                            this.DataGridViewPlaceAuthority.Rows[newIndex].Cells[1].Tag = place;
                            this.DataGridViewPlaceAuthority.Rows[newIndex].Cells[3].Tag = parsedPlaceName;
                        }
                        else
                        {
                            // Without a code the suggestion text is empty and cell 3 gets no Tag,
                            // so choosing the suggestion has no effect in ResolveChoices.
                            var newIndex = this.DataGridViewPlaceAuthority.Rows.Add(new object[] { true, place.Name.ToString("FN"), false, "", false, false, null });
                            this.DataGridViewPlaceAuthority.Rows[newIndex].Cells[1].Tag = place;
                        }

                    }
                }
                else
                {
                    if (this.DataGridViewPlaceAuthority.Columns.Count > 0)
                    {
                        var newIndex = this.DataGridViewPlaceAuthority.Rows.Add(new object[] { true, place.Name.ToString("FN"), false, "", false, false, null });
                        this.DataGridViewPlaceAuthority.Rows[newIndex].Cells[1].Tag = place;
                    }
                }

                // The bar moves only on even percents, and reaching Maximum ends the load. With 4
                // places, 25 is skipped, 50 moves the bar to 50, 75 is skipped, and 100 hides the
                // bar and enables OK.
                if (percent < this.progressBar1.Maximum)
                {
                    if (percent % 2 == 0)
                        this.progressBar1.Increment(percentInt);
                }
                else
                {
                    this.progressBar1.Visible = false;
                    this.ButtonOK.Enabled = true;
                    IsListEmpty();
                }

                labelCountNumber.Text = _count.ToString();
            }
            catch (Exception ex)
            {
                // Any failure while updating shows its message and closes the dialog.
                MessageBox.Show(ex.Message, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// Creates a place name list that doesn't contain any duplicates.
        /// </summary>
        List<IPlace> DeDupPlaceList(List<IPlace> placeList)
        {
            // Keeps the first place for each exact, case-sensitive "FN" text, then sorts ignoring
            // case. For example, "Leeds", "leeds", "Leeds" gives "Leeds" and "leeds", whose
            // relative order is not fixed because the sort treats them as equal.
            List<IPlace> deDupedList = new List<IPlace>();

            string _qts = "FN";

            foreach (IPlace aPlace in placeList)
            {
                bool fndIt = false;
                foreach (IPlace aDedup in deDupedList)
                {
                    if (aDedup == null)
                        break;

                    if (aPlace.Name.ToString(_qts) == aDedup.Name.ToString(_qts))
                    {
                        fndIt = true;
                        break;
                    }
                }

                if (!fndIt)
                    deDupedList.Add(aPlace);
            }

            // Sort the place name list here before we return it.
            deDupedList.Sort((delegate(IPlace x, IPlace y)
            {
                return String.Compare(x.Name.ToString(_qts), y.Name.ToString(_qts), true);
            }));

            return deDupedList;
        }


        /// <summary>
        /// Makes the four check box columns behave like radio buttons within a row, and opens the
        /// place lookup for the image column.
        /// </summary>
        private void DataGridViewPlaceAuthority_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only check box columns 0, 2, 4 and 5 reach this block, because columns 1 and 3 are
            // text columns.
            if (e.RowIndex > -1 && DataGridViewPlaceAuthority.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // for radio button effect - make sure only one check box in a row is check at any given time
                DataGridViewPlaceAuthority.EndEdit();
                // EndEdit has already committed the click, and the clicked box is then forced back
                // to true, so a click can choose an option but cannot clear it. Keeping the
                // original clears the suggestion and descriptive boxes but leaves Ignore as it is;
                // rows with a pending change are shaded ControlLight.
                if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                {
                    DataGridViewPlaceAuthority[0, e.RowIndex].Value = true;
                    DataGridViewPlaceAuthority[2, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority[4, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority.Rows[e.RowIndex].DefaultCellStyle.BackColor = SystemColors.Window;
                }
                if (e.ColumnIndex == 2 || e.ColumnIndex == 3)
                {
                    DataGridViewPlaceAuthority[2, e.RowIndex].Value = true;
                    DataGridViewPlaceAuthority[0, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority[4, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority[5, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority.Rows[e.RowIndex].DefaultCellStyle.BackColor = SystemColors.ControlLight;
                }
                if (e.ColumnIndex == 4)
                {
                    DataGridViewPlaceAuthority[4, e.RowIndex].Value = true;
                    DataGridViewPlaceAuthority[0, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority[2, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority[5, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority.Rows[e.RowIndex].DefaultCellStyle.BackColor = SystemColors.ControlLight;
                }
                // Ignore is stored together with the keep box checked, while the suggestion and
                // descriptive boxes are cleared.
                if (e.ColumnIndex == 5)
                {
                    DataGridViewPlaceAuthority[5, e.RowIndex].Value = true;
                    DataGridViewPlaceAuthority[0, e.RowIndex].Value = true;
                    DataGridViewPlaceAuthority[2, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority[4, e.RowIndex].Value = false;
                    DataGridViewPlaceAuthority.Rows[e.RowIndex].DefaultCellStyle.BackColor = SystemColors.ControlLight;
                }
            }

            // Setup finder column's click event to compare original to name that the customer wants.
            else if (e.ColumnIndex == 6)
            {
                // Column 6 is the image column; SearchForOtherPlaces acts on the selected row
                // rather than on e.RowIndex.
                SearchForOtherPlaces();
            }

            // Repaints the row so that its new background colour shows.
            if (e != null && e.RowIndex > -1)
                DataGridViewPlaceAuthority.InvalidateRow(e.RowIndex);
        }

        /// <summary>
        /// Lets the user pick a different name for the selected row in PlaceNameInputDialog,
        /// starting from the place's current name.
        /// </summary>
        void SearchForOtherPlaces()
        {
            if (DataGridViewPlaceAuthority != null && DataGridViewPlaceAuthority.Rows.Count > 0)
            {
                // MultiSelect is off, so SelectedRows holds at most one row.
                IPlace selectedPlace = DataGridViewPlaceAuthority.SelectedRows[0].Cells[1].Tag as IPlace;

                this.Cursor = Cursors.WaitCursor;

                using (PlaceNameInputDialog pnid = new PlaceNameInputDialog())
                {
                    pnid.PlaceName = selectedPlace.Name;
                    pnid.SetupPlaceOptions();
                    if (DialogResult.OK == pnid.ShowDialog(this))
                    {
                        // Mad 3505 - if the user selects the User Defined... option then a place name has to be created
                        if (!pnid.PlaceName.Code.HasValue)
                        {
                            // A name without a code is handled like clicking Ignore: keep and
                            // ignore are checked, suggestion and descriptive are cleared.
                            DataGridViewPlaceAuthority[5, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = true;
                            DataGridViewPlaceAuthority[0, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = true;
                            DataGridViewPlaceAuthority[2, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = false;
                            DataGridViewPlaceAuthority[4, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = false;
                        }
                        else
                        {
                            // A coded name replaces both the suggestion text and its Tag, so
                            // ResolveChoices will merge into this name or rename to it.
                            DataGridViewPlaceAuthority[3, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = pnid.PlaceName.ToString("FN");
                            DataGridViewPlaceAuthority[3, DataGridViewPlaceAuthority.SelectedRows[0].Index].Tag = pnid.PlaceName;
                            DataGridViewPlaceAuthority[2, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = true;
                            DataGridViewPlaceAuthority[0, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = false;
                            DataGridViewPlaceAuthority[4, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = false;
                            DataGridViewPlaceAuthority[5, DataGridViewPlaceAuthority.SelectedRows[0].Index].Value = false;
                            DataGridViewPlaceAuthority.SelectedRows[0].DefaultCellStyle.BackColor = SystemColors.ControlLight;
                        }
                    }
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Starts applying the choices on a thread-pool task. Both buttons stay disabled until
        /// InnerUpdateProgressBar closes the dialog or the fault handler does.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            progressBar1.Visible = true;
            ButtonCancel.Enabled = false;
            ButtonOK.Enabled = false;
            // Cancel pending task if user previously clicked OK
            if (_okTask != null)
            {
                // The token is passed only to Task.Run, and ResolveChoices never checks it, so
                // cancelling here only prevents a task that has not started yet.
                _cts?.Cancel();
                _cts?.Dispose();
                _cts = null;
                _okTask = null;
            }
            _cts = new CancellationTokenSource();
            _okTask = Task.Run(new Action(ResolveChoices), _cts.Token);
            _okTask.ContinueWith(t =>
            {
                // The continuation runs only on fault and on the UI synchronization context
                // captured here, so the message box and Close run on the UI thread.
                MessageBox.Show(t.Exception.GetBaseException().Message, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.FromCurrentSynchronizationContext());
        }

        void ResolveChoices()
        {
            double percent = 0;
            double maxCount = 0;
            double loopCount = 0;

            this.Invalidate();

            foreach (DataGridViewRow dgvr in this.DataGridViewPlaceAuthority.Rows)
            {
                // Progress counts only rows whose keep box is not checked. With 4 rows of which 2
                // change, the bar goes to 50 and then 100; with one such row or none, percent
                // stays 0 until the final call.
                if (dgvr.Cells[0].Value != null && dgvr.Cells[0].Value.ToString() != System.Boolean.TrueString)
                {
                    maxCount = maxCount + 1;
                }
            }

            IPlace foundPlace = null;

            foreach (DataGridViewRow dgvr in this.DataGridViewPlaceAuthority.Rows)
            {
                if (dgvr.Cells[0].Value != null && dgvr.Cells[0].Value.ToString() != System.Boolean.TrueString)
                {
                    if (maxCount > 1)
                    {
                        loopCount = loopCount + 1;
                        percent = (loopCount / maxCount) * 100;
                        UpdateProgressBar(percent, false);
                    }
                }

                // Ignore unchanged
                if (dgvr.Cells[2].Value != null && (dgvr.Cells[2].Value.ToString() == System.Boolean.TrueString))
                {
                    // Get the new place data and update original place
                    // Check for dups while here.
                    IPlace oPlace = this.DataGridViewPlaceAuthority.Rows[dgvr.Index].Cells[1].Tag as IPlace;

                    // Suggestions without a code have no Tag and are skipped.
                    if (this.DataGridViewPlaceAuthority.Rows[dgvr.Index].Cells[3].Tag != null)
                    {
                        // If a place with that name already exists, the original is merged into
                        // it; otherwise the original place simply takes the new name.
                        foundPlace = _dbManager.Places.Find(this.DataGridViewPlaceAuthority.Rows[dgvr.Index].Cells[3].Tag as IPlaceName);

                        if (foundPlace != null)
                        {
                            this.MergePlaces(oPlace, foundPlace);
                        }
                        else
                        {
                            oPlace.Name = this.DataGridViewPlaceAuthority.Rows[dgvr.Index].Cells[3].Tag as IPlaceName;
                        }
                    }
                }

                // Change into Descriptive solution
                if (dgvr.Cells[4].Value != null && (dgvr.Cells[4].Value.ToString() == System.Boolean.TrueString))
                {
                    IPlace oPlace = this.DataGridViewPlaceAuthority.Rows[dgvr.Index].Cells[1].Tag as IPlace;
                    if (oPlace != null)
                    {
                        this.ChangePlaceIntoDescription(oPlace);
                    }
                }

                // Never ignore
                if (dgvr.Cells[5].Value != null && (dgvr.Cells[5].Value.ToString() == System.Boolean.TrueString))
                {
                    IPlace oPlace = this.DataGridViewPlaceAuthority.Rows[dgvr.Index].Cells[1].Tag as IPlace;
                    IPlaceName pn = oPlace.Name as IPlaceName;
                    // Replaces the name with a copy whose Code is -1, a value other than null and
                    // 0; the rest of the name is copied from pn.
                    oPlace.Name = new PlaceName(pn) { Code = -1 };
                }
            }

            // If there were any changed FactTypes copies of any event then we need to fire the Changed Event
            if (_changedFactType != null && FactTypeChanged != null)
            {
                // ChangePlaceIntoDescription already raises this after each described place, so
                // subscribers can receive it more than once per OK.
                FactTypeChanged(this, new EventArgs<IFactType>(_changedFactType));
            }

            // The final call, with done set, closes the dialog with DialogResult OK.
            UpdateProgressBar(percent, true);
        }

        /// <summary>
        /// Marshals to the UI thread, because ResolveChoices runs on a thread-pool thread.
        /// </summary>
        void UpdateProgressBar(double percent, bool done)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action<double, bool>)InnerUpdateProgressBar, percent, done);
            }
            else
            {
                InnerUpdateProgressBar(percent, done);
            }
        }

        void InnerUpdateProgressBar(double percent, bool done)
        {
            // Incrementing by the difference sets the bar to percent; with value 50 and percent
            // 100 it increments by 50.
            this.progressBar1.Increment((int)(percent - this.progressBar1.Value));

            if (done)
            {
                this.Cursor = Cursors.Default;

                this.progressBar1.Visible = false;
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Merges place names by moving fact events to reference a found place name and deletes the unverified place name.
        /// </summary>
        /// <param name="place">Unfound place name</param>
        /// <param name="foundPlace">Found place name</param>
        void MergePlaces(IPlace place, IPlace foundPlace)
        {
            // get an event reference list
            IList<object> refs = this._dbManager.Places.GetReferences(place, false);

            // With a null reference list nothing is moved or deleted. Otherwise every IFact
            // reference is moved to foundPlace and the place is deleted, whatever other kinds of
            // references it had.
            if (refs != null)
            {
                foreach (object result in refs)
                {
                    // The Name should never point to itself, so it shouldn't
                    // be delete here, only the place structure.
                    if (result is IFact)
                    {
                        // Move each found fact to the found place.
                        (result as IFact).Place = foundPlace;
                    }
                }

                // delete the unfound place name
                ((Manager2<PlaceID, IPlace, Place>)this._dbManager.Places).Delete(place);
            }
        }

        /// <summary>
        /// Changes a place name into Event description, removing the unfound place name.
        /// </summary>
        /// <param name="place">Unfound place name</param>
        void ChangePlaceIntoDescription(IPlace place)
        {
            // For each fact that uses the place, adds the place text to the fact's text, detaches
            // the place and flags the fact's type with HasText, then deletes the place.
            if (place != null)
            {
                // get an event reference list
                IList<object> refs = this._dbManager.Places.GetReferences(place, false);

                if (refs != null)
                {
                    foreach (object result in refs)
                    {
                        // The Name should never point to itself, so it shouldn't
                        // be delete here, only the place structure.
                        if (result is IFact)
                        {
                            string desc;

                            IFact fact = result as IFact;

                            // Copying the place into the events description.
                            desc = fact.Text;

                            if (!string.IsNullOrEmpty(desc))
                            {
                                // Text "abc" becomes "abc/" followed by the place's ToString().
                                fact.Text = desc + "/" + place.ToString();
                            }
                            else
                            {
                                try   // web services may not be available
                                {
                                    fact.Text = place.ToString();
                                }
                                catch
                                {
                                }

                            }

                            // Removes the place name relationship from the event.
                            fact.Place = null;

                            // We need to this event type sign.
                            IFactType type = fact.Type;
                            type.Info |= FactTypeInfo.HasText;
                            // Only the last type changed is kept, so one event reports a single
                            // type even when several fact types were flagged.
                            _changedFactType = type;
                        }
                    }
                    // Remove the old place name.
                    ((Manager2<PlaceID, IPlace, Place>)this._dbManager.Places).Delete(place);
                }
            }

            // If there were any changed FactTypes copies of any event then we need to fire the Changed Event
            if (_changedFactType != null && FactTypeChanged != null)
            {
                // Raised whenever _changedFactType is set, including by an earlier call, even if
                // this place had no facts.
                FactTypeChanged(this, new EventArgs<IFactType>(_changedFactType));
            }
        }


        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            // Uses the form-level help navigator and keyword, so F1 and the Help button open the
            // same topic whichever control has focus.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace,
                                 helpProvider.GetHelpNavigator(this),
                                 helpProvider.GetHelpKeyword(this));
        }

        private void PlaceAuthorityDialog_SizeChanged(object sender, EventArgs e)
        {
            // Records the current size in the shared settings on every resize.
            FTM.Shared.Settings.Default.PlaceAuthorityDialogSize = this.Size;
        }

        /// <summary>
        /// Shows message on the Form if the list is empty
        /// </summary>
        void IsListEmpty()
        {
            if (this.DataGridViewPlaceAuthority.RowCount < 1)
            {
                labelNoRows.Visible = true;
            }
            else
            {
                labelNoRows.Visible = false;
            }
        }

        /// <summary>
        /// Dispose thread if user cancels the Unknown passive authority dialog 
        /// in the middle of the process
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Same stop sequence as in FormClosing. Because ButtonCancel carries DialogResult
            // Cancel, the form closes afterwards and FormClosing then finds the thread already
            // null. _okTask is not touched here, but OK disables this button while it runs.
            try
            {
                if (thread != null && thread.IsAlive)
                {
                    _resolvePlaceNameCancelationSrc.Cancel();
                    thread.Join();
                    thread = null;
                    _resolvePlaceNameCancelationSrc.Dispose();
                    _resolvePlaceNameCancelationSrc = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
