/*
 * Shows a dialog for choosing which family a person is attached to or detached from. Each
 * candidate family gets a SelectFamilyPanel in a flow layout. The caller sets SelectedPerson,
 * AttachPerson, Attaching and AttachingRole before showing the form. The Load handler then takes
 * the attach or detach path, and the attach path branches again on the role code into parent,
 * spouse or child listings. Every panel routes its clicks to panel_Click, which highlights one
 * panel, enables OK and stores the choice in SelectedRelationship and NewRelationship. Attach
 * listings end with a new-family panel; the detach listing offers only existing families.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class SelectFamilyDialog : Form
    {
        /// <summary>
        /// The person whose families are listed: the child gaining a parent in AttachParent, the
        /// parent gaining a child in AttachChild, and the person named in the detach caption when
        /// detaching.
        /// </summary>
        private IPerson _selectedPerson;
        /// <summary>
        /// The person being attached, read only on the attach path; its name fills empty slots in
        /// the previewed families.
        /// </summary>
        private IPerson _attachPerson;
        /// <summary>
        /// Chooses between the attach and detach listings in the Load handler; true unless the
        /// caller sets it otherwise.
        /// </summary>
        private bool _attaching = true;
        /// <summary>
        /// Role code of the person being attached: "F" or "M" for a parent, "E" for a spouse, "C"
        /// for a child. The empty default matches none of these, so no panels are built.
        /// </summary>
        private string _attachingRole = "";
        /// <summary>
        /// Set by panel_Click: true when the chosen panel is the new-family panel, whose
        /// Relationship is null, and false when an existing family was chosen.
        /// </summary>
        private bool _newRelationship = true;
        /// <summary>
        /// The existing family the user picked, or null when the new-family panel was picked.
        /// </summary>
        private IRelationship _selectedRelationship;
        private IDataService _dbManager;

        /// <summary>
        /// Read by the Load handler and the listing methods, so it must be set before the form is
        /// shown.
        /// </summary>
        public IPerson SelectedPerson
        {
            set { _selectedPerson = value; }
            get { return _selectedPerson; }
        }

        public IPerson AttachPerson
        {
            set { _attachPerson = value; }
            get { return _attachPerson; }
        }

        /// <summary>
        /// Must be set before the form is shown; the Load handler reads it once and builds the
        /// panels from it.
        /// </summary>
        public bool Attaching
        {
            set { _attaching = value; }
            get { return _attaching; }
        }

        public bool NewRelationship
        {
            set { _newRelationship = value; }
            get { return _newRelationship; }
        }

        /// <summary>
        /// Compared with case-sensitive Equals in LoadAttachingRelationshipPanel and AttachParent,
        /// so the codes must match exactly; those Equals calls throw on null.
        /// </summary>
        public string AttachingRole
        {
            set { _attachingRole = value; }
            get { return _attachingRole; }
        }

        /// <summary>
        /// Written by panel_Click; null when no panel has been clicked yet or when the new-family
        /// panel was chosen.
        /// </summary>
        public IRelationship SelectedRelationship
        {
            set { _selectedRelationship = value; }
            get { return _selectedRelationship; }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates helpProvider, whose HelpNamespace
        /// is then pointed at the help file path.
        /// </summary>
        public SelectFamilyDialog(IDataService dbManager)
        {
            InitializeComponent();
            _dbManager = dbManager;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// The base handler runs first. F1 then opens help whatever the base returned, and reports
        /// the key as handled so it is not processed further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool retval = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                // Sender and args are null here; btnHelp_Click reads neither.
                btnHelp_Click(null, null);
                retval = true;
            }
            return retval;
        }

        /// <summary>
        /// Builds the caption, the title and the panel list once when the form loads; changing the
        /// public properties afterwards does not rebuild the panels.
        /// </summary>
        private void SelectFamilyDialog_Load(object sender, EventArgs e)
        {
            if (_attaching)
            {
                // KinshipFormatInfo turns the role code into readable kinship text for both the
                // caption and the window title.
                labelSelectPerson.Text = string.Format(GlobalStrings.SelectFamilyForAttach, _attachPerson, KinshipFormatInfo.Default.Format(null,_attachingRole,null));
                LoadAttachingRelationshipPanel();
                this.Text = string.Format(GlobalStrings.Attach, KinshipFormatInfo.Default.Format(null, _attachingRole, null));
            }
            else
            {
                // Detaching names only the selected person; AttachPerson and AttachingRole are not
                // read on this path.
                labelSelectPerson.Text = string.Format(GlobalStrings.SelectFamilyForDetach, _selectedPerson);
                LoadDetachingRelationshipPanel();
                this.Text = string.Format(GlobalStrings.Detach, _selectedPerson);
            }
        }

        #region Private Methods

        /// <summary>
        /// Any other role code falls through every branch and leaves the list empty, with no
        /// new-family panel either.
        /// </summary>
        private void LoadAttachingRelationshipPanel()
        {
            // "F" and "M" share AttachParent, which reads the role again to decide which parent
            // slot must be empty.
            if (AttachingRole.Equals("F") || AttachingRole.Equals("M"))
            {
                AttachParent();
            }
            else if (AttachingRole.Equals("E"))
            {
                AttachSpouse();
            }
            else if (AttachingRole.Equals("C"))
            {
                AttachChild();
            }
        }

        /// <summary>
        /// Lists the families in which the attach person could become a parent of the selected
        /// person. It shows the selected person's parent families missing that parent, then the
        /// attach person's own families, then a new family. Father goes in Primary and mother in
        /// Secondary throughout.
        /// </summary>
        private void AttachParent()
        {
            // Keys of the form "primaryID:secondaryID" for families already shown; they stop the
            // same couple appearing twice when a family turns up in both loops.
            List<string> existingFamilyKeys = new List<string>();
            IList<IRelationship> parents = _selectedPerson.GetParents();
            if (parents != null && parents.Count > 0)
            {
                foreach (IRelationship relationship in parents)
                {
                    // A family qualifies only if the slot for the role being attached is empty:
                    // Primary for "F", Secondary for "M". A family with both parents present is
                    // never listed.
                    if ((relationship.Primary == null || relationship.Secondary == null) &&
                        ((AttachingRole.Equals("F") && relationship.Primary == null) || (AttachingRole.Equals("M") && relationship.Secondary == null)))
                    {
                        SelectFamilyPanel panel = new SelectFamilyPanel();
                        AssignClickEvents(panel);
                        panel.Relationship = relationship;
                        // The empty slot is filled with the attach person, so the panel and its
                        // key describe the family as it would look after attaching.
                        IPerson pPrimary = relationship.Primary == null ? _attachPerson : relationship.Primary;
                        IPerson pSecondary = relationship.Secondary == null ? _attachPerson : relationship.Secondary;

                        if (AttachingRole.Equals("F"))
                        {
                            panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, pPrimary.Name.ToString());
                            // The other parent's label comes from the relationship itself, with
                            // the no-mother text when that slot is empty too.
                            panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary == null ? GlobalStrings.NoMotherLabel : relationship.Secondary.Name.ToString());
                        }
                        else if (AttachingRole.Equals("M"))
                        {
                            panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, pSecondary.Name.ToString());
                            panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary == null ? GlobalStrings.NoFatherLabel : relationship.Primary.Name.ToString());
                        }

                        // Child names are joined with ", " in list order, so children Ann and Ben
                        // give "Ann, Ben"; with no children the no-children text is shown.
                        IList<IChild> children = relationship.GetChildren(true);
                        if (children != null && children.Count > 0)
                        {
                            string name = "";
                            bool first = true;
                            foreach (IChild child in children)
                            {
                                if (first)
                                {
                                    name = child.Person.Name.ToString();
                                    first = false;
                                }
                                else
                                {
                                    name = name + ", " + child.Person.Name.ToString();
                                }
                            }
                            panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                        }
                        else
                        {
                            panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
                        }

                        panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                        // A parent family with mother ID 7 and no father, when a father with ID 12
                        // is attached, gets key "12:7". The panel is built before this check, so a
                        // duplicate is discarded without being added.
                        string key = string.Format("{0}:{1}", pPrimary.ID.ToString(), pSecondary.ID.ToString());
                        if (!existingFamilyKeys.Contains(key))
                        {
                            existingFamilyKeys.Add(key);
                            flowLayoutPanelRelationships.Controls.Add(panel);
                        }
                    }
                }
            }
            // Families in which the attach person is already a partner; the selected person would
            // join one of these as a child.
            IList<IRelationship> relationships = _attachPerson.GetRelationships(false);
            if (relationships != null && relationships.Count > 0)
            {
                foreach (IRelationship relationship in relationships)
                {
                    SelectFamilyPanel panel = new SelectFamilyPanel();
                    AssignClickEvents(panel);
                    panel.Relationship = relationship;

                    // A missing partner contributes "0" to the key. A family from the first loop
                    // already carries the attach person's ID in its empty slot. So the attach
                    // person's own family with the same other parent yields the same key, "12:7"
                    // in the example above, and is skipped.
                    string personPrimaryID = relationship.Primary == null ? "0" : relationship.Primary.ID.ToString();
                    if (relationship.Primary != null)
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary.Name.ToString());
                    }
                    else
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, GlobalStrings.NoFatherLabel);
                    }
                    string personSecondaryID = relationship.Secondary == null ? "0" : relationship.Secondary.ID.ToString();
                    if (relationship.Secondary != null)
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary.Name.ToString());
                    }
                    else
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, GlobalStrings.NoMotherLabel);
                    }

                    IList<IChild> children = relationship.GetChildren(true);
                    if (children != null && children.Count > 0)
                    {
                        string name = "";
                        bool first = true;
                        foreach (IChild child in children)
                        {
                            if (first)
                            {
                                name = child.Person.Name.ToString();
                                first = false;
                            }
                            else
                            {
                                name = name + ", " + child.Person.Name.ToString();
                            }
                        }
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                    }
                    else
                    {
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
                    }

                    panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                    // Uses the same "primary:secondary" format as the first loop, so both loops
                    // share one duplicate check.
                    if (!existingFamilyKeys.Contains(string.Format("{0}:{1}", personPrimaryID, personSecondaryID)))
                    {
                        existingFamilyKeys.Add(string.Format("{0}:{1}", personPrimaryID, personSecondaryID));
                        flowLayoutPanelRelationships.Controls.Add(panel);
                    }
                }
            }
            // The new-family choice comes last. Its Relationship stays null, which is how
            // panel_Click tells it apart from existing families.
            SelectFamilyPanel newFamilyPanel = new SelectFamilyPanel();
            AssignClickEvents(newFamilyPanel);
            // A female attach person is shown as mother and any other Sex value as father. The
            // selected person is listed as the only child.
            if (_attachPerson.Sex == Sex.Female)
            {
                newFamilyPanel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, _attachPerson.Name.ToString());
                newFamilyPanel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, GlobalStrings.NoFatherLabel);
                newFamilyPanel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, _selectedPerson.Name.ToString());
            }
            else
            {
                newFamilyPanel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, GlobalStrings.NoMotherLabel);
                newFamilyPanel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, _attachPerson.Name.ToString());
                newFamilyPanel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, _selectedPerson.Name.ToString());
            }
            newFamilyPanel.NewRelationship = true;
            newFamilyPanel.Relationship = null;
            newFamilyPanel.labelFamilyStatus.Text = GlobalStrings.NewFamilyLabel;
            flowLayoutPanelRelationships.Controls.Add(newFamilyPanel);

        }

        /// <summary>
        /// Lists every family in which the selected person is a partner, with no filtering or
        /// duplicate check. It then adds a new family with the selected person as the sole parent
        /// and the attach person as the child.
        /// </summary>
        private void AttachChild()
        {
            IList<IRelationship> relationships = _selectedPerson.GetRelationships(false);
            if (relationships != null && relationships.Count > 0)
            {
                foreach (IRelationship relationship in relationships)
                {
                    SelectFamilyPanel panel = new SelectFamilyPanel();
                    AssignClickEvents(panel);
                    panel.Relationship = relationship;
                    if (relationship.Primary != null)
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary.Name.ToString());
                    }
                    else
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, GlobalStrings.NoFatherLabel);
                    }
                    if (relationship.Secondary != null)
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary.Name.ToString());
                    }
                    else
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, GlobalStrings.NoMotherLabel);
                    }

                    IList<IChild> children = relationship.GetChildren(true);
                    if (children != null && children.Count > 0)
                    {
                        string name = "";
                        bool first = true;
                        foreach (IChild child in children)
                        {
                            if (first)
                            {
                                name = child.Person.Name.ToString();
                                first = false;
                            }
                            else
                            {
                                name = name + ", " + child.Person.Name.ToString();
                            }
                        }
                        // The attach person's name is appended to the existing children to preview
                        // the family after attaching; "Ann, Ben" becomes "Ann, Ben, Cal".
                        name = name + ", " + _attachPerson.Name.ToString();
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                    }
                    else
                    {
                        // With no existing children, the attach person is shown as the only child.
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, _attachPerson.Name.ToString());
                    }

                    panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                    flowLayoutPanelRelationships.Controls.Add(panel);
                }
            }

            SelectFamilyPanel newFamilyPanel = new SelectFamilyPanel();
            AssignClickEvents(newFamilyPanel);

            // Sex decides which parent label the selected person fills, as in AttachParent: female
            // as mother, any other value as father.
            if (_selectedPerson.Sex == Sex.Female)
            {
                newFamilyPanel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, _selectedPerson.Name.ToString());
                newFamilyPanel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, GlobalStrings.NoFatherLabel);
                newFamilyPanel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, _attachPerson.Name.ToString());
            }
            else
            {
                newFamilyPanel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, GlobalStrings.NoMotherLabel);
                newFamilyPanel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, _selectedPerson.Name.ToString());
                newFamilyPanel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, _attachPerson.Name.ToString());
            }
            newFamilyPanel.NewRelationship = true;
            newFamilyPanel.Relationship = null;
            newFamilyPanel.labelFamilyStatus.Text = GlobalStrings.NewFamilyLabel;
            flowLayoutPanelRelationships.Controls.Add(newFamilyPanel);
        }

        /// <summary>
        /// Offers only families with an empty partner slot, first from the selected person's side
        /// and then from the attach person's side, followed by a new couple. Unlike AttachParent,
        /// neither loop uses a duplicate check.
        /// </summary>
        private void AttachSpouse()
        {
            IList<IRelationship> relationships = _selectedPerson.GetRelationships(false);
            if (relationships != null && relationships.Count > 0)
            {
                foreach (IRelationship relationship in relationships)
                {
                    // A family with both partners present cannot take a spouse and is skipped.
                    if (relationship.Primary == null || relationship.Secondary == null)
                    {
                        SelectFamilyPanel panel = new SelectFamilyPanel();
                        AssignClickEvents(panel);
                        panel.Relationship = relationship;
                        if (relationship.Primary != null)
                        {
                            panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary.Name.ToString());
                        }
                        else
                        {
                            // The empty slot is previewed with the attach person's name on
                            // whichever side it is, without checking sex; if both slots are empty,
                            // both labels show that name.
                            panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, _attachPerson.Name.ToString());
                        }
                        if (relationship.Secondary != null)
                        {
                            panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary.Name.ToString());
                        }
                        else
                        {
                            panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, _attachPerson.Name.ToString());
                        }

                        IList<IChild> children = relationship.GetChildren(true);
                        if (children != null && children.Count > 0)
                        {
                            string name = "";
                            bool first = true;
                            foreach (IChild child in children)
                            {
                                if (first)
                                {
                                    name = child.Person.Name.ToString();
                                    first = false;
                                }
                                else
                                {
                                    name = name + ", " + child.Person.Name.ToString();
                                }
                            }
                            panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                        }
                        else
                        {
                            panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
                        }

                        panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                        flowLayoutPanelRelationships.Controls.Add(panel);
                    }
                }
            }
            // Mirrors the first loop: the attach person's families with an empty slot, previewed
            // with the selected person's name in that slot.
            IList<IRelationship> personRelationships = _attachPerson.GetRelationships(false);
            if (personRelationships != null && personRelationships.Count > 0)
            {
                foreach (IRelationship relationship in personRelationships)
                {
                    if (relationship.Primary == null || relationship.Secondary == null)
                    {
                        SelectFamilyPanel panel = new SelectFamilyPanel();
                        AssignClickEvents(panel);

                        panel.Relationship = relationship;
                        if (relationship.Primary != null)
                        {
                            panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary.Name.ToString());
                        }
                        else
                        {
                            panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, _selectedPerson.Name.ToString());
                        }
                        if (relationship.Secondary != null)
                        {
                            panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary.Name.ToString());
                        }
                        else
                        {
                            panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, _selectedPerson.Name.ToString());
                        }

                        IList<IChild> children = relationship.GetChildren(true);
                        if (children != null && children.Count > 0)
                        {
                            string name = "";
                            bool first = true;
                            foreach (IChild child in children)
                            {
                                if (first)
                                {
                                    name = child.Person.Name.ToString();
                                    first = false;
                                }
                                else
                                {
                                    name = name + ", " + child.Person.Name.ToString();
                                }
                            }
                            panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                        }
                        else
                        {
                            panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
                        }

                        panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                        flowLayoutPanelRelationships.Controls.Add(panel);
                    }
                }
            }

            SelectFamilyPanel newFamilyPanel = new SelectFamilyPanel();
            AssignClickEvents(newFamilyPanel);
            // A male attach person becomes father with the selected person as mother. Any other
            // Sex value makes the attach person mother and the selected person father. A new
            // couple has no children to show.
            if (_attachPerson.Sex == Sex.Male)
            {
                newFamilyPanel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, _selectedPerson.Name.ToString());
                newFamilyPanel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, _attachPerson.Name.ToString());
                newFamilyPanel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
            }
            else
            {
                newFamilyPanel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, _attachPerson.Name.ToString());
                newFamilyPanel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, _selectedPerson.Name.ToString());
                newFamilyPanel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
            }
            newFamilyPanel.NewRelationship = true;
            newFamilyPanel.Relationship = null;
            newFamilyPanel.labelFamilyStatus.Text = GlobalStrings.NewFamilyLabel;
            flowLayoutPanelRelationships.Controls.Add(newFamilyPanel);
        }

        /// <summary>
        /// Lists every parent family and every partner family of the selected person, with no
        /// filtering or duplicate checks, so the user can choose which one to leave. No new-family
        /// panel is added, so any click here sets NewRelationship to false.
        /// </summary>
        private void LoadDetachingRelationshipPanel()
        {
            IList<IRelationship> parents = _selectedPerson.GetParents();
            // Both lists are read before either loop runs; parent families are added first, then
            // partner families.
            IList<IRelationship> spouses = _selectedPerson.GetRelationships(false);

            if (parents != null && parents.Count > 0)
            {
                foreach (IRelationship relationship in parents)
                {
                    SelectFamilyPanel panel = new SelectFamilyPanel();
                    AssignClickEvents(panel);
                    panel.Relationship = relationship;
                    if (relationship.Primary != null)
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary.Name.ToString());
                    }
                    else
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, GlobalStrings.NoFatherLabel);
                    }
                    if (relationship.Secondary != null)
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary.Name.ToString());
                    }
                    else
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, GlobalStrings.NoMotherLabel);
                    }

                    IList<IChild> children = relationship.GetChildren(true);
                    if (children != null && children.Count > 0)
                    {
                        string name = "";
                        bool first = true;
                        foreach (IChild child in children)
                        {
                            if (first)
                            {
                                name = child.Person.Name.ToString();
                                first = false;
                            }
                            else
                            {
                                name = name + ", " + child.Person.Name.ToString();
                            }
                        }
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                    }
                    else
                    {
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
                    }

                    panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                    flowLayoutPanelRelationships.Controls.Add(panel);
                }
            }
            if (spouses != null && spouses.Count > 0)
            {
                foreach (IRelationship relationship in spouses)
                {
                    SelectFamilyPanel panel = new SelectFamilyPanel();
                    AssignClickEvents(panel);
                    panel.Relationship = relationship;
                    if (relationship.Primary != null)
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, relationship.Primary.Name.ToString());
                    }
                    else
                    {
                        panel.labelFather.Text = string.Format(GlobalStrings.FatherLabel, GlobalStrings.NoFatherLabel);
                    }
                    if (relationship.Secondary != null)
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, relationship.Secondary.Name.ToString());
                    }
                    else
                    {
                        panel.labelMother.Text = string.Format(GlobalStrings.MotherLabel, GlobalStrings.NoMotherLabel);
                    }

                    IList<IChild> children = relationship.GetChildren(true);
                    if (children != null && children.Count > 0)
                    {
                        string name = "";
                        bool first = true;
                        foreach (IChild child in children)
                        {
                            if (first)
                            {
                                name = child.Person.Name.ToString();
                                first = false;
                            }
                            else
                            {
                                name = name + ", " + child.Person.Name.ToString();
                            }
                        }
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, name);
                    }
                    else
                    {
                        panel.labelChildren.Text = string.Format(GlobalStrings.ChildrenLabel, GlobalStrings.NoChildrenLabel);
                    }

                    panel.labelFamilyStatus.Text = GlobalStrings.ExistingFamilyLabel;
                    flowLayoutPanelRelationships.Controls.Add(panel);
                }
            }
        }

        /// <summary>
        /// Click handler shared by every panel and its child controls. It makes the clicked panel
        /// the only selected one, enables OK and records that panel's family.
        /// </summary>
        private void panel_Click(object sender, EventArgs e)
        {
            SelectFamilyPanel p = sender as SelectFamilyPanel;
            if (p == null)
            {
                // A click on a child control is resolved through its Parent, which finds the panel
                // only when the control sits directly on it; otherwise p stays null and the click
                // does nothing.
                p = (sender as Control).Parent as SelectFamilyPanel;
            }
            if (p != null)
            {
                // The foreach casts every control to SelectFamilyPanel, so only SelectFamilyPanel
                // instances may be added to flowLayoutPanelRelationships.
                foreach (SelectFamilyPanel panel in flowLayoutPanelRelationships.Controls)
                {
                    if (panel == p)
                    {
                        buttonOK.Enabled = true;
                        panel.SelectPanel();
                        if (p.Relationship != null)
                        {
                            // An existing family was chosen, so keep it and mark the choice as not
                            // new.
                            _selectedRelationship = p.Relationship;
                            _newRelationship = false;
                        }
                        else
                        {
                            // A null Relationship marks the new-family panel, so no existing
                            // family is recorded.
                            _selectedRelationship = null;
                            _newRelationship = true;
                        }
                    }
                    else
                    {
                        // Every other panel is deselected, so at most one panel shows as selected.
                        panel.DeselectPanel();
                    }
                }
            }
        }

        /// <summary>
        /// Every visible part of a panel gets the same handler, so clicking anywhere on it,
        /// including the checkbox and the line labels, selects the whole panel.
        /// </summary>
        private void AssignClickEvents(SelectFamilyPanel panel)
        {
            panel.Click += new EventHandler(panel_Click);
            panel.labelChildren.Click += new EventHandler(panel_Click);
            panel.labelFather.Click += new EventHandler(panel_Click);
            panel.labelLineBottom.Click += new EventHandler(panel_Click);
            panel.labelLineLeft.Click += new EventHandler(panel_Click);
            panel.labelLineRight.Click += new EventHandler(panel_Click);
            panel.labelLineTop.Click += new EventHandler(panel_Click);
            panel.labelMother.Click += new EventHandler(panel_Click);
            panel.labelLine.Click += new EventHandler(panel_Click);
            panel.checkBoxFamily.Click += new EventHandler(panel_Click);
            panel.labelLine2.Click += new EventHandler(panel_Click);
            panel.labelFamilyStatus.Click += new EventHandler(panel_Click);
        }

        #endregion

        #region User Events

        /// <summary>
        /// The button's DialogResult of OK closes the dialog; panel_Click has already stored the
        /// choice.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The help file comes from the HelpNamespace set in the constructor, and the keyword and
        /// navigator come from the form's resources applied in InitializeComponent.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        #endregion
    }
}
