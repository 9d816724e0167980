/*
 * A modal dialog for correcting a place name against a PlaceAuthority gazetteer. The caller sets
 * PlaceName (and optionally AllowIgnore), calls SetupPlaceOptions, then shows the form.
 * SearchForPlaces fills a sorted list with candidate names matched by shrinking prefixes.
 * Accepting a candidate, by button, Return or double-click, replaces PlaceName with the matched
 * gazetteer entry, rebuilt with the detail text when that box is not empty. The up and down
 * buttons shift comma-separated parts between the name box and the detail box and search again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.Common {
    [ToolboxItem(false)]
    public partial class PlaceNameInputDialog : Form {
        /// <summary>
        /// Nothing in this class assigns it, so it keeps its Cancel start value.
        /// </summary>
        private DialogResult _result = DialogResult.Cancel;
        /// <summary>
        /// Read only when SetupPlaceOptions runs, so changing it afterwards does not change the
        /// Ignore button.
        /// </summary>
        private bool _allowIgnore = true;
        private bool _ignore;
        /// <summary>
        /// Supplied by the caller before SetupPlaceOptions and replaced with the accepted gazetteer
        /// entry when the dialog is accepted.
        /// </summary>
        private IPlaceName _placeName;
        /// <summary>
        /// Created in the constructor; every lookup is skipped while it reports not Initialized.
        /// </summary>
        private PlaceAuthority _pauth;

        public bool Ignore {
            get => _ignore;
            set => _ignore = value;
        }

        public bool AllowIgnore {
            get => _allowIgnore;
            set => _allowIgnore = value;
        }

        public DialogResult Result => _result;

        public IPlaceName PlaceName {
            get => _placeName;
            set => _placeName = value;
        }

        /// <summary>
        /// PlaceName must be set first, because this reads it directly. A code below -1 is the
        /// negated form written by the accept handlers when a detail was given; a null code
        /// compares false and takes the full-name path.
        /// </summary>
        public void SetupPlaceOptions() {
            if (_placeName.Code < -1) {
                textBoxPlaceNameDetail.Text = _placeName.Geo4 ?? string.Empty;
                textBoxPlaceName.Text = _placeName.ToString("CM");
            } else textBoxPlaceName.Text = _placeName.ToString("FN");
            SearchForPlaces();
            if (AllowIgnore) btnIgnore.Enabled = true;
            else btnIgnore.Enabled = false;
        }

        /// <summary>
        /// Only leading and trailing commas, spaces, periods and slashes are removed, so " Boston,
        /// MA." compares as "Boston, MA".
        /// </summary>
        private readonly char[] charsToTrim = new[] {',', ' ', '.', '/'};

        /// <summary>
        /// The Search button and Return set the wait cursor before calling this; it restores the
        /// default cursor at the end.
        /// </summary>
        private void SearchForPlaces() {
            listBoxPlaceNames.Items.Clear();
            buttonAccept.Enabled = false;

            if (_pauth.Initialized) {
                // The best match for the typed text supplies both the parent used for nearby
                // searches and the name that is selected at the end.
                var pn = _pauth.FindMatch(textBoxPlaceName.Text).Name;

                var count = 0;
                int? placeCode = null;
                var name = pn.ToString("FN");

                // A parent code is used only when the match has at least one higher-level part;
                // otherwise the nearby search is skipped.
                if (pn.Geo2 != null || pn.Geo1 != null || pn.Country != null)
                    placeCode = pn.Code;

                if (placeCode != null) {
                    var search = textBoxPlaceName.Text.Trim(charsToTrim);
                    var l = new List<string>();


                    // The prefix ends before the first comma, or failing that the first space, or
                    // else at the end of the text; a separator at position 0 is ignored.
                    var j = search.IndexOf(",");
                    if (j == -1 || j == 0) j = search.IndexOf(" ");
                    if (j == -1 || j == 0) j = search.Length;
                    string near = null;
                    // Two characters are dropped before the wildcard: for "Boston, MA", j is 6 and
                    // near becomes "Bost*".
                    if (j > 2) near = search.Substring(0, j - 2) + "*"; else near = search + "*";

                    // Each pass drops one more letter: "Bost*", "Bos*", "Bo*", then "B*" is too
                    // short and the loop stops. It also stops once 15 names are collected.
                    while (l.Count < 15 && near.Length > (2)) {
                        //find like
                        l.AddRange(_pauth.FindPlacesWithinParent(near, placeCode.Value).Select(pl => pl.Name.ToString("FN")));

                        near = near.Substring(0, near.Length - 2) + "*";
                    }
                    //find
                    if (l.Count < 5) {
                        // With fewer than 5 hits, the same prefixes are retried one level higher
                        // under the parent's parent; a parent id of 0 means there is none.
                        if (j > 2) near = search.Substring(0, j - 2) + "*"; else near = search + "*";
                        var parmId = _pauth.GetParentId(placeCode.Value);
                        if (parmId != 0) {
                            while (l.Count < 15 && near.Length > (2)) {
                                //find like
                                l.AddRange(_pauth.FindPlacesWithinParent(near, parmId).Select(pl => pl.Name.ToString("FN")));

                                near = near.Substring(0, near.Length - 2) + "*";
                            }
                        }
                    }

                    foreach (var lin in l) {
                        count++;
                        // count includes duplicates, so repeated names still bring the 10-name
                        // limit of the next stage closer.
                        if (!listBoxPlaceNames.Items.Contains(lin.Trim(charsToTrim))) listBoxPlaceNames.Items.Add(lin.Trim(charsToTrim));
                    }
                }

                var compareThis = textBoxPlaceName.Text.Trim(charsToTrim);
                var k = compareThis.IndexOf(",");

                if (k == -1)
                    k = compareThis.Length;

                // Only the text before the first comma is used for the plain search.
                string searchInput = compareThis.Substring(0, k);

                // if there are periods in the name, search just gets messed up. replace periods with empty. 

                searchInput = searchInput.Replace(".", "");

                var c = searchInput.Length;
                //extra count safety
                var c1 = 0;

                // The prefix shrinks by one character per pass, e.g. "Springfield", then
                // "Springfiel", and so on. Passes stop at 10 counted results, at a length of 1, or
                // after 12 passes.
                while (count < 10 && c > 1 && c1 < 12) {
                    c1++;
                    var search = searchInput.Substring(0, c--).Trim();
                    if (search.Length > 1) {
                        var places = _pauth.FindPlaces(search);

                        if (places != null && places.Count > 0)
                            foreach (var pl in places) {
                                var p = pl.ToString();
                                count++;
                                if (!listBoxPlaceNames.Items.Contains(p.Trim(charsToTrim)) && !string.IsNullOrEmpty(p))
                                    listBoxPlaceNames.Items.Add(p.Trim(charsToTrim));
                            }
                    }
                }

                // The best match is selected if it is listed. Otherwise it is added, but only when
                // it has a code. Because the list is sorted, its index is looked up again after
                // adding.
                if (!string.IsNullOrEmpty(name)) {
                    var f = false;
                    var index = -1;
                    index = listBoxPlaceNames.FindStringExact(name);
                    if (index != -1) {
                        f = true;
                        listBoxPlaceNames.SelectedIndex = index;
                    }
                    if (!f) if (pn.Code.HasValue) listBoxPlaceNames.Items.Add(name);

                    index = listBoxPlaceNames.FindStringExact(name);
                    if (index != -1)
                        listBoxPlaceNames.SelectedIndex = index;
                }
            }

            // Runs whether or not the authority was initialized, so a wait cursor set by a caller
            // never stays on.
            Cursor = Cursors.Default;
        }

        public PlaceNameInputDialog() {
            InitializeComponent();
            statusIcon.BackgroundImage = GlobalResources.place_unknown_lrg;
            buttonDown.Image = GlobalResources.ArrowMoveDn;
            buttonUp.Image = GlobalResources.ArrowMoveUp;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            // Each dialog has its own authority instance.
            _pauth = new PlaceAuthority();
        }

        /// <summary>
        /// F1 opens the dialog's help topic whatever the base handling returned, and the key is
        /// reported as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            var retVal = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1) {
                btnHelp_Click(null, null);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// This only ever enables Accept. SearchForPlaces disables it again when it clears the
        /// list.
        /// </summary>
        private void listBoxPlaceNames_SelectedIndexChanged(object sender, EventArgs e) {
            if (listBoxPlaceNames.SelectedItems.Count > 0)
                buttonAccept.Enabled = true;
        }

        private void buttonSearch_Click(object sender, EventArgs e) {
            if (textBoxPlaceName.Text.Length > 0) {
                Cursor = Cursors.WaitCursor;
                buttonAccept.Enabled = false;
                SearchForPlaces();
            }
        }

        private void buttonAccept_Click(object sender, EventArgs e) {
            if (_pauth.Initialized) {
                // When a detail is given, the entry is rebuilt with it and its code is negated,
                // e.g. 42 becomes -42. SetupPlaceOptions treats a code below -1 as this detailed
                // form.
                _placeName = _pauth.FindMatch(listBoxPlaceNames.SelectedItems[0].ToString()).Name;
                var det = textBoxPlaceNameDetail.Text.Trim(charsToTrim);

                if (!string.IsNullOrEmpty(det)) {
                    int? code = _placeName.Code == null ? (int?)null : -_placeName.Code.Value;
                    _placeName = new PlaceName(_placeName.Country, _placeName.Geo1, _placeName.Geo2, _placeName.Geo3, det, code, null, null);
                }
            }

            // The button also carries DialogResult.OK from the designer; setting it here also
            // covers the call from a double-click.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnHelp_Click(object sender, EventArgs e) {
            // Show the help
            HelpUtility.ShowHelp(
                helpProvider.HelpNamespace,
                helpProvider.GetHelpNavigator(this),
                helpProvider.GetHelpKeyword(this)
            );
        }

        /// <summary>
        /// Also handles TextChanged of the detail box. Down needs detail text to move; Up and
        /// Search need name text.
        /// </summary>
        private void textBoxPlaceName_TextChanged(object sender, EventArgs e) {
            buttonSearch.Enabled = textBoxPlaceName.Text.Length > 0;
            buttonDown.Enabled = textBoxPlaceNameDetail.Text.Length > 0;
            buttonUp.Enabled = textBoxPlaceName.Text.Length > 0;
        }

        private void textBoxPlaceName_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                // Marked handled so Return starts a search and goes no further.
                e.Handled = true;

                if (textBoxPlaceName.Text.Length > 0) {
                    Cursor = Cursors.WaitCursor;
                    buttonAccept.Enabled = false;
                    SearchForPlaces();
                }
            }
        }

        private void listBoxPlaceNames_KeyDown(object sender, KeyEventArgs e) {
            // Return accepts straight from the list, using the selected item, or the typed name
            // when nothing is selected. The detail handling matches buttonAccept_Click.
            if (e.KeyCode == Keys.Return)
                if (textBoxPlaceName.Text.Length > 0) {
                    e.Handled = true;
                    if (_pauth.Initialized) {
                        if (listBoxPlaceNames.SelectedItems.Count > 0)
                            _placeName = _pauth.FindMatch(listBoxPlaceNames.SelectedItems[0].ToString()).Name;
                        else
                            _placeName = _pauth.FindMatch(textBoxPlaceName.Text.ToString()).Name;
                        var det = textBoxPlaceNameDetail.Text.Trim(charsToTrim);
                        if (!string.IsNullOrEmpty(det)) {
                            int? code = _placeName.Code == null ? (int?)null : -_placeName.Code.Value;
                            _placeName = new PlaceName(_placeName.Country, _placeName.Geo1, _placeName.Geo2, _placeName.Geo3, det, code, null, null);
                        }
                    }

                    DialogResult = DialogResult.OK;
                    Close();
                }
        }

        private void listBoxPlaceNames_MouseDoubleClick(object sender, MouseEventArgs e) {
            // Routed through the Accept button so the same conversion and close logic applies.
            if (listBoxPlaceNames.SelectedItems.Count != 0) buttonAccept.PerformClick();
        }

        private void btnIgnore_Click(object sender, EventArgs e) {
            // The button's DialogResult is OK, so the caller sees OK and should check Ignore to
            // tell it from a real acceptance.
            _ignore = true;
        }

        /// <summary>
        /// Moves the last comma part of the detail to the front of the name. For example, detail
        /// "Ward 3, St Mary" and name "Boston, MA" become "Ward 3" and "St Mary, Boston, MA".
        /// </summary>
        private void buttonDown_Click(object sender, EventArgs e) {
            if (textBoxPlaceNameDetail.Text.Length > 0) {
                var toDetail = string.Empty;
                var toOriginal = string.Empty;
                var detailStr = textBoxPlaceNameDetail.Text.Split(',');
                var originalStr = textBoxPlaceName.Text.Split(',');


                if (detailStr.Length > 0) {
                    for (var index = 0; index < detailStr.Length - 1; index++) {
                        if (!string.IsNullOrEmpty(detailStr[index])) {
                            if (!string.IsNullOrEmpty(toDetail))
                                toDetail = toDetail + ", ";

                            toDetail = toDetail + detailStr[index].Trim();
                        }
                    }

                    // The last part is placed first so it leads the rebuilt name.
                    toOriginal = toOriginal + detailStr[detailStr.Length - 1].Trim();

                    for (var index = 0; index < originalStr.Length; index++) {
                        if (!string.IsNullOrEmpty(originalStr[index])) {
                            if (!string.IsNullOrEmpty(toOriginal))
                                toOriginal = toOriginal + ", ";

                            toOriginal = toOriginal + originalStr[index].Trim();
                        }
                    }

                    textBoxPlaceNameDetail.Text = toDetail;
                    textBoxPlaceName.Text = toOriginal;

                    if (string.IsNullOrEmpty(toOriginal))
                        listBoxPlaceNames.Items.Clear();

                    SearchForPlaces();
                }
            }
        }

        /// <summary>
        /// Reverses buttonDown_Click by moving the first comma part of the name to the end of the
        /// detail. For example, name "St Mary, Boston, MA" and detail "Ward 3" become "Boston, MA"
        /// and "Ward 3, St Mary".
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e) {
            if (textBoxPlaceName.Text.Length > 0) {
                var toDetail = string.Empty;
                var toOriginal = string.Empty;
                var detailStr = textBoxPlaceNameDetail.Text.Split(',');
                var originalStr = textBoxPlaceName.Text.Split(',');

                if (originalStr.Length > 0) {
                    // Starts at 1 because part 0 is the one being moved.
                    for (var index = 1; index < originalStr.Length; index++) {
                        if (!string.IsNullOrEmpty(originalStr[index])) {
                            if (!string.IsNullOrEmpty(toOriginal))
                                toOriginal = toOriginal + ", ";

                            toOriginal = toOriginal + originalStr[index].Trim();
                        }
                    }

                    for (var index = 0; index < detailStr.Length; index++) {
                        if (!string.IsNullOrEmpty(detailStr[index])) {
                            if (!string.IsNullOrEmpty(toDetail))
                                toDetail = toDetail + ", ";

                            toDetail = toDetail + detailStr[index].Trim();
                        }
                    }

                    if (!string.IsNullOrEmpty(toDetail))
                        toDetail = toDetail + ", ";

                    // Added after the existing detail parts so repeated presses keep the moved
                    // parts in their original order.
                    toDetail = toDetail + originalStr[0].Trim();

                    textBoxPlaceNameDetail.Text = toDetail;
                    textBoxPlaceName.Text = toOriginal;

                    if (string.IsNullOrEmpty(toOriginal))
                        listBoxPlaceNames.Items.Clear();

                    // The search runs on the shortened name, so the candidates move up one level.
                    SearchForPlaces();
                }
            }
        }
    }
}
