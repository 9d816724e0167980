namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// How much of a chart is rebuilt when it changes, from least to most.
    /// </summary>
    public enum ReloadFlag
    {
        /// <summary>
        /// Redrawn only: the boxes and their places are kept.
        /// </summary>
        SOFT,
        /// <summary>
        /// The boxes' contents are read again (names, facts, markings); places are kept.
        /// </summary>
        PROPERTIES_ONLY,
        /// <summary>
        /// The boxes are sized and laid out again.
        /// </summary>
        MEDIUM,
        /// <summary>
        /// The chart's people are loaded again from the tree and laid out anew.
        /// </summary>
        ALL
    }
}
