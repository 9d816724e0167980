/*
 * Shows a compact family navigator made of five split-button nodes, for the focus person, one
 * child, one spouse and two parents, plus a find button and drawn connector lines. The presenter
 * is injected through the Presenter property and takes this view as its View. Family data arrives
 * through IPeopleMiniNavView.Update, which stores each IPerson in a node's Tag, then refreshes
 * node text and tooltips and rebuilds the context menus. Click handlers read the Tag back: a
 * person means navigate to that person, and a null Tag means add a new relative unless the
 * presenter reports read-only. Resize positions the nodes and paint draws the lines from their
 * current bounds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Data;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.Common
{
    /// <summary>
    /// Node Tags are the only family state the view keeps. Text, tooltips, menus and click handling
    /// all read them, so a Tag must be set before any of these run.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PeopleMiniNavView : UserControl, IPeopleMiniNavView
    {
        /// <summary>
        /// Recomputed on every resize as the find button width plus 6. A third of it is taken off
        /// each node's width.
        /// </summary>
        private int _findButtonWidth;
        /// <summary>
        /// These stay null until AddNodes runs in the constructor. Each Tag holds an IPerson, or
        /// null to put the node in "add" mode.
        /// </summary>
        private MiniNavSplitButton _childNode;
        private MiniNavSplitButton _selectedPersonNode;
        private MiniNavSplitButton _spouseNode;
        /// <summary>
        /// _parent1Node is wired to the father handler and menu, and _parent2Node to the mother
        /// handler and menu.
        /// </summary>
        private MiniNavSplitButton _parent1Node;
        private MiniNavSplitButton _parent2Node;
        /// <summary>
        /// Built with the components container, so it is disposed together with the designer
        /// components.
        /// </summary>
        private readonly ToolTip _toolTip;

        /// <summary>
        /// Almost every handler calls into the presenter, so user events must not arrive before the
        /// Presenter setter has run.
        /// </summary>
        private PeopleMiniNavViewPresenter _presenter;

        private IContainer components;
        private ContextMenuStrip contextMenuStripChildren;
        private ContextMenuStrip contextMenuStripSpouses;
        private ContextMenuStrip contextMenuStripFathers;
        private ContextMenuStrip contextMenuStripMothers;
        private ContextMenuStrip contextMenuStripSelectedPerson;
        public SplitButtonEx buttonFind;
        private ContextMenuStrip contextMenuStripMru;
        /// <summary>
        /// Designer placeholder in the MRU menu. contextMenuStripMru_Opening clears it before
        /// adding real entries.
        /// </summary>
        private ToolStripMenuItem mruListGoesHereToolStripMenuItem;

        public PeopleMiniNavView()
        {
            // This must come first: the ToolTip below needs components and buttonFind, and
            // AddNodes attaches the context menus created here.
            InitializeComponent();

            // The delays are in milliseconds. ShowAlways lets tips appear even when the parent
            // form is not active.
            _toolTip = new ToolTip(components)
                {
                    Active = true,
                    AutoPopDelay = 5000,
                    AutomaticDelay = 1000,
                    ReshowDelay = 500,
                    ShowAlways = true
                };
            _toolTip.SetToolTip(buttonFind, GlobalStrings.PeopleMiniNavIndexToolTip);
            buttonFind.Image = GlobalResources.lpane_index;

            // Nodes are created with no size or position. The Resize handler places them, and it
            // skips any node that is still null.
            AddNodes();
        }

        /// <summary>
        /// info is a flag set, and each flag is tested on its own. A change that carries both Theme
        /// and TreeSettings recolors and then rebuilds.
        /// </summary>
        void IPeopleMiniNavView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Theme) == ProgramSettingsInfoChanged.SettingsChanged.Theme)
            {
                SetDisplayColors();
            }
            // Re-running Update with the presenter's current family rebuilds node text, tooltips
            // and all context menus under the new settings.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.TreeSettings) == ProgramSettingsInfoChanged.SettingsChanged.TreeSettings)
            {
                ((IPeopleMiniNavView) this).Update(_presenter.Family);
            }
        }

        /// <summary>
        /// Called only from PreferencesChanged. Until a theme change arrives, the nodes keep their
        /// default colors.
        /// </summary>
        private void SetDisplayColors()
        {
            BackColor = Settings.Default.BackgroundPanel;
            _childNode.BackColor = Settings.Default.ControlLightColor;
            _selectedPersonNode.BackColor = Settings.Default.ControlLightColor;
            _spouseNode.BackColor = Settings.Default.ControlLightColor;
            _parent1Node.BackColor = Settings.Default.ControlLightColor;
            _parent2Node.BackColor = Settings.Default.ControlLightColor;
        }

        /// <summary>
        /// The ObjectBuilder CreateNew attribute makes the container build a fresh presenter for
        /// this view. The setter then gives the presenter its back-reference so it can call Update
        /// and the other view members.
        /// </summary>
        [CreateNew]
        public PeopleMiniNavViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Every node gets a click handler and a context menu. Only the spouse node sets ShowSplit.
        /// The selected-person node is marked Selected and has no split line.
        /// </summary>
        private void AddNodes()
        {
            _childNode = new MiniNavSplitButton();
            _childNode.Click += addChildMenu_Click;
            _childNode.ContextMenuStrip = contextMenuStripChildren;

            // Clicking the focus person reselects that person instead of navigating elsewhere.
            _selectedPersonNode = new MiniNavSplitButton { ShowSplitLine = false, Selected = true };
            _selectedPersonNode.Click += selectedPersonNode_Click;
            _selectedPersonNode.ContextMenuStrip = contextMenuStripSelectedPerson;

            _spouseNode = new MiniNavSplitButton { ShowSplit = true, ShowSplitLine = true };
            _spouseNode.Click += addSpouseMenu_Click;
            _spouseNode.ContextMenuStrip = contextMenuStripSpouses;

            _parent1Node = new MiniNavSplitButton();
            _parent1Node.Click += addFatherMenu_Click;
            _parent1Node.ContextMenuStrip = contextMenuStripFathers;

            _parent2Node = new MiniNavSplitButton();
            _parent2Node.Click += addMotherMenu_Click;
            _parent2Node.ContextMenuStrip = contextMenuStripMothers;

            Controls.Add(_childNode);
            Controls.Add(_selectedPersonNode);
            Controls.Add(_spouseNode);
            Controls.Add(_parent1Node);
            Controls.Add(_parent2Node);
        }

        /// <summary>
        /// Attached only to the Edit item that AddEditMenuItem appends to the selected-person menu.
        /// </summary>
        private void editPerson_Click(object sender, EventArgs e)
        {
            _presenter.EditPerson();
        }


        private void selectedPersonNode_Click(object sender, EventArgs e)
        {
            _presenter.SelectedPersonReselected();
        }

        /// <summary>
        /// Shared by _parent2Node and every mother menu item. Both kinds of sender carry the person
        /// in Tag. A tagged sender navigates to that person. The "Add Mother" item and an empty
        /// parent node both have a null Tag, so they add a mother, but only when the presenter is
        /// not read-only.
        /// </summary>
        private void addMotherMenu_Click(object sender, EventArgs e)
        {
            IPerson person = null;

            if (sender is MiniNavSplitButton)
            {
                person = (sender as MiniNavSplitButton).Tag as IPerson;
            }
            else if (sender is ToolStripMenuItem)
            {
                person = (sender as ToolStripMenuItem).Tag as IPerson;
            }

            if (person != null)
            {
                _presenter.SelectMother(person);
            }
            else if (!_presenter.IsReadOnly())
            {
                _presenter.AddMother();
            }
        }

        /// <summary>
        /// Same pattern as addMotherMenu_Click, for _parent1Node and the father menu items.
        /// </summary>
        private void addFatherMenu_Click(object sender, EventArgs e)
        {
            IPerson person = null;

            if (sender is MiniNavSplitButton)
            {
                person = (sender as MiniNavSplitButton).Tag as IPerson;
            }
            else if (sender is ToolStripMenuItem)
            {
                person = (sender as ToolStripMenuItem).Tag as IPerson;
            }

            if (person != null)
            {
                _presenter.SelectFather(person);
            }
            else if (!_presenter.IsReadOnly())
            {
                _presenter.AddFather();
            }
        }

        /// <summary>
        /// Same pattern, for the spouse node and spouse menu items. A tagged item switches to that
        /// spouse, and a null Tag adds a spouse.
        /// </summary>
        private void addSpouseMenu_Click(object sender, EventArgs e)
        {
            IPerson person = null;

            if (sender is MiniNavSplitButton)
            {
                person = (sender as MiniNavSplitButton).Tag as IPerson;
            }
            else if (sender is ToolStripMenuItem)
            {
                person = (sender as ToolStripMenuItem).Tag as IPerson;
            }

            if (person != null)
            {
                _presenter.SelectSpouse(person);
            }
            else if (!_presenter.IsReadOnly())
            {
                _presenter.AddSpouse();
            }
        }

        /// <summary>
        /// Same pattern, for the child node and child menu items. Sibling items in the
        /// selected-person menu also use this handler, so picking a sibling goes through
        /// SelectChild.
        /// </summary>
        private void addChildMenu_Click(object sender, EventArgs e)
        {
            IPerson person = null;

            if (sender is MiniNavSplitButton)
            {
                person = (sender as MiniNavSplitButton).Tag as IPerson;
            }
            else if (sender is ToolStripMenuItem)
            {
                person = (sender as ToolStripMenuItem).Tag as IPerson;
            }

            if (person != null)
            {
                _presenter.SelectChild(person);
            }
            else if (!_presenter.IsReadOnly())
            {
                _presenter.AddChild();
            }
        }

        /// <summary>
        /// Splits the width into three columns of nodes, minus a share for the find button.
        /// Example: Width 317 and buttonFind.Width 30 give _findButtonWidth 36, and (317-17)/3 -
        /// 36/3 - 9 = 100 - 12 - 9 = 79 pixels per node. The spouse node is 21 narrower, 58, and
        /// sits lower and further right, below the selected person.
        /// </summary>
        private void PeopleDetailsMiniNav_OnResize(object sender, EventArgs e)
        {
            // Calc back off original xAMT pixels

            _findButtonWidth = buttonFind.Width + 6;

            //divide by 3 then add back off the width of the buttons
            if (_childNode != null)
            {
                _childNode.Location = new Point(Location.X + 2 + 25, Location.Y + 10);
                _childNode.Size = new Size((Width - 17)/3 - _findButtonWidth/3 - 9, 19);
            }
            if (_selectedPersonNode != null)
            {
                // This uses _childNode.Right and the parents use _selectedPersonNode.Right, so
                // this order of placement must be kept.
                _selectedPersonNode.Location = new Point(_childNode.Right + 5, Location.Y + 10);
                _selectedPersonNode.Size = new Size((Width - 17)/3 - _findButtonWidth/3 - 9, 19);
            }
            if (_spouseNode != null)
            {
                _spouseNode.Location = new Point(_childNode.Right + 15, Location.Y + 29);
                _spouseNode.Size = new Size((Width - 17)/3 - 21 - _findButtonWidth/3 - 9, 18);
            }
            if (_parent1Node != null)
            {
                // Both parents share an X and differ only in Y, by 2 and 24, which stacks them to
                // the right of the selected person.
                _parent1Node.Location = new Point(_selectedPersonNode.Right + 7, Location.Y + 2);
                _parent1Node.Size = new Size((Width - 17)/3 - _findButtonWidth/3 - 9, 19);
            }
            if (_parent2Node != null)
            {
                _parent2Node.Location = new Point(_selectedPersonNode.Right + 7, Location.Y + 24);
                _parent2Node.Size = new Size((Width - 17)/3 - _findButtonWidth/3 - 9, 19);
            }

            if (_childNode != null)
            {
                // Names are compressed to the node width, so text must be reformatted whenever the
                // widths change.
                SetNodeText();
            }

            // Forces a repaint so the connector lines follow the nodes' new positions.
            Invalidate();
        }

        private void PeopleDetailsMiniNav_OnPaint(object sender, PaintEventArgs e)
        {
            DrawLines(e.Graphics);
        }

        #region Drawing Code
        /// <summary>
        /// Draws one straight line from the child's right middle to the selected person's left
        /// middle. From the selected person's right middle it draws a 5-pixel stub, two vertical
        /// legs to each parent's middle Y, and horizontal lines into each parent. The -2 and +2
        /// offsets push line ends 2 pixels inside the button edges.
        /// </summary>
        private void DrawLines(Graphics g)
        {
            Pen p = new Pen(Settings.Default.WindowTextColor, 1f);
            Point fromPoint = new Point();
            Point toPoint = new Point();
            Point toPoint2 = new Point();

            // Child and Person
            fromPoint.X = _childNode.Right - 2;
            fromPoint.Y = _childNode.Top + (_childNode.Height/2);
            toPoint.X = _selectedPersonNode.Left + 2;
            toPoint.Y = _selectedPersonNode.Top + (_selectedPersonNode.Height/2);
            g.DrawLine(p, fromPoint.X, fromPoint.Y, toPoint.X, toPoint.Y);

            // To to parents
            fromPoint.X = _selectedPersonNode.Right - 2;
            fromPoint.Y = _selectedPersonNode.Top + (_selectedPersonNode.Height/2);
            toPoint.X = _parent1Node.Left + 2;
            toPoint.Y = _parent1Node.Top + (_parent1Node.Height/2);
            toPoint2.X = _parent2Node.Left + 2;
            toPoint2.Y = _parent2Node.Top + (_parent2Node.Height/2);
            // Example: the selected node's Right is 200, so the elbow sits at X 203 (200 - 2 + 5),
            // and both vertical legs start from the selected node's middle Y.
            g.DrawLine(p, fromPoint.X, fromPoint.Y, fromPoint.X + 5, fromPoint.Y);
            g.DrawLine(p, fromPoint.X + 5, fromPoint.Y, fromPoint.X + 5, toPoint.Y);
            g.DrawLine(p, fromPoint.X + 5, fromPoint.Y, fromPoint.X + 5, toPoint2.Y);
            g.DrawLine(p, fromPoint.X + 5, toPoint.Y, toPoint.X, toPoint.Y);
            g.DrawLine(p, fromPoint.X + 5, toPoint2.Y, toPoint2.X, toPoint2.Y);
        }

        #endregion


        /// <summary>
        /// All five Tags are set before SetNodeText and CreateContextMenus, because both of those
        /// read the current tags and family.
        /// </summary>
        void IPeopleMiniNavView.Update(TaldaTor.Shared.FamilyInfo family)
        {
            _selectedPersonNode.Tag = family.FocusPerson;
            if (family.Union != null)
            {
                // The spouse is the union partner who is not the focus person. If the focus person
                // equals Union.Primary the spouse is Secondary, and otherwise it is Primary.
                _spouseNode.Tag = family.FocusPerson.Equals(family.Union.Primary) ? family.Union.Secondary : family.Union.Primary;
            }
            else
            {
                _spouseNode.Tag = null;
            }

            _childNode.Tag = family.Child;
            if (family.Parents != null)
            {
                _parent1Node.Tag = family.Parents.Primary;
                _parent2Node.Tag = family.Parents.Secondary;
            }
            else
            {
                // No parent relationship clears both parent nodes, so they show their Add
                // captions.
                _parent1Node.Tag = _parent2Node.Tag = null;
            }

            SetNodeText();
            CreateContextMenus(family);
        }

        /// <summary>
        /// Each node with a person gets a compressed name and a bio tooltip. An empty node gets the
        /// matching Add caption as both text and tooltip. The selected-person node has no else
        /// branch, so with a null Tag it keeps whatever text it had before.
        /// </summary>
        private void SetNodeText()
        {
            if (_selectedPersonNode.Tag != null)
            {
                // The name is fitted to the node width minus 15 pixels. For a 79-pixel node, the
                // formatter gets 64 pixels.
                TaldaTor.Shared.FormatInfo formatInfo = new CompressedPersonNameFormatInfo(_selectedPersonNode.Font, _selectedPersonNode.Width - 15);
                _selectedPersonNode.Text = formatInfo.Format(null, _selectedPersonNode.Tag, null);
                _toolTip.SetToolTip(_selectedPersonNode, Utils.BuildBioString(_selectedPersonNode.Tag as IPerson));
            }
            if (_childNode.Tag != null)
            {
                TaldaTor.Shared.FormatInfo formatInfo = new CompressedPersonNameFormatInfo(_childNode.Font, _childNode.Width - 15);
                _childNode.Text = formatInfo.Format(null, _childNode.Tag, null);
                _toolTip.SetToolTip(_childNode, Utils.BuildBioString(_childNode.Tag as IPerson));
            }
            else
            {
                _childNode.Text = GlobalStrings.AddChild;
                _toolTip.SetToolTip(_childNode, GlobalStrings.AddChild);
            }
            if (_spouseNode.Tag != null)
            {
                TaldaTor.Shared.FormatInfo formatInfo = new CompressedPersonNameFormatInfo(_spouseNode.Font, _spouseNode.Width - 15);
                _spouseNode.Text = formatInfo.Format(null, _spouseNode.Tag, null);
                _toolTip.SetToolTip(_spouseNode, Utils.BuildBioString(_spouseNode.Tag as IPerson));
            }
            else
            {
                _spouseNode.Text = GlobalStrings.AddSpouse;
                _toolTip.SetToolTip(_spouseNode, GlobalStrings.AddSpouse);
            }
            if (_parent1Node.Tag != null)
            {
                TaldaTor.Shared.FormatInfo formatInfo = new CompressedPersonNameFormatInfo(_parent1Node.Font, _parent1Node.Width - 15);
                _parent1Node.Text = formatInfo.Format(null, _parent1Node.Tag, null);
                _toolTip.SetToolTip(_parent1Node, Utils.BuildBioString(_parent1Node.Tag as IPerson));
            }
            else
            {
                _parent1Node.Text = GlobalStrings.AddFather;
                _toolTip.SetToolTip(_parent1Node, GlobalStrings.AddFather);
            }
            if (_parent2Node.Tag != null)
            {
                TaldaTor.Shared.FormatInfo formatInfo = new CompressedPersonNameFormatInfo(_parent2Node.Font, _parent2Node.Width - 15);
                _parent2Node.Text = formatInfo.Format(null, _parent2Node.Tag, null);
                _toolTip.SetToolTip(_parent2Node, Utils.BuildBioString(_parent2Node.Tag as IPerson));
            }
            else
            {
                _parent2Node.Text = GlobalStrings.AddMother;
                _toolTip.SetToolTip(_parent2Node, GlobalStrings.AddMother);
            }
        }

        /// <summary>
        /// Builds a bold header for one relationship's children. Its Tag and click handler are left
        /// empty, so the shared Opening handler enables or disables it like the Add and Edit items.
        /// </summary>
        private static ToolStripMenuItem ChildOfHeaderItem(IRelationship relationship)
        {
            var item = new ToolStripMenuItem();

            item.BackColor = Settings.Default.ControlColor;
            item.Font = new Font(item.Font.FontFamily, item.Font.Size, FontStyle.Bold);
            item.Image = GlobalResources.family_sm;
            item.Text = String.Format(GlobalStrings.ChildrenOf, relationship);
            item.ImageScaling = ToolStripItemImageScaling.None;

            return item;
        }

        /// <summary>
        /// A separator is added only if the menu already has items, so an otherwise empty menu
        /// shows just the action item. The tag passed in is null at every call site, which makes
        /// contextMenuStrip_Opening disable the item in read-only mode.
        /// </summary>
        private static void AddEditMenuItem(ContextMenuStrip menuStrip, String text, object tag, EventHandler clickEventHandler)
        {
            if (0 < menuStrip.Items.Count)
            {
                menuStrip.Items.Add(new ToolStripSeparator());
            }

            var item = new ToolStripMenuItem {Text = text, Tag = tag};
            item.Click += clickEventHandler;
            menuStrip.Items.Add(item);
        }

        /// <summary>
        /// With no focus person this returns before clearing anything, so every menu keeps the
        /// items from the previous update. Parental relationships feed the sibling and parent
        /// menus, and the focus person's own relationships feed the child and spouse menus.
        /// </summary>
        private void CreateContextMenus(TaldaTor.Shared.FamilyInfo family)
        {
            if (family.FocusPerson == null)
            {
                return;
            }

            IList<IRelationship> parents = family.FocusPerson.GetParents();
            IList<IRelationship> marriages = ((FtmPerson) family.FocusPerson).GetSortedRelationships();

            CreateSelectedPersonMenu(parents, family);
            CreateChildrensMenu(marriages);
            CreateSpousesMenu(marriages, family);
            CreateParentsMenus(parents, family);
        }

        /// <summary>
        /// In ToolStrip text a single '&amp;' marks a keyboard mnemonic, and doubling it shows a
        /// literal ampersand. For example, "A &amp; B" becomes "A &amp;&amp; B". Only the sibling
        /// items in the selected-person menu pass through this.
        /// </summary>
        private string FixAmpersands(string input)
        {
            //MFLASHBACK-2350 Fixes the '&' so that it wont trigger the 'ALT' shortcut key.
            return input.Replace("&", "&&");
        }

        /// <summary>
        /// Lists, for each parental relationship, its children: the focus person and their
        /// siblings. Each group has a header and is deduplicated and sorted by birth. Everything is
        /// gathered into one list and added with a single AddRange, and the Edit item comes last.
        /// </summary>
        private void CreateSelectedPersonMenu(IList<IRelationship> parents, TaldaTor.Shared.FamilyInfo family)
        {
            contextMenuStripSelectedPerson.Items.Clear();
            if (parents != null)
            {
                var itemsToAdd = new List<ToolStripItem>();

                foreach (IRelationship relationship in parents)
                {
                    // Null relationships and null children or persons are skipped here. The
                    // children menu builder does not make these checks.
                    if (relationship == null)
                    {
                        continue;
                    }

                    IList<IChild> childsInRel = relationship.GetChildren(true);
                    List<IChild> childsInRelSorted = new List<IChild>();
                    // Deduplicates by person ID, keeping the first occurrence, so a child listed
                    // twice in one relationship appears once. Children shared by two relationships
                    // still appear under each header.
                    HashSet<PersonID> temp = new HashSet<PersonID>();

                    foreach (IChild child in childsInRel)
                    {
                        if (child != null && child.Person != null)
                        {
                            if (!temp.Contains(child.Person.ID))
                            {
                                temp.Add(child.Person.ID);
                                childsInRelSorted.Add(child);
                            }
                        }
                    }

                    if (childsInRelSorted.Count > 0)
                    {
                        var dateComparer = new ChildDateComparer(FactTypeID.Birth);
                        // Sorting happens after deduplication, so the comparer sees each person
                        // once.
                        childsInRelSorted.Sort(dateComparer);

                        itemsToAdd.Add(ChildOfHeaderItem(relationship));

                        //MFLASHBACK-2350 Code to add a ToolStripItem marker next to current person
                        PersonID? currentPersonId = family?.FocusPerson?.ID;

                        foreach (IChild childInRel in childsInRelSorted)
                        {
                            var ts = new ToolStripMenuItem
                            {
                                Text = FixAmpersands(Utils.BuildBioString(childInRel.Person)),
                                Tag = childInRel.Person
                            };

                            ts.Click += addChildMenu_Click;
                            itemsToAdd.Add(ts);

                            // The focus person's own entry stops acting as a sibling link. Its
                            // child handler is swapped for the reselect handler, and it gets a
                            // checkmark image.
                            if (currentPersonId != null && childInRel.Person.ID == currentPersonId) 
                            {
                                //MFLASHBACK-2350 When the child is the current person then make checkbox visible and change click event to clickSelectedPerson
                                ts.Click -= addChildMenu_Click;
                                ts.Click += selectedPersonNode_Click;
                                ts.Image = GlobalResources.Checkmark;
                                ts.ImageScaling = ToolStripItemImageScaling.None;
                            }
                        }
                    }
                }

                contextMenuStripSelectedPerson.Items.AddRange(itemsToAdd.ToArray());
            }

            AddEditMenuItem(contextMenuStripSelectedPerson, GlobalStrings.EditPerson, null, editPerson_Click);
        }

        /// <summary>
        /// Per relationship of the focus person, lists the children, deduplicated by person ID and
        /// sorted by birth under a header, then adds the Add Child item. Each child's icon reflects
        /// whether that child has children of their own, as the presenter judges it.
        /// </summary>
        private void CreateChildrensMenu(IList<IRelationship> marriages)
        {
            contextMenuStripChildren.Items.Clear();
            if (marriages != null)
            {
                var itemsToAdd = new List<ToolStripMenuItem>();

                foreach (IRelationship relationship in marriages)
                {
                    IList<IChild> childsInRel = relationship.GetChildren(true);
                    List<IChild> childsInRelSorted = new List<IChild>();
                    List<PersonID> temp = new List<PersonID>();
                    foreach (IChild child in childsInRel)
                    {
                        if (!temp.Contains(child.Person.ID))
                        {
                            temp.Add(child.Person.ID);
                            childsInRelSorted.Add(child);
                        }
                    }

                    if (childsInRelSorted.Count > 0)
                    {
                        var dateComparer = new ChildDateComparer(FactTypeID.Birth);
                        childsInRelSorted.Sort(dateComparer);

                        itemsToAdd.Add(ChildOfHeaderItem(relationship));

                        foreach (IChild childInRel in childsInRelSorted)
                        {
                            var ts = new ToolStripMenuItem
                                {
                                    Text = Utils.BuildBioString(childInRel.Person),
                                    Tag = childInRel.Person
                                };

                            ts.Click += addChildMenu_Click;
                            bool hasChildren = false;
                            IList<IRelationship> listrelationship = childInRel.Person.GetRelationships(false);
                            if (listrelationship.Count > 0)
                            {
                                foreach (IRelationship relationship1 in listrelationship)
                                {
                                    // Short-circuit evaluation: once one relationship has
                                    // children, GetChildren is not called for the rest.
                                    hasChildren = hasChildren || relationship1.GetChildren(true).Count > 0;
                                }
                            }
                            ts.ImageScaling = ToolStripItemImageScaling.None;
                            if (hasChildren)
                            {
                                // Example: a child with children of their own shows the home icon
                                // when the presenter reports a path to the home person, and the
                                // solid icon otherwise. A childless child shows the home icon only
                                // if it is the home person itself, and the hollow icon otherwise.
                                ts.Image = _presenter.IsPathToHomePerson(childInRel.Person) ? GlobalResources.child_nav_home : GlobalResources.child_nav_solid;
                            }
                            else
                            {
                                ts.Image = _presenter.CheckIfHomePerson(childInRel.Person) ? GlobalResources.child_nav_home : GlobalResources.child_nav_hollow;
                            }
                            itemsToAdd.Add(ts);
                        }
                    }
                }
                contextMenuStripChildren.Items.AddRange(itemsToAdd.ToArray());
            }

            AddEditMenuItem(contextMenuStripChildren, GlobalStrings.AddChild, null, addChildMenu_Click);
        }

        /// <summary>
        /// Alternative spouses are listed only when the focus person has more than one
        /// relationship. With zero or one, the menu holds just Add Spouse. Each relationship
        /// contributes its partner on the other side from the focus person, except the partner
        /// already shown in the current union. The preferred spouse is marked with an image.
        /// </summary>
        private void CreateSpousesMenu(IList<IRelationship> marriages, TaldaTor.Shared.FamilyInfo family)
        {
            contextMenuStripSpouses.Items.Clear();
            if (marriages != null && marriages.Count > 1)
            {
                var itemsToAdd = new List<ToolStripMenuItem>();
                var preferredSpouses = new Dictionary<IPerson, IPerson>();

                foreach (IRelationship relationship in marriages)
                {
                    if (family.FocusPerson.Equals(relationship.Primary))
                    {
                        if ((relationship.Secondary != null) &&
                            ((family.Union == null) || (!relationship.Secondary.Equals(family.Union.Secondary))))
                        {
                            var ts = new ToolStripMenuItem
                                {
                                    Text = Utils.BuildBioString(relationship.Secondary),
                                    Tag = relationship.Secondary
                                };

                            ts.Click += addSpouseMenu_Click;
                            itemsToAdd.Add(ts);

                            IPerson preferred = null;
                            // In this branch relationship.Primary is the focus person, so the
                            // cache has at most one key. It saves repeated Spouse lookups, but
                            // only a non-null result is stored.
                            if (preferredSpouses.ContainsKey(relationship.Primary))
                            {
                                preferred = preferredSpouses[relationship.Primary];
                            }
                            else
                            {
                                preferred = relationship.Primary.Spouse;
                                if (preferred != null)
                                {
                                    preferredSpouses[relationship.Primary] = preferred;
                                }
                            }

                            if ((preferred != null) && (preferred.ID == relationship.Secondary.ID))
                            {
                                ts.Image = GlobalResources.preferred;
                                ts.ImageScaling = ToolStripItemImageScaling.None;
                            }
                        }
                    }
                    else if (relationship.Primary != null)
                    {
                        if ((family.Union == null) || (!relationship.Primary.Equals(family.Union.Primary)))
                        {
                            var ts = new ToolStripMenuItem
                                {
                                    Text = Utils.BuildBioString(relationship.Primary),
                                    Tag = relationship.Primary
                                };

                            ts.Click += addSpouseMenu_Click;
                            itemsToAdd.Add(ts);

                            if ((relationship.Secondary.Spouse != null) && (relationship.Secondary.Spouse.ID == relationship.Primary.ID))
                            {
                                ts.Image = GlobalResources.preferred;
                                ts.ImageScaling = ToolStripItemImageScaling.None;
                            }
                        }
                    }
                }

                contextMenuStripSpouses.Items.AddRange(itemsToAdd.ToArray());
            }

            AddEditMenuItem(contextMenuStripSpouses, GlobalStrings.AddSpouse, null, addSpouseMenu_Click);
        }

        /// <summary>
        /// Alternative parents are listed only when there is more than one parental relationship.
        /// Fathers come from Primary and mothers from Secondary, skipping the ones shown in the
        /// current parents, compared by reference with !=. Both kinds go into one list, which is
        /// added to the fathers menu. Each item still routes through its own father or mother
        /// handler, and the mothers menu gets only Add Mother.
        /// </summary>
        private void CreateParentsMenus(IList<IRelationship> parents, TaldaTor.Shared.FamilyInfo family)
        {
            contextMenuStripFathers.Items.Clear();
            contextMenuStripMothers.Items.Clear();

            if (parents != null && parents.Count > 1)
            {
                var itemsToAdd = new List<ToolStripMenuItem>();

                foreach (IRelationship relation in parents)
                {
                    if (relation.Primary != null)
                    {
                        if ((family.Parents == null) || (family.Parents.Primary != relation.Primary))
                        {
                            var ts = new ToolStripMenuItem
                                {
                                    Text = Utils.BuildBioString(relation.Primary),
                                    Tag = relation.Primary
                                };

                            ts.Click += addFatherMenu_Click;
                            itemsToAdd.Add(ts);
                        }
                    }
                    if (relation.Secondary != null)
                    {
                        if ((family.Parents == null) || (family.Parents.Secondary != relation.Secondary))
                        {
                            var ts = new ToolStripMenuItem
                                {
                                    Text = Utils.BuildBioString(relation.Secondary),
                                    Tag = relation.Secondary
                                };

                            ts.Click += addMotherMenu_Click;
                            itemsToAdd.Add(ts);
                        }
                    }
                }

                contextMenuStripFathers.Items.AddRange(itemsToAdd.ToArray());
            }

            AddEditMenuItem(contextMenuStripFathers, GlobalStrings.AddFather, null, addFatherMenu_Click);
            AddEditMenuItem(contextMenuStripMothers, GlobalStrings.AddMother, null, addMotherMenu_Click);
        }

        private void btnFindPerson_Click(object sender, EventArgs e)
        {
            // The tooltip is set again after the dialog returns, restoring the index text on the
            // button.
            _presenter.FindPersonDialog();
            _toolTip.SetToolTip(buttonFind, GlobalStrings.PeopleMiniNavIndexToolTip);
        }



        private void buttonFind_MouseEnter(object sender, EventArgs e)
        {
            // Hover highlight. MouseLeave resets to SystemColors.Control, not to any earlier
            // color.
            buttonFind.BackColor = Settings.Default.ButtonOrangeLightDark;
        }

        private void buttonFind_MouseLeave(object sender, EventArgs e)
        {
            buttonFind.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Shared by all five node menus and run on every opening, so read-only state is checked
        /// fresh each time. Items with a null Tag are the Add and Edit actions and the child
        /// headers, and they are enabled only when the presenter is not read-only. Person items and
        /// separators are not changed.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            foreach (object obj in ((ContextMenuStrip) sender).Items)
            {
                var menuItem = obj as ToolStripMenuItem;
                if (menuItem != null)
                {
                    if (menuItem.Tag == null)
                    {
                        menuItem.Enabled = !_presenter.IsReadOnly();
                    }
                }
            }
        }

        /// <summary>
        /// The MRU menu, the find button's right-click menu, is rebuilt on each opening. Clearing
        /// first removes the designer placeholder and the previous entries. Each person's text is
        /// its ToString, followed by its "ls" format in parentheses when that is not empty.
        /// </summary>
        private void contextMenuStripMru_Opening(object sender, CancelEventArgs e)
        {
            contextMenuStripMru.Items.Clear();
            var items = new List<ToolStripMenuItem>();

            foreach (IPerson p in _presenter.PersonMru)
            {
                string itemText = p.ToString();
                string title = p.ToString("ls");
                if (!string.IsNullOrEmpty(title))
                {
                    itemText += string.Format(" ({0})", title);
                }

                var menuItem = new ToolStripMenuItem { Text = itemText, Tag = p };
                menuItem.Click += tsmiMru_Click;
                items.Add(menuItem);
            }

            contextMenuStripMru.Items.AddRange(items.ToArray());
        }

        /// <summary>
        /// Non-menu senders are ignored. The Tag is handed to the presenter as an IPerson.
        /// </summary>
        public void tsmiMru_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }

            var person = menuItem.Tag as IPerson;
            _presenter.MiniNavPersonSelected(person);
        }

        /// <summary>
        /// The view owns its presenter and disposes it, and components disposes the tooltip and
        /// context menus.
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

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated setup. The five node menus share contextMenuStrip_Opening, the MRU
        /// menu is the find button's context menu, and the Paint and Resize handlers wired here are
        /// what draw the lines and lay out the nodes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PeopleMiniNavView));
            contextMenuStripChildren = new ContextMenuStrip(components);
            contextMenuStripSpouses = new ContextMenuStrip(components);
            contextMenuStripFathers = new ContextMenuStrip(components);
            contextMenuStripMothers = new ContextMenuStrip(components);
            contextMenuStripSelectedPerson = new ContextMenuStrip(components);
            contextMenuStripMru = new ContextMenuStrip(components);
            buttonFind = new SplitButtonEx();
            mruListGoesHereToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStripMru.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuStripChildren
            // 
            contextMenuStripChildren.Name = "contextMenuStripChildren";
            resources.ApplyResources(contextMenuStripChildren, "contextMenuStripChildren");
            contextMenuStripChildren.Opening += contextMenuStrip_Opening;
            // 
            // contextMenuStripSpouses
            // 
            contextMenuStripSpouses.Name = "contextMenuStripChildren";
            resources.ApplyResources(contextMenuStripSpouses, "contextMenuStripSpouses");
            contextMenuStripSpouses.Opening += contextMenuStrip_Opening;
            // 
            // contextMenuStripFathers
            // 
            contextMenuStripFathers.Name = "contextMenuStripChildren";
            resources.ApplyResources(contextMenuStripFathers, "contextMenuStripFathers");
            contextMenuStripFathers.Opening += contextMenuStrip_Opening;
            // 
            // contextMenuStripMothers
            // 
            contextMenuStripMothers.Name = "contextMenuStripChildren";
            resources.ApplyResources(contextMenuStripMothers, "contextMenuStripMothers");
            contextMenuStripMothers.Opening += contextMenuStrip_Opening;
            // 
            // contextMenuStripSelectedPerson
            // 
            contextMenuStripSelectedPerson.Name = "contextMenuStripChildren";
            resources.ApplyResources(contextMenuStripSelectedPerson, "contextMenuStripSelectedPerson");
            contextMenuStripSelectedPerson.Opening += contextMenuStrip_Opening;
            // 
            // contextMenuStripMru
            // 
            contextMenuStripMru.Items.AddRange(new ToolStripItem[] { mruListGoesHereToolStripMenuItem });
            contextMenuStripMru.Name = "contextMenuStripMru";
            resources.ApplyResources(contextMenuStripMru, "contextMenuStripMru");
            contextMenuStripMru.Opening += contextMenuStripMru_Opening;
            // 
            // buttonFind
            // 
            resources.ApplyResources(buttonFind, "buttonFind");
            buttonFind.ContextMenuStrip = contextMenuStripMru;
            buttonFind.Cursor = Cursors.Hand;
            buttonFind.FlatAppearance.BorderColor = Color.FromArgb(96, 116, 160);
            buttonFind.FlatAppearance.BorderSize = 0;
            buttonFind.ForeColor = Color.White;
            buttonFind.Name = "buttonFind";
            buttonFind.UseVisualStyleBackColor = true;
            buttonFind.Click += btnFindPerson_Click;
            buttonFind.MouseEnter += buttonFind_MouseEnter;
            buttonFind.MouseLeave += buttonFind_MouseLeave;
            // 
            // mruListGoesHereToolStripMenuItem
            // 
            mruListGoesHereToolStripMenuItem.Name = "mruListGoesHereToolStripMenuItem";
            resources.ApplyResources(mruListGoesHereToolStripMenuItem, "mruListGoesHereToolStripMenuItem");
            // 
            // PeopleMiniNavView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(buttonFind);
            Name = "PeopleMiniNavView";
            resources.ApplyResources(this, "$this");
            Paint += PeopleDetailsMiniNav_OnPaint;
            Resize += PeopleDetailsMiniNav_OnResize;
            contextMenuStripMru.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
