namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The facts of a child on the family group sheet, laid out as a spouse's facts are.
    /// </summary>
    public class FGSChildFactSection : FGSSpouseFactSection
    {
    }
}
