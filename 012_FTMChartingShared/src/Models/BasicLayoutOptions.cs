using System;
using System.Drawing;
using FTM.Charting.Shared.Containers;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Layout settings shared by the graph charts: who is included, the layout type and the space
    /// between boxes (nodeSpacing, in inches: Width between generations, Height between boxes of a
    /// generation). Subclasses fix the settings their chart cannot use. All access goes through
    /// lockObj, as the chart is laid out on a worker thread.
    /// </summary>
    public class BasicLayoutOptions : ICloneable
    {
        protected readonly object lockObj = new object();

        protected IPerson rootPerson;
        protected bool includeUnrelatedIndividuals;
        protected bool includeSpousesOfRootNode;
        protected bool includeSiblingsOfRootNode;
        protected bool includeEmptyNodes;
        protected bool includeGenerationLabels;
        protected bool lastGenerationVertical;
        protected Overlap overlap = Overlap.NoOverlap;
        protected SelectableList<ChartLayoutTypes> layout = new SelectableList<ChartLayoutTypes>();
        protected Spacing spacing = Spacing.Perfect;
        protected SizeF nodeSpacing;
        protected int generations = 4;
        protected int ancestorGenerations = 4;
        protected int descendantsGenerations = 4;
        protected int generationsPerPage = 4;

        public BasicLayoutOptions()
        {
            layout.SelectedItem = ChartLayoutTypes.Poster;
            SetNodeSpacing(spacing);
        }

        public BasicLayoutOptions(BasicLayoutOptions src)
        {
            lock (src.lockObj)
            {
                rootPerson = src.rootPerson;
                includeUnrelatedIndividuals = src.includeUnrelatedIndividuals;
                includeSpousesOfRootNode = src.includeSpousesOfRootNode;
                includeSiblingsOfRootNode = src.includeSiblingsOfRootNode;
                includeEmptyNodes = src.includeEmptyNodes;
                includeGenerationLabels = src.includeGenerationLabels;
                lastGenerationVertical = src.lastGenerationVertical;
                overlap = src.overlap;
                layout = new SelectableList<ChartLayoutTypes>(src.layout);
                layout.SelectedIndex = src.layout.SelectedIndex;
                spacing = src.spacing;
                nodeSpacing = src.nodeSpacing;
                generations = src.generations;
                ancestorGenerations = src.ancestorGenerations;
                descendantsGenerations = src.descendantsGenerations;
                generationsPerPage = src.generationsPerPage;
            }
        }

        public virtual object Clone()
        {
            lock (lockObj)
            {
                return new BasicLayoutOptions(this);
            }
        }

        public virtual IPerson RootPerson
        {
            get { lock (lockObj) { return rootPerson; } }
            set { lock (lockObj) { rootPerson = value; } }
        }

        public virtual bool IncludeUnrelatedIndividuals
        {
            get { lock (lockObj) { return includeUnrelatedIndividuals; } }
            set { lock (lockObj) { includeUnrelatedIndividuals = value; } }
        }

        public virtual bool IncludeSpousesOfRootNode
        {
            get { lock (lockObj) { return includeSpousesOfRootNode; } }
            set { lock (lockObj) { includeSpousesOfRootNode = value; } }
        }

        public virtual bool IncludeSiblingsOfRootNode
        {
            get { lock (lockObj) { return includeSiblingsOfRootNode; } }
            set { lock (lockObj) { includeSiblingsOfRootNode = value; } }
        }

        /// <summary>
        /// Whether unknown ancestors keep an empty box.
        /// </summary>
        public virtual bool IncludeEmptyNodes
        {
            get { lock (lockObj) { return includeEmptyNodes; } }
            set { lock (lockObj) { includeEmptyNodes = value; } }
        }

        public virtual bool IncludeGenerationLabels
        {
            get { lock (lockObj) { return includeGenerationLabels; } }
            set { lock (lockObj) { includeGenerationLabels = value; } }
        }

        /// <summary>
        /// Whether the boxes of the last generation are stacked (turned) instead of set side by side.
        /// </summary>
        public virtual bool LastGenerationVertical
        {
            get { lock (lockObj) { return lastGenerationVertical; } }
            set { lock (lockObj) { lastGenerationVertical = value; } }
        }

        /// <summary>
        /// How many generations the chart shows, the root person's included.
        /// </summary>
        public virtual int Generations
        {
            get { lock (lockObj) { return generations; } }
            set { lock (lockObj) { generations = value; } }
        }

        /// <summary>
        /// The hourglass's generations above the root (its ancestors) and below it (its
        /// descendants), the root's included.
        /// </summary>
        public virtual int AncestorGenerations
        {
            get { lock (lockObj) { return ancestorGenerations; } }
            set { lock (lockObj) { ancestorGenerations = value; } }
        }

        public virtual int DescendantsGenerations
        {
            get { lock (lockObj) { return descendantsGenerations; } }
            set { lock (lockObj) { descendantsGenerations = value; } }
        }

        /// <summary>
        /// The generations a book pedigree shows on each page.
        /// </summary>
        public virtual int GenerationsPerPage
        {
            get { lock (lockObj) { return generationsPerPage; } }
            set { lock (lockObj) { generationsPerPage = value; } }
        }

        public virtual Overlap Overlap
        {
            get { lock (lockObj) { return overlap; } }
            set { lock (lockObj) { overlap = value; } }
        }

        public virtual ChartLayoutTypes Layout
        {
            get { lock (lockObj) { return layout.SelectedItem; } }
            set { lock (lockObj) { layout.SelectedItem = value; } }
        }

        /// <summary>
        /// Setting a named spacing also sets NodeSpacing to match it.
        /// </summary>
        public virtual Spacing Spacing
        {
            get { lock (lockObj) { return spacing; } }
            set { SetNodeSpacing(value); }
        }

        public virtual SizeF NodeSpacing
        {
            get { lock (lockObj) { return nodeSpacing; } }
            set
            {
                lock (lockObj)
                {
                    nodeSpacing = value;
                    spacing = Spacing.Custom;
                }
            }
        }

        /// <summary>
        /// Space between generations (Width) and between boxes of one generation (Height), in
        /// inches: Perfect leaves half an inch between generations, Collapsed a third, Squished a
        /// quarter; the gap between boxes is a quarter of that. Custom keeps the current spacing;
        /// None puts the boxes side by side.
        /// </summary>
        public virtual void SetNodeSpacing(Spacing spacing)
        {
            lock (lockObj)
            {
                this.spacing = spacing;
                float generationGap;
                switch (spacing)
                {
                    case Spacing.Custom:
                        return;
                    case Spacing.None:
                        generationGap = 0.0f;
                        break;
                    case Spacing.Collapsed:
                        generationGap = 0.33f;
                        break;
                    case Spacing.Squished:
                        generationGap = 0.25f;
                        break;
                    case Spacing.OneAndHalf:
                        generationGap = 0.75f;
                        break;
                    case Spacing.Generous:
                        generationGap = 1.0f;
                        break;
                    default: // Perfect, Normal
                        generationGap = 0.5f;
                        break;
                }
                nodeSpacing = new SizeF(generationGap, generationGap / 4.0f);
            }
        }
    }
}
