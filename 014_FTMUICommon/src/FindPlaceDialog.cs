/*
 * A Windows Forms user control, hosted as a modal, resizable window, that lets the user pick one
 * place from a virtual list view and confirm it with OK. On load the injected presenter is asked
 * for the place IDs. The list itself is installed through RefreshPlaceList, which may be called
 * off the UI thread and is then marshalled with BeginInvoke. Rows are drawn on demand by resolving
 * each ID through the presenter. Typing in the find box jumps to the first matching name by binary
 * search, while the previous and next buttons scan linearly from the current row.
 * SelectListViewItem keeps _PlaceSelected, _selectedIndex, the OK button and the list's highlight
 * in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using FTM.Shared;
using TaldaTor.Shared;

using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using System.Drawing;

namespace FTM.UI.Common
{
    /// <summary>
    /// Shows the interface for finding a Place.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPartAttribute]
    public class FindPlaceDialog : UserControl, IFindPlaceDialog, ISmartPartInfoProvider
    {
        /// <summary>
        /// Signature used to post InnerRefreshPlaceList back onto the UI thread with BeginInvoke.
        /// </summary>
        public delegate void RefreshPlaceListDelegate(List<PlaceID> PlaceList);

        #region private attributes
        /// <summary>
        /// The place currently highlighted, which callers read through PlaceSelected; Cancel sets
        /// it to null.
        /// </summary>
        private IPlace _PlaceSelected;
        /// <summary>
        /// The place the caller preset through PlaceSelected. SelectListViewItem disables OK while
        /// this same instance is highlighted, so an unchanged choice cannot be confirmed.
        /// </summary>
        private IPlace _originalSelection;
        private string _title;

        // We'll ignore all of the events when we are
        // initializing this control.
        private bool _initializing = false;
        /// <summary>
        /// Row last chosen through SelectListViewItem, starting at 0; RetrieveVirtualItem uses it
        /// to mark a regenerated row as selected.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// Place IDs behind the virtual list, in display order; null until the first refresh. The
        /// type-ahead binary search only finds names correctly if this order is ascending by
        /// upper-cased name.
        /// </summary>
        private List<PlaceID> _PlaceList;
        /// <summary>
        /// Supplies the place list and resolves each PlaceID to an IPlace; it must be injected
        /// before Load runs.
        /// </summary>
        private FindPlaceDialogPresenter _presenter;
        #endregion private attributes

        #region designer fields
        /// <summary>
        /// Designer container, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListView lstPlace;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripLabel tsbLabel;
        private System.Windows.Forms.ToolStripTextBox txtFind;
        private System.Windows.Forms.ToolStripButton tsbFindPrev;
        private System.Windows.Forms.ToolStripButton tsbFindNext;
        private System.Windows.Forms.HelpProvider helpProvider;
        #endregion designer fields

        #region constructor
        /// <summary>
        /// The constructor does all of the UI initialization needed.
        /// </summary>
        public FindPlaceDialog()
        {
            // This is so we don't execute the event handlers
            // until we are done intitializing.
            _initializing = true;

            // Runs while _initializing is true, so SizeChanged raised during layout neither
            // resizes the column nor reads Parent, which is not yet set.
            InitializeComponent();

            // The navigation images come from shared resources rather than the designer resource
            // file.
            tsbFindPrev.Image = GlobalResources.NavStackBackButton;
            tsbFindNext.Image = GlobalResources.NavStackForwardButton;

            // Stored on the help provider so btnHelp_Click can read it back as HelpNamespace.
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            _initializing = false;
        }
        #endregion constructor

        /// <summary>
        /// F1 always opens help and reports the key as handled, whatever the base class returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // The base runs first so other command keys, such as the accept and cancel keys, are
            // still processed.
            var ret = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1) 
            { 
                btnHelp_Click(null, null); 
                ret = true;
            }
            return ret;
        }

        #region public properties
        /// <summary>
        /// This sets the Presenter connected with the View
        /// </summary>
        [CreateNew]
        public FindPlaceDialogPresenter Presenter
        {
            // Setter only. [CreateNew] makes ObjectBuilder build a fresh presenter for this
            // dialog, and assigning View gives that presenter a reference back to this view.
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Return the selected Place.
        /// </summary>
        public IPlace PlaceSelected
        {
            get { return _PlaceSelected; }
            // Setting also records the baseline for the OK button; selections made inside the
            // dialog change only _PlaceSelected.
            set { _PlaceSelected = _originalSelection = value; }
        }

        /// <summary>
        /// This can be used to set the title.
        /// </summary>
        public string TitleText
        {
            get
            {
                // Read only by GetSmartPartInfo, so it must be set before the workspace asks for
                // the window info.
                return _title;
            }
            set
            {
                // Null or empty means GetSmartPartInfo falls back to the default localized title.
                _title = value;
            }
        }
        #endregion public properties

        #region ISmartPartInfoProvider members
        /// <summary>
        /// This needed to make us show up in an IView 
        /// region inside the shell.  (Otherwise, we'd
        /// have to use the WorkItem.SmartParts.AddNew 
        /// method, which just feels uncomfortable to me!)
        /// 
        /// This is found in the SCSF QuickStart:
        /// SCSF-QuickStarts-2.0.2\ModularContainerStage2\EmployeeSample
        /// 
        /// </summary>
        /// <param name="smartPartInfoType"></param>
        /// <returns></returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo info;

            // Taken when the requested type is WindowSmartPartInfo or one of its base types or
            // interfaces. The Keys entries pass extra form settings to the window workspace.
            if (smartPartInfoType.IsAssignableFrom(typeof(WindowSmartPartInfo)))
            {
                WindowSmartPartInfo winInfo = new WindowSmartPartInfo();
                winInfo.Modal = true;
                winInfo.ControlBox = true;
                winInfo.MinimizeBox = false;
                winInfo.MaximizeBox = true;
                // Size comes from user settings, which FindPlaceDialog_SizeChanged writes, so the
                // window reopens at its last size.
                winInfo.Width = Properties.Settings.Default.FindPlaceDialogWidth;
                winInfo.Height = Properties.Settings.Default.FindPlaceDialogHeight;
                winInfo.Keys["AcceptButton"] = this.btnOK;
                winInfo.Keys["CancelButton"] = this.btnCancel;
                winInfo.Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
                winInfo.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
                winInfo.Keys["ShowInTaskBar"] = false;
                // Minimum for the host window; the control's own minimum, set in
                // InitializeComponent, is 400 by 250.
                winInfo.Keys["MinimumSize"] = new System.Drawing.Size(450, 300);
                winInfo.Keys["SizeGripStyle"] = SizeGripStyle.Show;
                winInfo.Keys["ShowIcon"] = false;
                info = winInfo;
            }
            else
            {
                // Any other requested type is created through its parameterless constructor and
                // gets only the description and title below.
                info = Activator.CreateInstance(smartPartInfoType) as ISmartPartInfo;
            }

            info.Description = "";
            // A title set through TitleText wins; otherwise the shared localized dialog title is
            // used.
            if (string.IsNullOrEmpty(_title))
            {
                info.Title = GlobalStrings.FindPlaceDialogTitle;
            }
            else
            {
                info.Title = _title;
            }

            return info;
        }
        #endregion ISmartPartInfoProvider members

        #region private methods
        /// <summary>
        /// Shows a wait cursor while the presenter builds the list. The returned list is only
        /// checked for emptiness, to disable OK; the rows themselves arrive through
        /// RefreshPlaceList.
        /// </summary>
        private async void FindPlaceDialog_Load(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            List<PlaceID> list = await _presenter.GetPlaceList();
            if (list.Count == 0)
                btnOK.Enabled = false;

            // Runs after the await on the UI thread, because the WinForms synchronization context
            // resumes the method there.
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// MultiSelect is off, so the first selected index is the only one.
        /// </summary>
        private void lstPlace_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Select the Place with the new index and
            // update the display.
            if (lstPlace.SelectedIndices.Count > 0)
                SelectListViewItem(lstPlace.SelectedIndices[0]);
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through IFindPlaceDialog.
        /// When posted with BeginInvoke, it returns before the list is actually refreshed.
        /// </summary>
        void IFindPlaceDialog.RefreshPlaceList(List<PlaceID> PlaceList)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RefreshPlaceListDelegate(InnerRefreshPlaceList), new object[] { PlaceList });
                return;
            }

            InnerRefreshPlaceList(PlaceList);
        }

        /// <summary>
        /// Must run on the UI thread. It swaps the backing list, resizes the virtual list,
        /// reselects the current place and updates the count label.
        /// </summary>
        private void InnerRefreshPlaceList(List<PlaceID> PlaceList)
        {
            _PlaceList = PlaceList;
            // This occasionally dies if the user closes a dialog too soon, but this way it
            // doesn't fatal the application. It gets cleaned up after the process dies anyway.
            try
            {
                // A null list shows as zero rows. An exception while setting the size is swallowed
                // so the rest of the refresh still runs.
                lstPlace.VirtualListSize = _PlaceList == null ? 0 : _PlaceList.Count;
            }
            catch (Exception)
            {
            }
            if (_PlaceList.Count != 0)
            {
                int index = 0;
                // FindPlace returns _PlaceList.Count when the place is not in the new list.
                // SelectListViewItem ignores that out-of-range index, so nothing is selected and
                // OK keeps its state.
                if (_PlaceSelected != null)
                {
                    index = FindPlace(_PlaceSelected);
                    SelectListViewItem(index);

                }
            }
            // Shows the localized word and the row count, for example "Place: 12" when twelve IDs
            // were loaded.
            lblCount.Text = string.Format(string.Format("{0}: {1}", GlobalStrings.Place, lstPlace.VirtualListSize.ToString()));
        }

        /// <summary>
        /// VirtualListView event handler that provides the logic for how to
        /// renders each item from the underlying list.
        /// </summary>
        private void lstPlace_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Called by the ListView for each row it needs, so names are resolved through the
            // presenter at paint time rather than stored.
            IPlace Place = _presenter.GetPlace(_PlaceList[e.ItemIndex]);

            e.Item = new ListViewItem(Place.ToString());
            // Restores the highlight on the row recorded by SelectListViewItem when the ListView
            // asks for it again.
            e.Item.Selected = e.ItemIndex == _selectedIndex;
        }

        /// <summary>
        /// Linear scan using Equals. It returns the first matching index, _PlaceList.Count when
        /// nothing matches, and 0 when the list is null.
        /// </summary>
        private int FindPlace(IPlace PlaceToFind)
        {
            int index = 0;
            if (_PlaceList != null)
            {
                foreach (PlaceID Place in _PlaceList)
                {
                    if (_presenter.GetPlace(Place).Equals(PlaceToFind))
                        break;
                    index++;
                }
            }
            return index;
        }

        /// <summary>
        /// Type-ahead: on each change the whole list is binary-searched for the first name starting
        /// with the text. Setting Selected raises SelectedIndexChanged, which goes through
        /// SelectListViewItem. Focus is put back on the find box so typing can continue.
        /// </summary>
        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            if (_PlaceList != null && _PlaceList.Count != 0)
            {
                if (_PlaceList.Count != 0)
                {
                    // Empty text makes the search return -1, so clearing the box leaves the
                    // selection alone.
                    int intFoundAt = FindPlaceByNameBinary(_PlaceList, txtFind.Text, 0, _PlaceList.Count - 1);
                    if (0 <= intFoundAt && intFoundAt < _PlaceList.Count)
                    {
                        lstPlace.Items[intFoundAt].Selected = true;
                        lstPlace.EnsureVisible(intFoundAt);
                    }
                }
            }
            txtFind.Focus();
        }

        /// <summary>
        /// Needs a current selection. The scan starts one row above it and moves upward; from row 0
        /// the start is -1, so nothing changes.
        /// </summary>
        private void btnFindPrev_Click(object sender, EventArgs e)
        {
            // If there are entries in the list.
            if (_PlaceList != null && _PlaceList.Count != 0)
            {
                if (_PlaceList.Count != 0 && lstPlace.SelectedIndices.Count != 0)
                {
                    int intFoundAt = lstPlace.SelectedIndices[0];
                    intFoundAt = FindPlaceByNameLinear(_PlaceList, txtFind.Text, --intFoundAt, true);
                    if (0 <= intFoundAt && intFoundAt < _PlaceList.Count)
                    {
                        lstPlace.Items[intFoundAt].Selected = true;
                        lstPlace.EnsureVisible(intFoundAt);
                    }
                }
            }
        }

        /// <summary>
        /// Scans downward from the row below the selection; from the last row the start equals
        /// Count and nothing changes.
        /// </summary>
        private void btnFindNext_Click(object sender, EventArgs e)
        {
            // If there are entries in the list.
            if (_PlaceList != null && _PlaceList.Count != 0)
            {
                if (_PlaceList.Count != 0 && lstPlace.SelectedIndices.Count != 0)
                {
                    int intFoundAt = lstPlace.SelectedIndices[0];
                    intFoundAt = FindPlaceByNameLinear(_PlaceList, txtFind.Text, ++intFoundAt, false);
                    if (0 <= intFoundAt && intFoundAt < _PlaceList.Count)
                    {
                        lstPlace.Items[intFoundAt].Selected = true;
                        lstPlace.EnsureVisible(intFoundAt);
                    }
                }
            }
        }

        /// <summary>
        /// Compares upper-cased prefixes over min(name length, text length) characters. For
        /// example, text "bath" matches "Bathurst", and the shorter name "Bath" also matches text
        /// "Bathurst". Returns -1 when the text is empty or no row matches in range.
        /// </summary>
        private int FindPlaceByNameLinear(List<PlaceID> placeList, string nameFind, int startIndex, bool reverseSearch)
        {
            int foundAt = -1;
            if (!string.IsNullOrEmpty(nameFind))
            {
                int index = startIndex;
                while (0 <= index && index < placeList.Count)
                {
                    string placeName = _presenter.GetPlace(placeList[index]).Name.ToString();
                    int checkLen = Math.Min(placeName.Length, nameFind.Length);
                    string findPrefix = nameFind.Substring(0, checkLen).ToUpper();
                    if (placeName.Substring(0, checkLen).ToUpper().Equals(findPrefix))
                    {
                        foundAt = index;
                        break;
                    }
                    index += reverseSearch ? -1 : 1;
                }
            }
            return foundAt;
        }

        /// <summary>
        /// Recursive binary search over rows topIndex to bottomIndex for a name whose upper-cased
        /// prefix equals the upper-cased text. On a hit it walks back to the earliest adjacent row
        /// with the same prefix. It returns -1 when nothing matches.
        /// </summary>
        private int FindPlaceByNameBinary(List<PlaceID> placeList, string name, int topIndex, int bottomIndex)
        {
            int foundAt = -1;
            if (!string.IsNullOrEmpty(name))
            {
                // Midpoint of the current range; for rows 0 to 9 this checks row 4.
                int indexToCheck = (topIndex + bottomIndex) / 2;
                // A stale range that now extends past the list ends the search with -1.
                if (indexToCheck >= placeList.Count)
                    // This shouldn't happen - usually caused by user moving the dialog
                    // while searching.
                    return foundAt;

                // We have to do a case insensitive compare.
                IPlace PlaceToCheck = _presenter.GetPlace(placeList[indexToCheck]);
                if (null != PlaceToCheck)
                {
                    string nameCheck = PlaceToCheck.Name.ToString().ToUpper();
                    string nameFind = name.ToUpper();

                    // We want to make sure the name to check is the same length as the name find
                    nameFind = name.ToUpper();
                    // Cuts the candidate to the text's length so only the prefix is compared;
                    // "SPRINGFIELD" against "SPR" becomes "SPR", while a shorter candidate is
                    // compared whole.
                    if (nameFind.Length < nameCheck.Length)
                        nameCheck = nameCheck.Substring(0, nameFind.Length);

                    // CompareTo is culture-sensitive; the switch below handles only the results
                    // -1, 0 and 1.
                    int comparisonResult = nameCheck.CompareTo(nameFind);
                    switch (comparisonResult)
                    {
                        // The candidate sorts before the text, so the search continues from the
                        // midpoint down to bottomIndex. When the midpoint is an end, for rows 3
                        // and 4 the midpoint is 3, so only row 4 is checked next; a one-row range
                        // ends with -1.
                        case -1:
                            if (indexToCheck != topIndex && indexToCheck != bottomIndex)
                                foundAt = FindPlaceByNameBinary(placeList, nameFind, indexToCheck, bottomIndex);
                            // When we have two elements, and the top one is lower
                            else if ((topIndex + 1) == bottomIndex)
                                foundAt = FindPlaceByNameBinary(placeList, nameFind, bottomIndex, bottomIndex);
                            break;
                        // A hit walks upward while the previous rows share the prefix. If rows 5
                        // to 7 start with "SPR" and row 7 was hit, the walk stops at row 4 and
                        // returns 5.
                        case 0:
                            // We are greater than the string we are searching for, so
                            // progress upward until the strings don't compare anymore.
                            for (int index = indexToCheck - 1; 0 <= index; --index)
                            {
                                // We have to do a case insensitive compare.
                                PlaceToCheck = _presenter.GetPlace(placeList[index]);
                                nameCheck = PlaceToCheck.Name.ToString().ToUpper();

                                // We want to make sure the name to check is the same length as the name find
                                if (nameFind.Length < nameCheck.Length)
                                    nameCheck = nameCheck.Substring(0, nameFind.Length);

                                if (!nameCheck.Equals(nameFind))
                                {
                                    indexToCheck = index + 1;
                                    break;
                                }
                                indexToCheck = index;
                            }
                            foundAt = indexToCheck;
                            break;
                        // The candidate sorts after the text, so the search continues from
                        // topIndex to the midpoint. With two rows left, only the top row is
                        // checked; with one row, the search ends with -1.
                        case 1:
                            if (indexToCheck != topIndex && indexToCheck != bottomIndex)
                                foundAt = FindPlaceByNameBinary(placeList, name, topIndex, indexToCheck);
                            // When we have two elements, and the bottom one is lower
                            else if (topIndex == (bottomIndex - 1))
                                foundAt = FindPlaceByNameBinary(placeList, name, topIndex, topIndex);
                            break;
                    }
                }
            }
            return foundAt;
        }

        /// <summary>
        /// Indices outside the list are ignored, including the Count returned by FindPlace when no
        /// place matches.
        /// </summary>
        private void SelectListViewItem(int index)
        {
            // make sure the index is within the boundaries of the list.
            if (0 <= index && index < _PlaceList.Count)
            {
                // On IPlace, == compares references, so an equal but different instance of the
                // preset place still enables OK.
                if ((_originalSelection != null)
                  && _originalSelection == _presenter.GetPlace(_PlaceList[index]))
                {
                    btnOK.Enabled = false;
                }
                else
                {
                    btnOK.Enabled = true;
                }
                _PlaceSelected = _presenter.GetPlace(_PlaceList[index]);
                // Selecting the row again raises SelectedIndexChanged again (under Mono every time),
                // whose handler comes back here.
                if (!lstPlace.Items[index].Selected)
                    lstPlace.Items[index].Selected = true;
                // Keeps keyboard navigation starting from the chosen row.
                lstPlace.FocusedItem = lstPlace.Items[index];

                // If the ListView used to have focus then we don't want to shift 
                // the scroll bar.
                if (!lstPlace.Focused)
                {
                    // move the scrollbar up to three lines above the selected
                    // item, if possible.
                    if (lstPlace.VirtualListSize > 6 && index > 2)
                        lstPlace.TopItem = lstPlace.Items[index - 3];
                    // else move it to the bottom.
                    else
                        lstPlace.TopItem = lstPlace.Items[0];
                }

                // Recorded last so RetrieveVirtualItem highlights the new row on its next repaint.
                _selectedIndex = index;
            }
        }

        /// <summary>
        /// Double-click behaves exactly like pressing OK.
        /// </summary>
        private void lstPlace_DoubleClick(object sender, EventArgs e)
        {
            btnOK_Click(this, null);
        }


        /// <summary>
        /// Skipped during construction. The column fills the list minus the vertical scrollbar and
        /// 4 pixels. The host window's size is saved for GetSmartPartInfo to read next time.
        /// </summary>
        private void FindPlaceDialog_SizeChanged(object sender, EventArgs e)
        {
            if (_initializing == false)
            {
                colName.Width = lstPlace.Width -
                    SystemInformation.VerticalScrollBarWidth - 4;

                Properties.Settings.Default.FindPlaceDialogWidth = Parent.Width;
                Properties.Settings.Default.FindPlaceDialogHeight = Parent.Height;
            }
        }

        /// <summary>
        /// The place is re-read from the list's current selection. Setting the host form's
        /// DialogResult to OK closes the modal window; with no row selected, nothing happens.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstPlace.SelectedIndices.Count != 0)
            {
                _PlaceSelected = _presenter.GetPlace(_PlaceList[lstPlace.SelectedIndices[0]]);
                (Parent as Form).DialogResult = btnOK.DialogResult;
            }
        }

        /// <summary>
        /// Clears the result so a caller reading PlaceSelected after Cancel gets null.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _PlaceSelected = null;
        }

        /// <summary>
        /// Opens help with the namespace, navigator and keyword stored on the help provider for
        /// this control.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this),
                this.helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Up and Down in the find box move the selection one row, stopping at the ends. The text
        /// is cleared first, so the TextChanged search with empty text finds nothing and does not
        /// jump back.
        /// </summary>
        private void tstFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (lstPlace.SelectedIndices.Count > 0)
            {
                int foundAt = lstPlace.SelectedIndices[0];

                // Down Arrow.
                if (e.KeyValue == 40 && foundAt < lstPlace.Items.Count - 1)
                {
                    txtFind.Text = "";
                    lstPlace.Items[foundAt + 1].Selected = true;
                }
                // Up Arrow
                else if (e.KeyValue == 38 && foundAt > 0)
                {
                    txtFind.Text = "";
                    lstPlace.Items[foundAt - 1].Selected = true;
                }
            }
        }
        #endregion private methods

        /// <summary>
        /// Disposes the designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer-built layout. VirtualMode makes every row come from
        /// lstPlace_RetrieveVirtualItem, and the handlers for list, find box, buttons, Load and
        /// SizeChanged are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindPlaceDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lstPlace = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.lblCount = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbLabel = new System.Windows.Forms.ToolStripLabel();
            this.txtFind = new System.Windows.Forms.ToolStripTextBox();
            this.tsbFindPrev = new System.Windows.Forms.ToolStripButton();
            this.tsbFindNext = new System.Windows.Forms.ToolStripButton();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lstPlace
            // 
            resources.ApplyResources(this.lstPlace, "lstPlace");
            this.lstPlace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName});
            this.lstPlace.FullRowSelect = true;
            this.lstPlace.HideSelection = false;
            this.lstPlace.MultiSelect = false;
            this.lstPlace.Name = "lstPlace";
            this.lstPlace.ShowItemToolTips = true;
            this.lstPlace.UseCompatibleStateImageBehavior = false;
            this.lstPlace.View = System.Windows.Forms.View.Details;
            this.lstPlace.VirtualMode = true;
            this.lstPlace.SelectedIndexChanged += new System.EventHandler(this.lstPlace_SelectedIndexChanged);
            this.lstPlace.DoubleClick += new System.EventHandler(this.lstPlace_DoubleClick);
            this.lstPlace.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lstPlace_RetrieveVirtualItem);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbLabel,
            this.txtFind,
            this.tsbFindPrev,
            this.tsbFindNext});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.TabStop = true;
            // 
            // tsbLabel
            // 
            this.tsbLabel.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.tsbLabel.Name = "tsbLabel";
            resources.ApplyResources(this.tsbLabel, "tsbLabel");
            // 
            // txtFind
            // 
            resources.ApplyResources(this.txtFind, "txtFind");
            this.txtFind.Name = "txtFind";
            this.txtFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tstFind_KeyDown);
            this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
            // 
            // tsbFindPrev
            // 
            this.tsbFindPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbFindPrev, "tsbFindPrev");
            this.tsbFindPrev.Name = "tsbFindPrev";
            this.tsbFindPrev.Click += new System.EventHandler(this.btnFindPrev_Click);
            // 
            // tsbFindNext
            // 
            this.tsbFindNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbFindNext, "tsbFindNext");
            this.tsbFindNext.Name = "tsbFindNext";
            this.tsbFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
            // 
            // FindPlaceDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lstPlace);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "FindPlaceDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.FindPlaceDialog_Load);
            this.SizeChanged += new System.EventHandler(this.FindPlaceDialog_SizeChanged);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
