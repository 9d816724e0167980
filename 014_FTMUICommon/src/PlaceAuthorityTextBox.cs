/*
 * A place-entry control that fills its suggestion popup from two sources: the place names already
 * stored in the open file, and matches from a place authority lookup run on a background task.
 * Typing drives everything through PlaceTextBox_TextChanged, which loads the file's places once
 * and then starts an authority search when the text takes certain short shapes. Results from both
 * sources are merged into one dictionary keyed by display text, and the popup is rebuilt from its
 * values on the UI thread. Leaving the control, ReinitializeControl and the PlaceAdded event clear
 * that cache and its flags, so the next edit loads everything again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.EventBroker;

using FTM.Data.NextDB;


namespace FTM.UI.Common
{
	public partial class PlaceAuthorityTextBox : PlaceNameWithIconControl
	{
        /// <summary>
        /// Set once an authority search has started for the current text, so that further
        /// keystrokes in the same trigger shape don't start it again.
        /// </summary>
        private bool _hitPlaceAuthority = false;
        /// <summary>
        /// Also set when no data service is present, so the load is skipped rather than retried on
        /// every keystroke.
        /// </summary>
        private bool _retrievedInFile = false;
        public bool _initializing = false;
        /// <summary>
        /// Source for the running authority search; each new search gets a fresh one.
        /// </summary>
        private CancellationTokenSource _cts;

        // This dictionary is needed because a real Treeview isn't used even though the
        // authority list can be nested. The control can handle only a flat list.
        private readonly Dictionary<string, PlaceName> _placeNameDictionary = new Dictionary<string, PlaceName>();

        private TaldaTor.Shared.Interfaces.IDataService _dbManager = null;
        private PlaceAuthority _pauth = null;

        private char[] charsToTrim = new char[] { ',', ' ', '.' };
        /// <summary>
        /// When false, only authority results are offered.
        /// </summary>
        public bool IncludePlacesInFile = true;

        /// <summary>
        /// Dropping the cache lets the newly added place appear when the next keystroke reloads the
        /// file's places.
        /// </summary>
        [EventSubscription("PlaceAdded", ThreadOption.UserInterface)]
        public void OnPlaceAdded(object sender, FTM.Shared.EventArgs<TaldaTor.Shared.Interfaces.IPlace> e)
        {
            _retrievedInFile = false;
            _placeNameDictionary.Clear();
        }

        public TaldaTor.Shared.Interfaces.IDataService DBManager { set { _dbManager = value; } }

		public PlaceAuthorityTextBox()
		{
            // While this flag is true, text changes don't start lookups.
            _initializing = true;
			InitializeComponent();

            PlaceTextBox.PopupBorderStyle = BorderStyle.FixedSingle;
            PlaceTextBox.VisibleItems = 12;
            PlaceTextBox.TextChanged += new EventHandler(PlaceTextBox_TextChanged);
            Disposed += new EventHandler(PlaceAuthorityTextBox_Disposed);
            _initializing = false;
		}

        /// <summary>
        /// Cancelling here keeps a search that finishes after disposal from filling the popup.
        /// </summary>
        void PlaceAuthorityTextBox_Disposed(object sender, EventArgs e)
        {
            CancelPlacesRetrieving();
            PlaceTextBox.TextChanged -= new EventHandler(PlaceTextBox_TextChanged);
        }

        /// <summary>
        /// Readies the control for another place: a pending lookup is stopped and the cached
        /// suggestions are dropped, as when the control is left.
        /// </summary>
        public void ReinitializeControl()
        {
            CancelPlacesRetrieving();
            PlaceAuthorityTextBox_Leave(this, EventArgs.Empty);
        }

        /// <summary>
        /// Cancel only signals the token; a search already running is not stopped, but its result
        /// is discarded by the check in GetPlaceAuthorityPlaces.
        /// </summary>
        private void CancelPlacesRetrieving()
        {
            if (_cts != null)
            {
                _cts.Cancel();
                _cts = null;
            }
        }

        private void PlaceTextBox_TextChanged(object sender, EventArgs e)
		{
            // Keeps the popup 15 pixels wider than the control.
            PlaceTextBox.PopupWidth = this.Width + 15;

            try
            {
                if (FTM.Shared.Settings.Default.DisplayFastFieldsForPlaces && !_initializing && !Initializing)
                {
                    if (!_retrievedInFile && IncludePlacesInFile)
                    {
                        if (_dbManager != null)
                        {
                            GetInFilePlaces();
                        }
                        _retrievedInFile = true;
                    }

                    var hideFastFields = false;

                    // && binds tighter than ||, so three cases trigger a search: for example
                    // "Lond" (four characters, no space), "Sa," (under four with a comma) and "New
                    // Y" (five with a space).
                    if (PlaceTextBox.Text.Length == 4 && !PlaceTextBox.Text.Contains(" ") ||
                        PlaceTextBox.Text.Length < 4 && PlaceTextBox.Text.Contains(",") ||
                        PlaceTextBox.Text.Length == 5 && PlaceTextBox.Text.Contains(" "))
                        hideFastFields = true;


                    if (!string.IsNullOrWhiteSpace(PlaceTextBox.Text) && hideFastFields)
                    {
                        if (!_hitPlaceAuthority)
                        {
                            _hitPlaceAuthority = true; // otherwise we might do this multiple times

                            CancelPlacesRetrieving();
                            if (FTM.Shared.Settings.Default.UsePlaceAuthority)
                            {
                                _cts = new CancellationTokenSource();

                                GetPlaceAuthorityPlaces(_cts.Token);
                            }
                        }
                    }
                    else
                    {
                        // Leaving the trigger shape, for example by typing "Londo", re-arms the
                        // search, so deleting back to "Lond" searches again.
                        _hitPlaceAuthority = false;
                    }
                }
            }
			catch (AccessViolationException)
			{
			}
		}

        public async void GetPlaceAuthorityPlaces(CancellationToken ct)
        {
            // The text is read here on the UI thread, before the work moves to a background
            // thread.
            var str = PlaceTextBox.Text;

            IList<PlaceName> collection;

            try
            {
                // The token only cancels a task that hasn't started yet, which surfaces as
                // TaskCanceledException; once started, the lookup runs to completion.
                collection = await Task.Run(() =>
                    {
                        return (IList<PlaceName>)GetPlaceAuthorityAndFilePlaces(str);
                    }, ct);
            }
            catch (TaskCanceledException)
            {
                return;
            }

            // Drops a result whose search was cancelled while it ran, such as one replaced by a
            // newer search.
            if (!ct.IsCancellationRequested)
            {
                LoadAutoCompleteList(collection);
            }
        }

        delegate void UpdateAutoCompleteList(IList<PlaceName> collection);

        /// <summary>
        /// Results arrive on whatever thread resumes the await, so the update is marshalled to the
        /// UI thread when needed.
        /// </summary>
        private void LoadAutoCompleteList(IList<PlaceName> collection)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateAutoCompleteList(InnerLoadAutoCompleteList), collection);
                return;
            }

            InnerLoadAutoCompleteList(collection);
        }

        private void InnerLoadAutoCompleteList(IList<PlaceName> collection)
        {
            try
            {
                // A null collection, from empty text or an uninitialized authority, still rebuilds
                // and shows the popup from the cached entries.
                if (collection != null)
                {
                    if (_placeNameDictionary != null)
                    {
                        foreach (var collectionItem in collection)
                        {
                            // Authority entries are keyed by ToString(), file places by
                            // ToString("FN"), so an entry is merged only when the two keys match.
                            var key = collectionItem.ToString();

                            if (!_placeNameDictionary.ContainsKey(key))
                            {
                                _placeNameDictionary.Add(key, collectionItem);
                            }
                        }
                    }
                }
            }
            catch (AccessViolationException)
            {

            }

            PlaceTextBox.Items.Clear();
            PlaceTextBox.Items.AddRange(_placeNameDictionary.Values);
            PlaceTextBox.ForceShowList();
        }

		internal void GetInFilePlaces()
		{
            try
            {
                // Every place in the file is fetched by ID; places whose Name isn't a PlaceName
                // are skipped.
                foreach (PlaceID placeID in ((IDbManagersProvider)((FTM.Data.DataManager)_dbManager).NextDB).DbPlaceManager.GetAllIDs())
                {
                    var collectionItem = ((Manager2<PlaceID, IPlace, Place>)_dbManager.Places).Get(placeID).Name as PlaceName;

                    if (collectionItem != null)
                    {
                        var key = collectionItem.ToString("FN");

                        if (!_placeNameDictionary.ContainsKey(key))
                        {
                            _placeNameDictionary.Add(key, collectionItem);
                        }
                    }
                }

                PlaceTextBox.Items.Clear();
                PlaceTextBox.Items.AddRange(_placeNameDictionary.Values);
            }
            catch (AccessViolationException)
            {
            }
		}

		private List<string> LoadPlaceList(List<TaldaTor.Shared.Interfaces.IPlace> placeList)
		{
			List<string> list = new List<string>();

			foreach (var place in placeList)
			{
                list.Add(place.ToString());
			}

			return list;
		}

		internal List<PlaceName> GetPlaceAuthorityAndFilePlaces(string p)
		{
			// The authority is created on the first non-empty search and reused; null means no
			// suggestions.
			if (p != "")
			{
				if (_pauth == null)
				{
					_pauth = new PlaceAuthority();
				}
				if (_pauth.Initialized)
				{
					return _pauth.FindPlaces(p);
				}
				else
				{
					return null;
				}
			}
			return null;
		}

		/// <summary>
		/// A pending search is not cancelled here; ReinitializeControl does that before calling
		/// this.
		/// </summary>
		private void PlaceAuthorityTextBox_Leave(object sender, EventArgs e)
		{
            _retrievedInFile = false;
            _hitPlaceAuthority = false;
			
			_placeNameDictionary.Clear();
		}
	}
}
