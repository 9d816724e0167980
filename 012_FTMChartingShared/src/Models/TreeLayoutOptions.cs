/*
 * Layout options for tree charts, overriding the shared BasicLayoutOptions so that several
 * settings are fixed. Overlap is always NoOverlap. Root-node spouses and siblings, a vertical last
 * generation and generation labels always read false, and their setters never change what the
 * getters return. SetNodeSpacing keeps the base spacing but replaces its height with tree-specific
 * values.
 */
namespace FTM.Charting.Shared.Models
{
    public class TreeLayoutOptions : BasicLayoutOptions
    {
        public TreeLayoutOptions()
        {

        }

        public TreeLayoutOptions(BasicLayoutOptions src)
            : base(src)
        {
        }

        /// <summary>
        /// Copies under lockObj through the copy constructor, so the clone is a TreeLayoutOptions.
        /// </summary>
        public override object Clone()
        {
            object clone = null;

            lock (lockObj)
            {
                clone = new TreeLayoutOptions(this);
            }

            return clone;
        }

        public override Overlap Overlap
        {
            get
            {
                return Overlap.NoOverlap;
            }
            set
            {
            }
        }

        public override bool IncludeSpousesOfRootNode
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        public override bool IncludeSiblingsOfRootNode
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// The base call runs first, so its other spacing values survive and only the height is
        /// replaced. Height is set to 0.5 beforehand, so Perfect and any spacing value without a
        /// case below end at 0.5. Collapsed gives 0.33 and Squished gives 0.25.
        /// </summary>
        public override void SetNodeSpacing(Spacing spacing)
        {
             base.SetNodeSpacing(spacing);
            nodeSpacing.Height = 0.5f;
            switch (spacing)
            {
                case Spacing.Perfect:
                    nodeSpacing.Height = 0.5f;
                    break;
                case Spacing.Collapsed:
                    nodeSpacing.Height = 0.33f;
                    break;
                case Spacing.Squished:
                    nodeSpacing.Height = 0.25f;
                    break;
            }
            return;
        }

        public override bool LastGenerationVertical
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
