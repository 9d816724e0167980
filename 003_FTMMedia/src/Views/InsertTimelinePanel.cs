/*
 * Shows a person's life as a two-column timeline and lets the user pick one formatted view of a
 * chosen event to insert into a report or drag out of the control. UpdateView rebuilds the list of
 * the person's own and relationship facts, and RefreshTimeline fills the grid from it, adding
 * family or historical events as SelectedDisplayOption asks. A change of grid selection fills
 * panel1 with FactDisplayPanels, one per format of the chosen fact. The panel held in
 * _selectedPanel decides what ItemToInsert returns, and each change to it raises ItemSelected. The
 * presenter must be set before UpdateView runs, because age, family and history lookups all go
 * through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data.FactServiceAgent;
using System.Collections;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.Media.Views {
    [ToolboxItem(false)]
    public partial class InsertTimelinePanel : UserControl, ITextItemReportInsertObjectPanel {
        /// <summary>
        /// Set through the Presenter property; every lookup of the selected person goes through it,
        /// so it must be non-null before the timeline is built.
        /// </summary>
        TextItemReportInsertObjectPanelPresenter _presenter = null;

        /// <summary>
        /// The person's own dated facts and dated relationship facts, rebuilt by BuildEventList on
        /// each UpdateView and read again on every RefreshTimeline.
        /// </summary>
        List<TimelineEventItem> _eventList = new List<TimelineEventItem>();
        /// <summary>
        /// The detail panel whose format is offered for insertion; null means nothing is insertable
        /// and ItemToInsert returns null.
        /// </summary>
        FactDisplayPanel _selectedPanel = null;

        /// <summary>
        /// Estimated lifespan bounds filled by BuildEstimatedBirthDeathDates and used by IsInRange
        /// to filter family and historical events; either one may be left null.
        /// </summary>
        IDate dateBirth = null;
        IDate dateDeath = null;


        public InsertTimelinePanel() {
            InitializeComponent();

            // Each cell holds two text lines (year and age, or event and person), so rows get 2.5
            // times the font height.
            dataGridView1.RowTemplate.Height =
                (int)(dataGridView1.Font.GetHeight() * 2.5);

            panel1.Leave += panel1_Leave;
            panel1.Click += panel1_Click;
        }

        /// <summary>
        /// Clicking empty space in the detail area drops the current choice, so ItemToInsert
        /// becomes null and listeners are told through ItemSelected.
        /// </summary>
        void panel1_Click(object sender, EventArgs e) {
            if (_selectedPanel != null) {
                _selectedPanel.Focus();
                _selectedPanel = null;
                panel1.Focus();
                OnItemSelected();
            }
        }

        /// <summary>
        /// Greys out the chosen panel when focus leaves the detail area, without clearing the
        /// choice.
        /// </summary>
        void panel1_Leave(object sender, EventArgs e) {
            if (_selectedPanel != null)
                _selectedPanel.SetInactive();
        }

        #region ITextItemReportInsertObjectPanel Members

        /// <summary>
        /// ObjectBuilder creates and injects a new presenter here; the setter links it back to this
        /// view.
        /// </summary>
        [CreateNew]
        public TextItemReportInsertObjectPanelPresenter Presenter {
            set {
                _presenter = value;
                _presenter.View = this;
            }
        }

        void OnItemSelected() {
            if (ItemSelected != null)
                ItemSelected(this, EventArgs.Empty);
        }

        public event EventHandler ItemSelected;

        /// <summary>
        /// Wraps the selected panel's fact and its format into a FormattableDataObject;
        /// HistoricalFact is tested first so such facts are identified by Title rather than by ID.
        /// For any other object, ObjectId and ObjectType keep their defaults and only the format is
        /// set.
        /// </summary>
        public object ItemToInsert {
            get {
                if (_selectedPanel == null) {
                    return null;
                }
                object item = _selectedPanel.PanelObject;
                InsertableDataItem dataItem = new InsertableDataItem();

                if (item is HistoricalFact) {
                    HistoricalFact factItem = (HistoricalFact)item;
                    dataItem.ObjectId = factItem.Title;
                    dataItem.ObjectType = SmartStoryObjectType.Fact;
                } else if (item is IFact) {
                    IFact factItem = _selectedPanel.PanelObject as IFact;
                    if (factItem == null)
                        return null;
                    dataItem.ObjectId = factItem.ID.ToString();
                    dataItem.ObjectType = SmartStoryObjectType.Fact;
                }
                dataItem.FormatString = _selectedPanel.FormatString;
                dataItem.FormatProvider = _selectedPanel.FormatProvider;
                return new FormattableDataObject(dataItem);
            }
        }

        /// <summary>
        /// Does nothing until the control is hosted. Remembers the selected row index, rebuilds the
        /// grid, then reselects the row at that same index if the new grid still has one. For
        /// example, with row 3 selected and only 2 rows after the rebuild, no row is selected. Both
        /// ClearSelection and the reselection raise SelectionChanged, which rebuilds panel1.
        /// </summary>
        public void UpdateView(IPerson person) {
            if (Parent == null)
                return;

            // Old detail panels belong to the previous person, so they are dropped before the grid
            // is rebuilt.
            panel1.Controls.Clear();

            int rowIndex = 0;
            if (dataGridView1.SelectedRows.Count > 0) {
                rowIndex = dataGridView1.SelectedRows[0].Index;
            }

            BuildEventList(person);
            RefreshTimeline();

            dataGridView1.ClearSelection();
            if (dataGridView1.RowCount > rowIndex)
                dataGridView1.Rows[rowIndex].Selected = true;

        }

        public void Update(IPerson person) {
            UpdateView(person);
        }

        public int SelectedDisplayOption { get; set; }

        #endregion

        /// <summary>
        /// Own events are always shown. Family events (options 1 and 3) are filtered by the
        /// estimated lifespan only when both bounds exist; otherwise all of them are shown.
        /// Historical events (options 2 and 3) are added only when estimation reports found events,
        /// and they are always checked against the lifespan.
        /// </summary>
        void RefreshTimeline() {
            dataGridView1.Rows.Clear();

            foreach (TimelineEventItem item in _eventList) {
                InsertTimelineEvent(item, "A", true);
            }

            if ((SelectedDisplayOption == 1) || (SelectedDisplayOption == 3)) {
                // Called only for its out values here, so family events are added even when
                // estimation reports no events.
                BuildEstimatedBirthDeathDates();

                foreach (TimelineEventItem item in GetFamilyList()) {
                    InsertTimelineEvent(item, "Y", ((dateBirth == null) || (dateDeath == null)));
                }
            }

            if ((SelectedDisplayOption == 2) || (SelectedDisplayOption == 3)) {
                if (BuildEstimatedBirthDeathDates()) {
                    foreach (TimelineEventItem item in GetHistoryList()) {
                        InsertTimelineEvent(item, "Z", false);
                    }
                }
            }

            // Column 0 holds text of the form year, line break, age, so rows order by that text;
            // four-digit years such as "1850" and "1900" order chronologically.
            dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Ascending);
        }

        /// <summary>
        /// Returns the age as text, or null when the birth date is missing, the event date is
        /// missing or the birth is on or after the event. Any exception, such as a date that isn't
        /// an SDNDate, also yields null. A null age adds nothing to the year text, so the cell then
        /// shows only the year.
        /// </summary>
        private string CalculateAge(IDate eventDate) {
            try {
                if (_presenter.SelectdPerson.Birth != null &&
                    _presenter.SelectdPerson.Birth.Date != null &&
                    eventDate != null) {
                    if (_presenter.SelectdPerson.Birth.Date.CompareTo(eventDate) >= 0)
                        return null;

                    Age age = new Age((SDNDate)_presenter.SelectdPerson.Birth.Date, (SDNDate)eventDate);
                    return age.ToString();
                }
            } catch (Exception) {
            }
            return null;
        }

        /// <summary>
        /// A range date counts when it overlaps the given span: with bounds 1850 and 1910 and a
        /// range from 1900 to 1920, 1850 &lt;= 1920 and 1910 &gt;= 1900, so it is in. A single date
        /// is tested against the dateBirth and dateDeath fields instead of the parameters.
        /// </summary>
        private bool IsInRange(IDate beginDate, IDate endDate, IDate testDate) {
            if (testDate is IRange<IDate>) {
                IRange<IDate> dateRange = testDate as IRange<IDate>;
                return (beginDate.CompareTo(dateRange.End) <= 0 && endDate.CompareTo(dateRange.Begin) >= 0);
            }
            return (dateBirth.CompareTo(testDate) <= 0 && dateDeath.CompareTo(testDate) >= 0);
        }

        /// <summary>
        /// Adds one row unless the item fails the lifespan test or its fact already has a row or
        /// its fact has no date; returns the new row or null. Setting bDoNoCompare skips the
        /// lifespan test.
        /// </summary>
        protected DataGridViewRow InsertTimelineEvent(TimelineEventItem item, string sortType, bool bDoNoCompare) {
            DataGridViewRow dgvRow = null;
            if (bDoNoCompare || IsInRange(dateBirth, dateDeath, item.Fact.Date)) {
                bool found = false;
                // Every row's Tag is a TimelineEventItem, since this method is the only place rows
                // are added and tagged, so the cast holds. The scan makes an event reached both
                // through the person and through a family member appear once.
                foreach (DataGridViewRow row in dataGridView1.Rows) {
                    if (((TimelineEventItem)row.Tag).Fact.Equals(item.Fact)) {
                        found = true;
                    }
                }
                if (!found && (item.Fact.Date != null)) {
                    string line1 = "";
                    if (item.Fact is HistoricalFact) {
                        line1 = ((HistoricalFact)(item.Fact)).Title;
                    }

                    // A named person wins over a historical title for the second line of the event
                    // cell.
                    if (item.Person != null)
                        line1 = item.Person.ToString();

                    string line2 = string.IsNullOrEmpty(item.Relation) ? "" : string.Format(" ({0})", item.Relation);
                    // The column order matters: cell 0 is the year plus age that the grid is
                    // sorted on, cell 1 is the event type with any relation in brackets, then the
                    // title or person.
                    int i = dataGridView1.Rows.Add(item.Fact.Date.Year.ToString() + "\n" + CalculateAge(item.Fact.Date),
                        String.Format("{0}{1}\n{2}", item.Fact.Type.Label, line2, line1));

                    dgvRow = dataGridView1.Rows[i];
                    // Until this Tag is set the new row is untagged, and a selection event raised
                    // by Rows.Add returns early on that null Tag.
                    dgvRow.Tag = item;
                }
            }
            return dgvRow;
        }

        private Predicate<IFact> HasDate() {
            // Keeps facts whose type info has the Date flag set, tested bitwise because
            // FactTypeInfo holds combined flags.
            return delegate(IFact f) { return (f.Type.Info & FactTypeInfo.Date) > 0; };
        }

        /// <summary>
        /// Own facts become Individual items. Each dated fact of the person's relationships becomes
        /// a Shared item tagged with whichever side of the relationship is not the selected person.
        /// </summary>
        private void BuildEventList(IPerson selectedPerson) {
            _eventList.Clear();
            TimelineEventItem item;

            foreach (IFact fact in selectedPerson.Facts.FindAll(HasDate())) {
                item = new TimelineEventItem(TimelineEventType.Individual, fact);
                _eventList.Add(item);
            }

            IPerson otherPerson = null;

            foreach (IRelationship relationship in selectedPerson.GetRelationships(false)) {
                foreach (IFact fact in relationship.Facts.FindAll(HasDate())) {
                    if (selectedPerson.Equals(relationship.Primary)) {
                        otherPerson = relationship.Secondary;
                    } else {
                        otherPerson = relationship.Primary;
                    }

                    item = new TimelineEventItem(TimelineEventType.Shared, fact, otherPerson, relationship, null);
                    _eventList.Add(item);
                }
            }
        }

        /// <summary>
        /// Fills dateBirth and dateDeath through the out parameters and returns whether any events
        /// were found to estimate from.
        /// </summary>
        protected bool BuildEstimatedBirthDeathDates() {
            bool foundEvents = Utils.BuildEstimatedBirthDeathDates(_presenter.SelectdPerson, out dateBirth, out dateDeath);
            return foundEvents;
        }
              
        /// <summary>
        /// Gets events of the person's immediate family members
        /// </summary>
        public List<TimelineEventItem> GetFamilyList() {
            List<TimelineEventItem> alist = new List<TimelineEventItem>();

            // Each parent relationship yields up to three events, birth, marriage and death, for
            // each of its Primary and Secondary people, and only those whose date has a known
            // year.
            IList<IRelationship> parents = _presenter.SelectdPerson.GetParents();
            if (parents != null) {
                foreach (IRelationship relationship in parents) {
                    // add father
                    if (relationship.Primary != null) {
                        // The kinship key is turned into display text by ToKinship and then
                        // capitalised by ToProper.
                        string relationName = "F".ToKinship().ToProper();

                        if (relationship.Primary.Birth != null && relationship.Primary.Birth.Date != null && relationship.Primary.Birth.Date.Year.HasValue) {
                            TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, relationship.Primary.Birth, relationship.Primary, relationship, relationName);
                            alist.Add(item);
                        }

                        if (relationship.Primary.Marriage != null && relationship.Primary.Marriage.Date != null && relationship.Primary.Marriage.Date.Year.HasValue) {
                            TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, relationship.Primary.Marriage, relationship.Primary, relationship, relationName);
                            alist.Add(item);
                        }

                        if (relationship.Primary.Death != null && relationship.Primary.Death.Date != null && relationship.Primary.Death.Date.Year.HasValue) {
                            TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, relationship.Primary.Death, relationship.Primary, relationship, relationName);
                            alist.Add(item);
                        }
                    }

                    // add mother
                    if (relationship.Secondary != null) {
                        string relationName = "M".ToKinship().ToProper();

                        if (relationship.Secondary.Birth != null && relationship.Secondary.Birth.Date != null && relationship.Secondary.Birth.Date.Year.HasValue) {
                            TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, relationship.Secondary.Birth, relationship.Secondary, relationship, relationName);
                            alist.Add(item);
                        }

                        if (relationship.Secondary.Marriage != null && relationship.Secondary.Marriage.Date != null && relationship.Secondary.Marriage.Date.Year.HasValue) {
                            TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, relationship.Secondary.Marriage, relationship.Secondary, relationship, relationName);
                            alist.Add(item);
                        }

                        if (relationship.Secondary.Death != null && relationship.Secondary.Death.Date != null && relationship.Secondary.Death.Date.Year.HasValue) {
                            TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, relationship.Secondary.Death, relationship.Secondary, relationship, relationName);
                            alist.Add(item);
                        }
                    }
                }
            }

            IList<IRelationship> spousalOrPartherShipList = _presenter.SelectdPerson.GetRelationships(false);
            if (spousalOrPartherShipList != null) {
                // For each relationship, the other party's birth and death are added with the
                // relationship's formatted nature as label, followed by the birth, marriage and
                // death of the children of that relationship.
                foreach (IRelationship relationship in spousalOrPartherShipList) {
                    IPerson otherPerson = null;
                    // The other party is Primary unless that is the selected person, else
                    // Secondary; when neither differs, no partner events are added, but children
                    // are still listed.
                    if (relationship.Primary != null && !_presenter.SelectdPerson.Equals(relationship.Primary)) {
                        otherPerson = relationship.Primary;
                    } else if (relationship.Secondary != null && !_presenter.SelectdPerson.Equals(relationship.Secondary)) {
                        otherPerson = relationship.Secondary;
                    }

                    string nature = RelationshipFormatInfo.Format(relationship.Nature);

                    if (otherPerson != null && otherPerson.Birth != null && otherPerson.Birth.Date != null && otherPerson.Birth.Date.Year.HasValue) {
                        TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, otherPerson.Birth, otherPerson, relationship, nature.ToProper());
                        alist.Add(item);
                    }

                    if (otherPerson != null && otherPerson.Death != null && otherPerson.Death.Date != null && otherPerson.Death.Date.Year.HasValue) {
                        TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, otherPerson.Death, otherPerson, relationship, nature.ToProper());
                        alist.Add(item);
                    }

                    // Children are fetched per relationship, so a child is listed under the
                    // relationship that produced it. Child items carry no relationship object.
                    IList<IChild> children = _presenter.SelectdPerson.GetChildren(relationship);
                    if (children != null) {
                        foreach (IChild child in children) {
                            if (child.Person.Birth != null && child.Person.Birth.Date != null &&
                                child.Person.Birth.Date.Year.HasValue)
                            {
                                // The "S" key is used for males and "D" for everyone else,
                                // including unknown sex.
                                TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, child.Person.Birth,
                                    child.Person, null, child.Person.Sex == Sex.Male ? "S".ToKinship().ToProper() : "D".ToKinship().ToProper());
                                alist.Add(item);
                            }

                            if (child.Person.Marriage != null && child.Person.Marriage.Date != null &&
                                child.Person.Marriage.Date.Year.HasValue)
                            {
                                TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, child.Person.Marriage,
                                    child.Person, null, child.Person.Sex == Sex.Male ? "S".ToKinship().ToProper() : "D".ToKinship().ToProper());
                                alist.Add(item);
                            }

                            if (child.Person.Death != null && child.Person.Death.Date != null &&
                                child.Person.Death.Date.Year.HasValue)
                            {
                                TimelineEventItem item = new TimelineEventItem(TimelineEventType.Family, child.Person.Death,
                                    child.Person, null, child.Person.Sex == Sex.Male ? "S".ToKinship().ToProper() : "D".ToKinship().ToProper());
                                alist.Add(item);
                            }
                        }
                    }
                }
            }
            return alist;
        }

        /// <summary>
        /// Gets historical facts for the selected person
        /// </summary>
        public List<TimelineEventItem> GetHistoryList() {
            // Wraps each historical fact found for the person as a Historic item; RefreshTimeline
            // later filters them by the estimated lifespan.
            List<TimelineEventItem> alist = new List<TimelineEventItem>();

            ICollection<HistoricalFact> bookFacts = Utils.GetHistoricalFactListForPerson(_presenter.SelectdPerson);
            foreach (HistoricalFact fact in bookFacts) {
                alist.Add(new TimelineEventItem(TimelineEventType.Historic, fact));
            }
            return alist;
        }


        /// <summary>
        /// Builds a detail panel docked to the top and wires it up to become the selection when
        /// entered and to start a drag on mouse down.
        /// </summary>
        private FactDisplayPanel CreatePanel(string title, IFact fact, string formatString, IFormatProvider formatProvider) {
            FactDisplayPanel p = new FactDisplayPanel() {
                PanelObject = fact,
                FormatString = formatString,
                FormatProvider = formatProvider,
                Title = title,
                Dock = DockStyle.Top
            };
            p.Enter += new EventHandler(dataPanel_Enter);
            p.MouseDown += new MouseEventHandler(dataPanel_MouseDown);
            return p;
        }

        /// <summary>
        /// Drags whatever ItemToInsert currently returns, which comes from _selectedPanel rather
        /// than from the panel that was pressed.
        /// </summary>
        void dataPanel_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                DoDragDrop(ItemToInsert, DragDropEffects.All);
            }
        }

        void dataPanel_Enter(object sender, EventArgs e) { 
            if (_selectedPanel != null)
                _selectedPanel.SetActive();
            // A sender that isn't a FactDisplayPanel leaves the selection null.
            _selectedPanel = sender as FactDisplayPanel;
            OnItemSelected();
        }

        /// <summary>
        /// Drops the old choice and tells listeners first, so nothing stays insertable while the
        /// detail area is rebuilt. It then returns early for an empty grid, no selection or an
        /// untagged row.
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e) {
            _selectedPanel = null;
            OnItemSelected();

            if (dataGridView1.Rows.Count <= 0 || dataGridView1.SelectedRows.Count <= 0)
                return;

            if (dataGridView1.SelectedRows[0].Tag == null) {
                return;
            }

            panel1.Controls.Clear();

            IFact fact = ((TimelineEventItem)dataGridView1.SelectedRows[0].Tag).Fact;

            // For bookfacts we display fewer tokens
            if (fact is HistoricalFact) {
                FactDisplayPanel p = new FactDisplayPanel();
                p.Title = GlobalStrings.Description;
                p.PanelObject = fact;
                p.FormatString = "description";
                p.Dock = DockStyle.Top;
                p.Enter += new EventHandler(dataPanel_Enter);
                p.MouseDown += new MouseEventHandler(dataPanel_MouseDown);
                panel1.Controls.Add(p);

                p = new FactDisplayPanel();
                p.Title = GlobalStrings.Detail;
                p.PanelObject = fact;
                p.FormatString = "details";
                p.Dock = DockStyle.Top;
                p.Enter += new EventHandler(dataPanel_Enter);
                p.MouseDown += new MouseEventHandler(dataPanel_MouseDown);
                panel1.Controls.Add(p);

                p = new FactDisplayPanel();
                p.Title = GlobalStrings.All;
                p.PanelObject = fact;
                p.FormatString = "all";
                p.Dock = DockStyle.Top;
                p.Enter += new EventHandler(dataPanel_Enter);
                p.MouseDown += new MouseEventHandler(dataPanel_MouseDown);
                panel1.Controls.Add(p);
            }
            else if (fact != null) {
                // Text, place and date panels appear only when the fact has that part. A data
                // panel with an empty format string and a sentence panel are always added.
                FactDisplayPanel p;

                if (fact.Text != null) {
                    p = CreatePanel(GlobalStrings.Description, fact, "t", null);
                    panel1.Controls.Add(p);
                }

                if (fact.Place != null) {
                    p = CreatePanel(GlobalStrings.Place, fact, "p", null);
                    panel1.Controls.Add(p);
                }

                if (fact.Date != null) {
                    p = CreatePanel(GlobalStrings.Date, fact, "d", null);
                    panel1.Controls.Add(p);
                }

                p = CreatePanel(GlobalStrings.Data, fact, String.Empty, null);
                panel1.Controls.Add(p);

                BioSentenceFormatInfo formatInfo = new BioSentenceFormatInfo();
                // The sentence form depends on sex. It uses the fact owner's sex when the owner is
                // a person, so a fact owned by a family member reads correctly, and falls back to
                // the selected person's sex otherwise.
                Sex sex = _presenter.SelectdPerson.Sex;

                if (fact is IOwned && (fact as IOwned).Owner is IPerson) {
                    sex = ((fact as IOwned).Owner as IPerson).Sex;
                }

                // The returned sentence pattern is handed to the panel together with
                // BioSentenceFormatInfo as its format provider.
                string formatString = FTM.Shared.BioSentenceLookupTable.LookupSentence(
                    sex, fact.Type.ID);

                p = CreatePanel(GlobalStrings.Sentence, fact, formatString, formatInfo);
                panel1.Controls.Add(p);
            }

            // The last panel added (All for historical facts, Sentence otherwise) becomes the
            // default choice, so a fresh selection is at once insertable.
            if (panel1.Controls.Count > 0) {
                _selectedPanel = panel1.Controls[panel1.Controls.Count - 1] 
                    as FactDisplayPanel;
                OnItemSelected();
            }
        }

        /// <summary>
        /// Disposes the designer components and the injected presenter along with the control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                if (_presenter != null)
                    _presenter.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
