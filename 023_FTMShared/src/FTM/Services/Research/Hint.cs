namespace FTM.Services.Research
{
    /// <summary>
    /// Hint counts for one person from one search provider: record hints and member-tree hints.
    /// </summary>
    public class Hint
    {
        public int RecordCount { get; set; }
        public int TreeCount { get; set; }
    }
}
