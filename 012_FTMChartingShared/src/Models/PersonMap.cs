using System.Collections.Generic;
using FTM.Charting.Shared.Views.Person;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The people of a chart: each person with the boxes that show them (a person can stand in a
    /// chart more than once). The chart presenters send it to the chart node info view.
    /// </summary>
    public class PersonMap : Dictionary<PersonID, IList<PersonView>>
    {
        public PersonMap(IEnumerable<PersonView> personViews)
        {
            foreach (PersonView personView in personViews)
            {
                if (personView == null || personView.Person == null)
                {
                    continue;
                }
                IList<PersonView> views;
                if (!TryGetValue(personView.Person.ID, out views))
                {
                    views = new List<PersonView>();
                    Add(personView.Person.ID, views);
                }
                views.Add(personView);
            }
        }
    }
}
