/*
 * Layout options that derive from BasicLayoutOptions and pin several settings to fixed values,
 * whatever callers assign. Overlap always reads NoOverlap, and root-node spouses, unrelated
 * individuals, a vertical last generation and generation labels always read false. Node spacing is
 * the only setting here that still defers to the base class. Copies come from Clone, which runs
 * the copy constructor while holding lockObj.
 */
using TaldaTor;

namespace FTM.Charting.Shared.Models
{
    public class BowTieLayoutOptions : BasicLayoutOptions
    {
        public BowTieLayoutOptions()
            : base()
        {
        }

        public BowTieLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        public override object Clone()
        {
            object o = null;
            // Holding lockObj while copying stops another thread from changing this object halfway
            // through; the setters below take the same lock.
            lock (lockObj)
            {
                o = new BowTieLayoutOptions(this);
            }
            return o;
        }

        /// <summary>
        /// The setter discards its value, so assigning any overlap mode leaves this reading
        /// NoOverlap.
        /// </summary>
        public override Overlap Overlap
        {
            get
            { return Overlap.NoOverlap; }
            set { }
        }

        public override bool IncludeSpousesOfRootNode
        {
            get { return false; }
            set { }
        }

        public override bool IncludeUnrelatedIndividuals
        {
            get { return false; }
            set { }
        }

        public override void SetNodeSpacing(Spacing spacing)
        {
            base.SetNodeSpacing(spacing);
        }

        public override bool LastGenerationVertical
        {
            get
            {
                return false;
            }
            // Writing false to the base field keeps the stored value in line with the getter,
            // which always returns false.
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
