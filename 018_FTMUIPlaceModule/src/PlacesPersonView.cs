/*
 * Shows the selected person's name, life dates and relationship in a caption panel, with a
 * toolstrip of map options (centre and zoom, immediate family, generations, start and end colours,
 * sort order). A presenter is injected through the Presenter setter, which links itself back to
 * this view; the handlers and the Inner* methods read SelectedPerson from it rather than keeping
 * their own copy. Interface calls from the presenter may arrive off the UI thread and are
 * marshalled with BeginInvoke before the Inner* methods touch controls. Toolstrip choices raise
 * OptionsChanged or SortOrderChanged, and listeners read the current choices back through the
 * read-only properties.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using PersonSortOrder = FTM.Data.FtmPersonSortOrder;

namespace FTM.UI.PlaceModule
{
    [ToolboxItem(false), SmartPart()]
    public partial class PlacesPersonView : UserControl, IPlacesPersonView
    {
        /// <summary>
        /// True only while ResetControls changes the toolstrip, so that
        /// tsbIncludeFamily_CheckedChanged does not raise OptionsChanged for a programmatic reset.
        /// </summary>
        private bool _initControls;
        /// <summary>
        /// Used with BeginInvoke to run the matching Inner* method on the thread that owns the
        /// control.
        /// </summary>
        private delegate void ShowSelectedPersonDelegate(IPerson person);
        private delegate void RefreshPersonBioAreaDelegate();
        private delegate void UpdateRelationshipDelegate(string relationship);

        /// <summary>
        /// OptionsChanged is raised for a colour change, the family toggle and a new generations
        /// count; SortOrderChanged only for a new sort choice.
        /// </summary>
        public event EventHandler OptionsChanged;
        public event EventHandler SortOrderChanged;

        /// <summary>
        /// Null until the Presenter setter runs; the event handlers dereference it without a check,
        /// so the presenter must be injected before the user can act.
        /// </summary>
        private PlacesPersonViewPresenter _presenter = null;

        public PlacesPersonView()
        {
            InitializeComponent();
            pictLoading.Image = GlobalResources.loading_spinner;
            // Replaces the colours set in InitializeComponent with those from the current
            // settings.
            this.SetDisplayColors();
            // GenerationsCount parses this text, so it starts at "0" with the first drop-down item
            // checked to match.
            tsbGenerations.Text = "0";
            (tsbGenerations.DropDownItems[0] as ToolStripMenuItem).Checked = true;
            // The sort button's Tag holds the current order, and each menu item's Tag holds the
            // order it selects; toolStripDDBSort_DropDownItemClicked compares these two Tags.
            toolStripDDBSort.Tag = PersonSortOrder.FamilyName;
            familyGivenNameToolStripMenuItem.Tag = PersonSortOrder.FamilyName;
            familyGivenNameToolStripMenuItem.Checked = true;
            givenFamilyNameToolStripMenuItem.Tag = PersonSortOrder.GivenName;
            birthToolStripMenuItem.Tag = PersonSortOrder.BirthDate;
            deathToolStripMenuItem.Tag = PersonSortOrder.DeathDate;
            marriageToolStripMenuItem.Tag = PersonSortOrder.MarrDate;

            // The custom renderer draws the two colour buttons as a year label over a coloured
            // bar.
            ProfessionalColorTable colorTable = new BottomViewProfessionalColorTable();
            ToolStripProfessionalRenderer renderer = new PlacesPersonViewToolstripRenderer( colorTable);
            renderer.RoundedEdges = false;
            toolStrip1.Renderer = renderer;

            tsbGenerations.Image = GlobalResources.generations;
        }
        public void ResetControls()
        {
            _initControls = true;

            tsbIncludeFamily.Checked = false;
            tsbGenerations.Text = "0";
            (tsbGenerations.DropDownItems[0] as ToolStripMenuItem).Checked = true;

            _initControls = false;
        }

        /// <summary>
        /// tsbGenerations.Text only ever holds "0" or the text of a clicked drop-down item, so
        /// every item text must parse as an integer.
        /// </summary>
        public int GenerationsCount { get { return Convert.ToInt32(tsbGenerations.Text); } }
        public bool IncludeImmediateFamily { get { return tsbIncludeFamily.Checked; } }
        public bool CenterAndZoom { get { return tsbCenterZoom.Checked; } }
        /// <summary>
        /// The colour lives in each button's ForeColor, set by changeColor_Click; the button text
        /// holds a year instead.
        /// </summary>
        public Color StartColor { get { return tsbStartColor.ForeColor; } }
        public Color EndColor { get { return tsbEndColor.ForeColor; } }
        public PersonSortOrder SortOrder { get { return (PersonSortOrder) toolStripDDBSort.Tag; } }

        #region IPlacesPersonView Members

        void IPlacesPersonView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Flags test: colours are reapplied only when the ColorScheme bit is among the changed
            // settings.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.ColorScheme) == ProgramSettingsInfoChanged.SettingsChanged.ColorScheme)
            {
                this.SetDisplayColors();
            }
        }

        private void SetDisplayColors()
        {
            this.BackColor = Shared.Settings.Default.ControlLightColor;
            personPanel.BackColor = Shared.Settings.Default.ControlDarkColor;
            personPanel.BorderColor = Shared.Settings.Default.GrayTextColor;
            personPanel.CaptionGradientBegin = Shared.Settings.Default.ControlDarkColor;
            personPanel.CaptionGradientEnd = Shared.Settings.Default.ControlDarkDarkColor;
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter and passes it here; the setter links the view back
        /// to it and adds thumbnailView to the presenter's WorkItem items.
        /// </summary>
        [CreateNew]
        public PlacesPersonViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                _presenter.WorkItem.Items.Add(this.thumbnailView);
            }
        }

        void IPlacesPersonView.PersonSelected(IPerson person)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ShowSelectedPersonDelegate(InnerShowSelectedPerson), new object[] { person });
            }
            else
            {
                InnerShowSelectedPerson(person);
            }
        }

        /// <summary>
        /// A null person is ignored; the refresh reads _presenter.SelectedPerson, not the argument,
        /// so that property must already hold the person, as DisplayPersonInfo ensures.
        /// </summary>
        private void InnerShowSelectedPerson(IPerson person)
        {
            if (person != null)
            {
                InnerRefreshPersonBioArea();
            }
        }

        void IPlacesPersonView.RefreshPersonBioArea()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new RefreshPersonBioAreaDelegate(InnerRefreshPersonBioArea));
            }
            else
            {
                InnerRefreshPersonBioArea();
            }
        }

        internal void DisplayPersonInfo(IPerson person)
        {
            if(person != null && _presenter != null)
            {
                _presenter.SelectedPerson = person;
                InnerShowSelectedPerson(person);
            }
        }

        private void InnerRefreshPersonBioArea()
        {
            IPerson p = _presenter.SelectedPerson;
            if (p != null)
            {
                // The name is compressed to fit the panel width minus 67 pixels, e.g. a 300-pixel
                // panel leaves 233 pixels for the caption.
                personPanel.CaptionText = p.Name.ToString(new CompressedPersonNameFormatInfo(personPanel.Font, personPanel.Width - 67));
                // The spinner replaces the relationship label until InnerUpdateRelationship hides
                // it again.
                pictLoading.Visible = true;
                lblLoading.Visible = true;
                lblRelationship.Visible = false;

                _presenter.SetRelationship();

                // With no dates, the relationship label takes the dates label's place; otherwise
                // it sits 4 pixels below it, e.g. dates at Y=30 with height 15 put it at Y=49.
                string dates = p.ToString("ls");
                if (string.IsNullOrEmpty(dates))
                {
                    this.lblDates.Visible = false;
                    this.lblRelationship.Location = this.lblDates.Location;
                }
                else
                {
                    this.lblDates.Text = dates;
                    this.lblDates.Visible = true;
                    this.lblRelationship.Location =
                            new Point(this.lblDates.Location.X,
                                    this.lblDates.Location.Y + this.lblDates.Height + 4);
                }
                // After sorting, the first and last years label the start and end colour buttons
                // as the range of the colour scale; an empty list leaves their previous text.
                List<IDate> dl =_presenter.GetDateList();
                dl.Sort(new DateComparer());
                if (dl.Count > 0)
                {
                    tsbStartColor.Text = dl[0].Year.ToString();
                    tsbEndColor.Text = dl[dl.Count - 1].Year.ToString();
                }
                thumbnailView.SetOverridePerson(_presenter.SelectedPerson);

            }
            else
            {
                // No selected person: the caption falls back to a fixed string and both labels are
                // cleared.
                this.personPanel.CaptionText = GlobalStrings.AssertionTable;
                this.lblDates.Text = "";
                this.lblRelationship.Text = "";
            }
        }

        void IPlacesPersonView.UpdateRelationship(string relationship)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateRelationshipDelegate(InnerUpdateRelationship),
                                 new object[] { relationship });
            }
            else
            {
                InnerUpdateRelationship(relationship);
            }
        }

        public void InnerUpdateRelationship(string relationship)
        {
            pictLoading.Visible = false;
            lblLoading.Visible = false;
            lblRelationship.Visible = true;
            this.lblRelationship.Text = relationship;

            // Newlines in the relationship become spaces in the tooltip; the common ancestor, if
            // any, follows after a blank line.
            string sToolTip = relationship.Replace("\n", " ");

            if (this._presenter.CommonAncestor != null)
            {
                sToolTip += "\n\n";
                sToolTip += string.Format(GlobalStrings.CommonAncestor, this._presenter.CommonAncestor.ToString());
            }

            toolTipRelationship.SetToolTip(this.lblRelationship, sToolTip);
        }
        #endregion

        public List<IPerson> PersonList
        {
            set { _presenter.PeopleList = value; }
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {

            // In read-only mode all three items are disabled, whatever the selection.
            if(_presenter.IsReadOnly())
            {
                setHomePerson.Enabled = false;
                setNewHomePerson.Enabled = false;
                editPersonToolStripMenuItem.Enabled = false;
            }
            else
            {
                // The item is disabled when there is no selected person or when
                // the selected person already is the home person.
                setHomePerson.Enabled = _presenter.SelectedPerson != null && (_presenter.HomePerson == null || _presenter.SelectedPerson.ID != _presenter.HomePerson.ID);
                setNewHomePerson.Enabled = true;
                editPersonToolStripMenuItem.Enabled = true;
            }
        }

        private void setHomePerson_Click(object sender, EventArgs e)
        {
            // Passes the selected person, while setNewHomePerson_Click calls the overload without
            // an argument.
            _presenter.SetHomePerson(_presenter.SelectedPerson);
        }

        private void setNewHomePerson_Click(object sender, EventArgs e)
        {
            _presenter.SetHomePerson();
        }

        private void PlacesPersonView_Resize(object sender, EventArgs e)
        {
            // Recomputes the compressed caption because the width available to it changed.
            IPerson p = _presenter.SelectedPerson;
            if (p != null)
            {
                personPanel.CaptionText = p.Name.ToString(new CompressedPersonNameFormatInfo(personPanel.Font, personPanel.Width - 67));
            }
        }

        private void editPersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IPerson ip = _presenter.SelectedPerson;
            if (ip != null) _presenter.EditPerson(ip);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            IPerson ip = _presenter.SelectedPerson;
            if (ip != null) _presenter.GotoPerson(ip);
        }

        /// <summary>
        /// Shared by both colour buttons; the sender tells which one. OptionsChanged is raised only
        /// when the dialog returns OK with a different colour.
        /// </summary>
        private void changeColor_Click(object sender, EventArgs e)
        {
            ToolStripButton tsb = sender as ToolStripButton;
            colorDialog1.Color = tsb.ForeColor;
            if(colorDialog1.ShowDialog(this) == DialogResult.OK && tsb.ForeColor != colorDialog1.Color)
            {
                tsb.ForeColor = colorDialog1.Color;
                if(OptionsChanged != null ) OptionsChanged(this, EventArgs.Empty);
            }
        }

        private void tsbIncludeFamily_CheckedChanged(object sender, EventArgs e)
        {
            if (OptionsChanged != null && !_initControls) OptionsChanged(this, EventArgs.Empty);
        }

        private void tscbSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SortOrderChanged != null)
            {
                SortOrderChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A click on the already current order does nothing; otherwise the Tag is updated, only
        /// the clicked item stays checked, and SortOrderChanged is raised.
        /// </summary>
        private void toolStripDDBSort_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if((PersonSortOrder)toolStripDDBSort.Tag != (PersonSortOrder)e.ClickedItem.Tag)
            {
                toolStripDDBSort.Tag = e.ClickedItem.Tag;
                foreach(ToolStripItem tsi in toolStripDDBSort.DropDownItems)
                {
                    (tsi as ToolStripMenuItem).Checked = (PersonSortOrder)tsi.Tag == (PersonSortOrder)e.ClickedItem.Tag;
                }
                if(SortOrderChanged != null)
                {
                    SortOrderChanged(this, EventArgs.Empty);
                }
            }
        }

        private void tsbGenerations_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Same pattern as sorting, but items are compared by their text, which also becomes
            // the GenerationsCount.
            if(tsbGenerations.Text != e.ClickedItem.Text)
            {
                tsbGenerations.Text = e.ClickedItem.Text;
                foreach(ToolStripItem tsi in tsbGenerations.DropDownItems)
                {
                    (tsi as ToolStripMenuItem).Checked = tsi.Text == e.ClickedItem.Text;
                }
                if(this.OptionsChanged != null)
                {
                    OptionsChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Toggling asks the presenter to map the selected person's ID with the new centre-and-zoom
        /// flag; without a selected person the toggle only changes the stored CenterAndZoom value.
        /// </summary>
        private void tsbCenterZoom_CheckedChanged(object sender, EventArgs e)
        {
            var ip = _presenter.SelectedPerson;
            if (ip != null)
            {
                _presenter.OnMapSelectedPerson(ip.ID, tsbCenterZoom.Checked);
            }
        }


    }

    /// <summary>
    /// Draws the text of the start and end colour buttons itself, adding a colour bar; every other
    /// item uses the default rendering.
    /// </summary>
    public class PlacesPersonViewToolstripRenderer : ToolStripProfessionalRenderer
    {
        public PlacesPersonViewToolstripRenderer(ProfessionalColorTable colors) : base(colors)
        {
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            ToolStripButton tsb = e.Item as ToolStripButton;
            // Buttons are found by their Name strings set in InitializeComponent, so renaming
            // those buttons stops this drawing.
            if(tsb != null && (tsb.Name == "tsbStartColor" || tsb.Name == "tsbEndColor"))
            {
               // The year text is black, or dark gray when disabled, centred in the text rectangle
               // moved 2 pixels left and 4 up and made 3 pixels wider.
               Brush brush = new SolidBrush( tsb.Enabled ? Color.Black : Color.DarkGray);
               StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                Rectangle r = new Rectangle(e.TextRectangle.X - 2, e.TextRectangle.Y - 4, e.TextRectangle.Width + 3, e.TextRectangle.Height);
               e.Graphics.DrawString(tsb.Text, tsb.Font, brush, r, format);

               format.Dispose();
               brush.Dispose();

               brush = new SolidBrush(tsb.Enabled ? tsb.ForeColor : Color.DarkGray);

               // A 4-pixel-high bar in the button's ForeColor starts 2 pixels above the bottom of
               // the text rectangle, e.g. Y=3 and height 16 put it at Y=17.
               Rectangle r2 = new Rectangle(e.TextRectangle.X - 1, e.TextRectangle.Y + e.TextRectangle.Height - 2, e.TextRectangle.Width + 2, 4);
               e.Graphics.FillRectangle(brush, r2);

               brush.Dispose();
            }
            else
            {
                base.OnRenderItemText(e);
            }
        }
    }
}
