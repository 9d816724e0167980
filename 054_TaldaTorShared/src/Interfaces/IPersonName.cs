namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a person's name container.
    /// </summary>
    public interface IPersonName : IText
    {
        /// <summary>
        /// Name parts are read-only. Changes go through IText.Text.
        /// </summary>
        string FamilyName { get; }

        string GivenName { get; }

        string NameSuffix { get; }

        string FullNameReversed { get; }
    }
}
