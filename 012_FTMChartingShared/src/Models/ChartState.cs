using System.Collections.Generic;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Views.Person;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The state a saved chart keeps beside its settings: whose chart it is (the root person, and
    /// the direct descendant a descendant chart narrows to; None when there is none). Kept in the
    /// options XML's ChartState element, which settings templates leave out.
    /// </summary>
    public class ChartState
    {
        public PersonID PersonID { get; set; } = PersonID.None;

        public PersonID DirectDescendantPersonID { get; set; } = PersonID.None;

        Dictionary<PersonID, PersonView.MARKS> markings = new Dictionary<PersonID, PersonView.MARKS>();

        /// <summary>
        /// Forgets whose chart it is.
        /// </summary>
        public void Reset()
        {
            PersonID = PersonID.None;
            DirectDescendantPersonID = PersonID.None;
            markings.Clear();
        }

        /// <summary>
        /// Keeps whose chart it is and the marks on its boxes (by person) before the chart is made
        /// again.
        /// </summary>
        public void SnapShotState(BaseChartOptions chartOptions, IGraphChartView view)
        {
            if (chartOptions.RootPerson != null)
            {
                PersonID = chartOptions.RootPerson.ID;
            }
            markings.Clear();
            foreach (IGadget gadget in view.GetGadgetsAndPersonViewGadgets())
            {
                PersonView personView = gadget as PersonView;
                if (personView != null && personView.Person != null && personView.Marking != PersonView.MARKS.UNMARKED)
                {
                    markings[personView.Person.ID] = personView.Marking;
                }
            }
        }

        /// <summary>
        /// Puts the kept marks back on the boxes of the same people; a chart made at the Reset
        /// level starts unmarked.
        /// </summary>
        public void Restore(BaseChartOptions chartOptions, IGraphChartView view, ChartStateLevel level)
        {
            if (level == ChartStateLevel.Reset)
            {
                return;
            }
            foreach (IGadget gadget in view.GetGadgetsAndPersonViewGadgets())
            {
                PersonView personView = gadget as PersonView;
                PersonView.MARKS marking;
                if (personView != null && personView.Person != null && markings.TryGetValue(personView.Person.ID, out marking))
                {
                    personView.Marking = marking;
                }
            }
        }

        public ChartState Clone()
        {
            ChartState clone = (ChartState)MemberwiseClone();
            clone.markings = new Dictionary<PersonID, PersonView.MARKS>(markings);
            return clone;
        }
    }
}
