/*
 * Backs a place-name text box that turns each edit into a PlaceName value and a status icon, and
 * fills an autocomplete Hints list. Every text change cancels the previous lookup and parses the
 * text through the place authority. When fast fields are on, it then loads the file's place names
 * once and, for a short prefix, queries the authority and computes matching hints on a worker
 * thread. Both sources feed one dictionary keyed by display text, which is reset, with the two
 * loaded flags, when the text box loses focus. An edit button opens a dialog whose result is
 * written back into the text box, so it follows the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using FTM.UI.Common;
using FTM.Data;
using FTM.Shared;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using FTM.Shared.Controls.ImageProcessing;
using System.Diagnostics.CodeAnalysis;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;


namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for PlaceNameControl.xaml
    /// </summary>
    public partial class PlaceNameControl : UserControl
    {
        /// <summary>
        /// Selects the tooltip and icon shown on the edit button.
        /// </summary>
        private enum PlaceNameControlState
        {
            Default,
            UnknownPlace,
        }

        private CancellationTokenSource _cts;
        private bool _retrievedInFile;
        private bool _hitPlaceAuthority;
        /// <summary>
        /// Nullable so the first assignment, even to Default, differs from the stored value and
        /// sets the button's tooltip and image.
        /// </summary>
        private PlaceNameControlState? _state;
        /// <summary>
        /// Write-only; assigning the current value again returns early, so the bitmap is only
        /// converted when the state changes.
        /// </summary>
        private PlaceNameControlState State
        {
            set
            {
                if (_state == value)
                {
                    return;
                }

                switch (value)
                {
                    case PlaceNameControlState.Default:
                        editPlaceButton.ToolTip = GlobalStrings.PlaceNameIconHint;
                        editPlaceButtonImage.Source = ImageUtils.GdiBitmapToImageSource(GlobalResources.EditFactPencilIcon);
                        break;
                    case PlaceNameControlState.UnknownPlace:
                        editPlaceButton.ToolTip = GlobalStrings.PlaceNameIconWarning;
                        editPlaceButtonImage.Source = ImageUtils.GdiBitmapToImageSource(GlobalResources.place_unknown);
                        break;
                }
                _state = value;
            }
        }

        /// <summary>
        /// When false, the handler never loads the file's own place names, so hints come only from
        /// the place authority.
        /// </summary>
        public bool IncludePlacesInFile { get; set; } = true;
        private PlaceAuthority _pAuth = new TaldaTor.Shared.PlaceAuthority();
        /// <summary>
        /// Merged hint source keyed by each place's display text; the first entry added for a key
        /// is kept and later duplicates are skipped.
        /// </summary>
        private readonly Dictionary<string, PlaceName> _placeNameDictionary = new Dictionary<string, PlaceName>();

        public PlaceNameControl()
        {
            InitializeComponent();

            InitializePlace();
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, because it uses the named button
        /// and text box.
        /// </summary>
        void InitializePlace()
        {
            State = PlaceNameControlState.Default;
            placeTextBox.TextChanged += new TextChangedEventHandler(OnPlaceTextBoxTextChanged);
            placeTextBox.LostFocus += new RoutedEventHandler(OnPlaceTextBoxLostFocus);
        }

        async void OnPlaceTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Cancels any lookup still running for earlier text so its results are not
                // assigned to Hints after the user has typed more.
                _cts?.Cancel();
                // With fast fields off, the handler updates PlaceName and the icon, then stops
                // before loading hints.
                if (!FTM.Shared.Settings.Default.DisplayFastFieldsForPlaces)
                {
                    UpdatePlaceName(placeTextBox.Text);
                    return;
                }

                _cts = new CancellationTokenSource();

                var ct = _cts.Token;

                string placeNameText = placeTextBox.Text;
                UpdatePlaceName(placeNameText);

                // In-file names load on the first edit only, until losing focus clears the flag.
                if (!_retrievedInFile && IncludePlacesInFile)
                {
                    await GetInFilePlaces(ct);
                    _retrievedInFile = true;
                }

                // Example: "Lond" (four characters, no space) and "St Pa" (five, with a space)
                // qualify; "Lon" and "Londo" do not.
                bool canQueryPlaceAuth = (placeNameText.Length == 4 && !placeNameText.Contains(" ")) || (placeNameText.Length == 5 && placeNameText.Contains(" "));

                if (!string.IsNullOrWhiteSpace(placeNameText) && canQueryPlaceAuth)
                {
                    // After one authority query this flag blocks repeats until the text leaves the
                    // qualifying lengths, which runs the else branch and clears it.
                    if (_hitPlaceAuthority)
                    {
                        return;
                    }

                    if (!FTM.Shared.Settings.Default.UsePlaceAuthority)
                    {
                        return;
                    }

                    // Adds the authority's matches to the dictionary that may already hold in-file
                    // names.
                    await GetPlaceAuthorityPlaces(placeNameText, ct);

                    var placeNamesValues = _placeNameDictionary?.Values;
                    if (placeNamesValues != null)
                    {
                        // The values are copied to a list first, so the worker thread below works
                        // on that list rather than on the dictionary.
                        var acList = new ACList<PlaceName>(placeNamesValues.ToList());

                        var hints =
                            await Task.Run<IList<string>>(
                                () =>
                                {
                                    acList.Sort();
                                    var hintList = new List<string>();
                                    IntPair rng = new IntPair { a = -1, b = -1 };
                                    // Dots are removed before matching; the returned pair is read
                                    // as an inclusive index range, and indices outside the list
                                    // are skipped, so a range of -1 to -1 yields no hints.
                                    rng = acList.RangeOfMatches(placeNameText.Replace(".", ""));
                                    var list = acList.List;
                                    if (null != list && list.Count > 0)
                                    {
                                        for (int i = rng.a; i <= rng.b; i++)
                                        {
                                            if (i >= 0 && i < list.Count)
                                            {
                                                hintList.Add(list[i].ToString());
                                            }
                                            // Cancellation is checked per item; the exception ends
                                            // the task and is caught below, leaving Hints
                                            // unchanged.
                                            ct.ThrowIfCancellationRequested();
                                        }
                                    }
                                    return hintList;
                                }, ct);

                        _hitPlaceAuthority = true;

                        // A newer edit may have cancelled the token after the task finished; its
                        // hints are then dropped.
                        if (!ct.IsCancellationRequested)
                        {
                            Hints = hints;
                            return;
                        }
                    }
                }
                else
                {
                    // Leaving the qualifying lengths re-arms the authority query; hints are only
                    // cleared below four characters, so longer text keeps the last list.
                    _hitPlaceAuthority = false;
                    if (placeNameText.Length < 4)
                    {
                        Hints = Enumerable.Empty<string>();
                    }
                }
            }
            catch (OperationCanceledException)
            { }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Recomputes PlaceName and the icon from the raw text on every edit, whether or not fast
        /// fields are on.
        /// </summary>
        private void UpdatePlaceName(string placeNameText)
        {
            if (!string.IsNullOrEmpty(placeNameText))
            {
                if (_pAuth.TryParsePlace(placeNameText, out IPlace place))
                {
                    PlaceName = place.Name;
                    State = PlaceNameControlState.Default;
                    return;
                }
                // Unparsed text still becomes a PlaceName, marked with Code -1; the warning icon
                // appears only when both the warning and the place authority settings are on.
                PlaceName = new PlaceName(placeNameText) { Code = -1 };
                State = (FTM.Shared.Settings.Default.DisplayUnrecognizedPlaceNameWarning && FTM.Shared.Settings.Default.UsePlaceAuthority) ? PlaceNameControlState.UnknownPlace : PlaceNameControlState.Default;
            }
            else
            {
                // Empty text clears the bound value rather than storing an empty name.
                PlaceName = null;
                State = PlaceNameControlState.Default;
            }
        }

        private async Task GetInFilePlaces(CancellationToken ct)
        {
            // Returns without loading when DataManager is unset or its Places is not an
            // IFtmPlaceManager.
            if (!(DataManager?.Places is IFtmPlaceManager placeNameManager))
            {
                return;
            }

            // Names are gathered on a worker thread; the dictionary itself is filled after the
            // await, back on the calling context.
            var sorted = await Task.Run(() => placeNameManager.GetAllFullPlaceNames().ToList(), ct);
            foreach (var grouping in sorted)
            {
                if (!_placeNameDictionary.ContainsKey(grouping.Key))
                {
                    ct.ThrowIfCancellationRequested();
                    // Each group is keyed by its full name and represented by its first element.
                    _placeNameDictionary.Add(grouping.Key, grouping.First());
                }
            }
        }

        private async Task GetPlaceAuthorityPlaces(string p, CancellationToken ct)
        {
            var pAuthPlaceNames =
                await Task.Run<IList<PlaceName>>(
                    () =>
                    {
                        return GetPlaceAuthorityAndFilePlaces(p);
                    }, ct);

            if (_placeNameDictionary == null)
            {
                return;
            }

            // A null result, from empty text or an uninitialized authority, adds nothing.
            if (pAuthPlaceNames == null)
            {
                return;
            }

            foreach (var placeName in pAuthPlaceNames)
            {
                var tmp = placeName.ToString();

                // Existing keys, including in-file names, are not overwritten by authority entries
                // with the same text.
                if (!_placeNameDictionary.ContainsKey(tmp))
                {
                    _placeNameDictionary.Add(tmp, placeName);
                }

                ct.ThrowIfCancellationRequested();
            }
        }

        private List<PlaceName> GetPlaceAuthorityAndFilePlaces(string p)
        {
            if (!string.IsNullOrEmpty(p))
            {
                if (_pAuth.Initialized)
                {
                    return _pAuth.FindPlaces(p);
                }
                return null;
            }

            return null;
        }

        #region Dependency Property: DataManager
        /// <summary>
        /// Supplies the Places manager used for in-file names; null by default, in which case no
        /// in-file names load.
        /// </summary>
        public static readonly DependencyProperty DataManagerProperty =
          DependencyProperty.Register("DataManager", typeof(IDataService), typeof(PlaceNameControl), new PropertyMetadata(null));
        public IDataService DataManager
        {
            get { return (IDataService)GetValue(DataManagerProperty); }
            set { SetValue(DataManagerProperty, value); }
        }
        #endregion

        #region Dependency Property: PlaceName
        /// <summary>
        /// Set from the text on each edit and null when the text is empty.
        /// </summary>
        public static readonly DependencyProperty PlaceNameProperty =
          DependencyProperty.Register("PlaceName", typeof(IPlaceName), typeof(PlaceNameControl), new PropertyMetadata(null));
        public IPlaceName PlaceName
        {
            get { return (IPlaceName)GetValue(PlaceNameProperty); }
            set { SetValue(PlaceNameProperty, value); }
        }
        #endregion

        #region Dependency Property: Hints
        /// <summary>
        /// Always replaced with a new sequence, never changed in place.
        /// </summary>
        public static readonly DependencyProperty HintsProperty =
          DependencyProperty.Register("Hints", typeof(IEnumerable), typeof(PlaceNameControl), new PropertyMetadata(null));
        public IEnumerable Hints
        {
            get { return (IEnumerable)GetValue(HintsProperty); }
            set { SetValue(HintsProperty, value); }
        }
        #endregion

        /// <summary>
        /// Return moves focus to the next element and is marked handled, so it goes no further.
        /// </summary>
        void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(e.OriginalSource is UIElement el))
            {
                return;
            }

            if (e.Key == Key.Return)
            {
                el.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                e.Handled = true;
            }
        }

        private void OnEditPlaceButtonClick(object sender, RoutedEventArgs e)
        {
            using (var placeNameDialog = new PlaceNameInputDialog())
            {
                // The dialog gets a copy of the current value, or an empty name when none is set.
                placeNameDialog.PlaceName = PlaceName != null ? new PlaceName(PlaceName) : new PlaceName(string.Empty);
                placeNameDialog.SetupPlaceOptions();

                if (System.Windows.Forms.DialogResult.OK == placeNameDialog.ShowDialog())
                {
                    if (placeNameDialog.Ignore == true)
                    {
                        // Choosing Ignore rewraps the dialog's text as an unrecognized name with
                        // Code -1.
                        placeNameDialog.PlaceName = new PlaceName(placeNameDialog.PlaceName.ToString()) { Code = -1 };
                    }

                    // The text box is only rewritten when the result differs; the TextChanged
                    // handler then recomputes PlaceName from the new text.
                    if (!placeNameDialog.PlaceName.Equals(PlaceName))
                    {
                        placeTextBox.Text = placeNameDialog.PlaceName.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Clears both flags and the dictionary so the next edit reloads in-file names and may
        /// query the authority again.
        /// </summary>
        private void OnPlaceTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _retrievedInFile = false;
            _hitPlaceAuthority = false;
            _placeNameDictionary.Clear();
        }
     }
}
