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

        /// <summary>
        /// Forgets whose chart it is.
        /// </summary>
        public void Reset()
        {
            PersonID = PersonID.None;
            DirectDescendantPersonID = PersonID.None;
        }

        public ChartState Clone()
        {
            return (ChartState)MemberwiseClone();
        }
    }
}
