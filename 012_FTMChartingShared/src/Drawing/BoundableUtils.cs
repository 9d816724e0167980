using System.Collections;
using System.Collections.Generic;
using System.Drawing;  //Rectangle, RectangleF

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Common code for creating objects that honor the IBoundable Interface.
	/// </summary>
	/// <example>
	/// Using this code you could treat hereterogenous objects, under the Boundable family the same way, drawing them, possilby scaling them, etc...
	/// </example>
	/// <see cref="BoundableFactory"/> <seealso cref="IBoundable"/>
	public static class BoundableUtils
	{
        #region API Methods
		/// <summary>
		/// Finds the smallest encapsulating rectangle in a list of Boundable Interfaced objects.
		/// This includes  where each object only takes its horizontal, vertical extents into account not its stance.  This would include both above and below the system path.
		/// </summary>
		/// <param name="boundables">Boundables you wish to find the encapsulating rectangle to.</param>
		/// <see cref="IBoundable.Bounds"/>
		public static RectangleF Bounds(IList<IBoundable> boundables)
		{
			RectangleF returnValue;

			// A null or empty list yields an empty rectangle at the origin.
			returnValue = new RectangleF();
          if (boundables != null && boundables.Count > 0) 
          {
            // The first item's bounds seed the union; uniting with the empty (0,0) rectangle would
            // pull the origin into the result.
            returnValue = boundables[0].Bounds;
            for (int i = 1; i < boundables.Count; i++)
            {
              RectangleF r = boundables[i].Bounds;
              returnValue = RectangleF.Union(returnValue, r);
            }
          }
			return returnValue;

		}

        /// <summary>
        /// The smallest rectangle holding the chart views.
        /// </summary>
        public static RectangleF Bounds(IList<FTM.Charting.Shared.Views.GraphView.IGraphChartView> views)
        {
            return Bounds((IList<IBoundable>)new List<IBoundable>(views));
        }

        /// <summary>
        /// Finds the smallest encapsulating rectangle in a list of Boundable Interfaced objects.
        /// This includes  where each object only takes its horizontal, vertical extents into account not its stance.  This would include both above and below the system path.
        /// </summary>
        /// <param name="objects">Boundables you wish to find the encapsulating rectangle to.</param>
        /// <see cref="IBoundable.Bounds"/>
        public static RectangleF Bounds(IList objects)
		{
			List<IBoundable> boundables = new List<IBoundable>();

			for (int i = 0; i < objects.Count; i++)
			{
				// Items that are not IBoundable are skipped; if none remain, the result is the
				// empty rectangle.
				if (objects[i] is IBoundable)
					boundables.Add((IBoundable) objects[i]);
			}
			return Bounds((IList<IBoundable>)boundables);
		}
        #endregion

    }
 }
