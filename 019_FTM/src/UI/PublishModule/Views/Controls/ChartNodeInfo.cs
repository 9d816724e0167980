using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.Person;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Controls
{
    /// <summary>
    /// The chart options' box about the chart's selected person (the root person until a box is
    /// selected): name, birth and death.
    /// </summary>
    public class ChartNodeInfo : UserControl
    {
        readonly Label nameLabel = new Label { AutoSize = true, Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold) };
        readonly Label birthLabel = new Label { AutoSize = true };
        readonly Label deathLabel = new Label { AutoSize = true };
        IPerson shownPerson;

        public ChartNodeInfo()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            panel.Controls.Add(nameLabel);
            panel.Controls.Add(birthLabel);
            panel.Controls.Add(deathLabel);
            Controls.Add(panel);
        }

        /// <summary>
        /// Shows nobody.
        /// </summary>
        public void ClearProperties()
        {
            shownPerson = null;
            nameLabel.Text = birthLabel.Text = deathLabel.Text = string.Empty;
        }

        /// <summary>
        /// Shows the box's person, or the root person when no box is given; the same person is read
        /// again only with forceReload.
        /// </summary>
        public void LoadPersonView(PersonView personView, PersonMap personMap, IPerson rootPerson, bool forceReload)
        {
            IPerson person = personView != null && personView.Person != null ? personView.Person : rootPerson;
            if (person == shownPerson && !forceReload)
            {
                return;
            }
            ClearProperties();
            if (person == null)
            {
                return;
            }
            shownPerson = person;
            nameLabel.Text = person.Name != null ? person.Name.FullNameReversed : string.Empty;
            birthLabel.Text = GlobalStrings.Birth + ": " + FactText(person.Facts.GetPreferred(FactTypeID.Birth));
            deathLabel.Text = GlobalStrings.Death + ": " + FactText(person.Facts.GetPreferred(FactTypeID.Death));
        }

        static string FactText(IFact fact)
        {
            if (fact == null)
            {
                return string.Empty;
            }
            string date = fact.Date != null ? fact.Date.ToString() : string.Empty;
            string place = fact.Place != null ? fact.Place.DisplayName : string.Empty;
            return string.IsNullOrEmpty(place) ? date : (string.IsNullOrEmpty(date) ? place : date + ", " + place);
        }
    }
}
