/*
 * Shows the selected person and their relatives in a checkable, grouped list, and collects the
 * people whose rows are checked. The fact details shown above the list come from the write-only
 * properties, which copy values straight into labels. The constructor gathers the relationship
 * lists in GetPersonRelationships, then adds rows group by group. AddListViewItem drops any person
 * whose ID is already listed, so the first group to add a person keeps them. SelectedPeople is
 * read after the dialog closes, and OK is enabled only while at least one row is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Shared;

namespace FTM.UI.Common
{
  [System.ComponentModel.ToolboxItem(false)]
  public partial class PasteFactDialog : Form
  {
    #region ‹ Constants ›
    /// <summary>
    /// These keys must match the names of the ListView groups loaded from resources. The
    /// constructor looks groups up by these keys, and the switch in AddListViewItem compares
    /// against them.
    /// </summary>
    private const string SELECTED_PERSON = "SelectedPerson";
    private const string FATHERS         = "Fathers";
    private const string MOTHERS         = "Mothers";
    private const string SIBLINGS        = "Siblings";
    private const string SPOUSES         = "Spouses";
    private const string CHILDREN        = "Children";
    #endregion


    #region ‹ Variables ›

    private readonly IDataService _dataManager;
    private readonly IPerson _selectedPerson;
    /// <summary>
    /// Only used when rows are added, to bold the row with the same ID. Setting SourcePerson after
    /// construction does not re-bold existing rows.
    /// </summary>
    private IPerson _sourcePerson;

    /// <summary>
    /// These stay null until GetPersonRelationships fills them, so the Add*ToList methods check for
    /// null first.
    /// </summary>
    private List<IRelationship> _parentList;
    private List<IChild>        _siblingList;
    private List<IRelationship> _spouseList;
    private List<IChild>        _childList;
    #endregion


    #region  ‹ Properties ›

    public IPerson SourcePerson  { set { _sourcePerson                       = value;} } 
    public string CopyFrom       { set { lblCopyFrom.Text                    = value;} }
    public string FactType       { set { lblFactType.Text                    = value;} }
    public string FactDate       { set { lblFactDate.Text                    = value;} }
    public string FactPlace      { set { lblFactPlace.Text                   = value;} }
    public int SourceCount       { set { lblSource.Text  = value.ToString();} }
    public int MediaCount        { set { lblMedia.Text   = value.ToString();} }
    public int NoteCount         { set { lblNote.Text    = value.ToString();} }

    /// <summary>
    /// Rebuilt on every read from the currently checked rows. Rows with no Tag are skipped, and
    /// each row added here carries its person in Tag.
    /// </summary>
    public List<IPerson> SelectedPeople
    {
      get
      {
        List<IPerson> result = new List<IPerson>();

        foreach (ListViewItem item in lstPeople.CheckedItems)
        {
          if (item.Tag != null)
            result.Add(item.Tag as IPerson);
        }

        return result;
      }
    }
    #endregion

    #region ‹ Constructors ›
    public PasteFactDialog(IDataService dataManager, IPerson sourcePerson, IPerson person)
    {
      // Must run first, because the group lookups and the list fill below use the controls it
      // creates.
      InitializeComponent();

      _dataManager = dataManager;
      _sourcePerson = sourcePerson;
      _selectedPerson = person;

      pbSource.Image = FTM.Shared.GlobalResources.source_mini;
      pbMedia.Image = FTM.Shared.GlobalResources.media_mini;
      pbNote.Image = FTM.Shared.GlobalResources.note_mini;

      lstPeople.Groups[SELECTED_PERSON].Header = FTM.Shared.GlobalStrings.SelectedPerson;
      lstPeople.Groups[FATHERS].Header = FTM.Shared.GlobalStrings.Fathers;
      lstPeople.Groups[MOTHERS].Header = FTM.Shared.GlobalStrings.Mothers;
      lstPeople.Groups[SIBLINGS].Header = FTM.Shared.GlobalStrings.Siblings;
      lstPeople.Groups[SPOUSES].Header = FTM.Shared.GlobalStrings.Spouses;
      lstPeople.Groups[CHILDREN].Header = FTM.Shared.GlobalStrings.Children;

      InitializeRelationshipList();

      // The select-all button is disabled and hidden when the list has no rows.
      btnSelectAll.Enabled = lstPeople.Items.Count > 0;
      btnSelectAll.Visible = lstPeople.Items.Count > 0;   // hide
      // Called directly so the columns fit the rows just added, before the form is shown.
      lstPeople_SizeChanged(this, null);

      helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
    }
    #endregion

    /// <summary>
    /// F1 always opens help and is reported as handled, whatever the base handler returned.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      bool result = base.ProcessCmdKey(ref msg, keyData);

      if (keyData == Keys.F1)
      {
        this.btnHelp_Click(null, null);
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Each of the first three columns is fitted to its content plus 10 px, with a floor of 200 or
    /// 75. The relationship column takes the rest. Example: list 600, name 210, birth 85, death 85,
    /// scrollbar 17 gives 600-210-85-85-17-4 = 199.
    /// </summary>
    private void lstPeople_SizeChanged(object sender, EventArgs e)
    {
      lstPeople.BeginUpdate();
      {
        colName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        colName.Width = Math.Max(200, colName.Width+10);

        colBirth.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        colBirth.Width = Math.Max(75, colBirth.Width+10);

        colDeath.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        colDeath.Width = Math.Max(75, colDeath.Width+10);

        int width = lstPeople.Width - colName.Width - colBirth.Width - colDeath.Width - SystemInformation.VerticalScrollBarWidth - 4;
        colRelationship.Width = Math.Max(75, width);
      }
      lstPeople.EndUpdate();
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
    }

    private void lstPeople_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      btnOK.Enabled = lstPeople.CheckedItems.Count > 0;
    }

    /// <summary>
    /// Preferred parents go first, then any other parent relationship not equal to it. The sibling
    /// list gathers the children of every parent relationship, so it still contains the selected
    /// person. Spouses need the person to be an FtmPerson; the cast throws for any other IPerson.
    /// </summary>
    private void GetPersonRelationships()
    {
      if (_selectedPerson != null)
      {
        _parentList = new List<IRelationship>();
        _siblingList = new List<IChild>();
        IRelationship preferredParents = _selectedPerson.GetPreferredParents();
        if (preferredParents != null) _parentList.Add(preferredParents);
        foreach (IRelationship rel in _selectedPerson.GetParents())
        {
          if (rel != null && !rel.Equals(preferredParents)) _parentList.Add(rel);
          if (rel != null) _siblingList.AddRange(new List<IChild>(rel.GetChildren(true)));
        }
        _spouseList = new List<IRelationship>();
        _childList = new List<IChild>();
        foreach (IRelationship rel in ((FtmPerson)_selectedPerson).GetSortedRelationships())
        {
          _spouseList.Add(rel);
          _childList.AddRange(new List<IChild>(rel.GetChildren(true)));
        }
      }
    }

    /// <summary>
    /// Order matters: because duplicates are dropped by ID, a person reachable through two groups
    /// appears only in the earlier one.
    /// </summary>
    private void InitializeRelationshipList()
    {
      if (_selectedPerson != null)
      {
        GetPersonRelationships();

        this.lstPeople.BeginUpdate();
        this.lstPeople.Items.Clear();

        this.AddSelectedPersonToList();
        this.AddParentsToList();
        this.AddSiblingsToList();
        this.AddSpousesToList();
        this.AddChildrenToList();

        this.lstPeople.EndUpdate();
      }
    }

    private void AddSelectedPersonToList()
    {
      this.AddListViewItem(_selectedPerson, SELECTED_PERSON, true);
    }

    private void AddParentsToList()
    {
      // count counts parent relationships, not people. With exactly one relationship, the plural
      // group headers are replaced by the kinship text for "F" and "M".
      int count = 0;
      if (_parentList != null)
      {
        foreach (IRelationship rel in _parentList)
        {
          this.AddListViewItem(rel.Primary, FATHERS, false);
          this.AddListViewItem(rel.Secondary, MOTHERS, false);
          count++;
        }
        if (count == 1)
        {
          this.lstPeople.Groups[FATHERS].Header = "F".ToKinship().ToProper();
          this.lstPeople.Groups[MOTHERS].Header = "M".ToKinship().ToProper();
        }
      }
    }

    private void AddSiblingsToList()
    {
      int count = 0;
      if (_siblingList != null)
      {
        foreach (IChild child in _siblingList)
        {
          // Skips the selected person, who is among the children of their own parents. count also
          // includes siblings that AddListViewItem then drops as duplicates.
          if (child != null && _selectedPerson.ID != child.Person.ID)
          {
            this.AddListViewItem(child.Person, SIBLINGS, false);
            count++;
          }
        }
        if (count == 1)
        {
          this.lstPeople.Groups[SIBLINGS].Header = "G".ToKinship().ToProper();
        }
      }
    }

    private void AddSpousesToList()
    {
      int count = 0;
      if (_spouseList != null)
      {
        foreach (IRelationship rel in _spouseList)
        {
          // The spouse is whichever side of the relationship is not the selected person.
          this.AddListViewItem((_selectedPerson.Equals(rel.Primary) ? rel.Secondary : rel.Primary), SPOUSES, false);
          count++;
        }
        // Exactly one relationship switches the header to the kinship text for "E".
        if (count == 1)
        {
          this.lstPeople.Groups[SPOUSES].Header = "E".ToKinship().ToProper();
        }
      }
    }

    private void AddChildrenToList()
    {
      int count = 0;
      if (_childList != null)
      {
        foreach (IChild child in _childList)
        {
          this.AddListViewItem(child.Person, CHILDREN, false);
          count++;
        }
        // Exactly one child entry switches the header to the kinship text for "C", even if that
        // child was already listed under another group.
        if (count == 1)
        {
          this.lstPeople.Groups[CHILDREN].Header = "C".ToKinship().ToProper();
        }
      }
    }

    /// <summary>
    /// A null person adds nothing. Only the selected person's row is passed selected=true, so only
    /// it starts checked and highlighted. A null Tag on an existing row would fail the ID
    /// comparison below.
    /// </summary>
    private void AddListViewItem(IPerson person, string groupName, bool selected)
    {
      if (person != null)
      {
        // avoid duplicate list items
        if (0 < lstPeople.Items.Count)
        {
          foreach (ListViewItem item in lstPeople.Items)
          {
            IPerson listItem = item.Tag as IPerson;
            if (person.ID == listItem.ID) return;
          }
        }
       
        // Sub items 1 to 3 are created empty here and filled below, so the indexes are fixed.
        ListViewItem lvi = new ListViewItem(new string[] { person.Name.ToString(), "", "", "" });

        // Birth and death use the "d" format when present, and are empty otherwise.
        lvi.SubItems[1].Text = (person.Birth != null ? person.Birth.ToString("d") : String.Empty);
        lvi.SubItems[2].Text = (person.Death != null ? person.Death.ToString("d") : String.Empty);

        RelationshipNature relationshipNature;
        RelationshipStatus relationshipStatus;
        // Computed for every group, although the spouse case does not use it.
        string relationship = Utils.GetRelationship(_dataManager, _selectedPerson, person);
        switch (groupName)
        {
          case FATHERS:
          case MOTHERS:
            lvi.SubItems[3].Text = (relationship + " - ");
            lvi.SubItems[3].Text += Utils.GetRelationshipNature(_selectedPerson, person, out relationshipNature);
            break;
          case SIBLINGS:
            lvi.SubItems[3].Text = relationship;
            break;
          case SPOUSES:
            lvi.SubItems[3].Text = (Utils.GetRelationshipNature(_selectedPerson, person, out relationshipNature) + " - ");
            lvi.SubItems[3].Text += Utils.GetRelationshipStatus(_selectedPerson, person, out relationshipStatus);
            break;
          case CHILDREN:
            lvi.SubItems[3].Text = (relationship + " - ");
            lvi.SubItems[3].Text += Utils.GetRelationshipNature(_selectedPerson, person, out relationshipNature);
            break;
          // The selected person's own row shows its group header as the relationship text.
          default:
            lvi.SubItems[3].Text = (lstPeople.Groups[groupName].Header);
            break;
        } 
        
        lvi.Checked = selected;
        lvi.Group = lstPeople.Groups[groupName];
        lvi.Selected = selected;
        lvi.Tag = person;

        // Rows are bolded when their ID equals the source person's. This uses the list's font
        // family and size, so only the weight changes.
        if (_sourcePerson != null && _sourcePerson.ID == person.ID) lvi.Font = new Font(lstPeople.Font.FontFamily, lstPeople.Font.Size, FontStyle.Bold);
        
        lstPeople.Items.Add(lvi);
      }
    }

    /// <summary>
    /// Both select buttons share this handler, and the sender decides: the select-all button checks
    /// every row, any other sender unchecks them all.
    /// </summary>
    private void btnSelectAll_Click(object sender, EventArgs e)
    {
      this.lstPeople.BeginUpdate();
      {
        foreach (ListViewItem lvi in this.lstPeople.Items)
        {
          lvi.Checked = (sender == btnSelectAll);
        }
      }
      this.lstPeople.EndUpdate();
    }
  }
}
