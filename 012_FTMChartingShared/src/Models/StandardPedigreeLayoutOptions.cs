/*
 * Layout options for the standard pedigree chart, narrowing the shared BasicLayoutOptions.
 * Unrelated individuals and a vertical last generation are always off. When Layout is Pedigree,
 * the root node's spouses and siblings are off as well, while other layouts pass those two
 * settings through to the base.
 */
namespace FTM.Charting.Shared.Models
{
    public class StandardPedigreeLayoutOptions : BasicLayoutOptions
    {
        public StandardPedigreeLayoutOptions()
        {

        }

        public StandardPedigreeLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        /// <summary>
        /// Copies while holding lockObj, the same lock this class's LastGenerationVertical setter
        /// takes, so the result is a StandardPedigreeLayoutOptions.
        /// </summary>
        public override object Clone()
        {
            object clone = null;

            lock (lockObj)
            {
                clone = new StandardPedigreeLayoutOptions(this);
            }

            return clone;
        }

        public override bool IncludeUnrelatedIndividuals 
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public override bool IncludeSpousesOfRootNode 
        {
            get
            {
                bool value = base.IncludeSpousesOfRootNode;
                if (Layout == ChartLayoutTypes.Pedigree)
                    value = false;
                return value;
                
            }
            // Under Pedigree the setter stores false, so a later switch to another layout does not
            // bring back a true that was set earlier.
            set
            {
                if (Layout == ChartLayoutTypes.Pedigree)
                    value = false;
                base.IncludeSpousesOfRootNode = value;
            }
        }
        public override bool IncludeSiblingsOfRootNode 
        {
            get
            {
                bool value = base.IncludeSiblingsOfRootNode;
                if (Layout == ChartLayoutTypes.Pedigree)
                    value = false;
                return value;
                
            }
            set
            {
                if (Layout == ChartLayoutTypes.Pedigree)
                    value = false;
                base.IncludeSiblingsOfRootNode = value;
            }
        }
        public override bool LastGenerationVertical 
        {
            get
            {
                return false;
            }
            // Any assignment stores false, which keeps the base field in line with a getter that
            // always returns false.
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
