namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a type of fact, which may be user defined in the future.
    /// </summary>
    public interface IFactType : IIdentifiable<FactTypeID>, IFormattableEx
    {
        /// <summary>
        /// Info has a setter while Name is read-only. Name is the fixed key and the label
        /// properties are editable text.
        /// </summary>
        FactTypeInfo Info { get; set; }

        string Name { get; }

        string Label { get; set; }

        string ShortLabel { get; set; }

        string AbbreviatedLabel { get; set; }

        /// <summary>
        /// Template used to render the fact as a sentence.
        /// </summary>
        string SentenceFormat { get; set; }
    }
}
