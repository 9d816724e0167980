namespace FTM.Shared.Services
{
    /// <summary>
    /// How many hints a person has, as shown by IHintResourceManager images.
    /// </summary>
    public enum HintCount
    {
    }
}
