using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    /// <summary>
    /// Base of the story insert panels that offer a person's facts: a list of the person's facts
    /// (ungrouped) and of each of the person's relationships (one group per relationship, the
    /// relationship in the group's Tag), each item's Tag its fact, above a bottom panel the
    /// subclass fills with what of the selected fact can be inserted.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class BaseInsertFactDataPanel : UserControl, ITextItemReportInsertObjectPanel
    {
        private IContainer components;
        private TextItemReportInsertObjectPanelPresenter _presenter;
        private SplitContainer splitContainer1;
        protected ListView listView1;

        #region ITextItemReportInsertObjectPanel Members

        [CreateNew]
        public TextItemReportInsertObjectPanelPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public event EventHandler ItemSelected;

        public abstract object ItemToInsert { get; }

        public virtual void Update(IPerson person)
        {
            // Nothing is listed while the panel has no parent or there is no person.
            if (Parent == null || person == null)
                return;

            listView1.BeginUpdate();
            listView1.Items.Clear();
            listView1.Groups.Clear();

            var personGroup = new ListViewGroup(person.ToString());
            listView1.Groups.Add(personGroup);
            foreach (var fact in person.Facts.GetAll())
                AddFact(fact, personGroup);

            foreach (var relationship in person.GetRelationships(false))
            {
                var partner = person.Equals(relationship.Primary) ? relationship.Secondary : relationship.Primary;
                var group = new ListViewGroup(partner != null ? partner.ToString() : relationship.ToString());
                group.Tag = relationship;
                listView1.Groups.Add(group);
                foreach (var fact in relationship.Facts.GetAll())
                    AddFact(fact, group);
            }
            listView1.EndUpdate();
        }

        #endregion

        protected void OnItemSelected()
        {
            if (ItemSelected != null)
                ItemSelected(this, EventArgs.Empty);
        }

        protected void AddControlToBottomPanel(Control control)
        {
            splitContainer1.Panel2.Controls.Add(control);
        }

        private void AddFact(IFact fact, ListViewGroup group)
        {
            var item = new ListViewItem(new[] { fact.Type.Label, fact.ToString() }, group);
            item.Tag = fact;
            listView1.Items.Add(item);
        }

        protected void InitializeComponent()
        {
            this.components = new Container();
            this.splitContainer1 = new SplitContainer();
            this.listView1 = new ListView();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.listView1);
            // 
            // listView1
            // 
            this.listView1.Columns.Add(GlobalStrings.Fact);
            this.listView1.Columns.Add(GlobalStrings.Data);
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.View = View.Details;
            // 
            // BaseInsertFactDataPanel
            // 
            this.ContextMenuStrip = new ContextMenuStrip(this.components);
            this.Controls.Add(this.splitContainer1);
            this.Name = "BaseInsertFactDataPanel";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // The presenter is disposed with this view, since the Presenter setter takes
                // ownership of the instance.
                if (_presenter != null)
                    _presenter.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
