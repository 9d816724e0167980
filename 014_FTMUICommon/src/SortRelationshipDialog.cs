/*
 * Lists one person's relationships so the user can reorder them by hand, sort them by marriage,
 * and pick a preferred one, then writes the order and the choice back when OK is clicked.
 * SelectedPerson must be set before the form loads, because it captures the relationships and the
 * current preferred one that OnLoad renders through SetupControls. Each list row carries its
 * relationship in Tag. The move buttons reorder rows only, while sorting reorders _relationships
 * and rebuilds every row from it. btnOk_Click then reads the final row order and
 * _preferredRelationship inside one CommandBoundary.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Data;

namespace FTM.UI.Common
{
    /// <summary>
    /// Helper class used to sort all the relationships for a person.
    /// </summary>
    [ToolboxItem(false)]
    public class SortRelationshipDialog : Form
    {
        /// <summary>
        /// Working copy of the person's relationships. Only the sort button reorders it, since
        /// manual moves change the list rows instead. Starting empty lets OnLoad show an empty,
        /// disabled list if SelectedPerson was never set.
        /// </summary>
        private List<IRelationship> _relationships = new List<IRelationship>();
        private IPerson _selectedPerson;
        /// <summary>
        /// Starts as the person's current preferred relationship and is replaced when the checkbox
        /// is ticked. If it is null, OK leaves the person's preference untouched.
        /// </summary>
        private IRelationship _preferredRelationship;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button helpBtn;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button buttonSpouseOrderSort;
        private System.Windows.Forms.Button buttonSpouseOrderMoveDown;
        private System.Windows.Forms.Button buttonSpouseOrderMoveUp;
        private System.Windows.Forms.CheckBox checkBoxSetPreferred;
        private System.Windows.Forms.ListView lstPeople;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colMarriage;
        private System.Windows.Forms.ColumnHeader colPreferred;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;

        public SortRelationshipDialog()
        {
            InitializeComponent();
            buttonSpouseOrderMoveUp.Image = PeCoFamilyPanelResources.arrow_up_small;
            buttonSpouseOrderMoveDown.Image = PeCoFamilyPanelResources.arrow_dn_small;
            buttonSpouseOrderSort.Image = PeCoFamilyPanelResources.sort_children;
            // helpBtn_Click reads this path back when showing help.
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Selecting the first row raises SelectedIndexChanged, which sets the move buttons and
            // the checkbox for that row.
            SetupControls(_relationships);

            if (lstPeople.Items.Count > 0)
            {
                lstPeople.Items[0].Selected = true;
                lstPeople.Focus();
            }
        }

        /// <summary>
        /// Write-only and must run before the form loads, because SetupControls compares each
        /// relationship against _selectedPerson. The relationships are copied into a new list, so
        /// sorting does not reorder the collection the person returned.
        /// </summary>
        public IPerson SelectedPerson
        {
            set
            {
                _selectedPerson = value;
                _preferredRelationship = _selectedPerson.GetPreferredRelationship();
                _relationships = new List<IRelationship>(_selectedPerson.GetRelationships(true));
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 runs the help handler and marks the key handled, whatever the base class
            // returned.
            bool result = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                helpBtn_Click(null, null);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Setup the UI controls based on the given relationship list.
        /// </summary>
        private void SetupControls(IList<IRelationship> relationships)
        {
            lstPeople.Items.Clear();
            // Moving and sorting need at least two rows, while choosing a preferred relationship
            // needs only one.
            buttonSpouseOrderMoveDown.Enabled = relationships.Count > 1;
            buttonSpouseOrderMoveUp.Enabled = relationships.Count > 1;
            buttonSpouseOrderSort.Enabled = relationships.Count > 1;
            checkBoxSetPreferred.Enabled = relationships.Count > 0;

            foreach (IRelationship relationship in relationships)
            {
                string relName;
                string marriageDateStr = String.Empty;
                string preferredStr = (_preferredRelationship != null &&
                    _preferredRelationship.Equals(relationship)) ? GlobalStrings.Preferred : String.Empty;

                // The row names the other partner: Secondary when the selected person is Primary,
                // otherwise Primary. A null partner shows the unknown-spouse label.
                if (_selectedPerson.Equals(relationship.Primary))
                {
                    relName = (relationship.Secondary != null) ?
                        relationship.Secondary.ToString() : GlobalStrings.UnknownSpouseLabel;
                }
                else
                {
                    relName = (relationship.Primary != null) ?
                        relationship.Primary.ToString() : GlobalStrings.UnknownSpouseLabel;
                }

                // The marriage column shows the text of the preferred marriage fact, or stays
                // empty if there is none.
                IFact fact = relationship.Facts.GetPreferred(FactTypeID.Marriage);
                if (fact != null)
                {
                    marriageDateStr = fact.ToString();
                }

                ListViewItem item = new ListViewItem(new string[] 
                    { 
                        relName, 
                        marriageDateStr, 
                        preferredStr
                    });
                // Later handlers and btnOk_Click read relationships from the rows through Tag, so
                // row order is the order that gets saved.
                item.Tag = relationship;
                lstPeople.Items.Add(item);
            }
        }

        private void lstPeople_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstPeople.SelectedIndices.Count > 0)
            {
                IRelationship rel = lstPeople.SelectedItems[0].Tag as IRelationship;
                int index = lstPeople.SelectedIndices[0];
                // Up is off on the first row and Down on the last; for example, with three rows
                // and index 2 selected, only Up is enabled.
                buttonSpouseOrderMoveUp.Enabled = (index > 0);
                buttonSpouseOrderMoveDown.Enabled = (index < (lstPeople.Items.Count - 1));

                // The preferred row shows a ticked, disabled checkbox, so it cannot be unticked.
                // Any other row shows an unticked, enabled box that can make it preferred.
                if (_preferredRelationship != null && _preferredRelationship.Equals(rel))
                {
                    checkBoxSetPreferred.Checked = true;
                    checkBoxSetPreferred.Enabled = false;
                }
                else
                {
                    checkBoxSetPreferred.Checked = false;
                    checkBoxSetPreferred.Enabled = true;
                }
            }
            else
            {
                // With no selection, both move buttons are disabled and the checkbox keeps its
                // last state.
                buttonSpouseOrderMoveDown.Enabled = false;
                buttonSpouseOrderMoveUp.Enabled = false;
            }
        }

        private void buttonSpouseOrderMoveUp_Click(object sender, EventArgs e)
        {
            // Removes the selected row and reinserts it one place higher, then reselects it. The
            // button is enabled only when the index is above 0, so curIndex - 1 stays in range;
            // for example, row 2 moves to row 1.
            int curIndex = lstPeople.SelectedItems[0].Index;
            ListViewItem curItem = lstPeople.SelectedItems[0];
            lstPeople.Items.RemoveAt(curIndex);
            lstPeople.Items.Insert(curIndex - 1, curItem);
            lstPeople.Items[curIndex - 1].Selected = true;
            lstPeople.Refresh();
            lstPeople.Focus();
        }

        private void buttonSpouseOrderMoveDown_Click(object sender, EventArgs e)
        {
            // Mirrors the move-up case. The button is enabled only when the row is not last, so
            // curIndex + 1 is a valid insert position.
            int curIndex = lstPeople.SelectedItems[0].Index;
            ListViewItem curItem = lstPeople.SelectedItems[0];
            lstPeople.Items.RemoveAt(curIndex);
            lstPeople.Items.Insert(curIndex + 1, curItem);
            lstPeople.Items[curIndex + 1].Selected = true;
            lstPeople.Refresh();
            lstPeople.Focus();
        }

        private void buttonSpouseOrderSort_Click(object sender, EventArgs e)
        {
            if (lstPeople.Items.Count <= 1)
            {
                return;
            }

            // Orders the working list by marriage facts through RelationshipDateComparer. Because
            // the rows are then rebuilt from this list, any manual moves made earlier are
            // discarded.
            _relationships.Sort(new RelationshipDateComparer(FactTypeID.Marriage));

            // IndexOf returns -1 when no relationship is preferred or it is not in the list, which
            // leaves the sorted order unchanged. Otherwise the preferred one moves to the front;
            // for example, a sorted B, A with A preferred becomes A, B.
            int preferredIndex = _relationships.IndexOf(_preferredRelationship);

            if (preferredIndex != -1)
            {
                _relationships.RemoveAt(preferredIndex);
                _relationships.Insert(0, _preferredRelationship);
            }

            SetupControls(_relationships);
            // Row 0 exists because the guard above returned unless there were at least two rows.
            lstPeople.Items[0].Selected = true;
            lstPeople.Focus();
        }

        private void checkBoxSetPreferred_CheckedChanged(object sender, EventArgs e)
        {
            // Only a tick on a selected row acts, and unticking is ignored.
            if (!checkBoxSetPreferred.Checked || lstPeople.SelectedIndices.Count == 0)
            {
                return;
            }

            // The new preference is held only in memory until btnOk_Click passes it to the person.
            _preferredRelationship = lstPeople.Items[lstPeople.SelectedIndices[0]].Tag as IRelationship;

            foreach (ListViewItem item in lstPeople.Items)
            {
                IRelationship rel = item.Tag as IRelationship;

                if (_preferredRelationship != null)
                {
                    // Rewrites the Preferred column on every row so only the new preferred row
                    // shows the label.
                    item.SubItems[2].Text = (_preferredRelationship.Equals(rel)) ?
                        GlobalStrings.Preferred : String.Empty;
                }
            }

            // The selected row is now preferred, so the box stays ticked and disabled until
            // another row is selected.
            checkBoxSetPreferred.Enabled = false;
            lstPeople.Focus();
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Spouse order numbers follow row positions starting at 1; for example, the third row
            // gets 3.
            int index = 1;

            // All changes happen inside one CommandBoundary named with the dialog's title, which
            // is disposed when the block ends.
            using (new CommandBoundary(this.Text))
            {
                if (_preferredRelationship != null)
                {
                    _selectedPerson.SetPreferredRelationship(_preferredRelationship);
                }

                foreach (ListViewItem item in lstPeople.Items)
                {
                    // Only FtmRelationship rows receive an order. The index still advances for
                    // other rows, so the numbers keep matching row positions.
                    FtmRelationship rel = item.Tag as FtmRelationship;

                    if (rel != null)
                    {
                        // The order is stored on the side the selected person occupies:
                        // SpouseOrderForPrimary when they are Primary, otherwise
                        // SpouseOrderForSecondary.
                        if (_selectedPerson.Equals(((IRelationship)item.Tag).Primary))
                        {
                            rel.SpouseOrderForPrimary = index;
                        }
                        else
                        {
                            rel.SpouseOrderForSecondary = index;
                        }
                    }
                    index += 1;
                }
            }
        }

        /// <summary>
        /// Display help for SortRelationshipDialog
        /// </summary>
        private void helpBtn_Click(object sender, System.EventArgs e)
        {
            // Uses the help path set in the constructor, together with the navigator and keyword
            // registered for the form itself.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if( disposing )
		    {
			    if (components != null) 
			    {
				    components.Dispose();
			    }
            }
            base.Dispose( disposing );
		}

        /// <summary>
        /// Builds the controls from the form's resources and wires the handlers. OK and Close carry
        /// DialogResult OK and Cancel, so either one closes the dialog, and OK runs btnOk_Click
        /// first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortRelationshipDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.helpBtn = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lstPeople = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colMarriage = new System.Windows.Forms.ColumnHeader();
            this.colPreferred = new System.Windows.Forms.ColumnHeader();
            this.buttonSpouseOrderSort = new System.Windows.Forms.Button();
            this.buttonSpouseOrderMoveDown = new System.Windows.Forms.Button();
            this.buttonSpouseOrderMoveUp = new System.Windows.Forms.Button();
            this.checkBoxSetPreferred = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.btnOk, resources.GetString("btnOk.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnOk, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOk.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnOk, resources.GetString("btnOk.HelpString"));
            this.btnOk.Name = "btnOk";
            this.helpProvider.SetShowHelp(this.btnOk, ((bool)(resources.GetObject("btnOk.ShowHelp"))));
            this.toolTip1.SetToolTip(this.btnOk, resources.GetString("btnOk.ToolTip"));
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.btnClose, resources.GetString("btnClose.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnClose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnClose.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnClose, resources.GetString("btnClose.HelpString"));
            this.btnClose.Name = "btnClose";
            this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
            this.toolTip1.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // helpBtn
            // 
            resources.ApplyResources(this.helpBtn, "helpBtn");
            this.helpProvider.SetHelpKeyword(this.helpBtn, resources.GetString("helpBtn.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.helpBtn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("helpBtn.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.helpBtn, resources.GetString("helpBtn.HelpString"));
            this.helpBtn.Name = "helpBtn";
            this.helpProvider.SetShowHelp(this.helpBtn, ((bool)(resources.GetObject("helpBtn.ShowHelp"))));
            this.toolTip1.SetToolTip(this.helpBtn, resources.GetString("helpBtn.ToolTip"));
            this.helpBtn.UseVisualStyleBackColor = true;
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // lstPeople
            // 
            resources.ApplyResources(this.lstPeople, "lstPeople");
            this.lstPeople.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colMarriage,
            this.colPreferred});
            this.lstPeople.FullRowSelect = true;
            this.lstPeople.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProvider.SetHelpKeyword(this.lstPeople, resources.GetString("lstPeople.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lstPeople, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lstPeople.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lstPeople, resources.GetString("lstPeople.HelpString"));
            this.lstPeople.HideSelection = false;
            this.lstPeople.MultiSelect = false;
            this.lstPeople.Name = "lstPeople";
            this.helpProvider.SetShowHelp(this.lstPeople, ((bool)(resources.GetObject("lstPeople.ShowHelp"))));
            this.lstPeople.ShowItemToolTips = true;
            this.toolTip1.SetToolTip(this.lstPeople, resources.GetString("lstPeople.ToolTip"));
            this.lstPeople.UseCompatibleStateImageBehavior = false;
            this.lstPeople.View = System.Windows.Forms.View.Details;
            this.lstPeople.SelectedIndexChanged += new System.EventHandler(this.lstPeople_SelectedIndexChanged);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colMarriage
            // 
            resources.ApplyResources(this.colMarriage, "colMarriage");
            // 
            // colPreferred
            // 
            resources.ApplyResources(this.colPreferred, "colPreferred");
            // 
            // buttonSpouseOrderSort
            // 
            resources.ApplyResources(this.buttonSpouseOrderSort, "buttonSpouseOrderSort");
            this.buttonSpouseOrderSort.Cursor = System.Windows.Forms.Cursors.Hand;
            this.helpProvider.SetHelpKeyword(this.buttonSpouseOrderSort, resources.GetString("buttonSpouseOrderSort.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonSpouseOrderSort, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSpouseOrderSort.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonSpouseOrderSort, resources.GetString("buttonSpouseOrderSort.HelpString"));
            this.buttonSpouseOrderSort.Name = "buttonSpouseOrderSort";
            this.helpProvider.SetShowHelp(this.buttonSpouseOrderSort, ((bool)(resources.GetObject("buttonSpouseOrderSort.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonSpouseOrderSort, resources.GetString("buttonSpouseOrderSort.ToolTip"));
            this.buttonSpouseOrderSort.UseVisualStyleBackColor = true;
            this.buttonSpouseOrderSort.Click += new System.EventHandler(this.buttonSpouseOrderSort_Click);
            // 
            // buttonSpouseOrderMoveDown
            // 
            resources.ApplyResources(this.buttonSpouseOrderMoveDown, "buttonSpouseOrderMoveDown");
            this.buttonSpouseOrderMoveDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.helpProvider.SetHelpKeyword(this.buttonSpouseOrderMoveDown, resources.GetString("buttonSpouseOrderMoveDown.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonSpouseOrderMoveDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSpouseOrderMoveDown.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonSpouseOrderMoveDown, resources.GetString("buttonSpouseOrderMoveDown.HelpString"));
            this.buttonSpouseOrderMoveDown.Name = "buttonSpouseOrderMoveDown";
            this.helpProvider.SetShowHelp(this.buttonSpouseOrderMoveDown, ((bool)(resources.GetObject("buttonSpouseOrderMoveDown.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonSpouseOrderMoveDown, resources.GetString("buttonSpouseOrderMoveDown.ToolTip"));
            this.buttonSpouseOrderMoveDown.UseVisualStyleBackColor = true;
            this.buttonSpouseOrderMoveDown.Click += new System.EventHandler(this.buttonSpouseOrderMoveDown_Click);
            // 
            // buttonSpouseOrderMoveUp
            // 
            resources.ApplyResources(this.buttonSpouseOrderMoveUp, "buttonSpouseOrderMoveUp");
            this.buttonSpouseOrderMoveUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.helpProvider.SetHelpKeyword(this.buttonSpouseOrderMoveUp, resources.GetString("buttonSpouseOrderMoveUp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonSpouseOrderMoveUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSpouseOrderMoveUp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonSpouseOrderMoveUp, resources.GetString("buttonSpouseOrderMoveUp.HelpString"));
            this.buttonSpouseOrderMoveUp.Name = "buttonSpouseOrderMoveUp";
            this.helpProvider.SetShowHelp(this.buttonSpouseOrderMoveUp, ((bool)(resources.GetObject("buttonSpouseOrderMoveUp.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonSpouseOrderMoveUp, resources.GetString("buttonSpouseOrderMoveUp.ToolTip"));
            this.buttonSpouseOrderMoveUp.UseVisualStyleBackColor = true;
            this.buttonSpouseOrderMoveUp.Click += new System.EventHandler(this.buttonSpouseOrderMoveUp_Click);
            // 
            // checkBoxSetPreferred
            // 
            resources.ApplyResources(this.checkBoxSetPreferred, "checkBoxSetPreferred");
            this.helpProvider.SetHelpKeyword(this.checkBoxSetPreferred, resources.GetString("checkBoxSetPreferred.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.checkBoxSetPreferred, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxSetPreferred.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.checkBoxSetPreferred, resources.GetString("checkBoxSetPreferred.HelpString"));
            this.checkBoxSetPreferred.Name = "checkBoxSetPreferred";
            this.helpProvider.SetShowHelp(this.checkBoxSetPreferred, ((bool)(resources.GetObject("checkBoxSetPreferred.ShowHelp"))));
            this.toolTip1.SetToolTip(this.checkBoxSetPreferred, resources.GetString("checkBoxSetPreferred.ToolTip"));
            this.checkBoxSetPreferred.UseVisualStyleBackColor = true;
            this.checkBoxSetPreferred.CheckedChanged += new System.EventHandler(this.checkBoxSetPreferred_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // SortRelationshipDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lstPeople);
            this.Controls.Add(this.checkBoxSetPreferred);
            this.Controls.Add(this.buttonSpouseOrderSort);
            this.Controls.Add(this.buttonSpouseOrderMoveDown);
            this.Controls.Add(this.buttonSpouseOrderMoveUp);
            this.Controls.Add(this.helpBtn);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SortRelationshipDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
