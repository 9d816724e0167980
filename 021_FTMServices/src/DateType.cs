namespace FTM.Services
{
    /// <summary>
    /// The date of a fact as the search service exchanges it (the tree's dates are translated into it).
    /// </summary>
    public class DateType
    {
    }
}
