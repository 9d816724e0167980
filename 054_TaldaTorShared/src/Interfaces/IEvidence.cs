namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item that contains inference evidence metadata.
    /// </summary>
    public interface IEvidence
    {
        /// <summary>
        /// Gets or sets the score of this evidence item.
        /// </summary>
        int Score { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether the <see cref="Score"/>
        /// was calculated by the database, or whether it was manually set with tags.
        /// </summary>
        bool Calculated { get; set; }

        /// <summary>
        /// Gets or sets the author's justification of the evidence.
        /// </summary>
        string Justification { get; set; }

        /// <summary>
        /// Null means unknown. These four values feed CalculateEvidenceScore when Calculated is
        /// true.
        /// </summary>
        bool? Original { get; set; }

        bool? Clear { get; set; }

        bool? Primary { get; set; }

        bool? Direct { get; set; }
    }
}
