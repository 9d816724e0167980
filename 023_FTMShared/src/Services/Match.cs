namespace FTM.Shared.Services
{
    /// <summary>
    /// A hint match between a record and a person (IHintResearchProvider.GetHintsMatchForRecordAsync).
    /// </summary>
    public class Match
    {
    }
}
