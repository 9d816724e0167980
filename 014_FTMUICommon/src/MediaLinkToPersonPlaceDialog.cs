using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.Controls;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
  [ToolboxItem(false)]
  [SmartPart]
  public partial class MediaLinkToPersonPlaceDialog : UserControl, IMediaLinkToPersonPlaceDialog, ISmartPartInfoProvider
  {
    IFtmPersonSortedList _sortedPeopleList;
    bool _initializing;
    int _selectedIndex;
    IPerson _personSelected;
    bool bSelecting;

    MediaLinkToPersonPlaceDialogPresenter _presenter;

    #region Properties

    /// <summary>
    /// Presenter for communication with controller.
    /// </summary>
    [CreateNew]
    public MediaLinkToPersonPlaceDialogPresenter Presenter
    {
      set
      {
        _presenter = value;
        // The presenter is injected by the object builder; setting it also wires the presenter
        // back to this view.
        _presenter.View = this;
      }
    }

    /// <summary>
    /// Reference to the media containers
    /// </summary>
    public IList<IMedia> MediaItems { get; set; }

    /// <summary>
    /// The selected media container for linking
    /// </summary>
    public IMediaContainer MediaContainer { get; private set; }

    /// <summary>
    /// Select person to link or place
    /// </summary>
    public bool LinkPerson
    {
      set
      {
        rbtnLinkPerson.Checked = value;
        rbtnLinkPlace.Checked = !value;
      }
    }
    #endregion Properties

    #region Constructor

    public MediaLinkToPersonPlaceDialog()
    {
      // Suppresses saving the size during InitializeComponent, which raises SizeChanged.
      _initializing = true;
      InitializeComponent();

      // Set images for buttons
      btnFindPrev.Image = FTM.Shared.GlobalResources.NavStackBackButton;
      btnFindNext.Image = FTM.Shared.GlobalResources.NavStackForwardButton;

      this.helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();

      _initializing = false;
    } // constructor

    #endregion Constructor

    #region Event Handlers

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      bool processed = base.ProcessCmdKey(ref msg, keyData);
      if (keyData == Keys.F1)
      {
        // F1 always opens help, whatever the base class returned.
        btnHelp_Click(null, null);
        processed = true;
      }
      return processed;
    }


    /// <summary>
    /// Provide window specifics when used in WindowWorkItem
    /// </summary>
    /// <param name="smartPartInfoType"></param>
    /// <returns></returns>
    public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
    {
      ISmartPartInfo smartPartInfo;
      if (smartPartInfoType.IsAssignableFrom(typeof(Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo)))
      {
        Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo info = new Microsoft.Practices.SmartClient.Library.Workspaces.WindowSmartPartInfo();
        info.Modal = true;
        info.ControlBox = true;
        info.MinimizeBox = false;
        info.MaximizeBox = false;
        info.Width = FTM.Shared.Settings.Default.MediaLinkToPersonPlaceDialogSize.Width;
        info.Height = FTM.Shared.Settings.Default.MediaLinkToPersonPlaceDialogSize.Height;
        info.Keys["AcceptButton"] = this.btnOK;
        info.Keys["CancelButton"] = this.btnCancel;
        // The dialog cannot shrink below 650 x 400; the starting size comes from the stored user
        // setting.
        info.Keys["MinimumSize"] = new Size(650, 400);
        info.Keys["FormBorderStyle"] = FormBorderStyle.Sizable;
        info.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
        info.Keys["ShowInTaskBar"] = false;
        info.Keys["ShowIcon"] = false;
        smartPartInfo = info;
      }
      else
      {
        // Any other info type is created through its parameterless constructor, and only its title
        // and description are set.
        smartPartInfo = Activator.CreateInstance(smartPartInfoType) as ISmartPartInfo;
      }

      smartPartInfo.Description = string.Empty;
      smartPartInfo.Title = string.Empty;

      if (MediaItems != null)
      {
        if (MediaItems.Count == 1)
        {
          // A single media item is named in the title; two or more use a generic title.
          smartPartInfo.Title = string.Format(GlobalStrings.MediaLinkToDialogTitle, MediaItems[0].ToString());
        }
        else
        {
          smartPartInfo.Title = GlobalStrings.MediaLinkToMultipleDialogTitle;
        }
      }

      return smartPartInfo;
    } // GetSmartPartInfo

    /// <summary>
    /// Initialise person list and select the last linked person
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void MediaLinkToPersonPlaceDialog_Load(object sender, EventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;

      try
      {
        _sortedPeopleList = await _presenter.LoadPeople();

        // Load failures are swallowed; a null list leaves the virtual list empty.
        lstPeople.VirtualListSize = _sortedPeopleList?.Count ?? 0;
      }
      catch (Exception)
      {
      }

      // Find and select the last person that was linked
      if ((_sortedPeopleList?.Count ?? 0) != 0)
      {
        int index = 0;
        IPerson personLastLinked = _presenter.LastPersonLinked;
        // Person IDs are cast to int because the sorted list is keyed by int ID.
        if (personLastLinked != null && _sortedPeopleList.Contains((int)personLastLinked.ID))
        {
          index = _sortedPeopleList.IndexOf((int)personLastLinked.ID);
        }

        lstPeople.SelectedIndices.Clear();
        // With no record of the last linked person, the first person in the list is selected.
        lstPeople.SelectedIndices.Add(index);
      }

      this.Cursor = Cursors.Default;
    }  // MediaLinkToPersonPlaceDialog_Load

    /// <summary>
    /// EventHandler when radio button is checked / unchecked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void rbtnLinkPerson_CheckedChanged(object sender, EventArgs e)
    {
      lstPeople.Visible = true;
      lstPlaces.Visible = false;

      panelFactSource.Enabled = true;

      // Link as media to the person and display message
      rbtnLinkOnly.Text = GlobalStrings.MediaLinkToPerson;

      rbtnLinkFact.Text = GlobalStrings.MediaLinkToPersonFact;
    } // rbtnLinkPerson_CheckedChanged

    /// <summary>
    /// EventHandler when radio button is checked / unchecked
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void rbtnLinkPlace_CheckedChanged(object sender, EventArgs e)
    {
      lstPeople.Visible = false;
      lstPlaces.Visible = true;

      panelFactSource.Enabled = false;

      // Link as media to place and display message
      rbtnLinkOnly.Text = GlobalStrings.MediaLinkToPlace;

      rbtnLinkFact.Text = GlobalStrings.MediaLinkToPlaceFact;
    } // rbtnLinkPlace_CheckedChanged

    /// <summary>
    /// Event handler when the selection in the person list changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void lstPeople_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (0 < lstPeople.SelectedIndices.Count)
      {
        SelectListViewItem(lstPeople.SelectedIndices[0]);
      }
      else
      {
        lstFacts.Items.Clear();
      }

      btnOK.Enabled = 0 < lstPeople.SelectedIndices.Count;
    } // lstPeople_SelectedIndexChanged

    /// <summary>
    /// Event handler looks for first item matching the 'find pattern'
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void txtFind_TextChanged(object sender, EventArgs e)
    {
      if (0 < lstPeople.VirtualListSize)
      {
        btnFindPrev.Enabled = (0 != txtFind.Text.Length);
        btnFindNext.Enabled = (0 != txtFind.Text.Length);

        int index = _sortedPeopleList.FindFirstIndexAmongName(txtFind.Text, _presenter.IsReverseNameUsed);
        if (-1 != index)
        {
          SelectListViewItem(index);
        }
      }

      // set focus to Find field
      txtFind.Focus();
    } // txtFind_TextChanged

    /// <summary>
    /// Event handler looks for previous item matching the 'find pattern'
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnFindPrev_Click(object sender, EventArgs e)
    {
      if (0 < lstPeople.VirtualListSize)
      {
        // The search starts one row before the current selection; Next starts one row after it, so
        // repeated presses step through the matches.
        int index = _sortedPeopleList.FindPrevIndexAmongName(txtFind.Text, _selectedIndex - 1, _presenter.IsReverseNameUsed);
        if (-1 != index)
        {
          SelectListViewItem(index);
        }
      }
    } // btnFindPrev_Click

    /// <summary>
    /// Event handler looks for next item matching the 'find pattern'
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnFindNext_Click(object sender, EventArgs e)
    {
      if (0 < lstPeople.VirtualListSize)
      {
        int index = _sortedPeopleList.FindNextIndexAmongName(txtFind.Text, _selectedIndex + 1, _presenter.IsReverseNameUsed);
        if (-1 != index)
        {
          SelectListViewItem(index);
        }
      }
    } // btnFindNext_Click

    /// <summary>
    /// Method handling selection of item in the listview
    /// </summary>
    /// <param name="index"></param>
    private void SelectListViewItem(int index)
    {
      // bSelecting guards against re-entry: selecting a row in lstPeople raises
      // SelectedIndexChanged, which calls back into this method; without the flag the fact list
      // would be rebuilt recursively.
      if ((false == bSelecting))
      {
        bSelecting = true;
        lstFacts.BeginUpdate();
        lstFacts.Items.Clear();

        // The lifted comparison is false when the list is null, so a failed or empty load leaves
        // the fact list cleared and the selection untouched.
        if ((0 <= index) && (index < _sortedPeopleList?.Count))
        {
          _personSelected = _sortedPeopleList[index];

          // Mark the special item
          lstPeople.Items[index].Selected = true;

          // Store index
          _selectedIndex = index;

          // Don't jump the list view when focus
          if (false == this.lstPeople.Focused)
          {
            // Set first person in selected visible range is set some items above the selected person
            if ((6 < lstPeople.VirtualListSize) && (2 < index))
            {
              // Scrolls so the selected person sits three rows below the top, e.g. index 10 puts
              // row 7 at the top; lists of six or fewer, or indices 0 to 2, scroll to the first
              // row.
              lstPeople.TopItem = lstPeople.Items[index - 3];
            }
            else
            {
              lstPeople.TopItem = lstPeople.Items[0];
            }
          }

          foreach (IFact fact in _personSelected.Facts.GetAll())
          {
            AddFactToList(fact);
          }

          // Add all facts from the relationships
          IList<IRelationship> relationships = _personSelected.GetRelationships(false);
          foreach (IRelationship relationship in relationships)
          {
            foreach (IFact fact in relationship.Facts.GetAll())
            {
              AddFactToList(fact);
            }
          }

          colFact.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
          colFact.Width += 4;
          // The fact column is capped at half the usable width, e.g. a 404 px list with a 17 px
          // scrollbar caps it at (404 - 17 - 4) / 2 = 191.
          if (colFact.Width > (lstFacts.Width - SystemInformation.VerticalScrollBarWidth - 4) / 2)
          {
            colFact.Width = (lstFacts.Width - SystemInformation.VerticalScrollBarWidth - 4) / 2;
          }
          // The date column takes the width left after the fact column, so it must be recomputed
          // after colFact is resized; sender and args are unused.
          lstFacts_SizeChanged(null, null);

          // Select the first item
          if (0 != lstFacts.Items.Count)
          {
            lstFacts.Items[0].Selected = true;
            lstFacts.EnsureVisible(0);
          }
        }

        lstFacts.EndUpdate();
        bSelecting = false;
      }
    } // SelectListViewItem

    private void AddFactToList(IFact fact)
    {
      ListViewItem item = lstFacts.Items.Add(fact.Type.ToString());
      item.SubItems.Add(fact.ToString());
      item.Tag = fact;
      item.ToolTipText = string.Format("{0}: {1}", fact.Type, fact).ToToolTip();
    } // AddFactToList

    /// <summary>
    /// Event handler to provide listview with values when in virtualmode
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void lstPeople_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
    {
      if (_sortedPeopleList == null)
        return;

      // Called only for indices below VirtualListSize, which is set from this list's count.
      IPerson person = _sortedPeopleList[e.ItemIndex];

      e.Item = new ListViewItem(person.ToString("R"));
      // People with no birth fact or no birth date show an empty date cell.
      e.Item.SubItems.Add(person.Birth?.Date != null ? person.Birth.Date.ToString() : string.Empty);
    } // lstPeople_RetrieveVirtualItem

    /// <summary>
    /// EventHandler when "rbtnLinkPersonOnly" is pressed 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void rbtnLinkPersonOnly_CheckedChanged(object sender, EventArgs e)
    {
      lstFacts.Enabled = false;
      btnOK.Enabled = 0 < lstPeople.SelectedIndices.Count;
    } // rbtnLinkPersonOnly_CheckedChanged

    /// <summary>
    /// EventHandler when "rbtnLinkPersonFact" is pressed 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void rbtnLinkPersonFact_CheckedChanged(object sender, EventArgs e)
    {
      lstFacts.Enabled = true;
      // Linking to a fact needs both a person and a fact selected before OK is enabled.
      btnOK.Enabled = (0 < lstPeople.SelectedIndices.Count && 0 < lstFacts.SelectedIndices.Count);
    } // rbtnLinkPersonFact_CheckedChanged

    /// <summary>
    /// Save mediaContainer information
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnOK_Click(object sender, EventArgs e)
    {
      // Prepare for creation of the MediaLink
      if (rbtnLinkPerson.Checked)
      {
        if (_sortedPeopleList != null)
        {
          // Only a person link sets MediaContainer; in place mode it keeps its previous value. A
          // fact selection replaces the person as the container.
          MediaContainer = _sortedPeopleList[lstPeople.SelectedIndices[0]] as IMediaContainer;
          if (!rbtnLinkOnly.Checked)
            MediaContainer = 0 < lstFacts.SelectedItems.Count ? lstFacts.SelectedItems[0].Tag as IMediaContainer : null;
        }
      }
    } // btnOK_Click

    /// <summary>
    /// Reset
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      MediaContainer = null;
    } // btnCancel_Click

    /// <summary>
    /// EventHandler when fact list has been resized
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void lstFacts_SizeChanged(object sender, EventArgs e)
    {
      colDate.Width = lstFacts.Width - colFact.Width - SystemInformation.VerticalScrollBarWidth - 4;
    } // lstFacts_SizeChanged

    /// <summary>
    /// Selection if list view has been changed 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void lstFacts_SelectedIndexChanged(object sender, EventArgs e)
    {
      // rbtnLinkFact.Enabled, not Checked, is tested here, so this also runs in link-only mode.
      if (rbtnLinkFact.Enabled)
      {
        btnOK.Enabled = 0 < lstFacts.SelectedIndices.Count;
      }
    } // lstFacts_SelectedIndexChanged

    /// <summary>
    /// EventHandler on Double click (for link only)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void lstPeople_DoubleClick(object sender, EventArgs e)
    {
      if (rbtnLinkOnly.Checked)
      {
        // DialogResult is reset to None and the parent is hidden rather than closed, so the host
        // reads MediaContainer from the hidden window.
        this.btnOK_Click(this, null);
        ((Form)this.Parent).DialogResult = DialogResult.None;
        this.Parent.Hide();
      }
    } // lstPeople_DoubleClick

    /// <summary>
    /// EventHandler on Double click (for link with fact)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void lstFacts_DoubleClick(object sender, EventArgs e)
    {
      this.btnOK_Click(this, null);
      ((Form)this.Parent).DialogResult = DialogResult.None;
      this.Parent.Hide();
    } // lstFacts_DoubleClick

    /// <summary>
    /// Save window dimensions to user settings
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MediaLinkToPersonPlaceDialog_SizeChanged(object sender, EventArgs e)
    {
      // The size is not saved while the constructor runs, so designer layout does not overwrite
      // the stored dialog size; it is the parent form's size that is stored.
      if (!_initializing && this.Parent != null)
      {
        FTM.Shared.Settings.Default.MediaLinkToPersonPlaceDialogSize = this.Parent.Size;
      }

      // Dates using a long month name need a wider column, 130 instead of 90 px; the name column
      // gets the rest.
      colBirthDate.Width = FTM.Shared.Settings.Default.DateOutputFormatString.Contains("Mmmm") ? 130 : 90;
      colName.Width = lstPeople.Width - colBirthDate.Width - SystemInformation.VerticalScrollBarWidth - 4;
    } // MediaLinkToPersonPlaceDialog_SizeChanged

    /// <summary>
    /// Open help for this dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnHelp_Click(object sender, EventArgs e)
    {
      FTM.Shared.HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
    }

    /// <summary>
    /// Moves selection up/down when in find textbox and cursor up/down is pressed 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void txtFind_KeyDown(object sender, KeyEventArgs e)
    {
      if (lstPeople.Visible && 0 < lstPeople.SelectedIndices.Count)
      {
        int index = lstPeople.SelectedIndices[0];

        // Key values 40 and 38 are Down and Up. Clearing the find text first stops TextChanged
        // from jumping back to the first match.
        if (e.KeyValue == 40 && index < lstPeople.VirtualListSize - 1)
        {
          txtFind.Text = string.Empty;
          lstPeople.Items[index + 1].Selected = true;
        }
        else if (e.KeyValue == 38 && index > 0)
        {
          txtFind.Text = string.Empty;
          lstPeople.Items[index - 1].Selected = true;
        }
      }
    } // txtFind_KeyDown

    #endregion Event Handlers
  } // class MediaLinkToPersonPlaceDialog
} // namespace
