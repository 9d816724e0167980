/*
 * Searches the family data for facts whose text matches a wildcard pattern, keeps those of the
 * fact type picked in the combo box, and lists each distinct person who owns one. The Presenter
 * setter fills the combo box, and buttonFind_Click resets the shared state and starts an
 * asynchronous search on the presenter's FindReplacer. Matches come back through
 * helper_MatchFound, are marshalled onto the UI thread and go into the grid through
 * innerMatchFound and AddPersonToGrid. When the search completes the inputs are re-enabled, and Go
 * To hands the selected row's fact back to the presenter and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.ObjectBuilder;
using System.Text.RegularExpressions;
using FTM.Shared;

namespace FTM.UI.Common
{
  [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
  [ToolboxItem(false)]
  public partial class FindIndividual : Form, IFindAndReplaceDialog
  {
    /// <summary>
    /// IDs of the people already in the grid, so a person appears only once even when several of
    /// their facts match or they are in more than one matching relationship.
    /// </summary>
    private List<int> personIDs = new List<int>();
    private int totalMatches;
    /// <summary>
    /// Set back to true by every search, so that the first row added in that search gets the focus
    /// and the selection.
    /// </summary>
    private bool _firstResult = true;

#region constructors
    public FindIndividual()
    {
      InitializeComponent();
      dataGridView1.SortCompare += new DataGridViewSortCompareEventHandler(dataGridView1_SortCompare);
      // Restores the size saved by FindIndividual_FormClosing.
      Size = Settings.Default.FindIndividualDialogSize;
      helpProvider.HelpNamespace = Utils.GetHelpFilePath();
    }
#endregion

    /// <summary>
    /// F1 opens help whatever the base handling returned, and is then reported as handled.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      bool b = base.ProcessCmdKey(ref msg, keyData);
      
      if (keyData == Keys.F1)
      {
        helpBtn_Click(null, null);
        b = true;
      }

      return b;
    }

    #region dgv sorter
    /// <summary>
    /// Column indexes follow the designer order: 0 name, 1 birth, 2 death, 3 found fact. Handled is
    /// set for every column, so the grid's default comparison is never used.
    /// </summary>
    private void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
    {
      int columnIndex = e.Column.Index;

      switch (columnIndex)
      {
          // Compare names with string comparison.
        case 0:
          e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
          break;

        // These cells hold IDate objects or null, not text, because AddPersonToGrid stores the
        // date objects themselves.
        case 1:
        case 2:
          TaldaTor.Shared.DateComparer dc = new DateComparer();
          e.SortResult = dc.Compare((IDate)e.CellValue1, (IDate)e.CellValue2);
          break;

        // Compares the facts kept in the row tags by date, then by place, and falls back to the
        // displayed fact text only when both are equal.
        case 3:
          TaldaTor.Shared.FactDateComparer fc = new FactDateComparer();
          e.SortResult = fc.Compare((IFact) dataGridView1.Rows[e.RowIndex1].Tag, (IFact) dataGridView1.Rows[e.RowIndex2].Tag);
          if (e.SortResult == 0)
          {
            TaldaTor.Shared.FactPlaceComparer fpc = new FactPlaceComparer();
            e.SortResult = fpc.Compare((IFact)dataGridView1.Rows[e.RowIndex1].Tag, (IFact)dataGridView1.Rows[e.RowIndex2].Tag);
          }
          if (e.SortResult == 0)
          {
            e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
          }
          break;
      }

      e.Handled = true;
    }
    #endregion

    #region public properties
    /// <summary>
    /// Links the presenter to this view and lists every fact type except the parent type. The name
    /// type is selected by default; for example, if the parent type is skipped and the name type is
    /// third in the list, it sits at item index 1. If no name type is found, index 0 stays
    /// selected.
    /// </summary>
    [CreateNew]
    public FindAndReplaceDialogPresenter Presenter
    {
      set
      {
        _presenter = value;
        _presenter.View = this;

        _presenter.PauseHelperOnFound = false;
        
        // populate fact type combo
        int parents = 0;
        foreach(IFactType fType in _presenter.GetFactTypes())
        {
          if (fType.ID != FactTypeID.FACTTYPE_PARENT)
          {
            FactTypeStruct ft = new FactTypeStruct();
            ft.factType = fType;
            comboBoxFactTypes.Items.Add(ft);

            // select name as defualt
            if (fType.ID == FactTypeID.FACTTYPE_NAME)
            {
              parents = comboBoxFactTypes.Items.Count - 1;
            }
          }
        }

        comboBoxFactTypes.SelectedIndex = parents;   // name
      }
    }

    #endregion

    private FindAndReplaceDialogPresenter _presenter;

    #region private methods

    /// <summary>
    /// Locks the inputs and shows a wait cursor while a search runs; helper_FindCompleted unlocks
    /// them.
    /// </summary>
    private void EnableDisableUIElements(bool enable)
    {
      buttonGoTo.Enabled = enable;
      buttonFind.Enabled = enable;
      textBoxFindText.Enabled = enable;
      if (enable)
      {
        Cursor = dataGridView1.Cursor = Cursors.Default;
      }
      else
      {
        Cursor = dataGridView1.Cursor = Cursors.WaitCursor;
      }
    }

    #endregion

    #region event handlers
    /// <summary>
    /// Clears the previous results and count before starting a new search.
    /// </summary>
    private void buttonFind_Click(object sender, EventArgs e)
    {
      _firstResult = true;

      EnableDisableUIElements(false);

      totalMatches = 0;
      labelFoundCount.Text = totalMatches.ToString();
      personIDs.Clear();
      dataGridView1.Rows.Clear();

      FindReplaceHelper findReplacer = _presenter.FindReplacer;
      findReplacer.MatchFound += new EventHandler<MatchFoundEventArgs>(helper_MatchFound);
      findReplacer.FindCompleted += new EventHandler<FindCompletedEventArgs>(helper_FindCompleted);
      // escape all characters but '*' and '?' and replace those with the equivalent regex
      string search = Regex.Escape(textBoxFindText.Text);
      search = search.Replace(@"\?", ".");
      search = search.Replace(@"\*", ".*");

      // The search covers facts of every type; innerMatchFound keeps only those of the selected
      // type.
      findReplacer.FindAsync(new Regex(search, RegexOptions.IgnoreCase), FindOptions.Facts);

      // Name, birth and death already have their own columns, so the extra fact column is shown
      // only for other types.
      if (((FactTypeStruct)comboBoxFactTypes.SelectedItem).factType.ID != FactTypeID.FACTTYPE_NAME &&
          ((FactTypeStruct)comboBoxFactTypes.SelectedItem).factType.ID != FactTypeID.FACTTYPE_BIRTH &&
          ((FactTypeStruct)comboBoxFactTypes.SelectedItem).factType.ID != FactTypeID.FACTTYPE_DEATH)
      {
      // set find fact type column visible
        dataGridView1.Columns["FindFactType"].Visible = true;
      }
      else
      {
      // set find fact type column invisible
        dataGridView1.Columns["FindFactType"].Visible = false;
      }
      // The header uses the fact type label through FactTypeStruct.ToString.
      dataGridView1.Columns["FindFactType"].HeaderText = comboBoxFactTypes.SelectedItem.ToString();
    }

    /// <summary>
    /// For child-source and spouse-source types, the presenter's extra results go through the same
    /// match path, so the filtering and duplicate checks still apply.
    /// </summary>
    void helper_FindCompleted(object sender, FindCompletedEventArgs e)
    {
      // because of how we interpret child sources and reference source id's the helper will not find the child or spouse reference id
      // so we need to find these matches manually.
      if (((FactTypeStruct) comboBoxFactTypes.SelectedItem).factType.ID == FactTypeID.FACTTYPE_CHILDSOURCE ||
          ((FactTypeStruct)comboBoxFactTypes.SelectedItem).factType.ID == FactTypeID.FACTTYPE_SPOUSESOURCE)
      {
        FactTypeID selectedTypeID = ((FactTypeStruct)comboBoxFactTypes.SelectedItem).factType.ID;
        foreach (IFact fact in _presenter.FindMatchingReferenceIDs(selectedTypeID, textBoxFindText.Text))
        {
          helper_MatchFound(sender, new MatchFoundEventArgs(fact));
        }
      }
      EnableDisableUIElements(true);

      // enable go to if we were able to find matches
      buttonGoTo.Enabled = (dataGridView1.RowCount > 0);
    }

    /// <summary>
    /// The search may raise this event off the UI thread. BeginInvoke queues the grid update on the
    /// UI thread and does not wait for it.
    /// </summary>
    void helper_MatchFound(object sender, MatchFoundEventArgs e)
    {
      if (InvokeRequired)
      {
        BeginInvoke(new matchFoundDelegate(innerMatchFound), e.Match);
        return;
      }

      innerMatchFound(e.Match);
    }

    public delegate void matchFoundDelegate(object result);

    /// <summary>
    /// Results that are not facts, or whose type differs from the selection, are dropped. A fact
    /// owned by a relationship adds a row for each partner, and both rows are tagged with the same
    /// fact.
    /// </summary>
    private void innerMatchFound(object result)
    {
      if (result is IFact)
      {
        IFact fact = result as IFact;

        if (fact.Type.ID == ((FactTypeStruct)comboBoxFactTypes.SelectedItem).factType.ID)
        {
          if ((fact as IOwned).Owner is IPerson)
          {
            IPerson p = (fact as IOwned).Owner as IPerson;

            AddPersonToGrid(fact, p);
          }
          else if ((fact as IOwned).Owner is IRelationship)
          {
            IRelationship relationship = (fact as IOwned).Owner as IRelationship;
            AddPersonToGrid(fact, relationship.Primary);
            AddPersonToGrid(fact, relationship.Secondary);
          }

          // enable go to if we were able to find matches
          buttonGoTo.Enabled = (dataGridView1.RowCount > 0);
        }
      }
      
    }

    /// <summary>
    /// Skips null people and people already listed, so totalMatches counts people, not facts. The
    /// row holds the name, the birth and death dates or null, and the fact text. Its Tag keeps the
    /// fact for sorting and Go To.
    /// </summary>
    private void AddPersonToGrid(IFact fact, IPerson p)
    {
      if(p != null && !personIDs.Contains((int)p.ID))
      {
        totalMatches++;      
        personIDs.Add((int)p.ID);
        int i = dataGridView1.Rows.Add(p.Name,
          p.Birth != null && p.Birth.Date != null ? p.Birth.Date : null,
          p.Death != null && p.Death.Date != null ? p.Death.Date : null,
          fact.ToString());
        dataGridView1.Rows[i].Tag = fact;
        labelFoundCount.Text = totalMatches.ToString();

        if (_firstResult)
        {
          _firstResult = false;
          dataGridView1.Focus();
          dataGridView1.Rows[i].Selected = true;
        }

      }
    }
    #endregion

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// MultiSelect is off, so the first selected row is the only one. For a relationship fact, the
    /// row's name cell is compared with the primary partner's name to decide which partner to open.
    /// </summary>
    private void buttonGoTo_Click(object sender, EventArgs e)
    {
      IFact fact = dataGridView1.SelectedRows[0].Tag as IFact;

      if ((fact as IOwned).Owner is IRelationship)
      {
        // go to relationship clicked
        IRelationship relationship = (fact as IOwned).Owner as IRelationship;
        bool isPrimary = false;
        if(relationship.Primary != null &&
           relationship.Primary.Name == dataGridView1.SelectedRows[0].Cells[0].Value)
        {
          isPrimary = true;
        }
        _presenter.GoToResult(fact, isPrimary);
      }
      else
      {
        _presenter.GoToResult(fact);
      }

      Close();
    }

    /// <summary>
    /// Double click and Enter (see dataGridView1_KeyDown) act as Go To only when a row is selected.
    /// </summary>
    private void dataGridView1_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      if (dataGridView1.SelectedRows.Count > 0)
      {
        buttonGoTo_Click(this, new EventArgs());
      }
    }

    /// <summary>
    /// Enter in the search box starts a search.
    /// </summary>
    private void textBoxFindText_KeyPress(object sender, KeyPressEventArgs e)
    {
      if(e.KeyChar == '\r')
      {
        buttonFind_Click(this, new EventArgs());
      }
    }

    private void dataGridView1_KeyPress(object sender, KeyPressEventArgs e)
    {
    }

    private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return && dataGridView1.SelectedRows.Count > 0)
      {
        buttonGoTo_Click(this, new EventArgs());
      }
    }

    /// <summary>
    /// Stores the size for the constructor to restore next time.
    /// </summary>
    private void FindIndividual_FormClosing(object sender, FormClosingEventArgs e)
    {
      Settings.Default.FindIndividualDialogSize = Size;
    }

    /// <summary>
    /// Opens help with the form's own navigator and keyword from the help file set in the
    /// constructor.
    /// </summary>
    private void helpBtn_Click(object sender, EventArgs e)
    {
      HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
    }

    #region class definied variables

    /// <summary>
    /// Wraps a fact type so the combo box and the column header show its Label.
    /// </summary>
    public struct FactTypeStruct
    {
      public IFactType factType;
      
      public override string ToString()
      {
        return factType.Label;
      }
    }

    #endregion
  }
}
