/*
 * Layout options for the vertical pedigree chart. Unrelated individuals are always off. When
 * Layout is Pedigree, root-node siblings and empty nodes are turned off, while other layouts pass
 * these settings through to the base.
 */
namespace FTM.Charting.Shared.Models
{
    public class VerticalPedigreeLayoutOptions : BasicLayoutOptions
    {
        public VerticalPedigreeLayoutOptions()
        {

        }

        public VerticalPedigreeLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        /// <summary>
        /// Clones under lockObj through the copy constructor.
        /// </summary>
        public override object Clone()
        {
            object clone = null;

            lock (lockObj)
            {
                clone = new VerticalPedigreeLayoutOptions(this);
            }

            return clone;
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
        

        public override ChartLayoutTypes Layout
        {
            get
            {
                return base.Layout;
            }
            // Switching to Pedigree clears includeEmptyNodes before the base layout changes, so
            // empty nodes are not left on from an earlier layout.
            set
            {
                if (value == ChartLayoutTypes.Pedigree)
                    includeEmptyNodes = false;
                base.Layout = value;
            }
        }

        public override bool IncludeEmptyNodes
        {
            get
            {
                return base.IncludeEmptyNodes;
            }
            set
            {
                // While the selected layout is Pedigree, a request for empty nodes is stored as
                // false. A value of false is always stored as given.
                if (value && layout.SelectedItem == ChartLayoutTypes.Pedigree)
                    value = false;
                base.IncludeEmptyNodes = value;
            }
        }
    }
}
