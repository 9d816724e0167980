namespace FTM.Charting.Shared.Drawing
{
    /// <summary>
    /// How the page control should set its scroll bars after the pages moved.
    /// </summary>
    public enum SCROLLBARHINT
    {
        /// <summary>
        /// Moving forward from a known position.
        /// </summary>
        SCROLLBARHINT_FORWARD,
        /// <summary>
        /// Moving backward from a known position.
        /// </summary>
        SCROLLBARHINT_BACKWARD,
        /// <summary>
        /// The scroll area changed: range and position are worked out again.
        /// </summary>
        SCROLLBARHINT_RECALCULATE,
        /// <summary>
        /// The range is kept; the bars are brought up to date.
        /// </summary>
        SCROLLBARHINT_UPDATE
    }
}
