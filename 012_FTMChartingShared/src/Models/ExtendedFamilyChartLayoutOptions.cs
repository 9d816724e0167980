/*
 * Layout options that derive from BasicLayoutOptions and turn off four settings regardless of what
 * is assigned. Root-node siblings, empty nodes, a vertical last generation and generation labels
 * all read false, and their setters ignore the incoming value. Clone copies the object through the
 * copy constructor while holding lockObj.
 */
using TaldaTor;

namespace FTM.Charting.Shared.Models
{
    public class ExtendedFamilyChartLayoutOptions : BasicLayoutOptions
    {
        public ExtendedFamilyChartLayoutOptions()
            : base()
        {
        }

        public ExtendedFamilyChartLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        public override object Clone()
        {
            object o = null;
            // Taking lockObj keeps the copy from seeing a change made halfway through by another
            // thread using the same lock.
            lock (lockObj)
            {
                o = new ExtendedFamilyChartLayoutOptions(this);
            }
            return o;
        }

        /// <summary>
        /// Setting this to true has no effect; the getter always returns false.
        /// </summary>
        public override bool IncludeSiblingsOfRootNode
        {
            get { return false; }
            set { }
        }

        public override bool IncludeEmptyNodes
        {
            get { return false; }
            set { }
        }

        public override bool LastGenerationVertical
        {
            get
            {
                return false;
            }
            // The base field is forced to false, so it always agrees with the getter.
            set
            {
                lock (lockObj)
                {
                    lastGenerationVertical = false;
                }
            }
        }

        public override bool IncludeGenerationLabels
        {
            get
            {
                return false;
            }
            set
            {
                lock (lockObj)
                {
                    lastGenerationVertical = false;
                }
            }
        }

    }
}
