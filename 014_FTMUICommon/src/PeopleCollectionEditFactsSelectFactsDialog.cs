/*
 * A modal Windows Forms dialog in which the user picks which fact types to show and orders them,
 * in two parallel halves: person facts and union facts. Each half pairs a sorted ListView of
 * available fact types with a ListBox of chosen ones. Select, deselect, double-click and check
 * actions move entries between the two, and the up/down buttons reorder the chosen list. The
 * injected presenter supplies every fact type and the saved selection through LoadFactTypes. OK
 * hands the two chosen lists back to the presenter as one ordered list, person facts first; the
 * custom-fact button saves, reloads and appends the new fact.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FTMShared = FTM.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;


namespace FTM.UI.Common
{
    /// <summary>
    /// Implements the view interface the presenter drives; the Presenter setter hands this instance
    /// to the presenter as its View before anything is loaded.
    /// </summary>
    [SmartPart, ToolboxItem(false)]
    public class PeopleCollectionEditFactsSelectFactsDialog : Form, IPeopleCollectionEditFactsSelectFactsDialog
    {
        /// <summary>
        /// Every fact type returned by the presenter, refetched on each LoadFactTypes call and read
        /// only while that method fills the option lists.
        /// </summary>
        private IList<IFactType>                       _factTypeIds;
        /// <summary>
        /// Null until the Presenter setter runs, so LoadFactTypes and the button handlers must not
        /// run before injection; Dispose disposes it along with the form.
        /// </summary>
        PeopleCollectionEditFactsSelectFactsDialogPresenter       _presenter;

        private IContainer components;
        private Label lblSelectFactsToInclude;
        /// <summary>
        /// Chosen person facts in save order; entries are ListBoxItem wrappers whose IFactType
        /// property gives the fact type.
        /// </summary>
        private ListBox listBoxPersonFacts;
        private Label lblPersonFacts;
        private Label lblUnionFacts;
        /// <summary>
        /// Chosen union facts in save order, holding the same ListBoxItem wrappers as the person
        /// list.
        /// </summary>
        private ListBox listBoxUnionFacts;
        private Button btnOk;
        private Button btnCancel;
        private Button btnPersonOrderUp;
        private Button btnPersonOrderDown;
        private Button btnUnionOrderDown;
        private Button btnUnionOrderUp;
        private Button btnCustomFact;
        private Button btnHelp;
        /// <summary>
        /// Person fact types still available to choose; each item's Tag holds its IFactType, which
        /// SelectFact reads when moving it.
        /// </summary>
        private ListView listPersonSelectFacts;
        private ColumnHeader colFact;
        /// <summary>
        /// Union fact types still available to choose, stored the same way as the person options.
        /// </summary>
        private ListView listUnionSelectFacts;
        private ColumnHeader uColFact;
        private Label label1;
        private Label label2;
        private Button btnPersonDeselect;
        private Button btnPersonSelect;
        private Button btnUnionDeselect;
        private Button btnUnionSelect;
        private HelpProvider helpProvider;

        #region Constructor

		public PeopleCollectionEditFactsSelectFactsDialog
			()
		{
			// Must come first, because InitializeCode sets images and column widths on controls
			// created here.
			InitializeComponent();

			InitializeCode();

			// Points help lookups at the shared help file; btnHelp_Click reads this namespace
			// back.
			helpProvider.HelpNamespace = FTMShared.Utils.GetHelpFilePath();
		}

        #endregion

        #region Methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base runs first so the usual dialog keys, such as the accept and cancel buttons,
            // keep working; F1 is then forced to help whatever the base returned.
            bool result = base.ProcessCmdKey(ref msg, keyData);

			if(keyData == Keys.F1)
			{
				//ICH695: F1 crashes when the focus is on Person selected facts listview control
				//Route to the btnHelp_Click sub
				btnHelp_Click(null, null);
				// Reports F1 as handled, so the key gets no further default processing.
				result = true;
			}

			return result;
        }

        /// <summary>
        /// The presenter.
        /// </summary>
        [CreateNew]
        public PeopleCollectionEditFactsSelectFactsDialogPresenter Presenter
        {
            // Order matters: View must be set and _presenter stored before LoadFactTypes, because
            // loading calls back into the presenter.
            set
            {
                _presenter = value;
                _presenter.View = (IPeopleCollectionEditFactsSelectFactsDialog) this;

                LoadFactTypes(null);

                // Disabling the form disables all of its child controls, so a read-only presenter
                // leaves every list and button inert.
                if (_presenter.IsReadOnly())
                {
                    Enabled = false;
                }
                else
                {
                    Enabled = true;
                }
            }
        }

        /// <summary>
        /// Sets icons and formatting
        /// </summary>
        private void InitializeCode()
        {
            btnPersonOrderUp.Image   = FTMShared.GlobalResources.arrow_up;
            btnPersonOrderDown.Image = FTMShared.GlobalResources.arrow_down;
            btnPersonSelect.Image    = FTMShared.GlobalResources.arrow_right;
            btnPersonDeselect.Image  = FTMShared.GlobalResources.arrow_left;

            btnUnionOrderUp.Image    = FTMShared.GlobalResources.arrow_up;
            btnUnionOrderDown.Image  = FTMShared.GlobalResources.arrow_down;
            btnUnionSelect.Image     = FTMShared.GlobalResources.arrow_right;
            btnUnionDeselect.Image   = FTMShared.GlobalResources.arrow_left;

			// The single column fills the list minus a vertical scroll bar and a small margin, so
			// no horizontal scroll bar appears; a 200-pixel list with a 17-pixel scroll bar gives
			// 200-17-4 = 179.
			colFact.Width            =  listPersonSelectFacts.Width - SystemInformation.VerticalScrollBarWidth - 4;
			uColFact.Width           =  listUnionSelectFacts.Width - SystemInformation.VerticalScrollBarWidth - 4;
        }

        /// <summary>
        /// Gets a list of all fact types from the model and populates the 2 list controls
        /// </summary>
        public void LoadFactTypes(IFactType customFact)
        {   
            // Rebuilds everything from the presenter on each call, so anything chosen but not
            // saved is lost; btnCustomFact_Click saves first for this reason.
            _factTypeIds = _presenter.GetAllFactTypes();
            listPersonSelectFacts.Items.Clear();
            listUnionSelectFacts.Items.Clear();

            ListViewItem item;
            foreach (IFactType ft in _factTypeIds)
            {
                //Ignore the facts that are always shown
                //Ignore LDS fact type. It should not be available in the dialog
                if (ft.ID != FactTypeID.ParentNames && ft.ID != FactTypeID.Birth && ft.ID != FactTypeID.LDSStarted && ft.ID != FactTypeID.Qualifiers)
                {
                    // The custom fact is left out of the options because it is appended to a
                    // chosen list at the end of this method.
                    if (customFact == null || customFact.ID != ft.ID)
                    {
                        item = new ListViewItem(ft.ToString());
                        item.Tag = ft;
                        // A flags test: a type with the PersonalFacts bit set is a person option,
                        // and any other type is a union option.
                        if ((ft.Info & ContainersBits.PersonalFacts) == ContainersBits.PersonalFacts)
                        {
                            listPersonSelectFacts.Items.Add(item);
                        }
                        else
                        {
                            listUnionSelectFacts.Items.Add(item);
                        }
                    }
                }
            }

            // Setting Sorting after filling sorts the existing items alphabetically; later
            // additions, such as in DeselectFact, are also kept in order.
            listPersonSelectFacts.Sorting = SortOrder.Ascending;
            listUnionSelectFacts.Sorting = SortOrder.Ascending;

            listBoxPersonFacts.Items.Clear();
            listBoxUnionFacts.Items.Clear();

            // The saved selection; each entry carries a numeric fact type ID that is mapped back
            // through GetFactType, and unknown IDs give null and are skipped.
            FTMShared.OrderedFactTypesList items = _presenter.GetSelectedFacts();

            //Check if 'Other' (Id = 4) fact type is not present in the list. If he user selects other and saves it ,
            //then there should not be more than one instance of Other in the list.
            bool otherExists = false;

            if (items != null && items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    FTMShared.OrderedFactTypeItem o = items[i];
                    IFactType ft = _presenter.GetFactType((FactTypeID)o.ID);
                    if (ft != null)
                    {
                        item = new ListViewItem(ft.ToString());

                        //Remove any fact already in person facts or union facts but don't show Qualifiers or parent names
                        if (o.ID != (int)FactTypeID.ParentNames && o.ID != (int)FactTypeID.Qualifiers)
                        {
                            if (ContainersBits.PersonalFacts != (ft.Info & ContainersBits.PersonalFacts))
                            {
                                // Removes the option with the same display text, so a fact already
                                // chosen is not offered a second time.
                                listUnionSelectFacts.FindItemWithText(item.Text).Remove();
                            }
                            else
                            {
                                listPersonSelectFacts.FindItemWithText(item.Text).Remove();
                            }
                        }

                        //Add selected item to the selected facts list
                        ListBoxItem lbItem = new ListBoxItem(ft);
                        // Which chosen list receives the entry depends on the UnionFacts bit,
                        // while the option-removal test above uses the PersonalFacts bit.
                        if (ContainersBits.UnionFacts == (ft.Info & ContainersBits.UnionFacts))
                        {
                            listBoxUnionFacts.Items.Add(lbItem);
                        }
                        else
                        {
                            listBoxPersonFacts.Items.Add(lbItem);
                        }

                        // Becomes true if the saved list contains any of ParentNames, Qualifiers
                        // or Other, which marks it as a list saved by this dialog.
                        if (!otherExists)
                        {
                            if (ft.ID == FactTypeID.ParentNames || ft.ID == FactTypeID.Qualifiers || ft.ID == FactTypeID.Other)
                            {
                                otherExists = true;
                            }
                        }
                    }
                }
            }

            // When none of the three is present, the defaults are inserted at the top; for a saved
            // list of person A and union B this gives person [ParentNames, Qualifiers, A] and
            // union [Other, B].
            if (!otherExists)
            {
                //DE14011: This is done to maintain backwards compatibility , with custom setting. 
                ListBoxItem lbItem7 = new ListBoxItem(_presenter.GetFactType(FactTypeID.ParentNames));
                listBoxPersonFacts.Items.Insert(0, lbItem7);

                ListBoxItem lbItem8 = new ListBoxItem(_presenter.GetFactType(FactTypeID.Qualifiers));
                listBoxPersonFacts.Items.Insert(1, lbItem8);

                ListBoxItem lbItem9 = new ListBoxItem(_presenter.GetFactType(FactTypeID.Other));
                listBoxUnionFacts.Items.Insert(0, lbItem9);
            }
            
            //Select the first item in the list
            if (listBoxUnionFacts.Items.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which runs UnionFactsSelected
                // and refreshes that half's buttons.
                listBoxUnionFacts.SelectedIndex = 0;
            }
            
            if (listBoxPersonFacts.Items.Count > 0)
            {
                listBoxPersonFacts.SelectedIndex = 0;
            }

            //If anything was passed in the custom fact, then insert for display and make it selected
            if (customFact != null)
            {
                // Appended last and selected, which matches SaveFactTypes placing the custom fact
                // at the end of the order.
                ListBoxItem customItem = new ListBoxItem(customFact);
                if (ContainersBits.UnionFacts == (customFact.Info & ContainersBits.UnionFacts))
                {
                    listBoxUnionFacts.Items.Add(customItem);
                    listBoxUnionFacts.SelectedIndex = listBoxUnionFacts.Items.Count - 1;
                }
                else
                {
                    listBoxPersonFacts.Items.Add(customItem);
                    listBoxPersonFacts.SelectedIndex = listBoxPersonFacts.Items.Count - 1;
                }
            }
        }

        private void PersonFactsSelected(object sender, EventArgs e)
        {
            EnablePersonOrderButtons();
        }

        private void EnablePersonOrderButtons()
        {
            // Both halves share one enabling routine and differ only in which controls they pass.
            EnableOrderButtons(listPersonSelectFacts, listBoxPersonFacts, btnPersonOrderUp, btnPersonOrderDown, btnPersonSelect, btnPersonDeselect);
        }

        private void EnableUnionOrderButtons()
        {
            EnableOrderButtons(listUnionSelectFacts, listBoxUnionFacts, btnUnionOrderUp, btnUnionOrderDown, btnUnionSelect, btnUnionDeselect);
        }

        private void UnionFactsSelected(object sender, EventArgs e)
        {
            EnableUnionOrderButtons();
        }

        private void PersonOrderUp(object sender, EventArgs e)
        {
            ReorderList(listBoxPersonFacts, OrderDirection.Up);
        }

        private void PersonOrderDown(object sender, EventArgs e)
        {
            ReorderList(listBoxPersonFacts, OrderDirection.Down);
        }

        private void UnionOrderUp(object sender, EventArgs e)
        {
            ReorderList(listBoxUnionFacts, OrderDirection.Up);
        }

        private void UnionOrderDown(object sender, EventArgs e)
        {
            ReorderList(listBoxUnionFacts, OrderDirection.Down);
        }

        private void DeleteFactFromList(ListBox list)
        {
            ListBoxItem item = list.SelectedItem as ListBoxItem;
            bool delete = false;
            if (item != null)
            {
                IFactType ft = item.IFactType;
                if (ft.ID != FactTypeID.ParentNames && ft.ID != FactTypeID.Qualifiers)
                {
                    delete = true;
                }
            }

            if (delete)
            {
                list.Items.Remove(item);
                if (list.SelectedItems.Count == 0 && list.Items.Count > 0)
                {
                    list.SelectedIndex = 0;
                }

                int index = listPersonSelectFacts.FindItemWithText(item.ToString()).Index;
                if (index > -1)
                {
                    listPersonSelectFacts.Items[index].Selected = false;
                    listPersonSelectFacts.Items[index].Checked = false;
                }
            }
        }

        /// <summary>
        /// Enables /disables buttons for the given list based on certain conditions
        /// </summary>
        /// <param name="listOptions">The list of options</param>
        /// <param name="listFacts">The list of selected facts</param>
        /// <param name="btnUp">The arrow up button</param>
        /// <param name="btnDown">The arrow down button</param>
        /// <param name="btnSelect">Selects a fact from the options list</param>
        /// <param name="btnDeselect">Deselects a fact from the options list</param>
        private void EnableOrderButtons(ListView listOptions, ListBox listFacts, Button btnUp, Button btnDown, Button btnSelect, Button btnDeselect)
        {
            // The first item cannot move up, and can move down only when a second item exists;
            // with a single item both arrows are disabled.
            if (listFacts.SelectedIndex == 0)
            {
                btnUp.Enabled = false;
                if (listFacts.Items.Count > 1)
                {
                    btnDown.Enabled = true;
                }
                else
                {
                    btnDown.Enabled = false;
                }
            }
            else
            {
                // A SelectedIndex of -1 also lands here and enables Up; ReorderList does nothing
                // when the index is -1.
                btnUp.Enabled = true;
                if (listFacts.SelectedIndex < listFacts.Items.Count - 1)
                {
                    btnDown.Enabled = true;
                }
                else
                {
                    btnDown.Enabled = false;
                }
            }

            // Select is enabled while any option is highlighted in the available list.
            btnSelect.Enabled = 0 < listOptions.SelectedIndices.Count;
           
            // ParentNames and Qualifiers can never be deselected, so they stay in the person list;
            // the handlers check this flag before moving anything.
            bool okToDeselect = false;
            if (listFacts.SelectedIndex > -1)
            {
                ListBoxItem item = listFacts.SelectedItem as ListBoxItem;
                if (item != null)
                {
                    IFactType ft = item.IFactType;
                    if (ft.ID != FactTypeID.ParentNames && ft.ID  != FactTypeID.Qualifiers)
                    {
                        okToDeselect = true;
                    }
                }
            }
            btnDeselect.Enabled = okToDeselect;
        }

        private void ReorderList(ListBox list,
            OrderDirection dir)
        {
            // Swaps the selected entry with its neighbour and moves the selection after it: with
            // [A, B, C] and B selected, Up gives [B, A, C] with index 0 selected. The first item
            // moving up, the last moving down, and no selection all fall through unchanged.
            if (list.Items.Count > 1)
            {
                if (list.SelectedIndex == 0 && dir == OrderDirection.Down)
                {
                    //First item down
                    object save = list.Items[0];
                    list.Items[0] = list.Items[1];
                    list.Items[1] = save;
                    // Changing SelectedIndex raises SelectedIndexChanged, which refreshes the
                    // arrow buttons for the item's new position.
                    list.SelectedIndex ++;
                }
                else if (list.SelectedIndex == list.Items.Count - 1 && dir == OrderDirection.Up)
                {
                    //Last item up
                    object save =  list.Items[list.Items.Count - 2];
                    list.Items[list.Items.Count - 2] =  list.Items[list.Items.Count - 1];
                    list.Items[list.Items.Count - 1] = save;
                    list.SelectedIndex --;
                }
                else if (list.SelectedIndex > 0 && list.SelectedIndex < list.Items.Count - 1)
                {
                    if (dir == OrderDirection.Up)
                    {
                        object save = list.Items[list.SelectedIndex];
                        list.Items[list.SelectedIndex] = list.Items[list.SelectedIndex - 1];
                        list.Items[list.SelectedIndex - 1] = save;
                        list.SelectedIndex --;
                    }
                    else
                    {
                        object save = list.Items[list.SelectedIndex];
                        list.Items[list.SelectedIndex] = list.Items[list.SelectedIndex + 1];
                        list.Items[list.SelectedIndex + 1] = save;
                        list.SelectedIndex ++;
                    }
                }
            }
        }

        #region top half button clicks

        /// <summary>
        /// Wired only to the person options list, and it mirrors a check into the chosen lists:
        /// checking adds the fact and selects it, unchecking removes it.
        /// </summary>
        private void listViewSelectFacts_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The item is read from the person options list by e.Index, whichever control raised
            // the event.
            ListViewItem item = listPersonSelectFacts.Items[e.Index];

            if (item != null)
            {
                IFactType ft = item.Tag as IFactType;

                if ((ft.Info & ContainersBits.PersonalFacts) == ContainersBits.PersonalFacts)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        // FindString does a case-insensitive prefix match on item text, so an
                        // existing entry that begins with this name also blocks the add.
                        if ( -1 == listBoxPersonFacts.FindString(ft.ToString()))
                        {
                            int index = listBoxPersonFacts.Items.Add(new ListBoxItem(ft));
                            listBoxPersonFacts.SelectedIndex = index;
                        }
                    }
                    else
                    {
                        int index = listBoxPersonFacts.FindString(ft.ToString());
                        if (-1 != index)
                        {
                            listBoxPersonFacts.Items.RemoveAt(index);
                        }

                        // Keeps something selected after a removal whenever the list is not empty,
                        // so the button state stays meaningful.
                        if (listBoxPersonFacts.SelectedItems.Count == 0 && listBoxPersonFacts.Items.Count > 0)
                        {
                            listBoxPersonFacts.SelectedIndex = 0;
                        }
                    }
                    EnablePersonOrderButtons();
                }
                else
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        if ( -1 == listBoxUnionFacts.FindString(ft.ToString()))
                        {
                            int index = listBoxUnionFacts.Items.Add(new ListBoxItem(ft));
                            listBoxUnionFacts.SelectedIndex = index;
                        }
                    }
                    else
                    {
                        int index = listBoxUnionFacts.FindString(ft.ToString());
                        if (-1 != index)
                        {
                            listBoxUnionFacts.Items.RemoveAt(index);
                        }

                        if (listBoxUnionFacts.SelectedItems.Count == 0 && listBoxUnionFacts.Items.Count > 0)
                        {
                            listBoxUnionFacts.SelectedIndex = 0;
                        }
                    }
                    EnableUnionOrderButtons();
                }
            }
        }
       
        #endregion


        /// <summary>
        /// Creates a list of fact types and passes on the list to the presenter to save
        /// Also passes in the custom Fact (if there is one)
        /// </summary>
        /// <param name="customFact">The custom fact type defined by the user</param>
        private void SaveFactTypes(IFactType customFact)
        {
            // One list covers both halves, and the order counter runs on without restarting: three
            // person and two union facts get 0-2 and 3-4, and a custom fact gets 5.
            FTMShared.OrderedFactTypesList orderedFacts = new FTM.Shared.OrderedFactTypesList();
            int order = 0;

            //Person facts
            if (listBoxPersonFacts.Items.Count > 0)
            {
                for (int x = 0; x < listBoxPersonFacts.Items.Count; x++)
                {
                    ListBoxItem item = listBoxPersonFacts.Items[x] as ListBoxItem;
                    if (item != null)
                    {
                        // Only the fact type ID and its position are saved; the display text is
                        // rebuilt from the ID on the next load.
                        orderedFacts.Add(new FTM.Shared.OrderedFactTypeItem(item.IFactType.ID, order));
                        order++;
                    }
                }
            }

            //Union Facts
            if (listBoxUnionFacts.Items.Count > 0)
            {
                for (int x = 0; x < listBoxUnionFacts.Items.Count; x++)
                {
                    ListBoxItem item = listBoxUnionFacts.Items[x] as ListBoxItem;
                    if (item != null)
                    {
                        orderedFacts.Add(new FTM.Shared.OrderedFactTypeItem(item.IFactType.ID, order));
                        order++;
                    }
                }
            }
            
            //Custom must be last
            if (customFact != null)
            {
                orderedFacts.Add(new FTM.Shared.OrderedFactTypeItem(customFact.ID, order));
            }
            
            //Save them
            _presenter.SaveSelectedFacts(orderedFacts);
            
        }

        #region Event handlers
        //btnCancel click event handler
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //btnOk click event handler
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Saving happens before DialogResult is set, so the presenter already holds the new
            // order when the caller sees OK.
            SaveFactTypes(null);
            DialogResult = DialogResult.OK;
            Close();
        }

        //btnCustomFact click event handler
        private void btnCustomFact_Click(object sender, EventArgs e)
        {
            // A null result leaves the dialog exactly as it was.
            IFactType ft = _presenter.CreateCustomFact();

            if (ft != null)
            {
                // Saving and reloading rebuild all four lists, so a wait cursor is shown until the
                // reload finishes.
                Cursor = Cursors.WaitCursor;

                //Save the existing fact types, because anything the user has chosen from the current dialog will be lost otherwise
                SaveFactTypes(null);
                //Now load from model again but pass in the custom fact to [re-]select that fact
                LoadFactTypes(ft);
                Cursor = Cursors.Default;
                //Now capture instrumentation
                InstrumentFact(FTMShared.EventId.FactsNew, ft, "Facts.New");
            }
        }
        /// <summary>
        /// Instruments that this fact is customized
        /// </summary>    
        private void InstrumentFact(FTMShared.EventId eventid, IFactType ft, string instString)
        {
            // Sends only the numeric event id to the shared tracer at Information level, under the
            // fixed category "General.Options".
            FTMShared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information,
                                                             (int)eventid,
                                                             "General.Options",
                                                             null);
        }

        //btnPersonSelect click event handler
        private void btnPersonSelect_Click(object sender, EventArgs e)
        {
            // The Enabled check matters because the options list's DoubleClick also calls this
            // handler, and a double-click fires whatever state the button is in.
            if (btnPersonSelect.Enabled && listPersonSelectFacts.SelectedIndices.Count > 0)
            {
                // Stores the position of the first highlighted option before removal; afterwards
                // the next option sits at that index. With [A, B, C] and B moved, index 1 selects
                // C; moving C instead leaves index 2 past the end, so B at index 1 is selected.
                int index = listPersonSelectFacts.SelectedIndices[0];
                SelectFact(listPersonSelectFacts, listBoxPersonFacts);
                // SelectFact appends, so the newly chosen fact is the last entry and gets the
                // selection.
                listBoxPersonFacts.SelectedIndex = listBoxPersonFacts.Items.Count - 1;
                if (index < listPersonSelectFacts.Items.Count)
                {
                    listPersonSelectFacts.Items[index].Selected = true; //select the next thing in the list
                }
                else
                {
                    if (index > 0)
                    {
                        listPersonSelectFacts.Items[index - 1].Selected = true; //we removed the last item in the list so select the previous
                    }
                }
                EnablePersonOrderButtons();
            }
        }

        //btnUnionSelect click event handler
        private void btnUnionSelect_Click(object sender, EventArgs e)
        {
            // Mirrors the person handler, and the Enabled check guards the union options list's
            // DoubleClick in the same way.
            if (btnUnionSelect.Enabled && listUnionSelectFacts.SelectedIndices.Count > 0)
            {
                int index = listUnionSelectFacts.SelectedIndices[0];
                SelectFact(listUnionSelectFacts, listBoxUnionFacts);
                listBoxUnionFacts.SelectedIndex = listBoxUnionFacts.Items.Count - 1;
                if (index < listUnionSelectFacts.Items.Count)
                {
                    listUnionSelectFacts.Items[index].Selected = true; //select the next thing in the list
                }
                else
                {
                    if (index > 0)
                    {
                        listUnionSelectFacts.Items[index - 1].Selected = true; //we removed the last item in the list so select the previous
                    }
                }
                EnableUnionOrderButtons();
            }
        }

        private void SelectFact(ListView from, ListBox to)
        {
            if (from.SelectedIndices != null && from.SelectedIndices.Count > 0)
            {
                ListBoxItem newItem;

                // Every highlighted option is moved, each appended in turn and then removed from
                // the options list.
                foreach (ListViewItem item in from.SelectedItems)
                {
                    newItem = new ListBoxItem(item.Tag as IFactType);
                    to.Items.Add(newItem);
                    from.Items.Remove(item);
                }
            }
        }

        //btnPersonDeselect click event handler
        private void btnPersonDeselect_Click(object sender, EventArgs e)
        {
            // The selected list's DoubleClick also calls this handler, so this check is what keeps
            // ParentNames and Qualifiers from being removed by a double-click.
            if (btnPersonDeselect.Enabled)
            {
                DeselectFact(listBoxPersonFacts, listPersonSelectFacts);
                EnablePersonOrderButtons();
            }
        }

        //btnUnionDeselect click event handler
        private void btnUnionDeselect_Click(object sender, EventArgs e)
        {
            if (btnUnionDeselect.Enabled)
            {
                DeselectFact(listBoxUnionFacts, listUnionSelectFacts);
                EnableUnionOrderButtons();
            }
        }

        /// <summary>
        /// Moves the selected entry back into the options list, re-sorted by name, then selects the
        /// entry above it. Removing the first entry selects the new first entry, or nothing if the
        /// list is now empty: from [A, B, C], removing B selects A and removing A selects B.
        /// </summary>
        private void DeselectFact(ListBox from, ListView to)
        {
            if (from.SelectedIndex != -1)
            {
                int index = from.SelectedIndex;

                ListBoxItem item = from.Items[from.SelectedIndex] as ListBoxItem;

                ListViewItem newItem = new ListViewItem(item.IFactType.ToString());
                // The Tag must hold the fact type, because SelectFact and the ItemCheck handler
                // read it back from there.
                newItem.Tag = item.IFactType;
                to.Items.Add(newItem);
                to.Sort();
                
                from.Items.Remove(item);

                if ((index = index - 1) > -1)
                {
                    from.SelectedIndex = index;
                }
                else
                {
                    from.SelectedIndex = from.Items.Count == 0 ? -1 : 0;
                }

            }
        }

        // US68781 - Event Handler for the Help button defined in the dialog
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Uses the navigator and keyword set on the form in InitializeComponent from the
            // form's resources.
            FTMShared.HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this),  helpProvider.GetHelpKeyword(this));
        }
        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposing the form also disposes the injected presenter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the behaviour: each chosen list's DoubleClick deselects and
        /// each options list's DoubleClick selects, and each list's SelectedIndexChanged refreshes
        /// the buttons for its own half.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PeopleCollectionEditFactsSelectFactsDialog));
            lblSelectFactsToInclude = new Label();
            listBoxPersonFacts = new ListBox();
            lblPersonFacts = new Label();
            lblUnionFacts = new Label();
            listBoxUnionFacts = new ListBox();
            btnOk = new Button();
            btnCancel = new Button();
            btnPersonOrderUp = new Button();
            btnPersonOrderDown = new Button();
            btnUnionOrderDown = new Button();
            btnUnionOrderUp = new Button();
            btnCustomFact = new Button();
            btnHelp = new Button();
            listPersonSelectFacts = new ListView();
            colFact = new ColumnHeader();
            listUnionSelectFacts = new ListView();
            uColFact = new ColumnHeader();
            label1 = new Label();
            label2 = new Label();
            btnPersonDeselect = new Button();
            btnPersonSelect = new Button();
            btnUnionDeselect = new Button();
            btnUnionSelect = new Button();
            helpProvider = new HelpProvider();
            SuspendLayout();
            // 
            // lblSelectFactsToInclude
            // 
            resources.ApplyResources(lblSelectFactsToInclude, "lblSelectFactsToInclude");
            lblSelectFactsToInclude.Name = "lblSelectFactsToInclude";
            // 
            // listBoxPersonFacts
            // 
            listBoxPersonFacts.FormattingEnabled = true;
            resources.ApplyResources(listBoxPersonFacts, "listBoxPersonFacts");
            listBoxPersonFacts.Name = "listBoxPersonFacts";
            listBoxPersonFacts.SelectedIndexChanged += new EventHandler(PersonFactsSelected);
            listBoxPersonFacts.DoubleClick += new EventHandler(btnPersonDeselect_Click);
            // 
            // lblPersonFacts
            // 
            resources.ApplyResources(lblPersonFacts, "lblPersonFacts");
            lblPersonFacts.Name = "lblPersonFacts";
            // 
            // lblUnionFacts
            // 
            resources.ApplyResources(lblUnionFacts, "lblUnionFacts");
            lblUnionFacts.Name = "lblUnionFacts";
            // 
            // listBoxUnionFacts
            // 
            listBoxUnionFacts.FormattingEnabled = true;
            resources.ApplyResources(listBoxUnionFacts, "listBoxUnionFacts");
            listBoxUnionFacts.Name = "listBoxUnionFacts";
            listBoxUnionFacts.SelectedIndexChanged += new EventHandler(UnionFactsSelected);
            listBoxUnionFacts.DoubleClick += new EventHandler(btnUnionDeselect_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnPersonOrderUp
            // 
            resources.ApplyResources(btnPersonOrderUp, "btnPersonOrderUp");
            btnPersonOrderUp.Name = "btnPersonOrderUp";
            btnPersonOrderUp.UseVisualStyleBackColor = true;
            btnPersonOrderUp.Click += new EventHandler(PersonOrderUp);
            // 
            // btnPersonOrderDown
            // 
            resources.ApplyResources(btnPersonOrderDown, "btnPersonOrderDown");
            btnPersonOrderDown.Name = "btnPersonOrderDown";
            btnPersonOrderDown.UseVisualStyleBackColor = true;
            btnPersonOrderDown.Click += new EventHandler(PersonOrderDown);
            // 
            // btnUnionOrderDown
            // 
            resources.ApplyResources(btnUnionOrderDown, "btnUnionOrderDown");
            btnUnionOrderDown.Name = "btnUnionOrderDown";
            btnUnionOrderDown.UseVisualStyleBackColor = true;
            btnUnionOrderDown.Click += new EventHandler(UnionOrderDown);
            // 
            // btnUnionOrderUp
            // 
            resources.ApplyResources(btnUnionOrderUp, "btnUnionOrderUp");
            btnUnionOrderUp.Name = "btnUnionOrderUp";
            btnUnionOrderUp.UseVisualStyleBackColor = true;
            btnUnionOrderUp.Click += new EventHandler(UnionOrderUp);
            // 
            // btnCustomFact
            // 
            resources.ApplyResources(btnCustomFact, "btnCustomFact");
            btnCustomFact.Name = "btnCustomFact";
            btnCustomFact.UseVisualStyleBackColor = true;
            btnCustomFact.Click += new EventHandler(btnCustomFact_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            // 
            // listPersonSelectFacts
            // 
            listPersonSelectFacts.Columns.AddRange(new ColumnHeader[] { colFact });
            listPersonSelectFacts.FullRowSelect = true;
            listPersonSelectFacts.HeaderStyle = ColumnHeaderStyle.None;
            listPersonSelectFacts.HideSelection = false;
            resources.ApplyResources(listPersonSelectFacts, "listPersonSelectFacts");
            listPersonSelectFacts.Name = "listPersonSelectFacts";
            listPersonSelectFacts.ShowItemToolTips = true;
            listPersonSelectFacts.UseCompatibleStateImageBehavior = false;
            listPersonSelectFacts.View = View.Details;
            listPersonSelectFacts.ItemCheck += new ItemCheckEventHandler(listViewSelectFacts_ItemCheck);
            listPersonSelectFacts.SelectedIndexChanged += new EventHandler(PersonFactsSelected);
            listPersonSelectFacts.DoubleClick += new EventHandler(btnPersonSelect_Click);
            // 
            // colFact
            // 
            resources.ApplyResources(colFact, "colFact");
            // 
            // listUnionSelectFacts
            // 
            listUnionSelectFacts.Columns.AddRange(new ColumnHeader[] { uColFact });
            listUnionSelectFacts.FullRowSelect = true;
            listUnionSelectFacts.HeaderStyle = ColumnHeaderStyle.None;
            listUnionSelectFacts.HideSelection = false;
            resources.ApplyResources(listUnionSelectFacts, "listUnionSelectFacts");
            listUnionSelectFacts.Name = "listUnionSelectFacts";
            listUnionSelectFacts.ShowItemToolTips = true;
            listUnionSelectFacts.UseCompatibleStateImageBehavior = false;
            listUnionSelectFacts.View = View.Details;
            listUnionSelectFacts.SelectedIndexChanged += new EventHandler(UnionFactsSelected);
            listUnionSelectFacts.DoubleClick += new EventHandler(btnUnionSelect_Click);
            // 
            // uColFact
            // 
            resources.ApplyResources(uColFact, "uColFact");
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.BackColor = Color.Black;
            label2.Name = "label2";
            // 
            // btnPersonDeselect
            // 
            resources.ApplyResources(btnPersonDeselect, "btnPersonDeselect");
            btnPersonDeselect.Name = "btnPersonDeselect";
            btnPersonDeselect.UseVisualStyleBackColor = true;
            btnPersonDeselect.Click += new EventHandler(btnPersonDeselect_Click);
            // 
            // btnPersonSelect
            // 
            resources.ApplyResources(btnPersonSelect, "btnPersonSelect");
            btnPersonSelect.Name = "btnPersonSelect";
            btnPersonSelect.UseVisualStyleBackColor = true;
            btnPersonSelect.Click += new EventHandler(btnPersonSelect_Click);
            // 
            // btnUnionDeselect
            // 
            resources.ApplyResources(btnUnionDeselect, "btnUnionDeselect");
            btnUnionDeselect.Name = "btnUnionDeselect";
            btnUnionDeselect.TabStop = false;
            btnUnionDeselect.UseVisualStyleBackColor = true;
            btnUnionDeselect.Click += new EventHandler(btnUnionDeselect_Click);
            // 
            // btnUnionSelect
            // 
            resources.ApplyResources(btnUnionSelect, "btnUnionSelect");
            btnUnionSelect.Name = "btnUnionSelect";
            btnUnionSelect.UseVisualStyleBackColor = true;
            btnUnionSelect.Click += new EventHandler(btnUnionSelect_Click);
            // 
            // PeopleCollectionEditFactsSelectFactsDialog
            // 
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnUnionDeselect);
            Controls.Add(btnUnionSelect);
            Controls.Add(btnPersonDeselect);
            Controls.Add(btnPersonSelect);
            Controls.Add(label2);
            Controls.Add(listUnionSelectFacts);
            Controls.Add(label1);
            Controls.Add(listPersonSelectFacts);
            Controls.Add(btnHelp);
            Controls.Add(btnCustomFact);
            Controls.Add(btnUnionOrderDown);
            Controls.Add(btnUnionOrderUp);
            Controls.Add(btnPersonOrderDown);
            Controls.Add(btnPersonOrderUp);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(lblUnionFacts);
            Controls.Add(listBoxUnionFacts);
            Controls.Add(lblPersonFacts);
            Controls.Add(listBoxPersonFacts);
            Controls.Add(lblSelectFactsToInclude);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PeopleCollectionEditFactsSelectFactsDialog";
            helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
	}
}
