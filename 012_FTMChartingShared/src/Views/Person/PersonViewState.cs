using System.Drawing;

namespace FTM.Charting.Shared.Views.Person
{
    /// <summary>
    /// Where a person box stood and how it was turned, kept so that a chart's layout can be put
    /// back (see PersonPRGraph.GetNodesState and RestoreNodesState).
    /// </summary>
    public class PersonViewState
    {
        public PersonViewState(PersonView view)
        {
            Bounds = view.Bounds;
            RadianRotationAngle = view.RadianRotationAngle;
        }

        public RectangleF Bounds { get; }

        public float RadianRotationAngle { get; }

        /// <summary>
        /// Puts the box back where the state was taken.
        /// </summary>
        public void Restore(PersonView view)
        {
            view.Bounds = Bounds;
            view.RadianRotationAngle = RadianRotationAngle;
        }
    }
}
