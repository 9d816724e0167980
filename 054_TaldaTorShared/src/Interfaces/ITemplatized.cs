namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item based on a document template.
    /// </summary>
    public interface ITemplatized
    {
        /// <summary>
        /// Identifies the template that Data fills.
        /// </summary>
        int TemplateId { get; set; }

        /// <summary>
        /// Values for the template, untyped.
        /// </summary>
        object[] Data { get; set; }
    }
}
