namespace FTM.Sync.Data
{
    /// <summary>
    /// A record's date as sync carries it: the date text of the tree file, unchanged.
    /// </summary>
    public class Date
    {
        public string Value { get; set; }

        /// <summary>
        /// The date's parts, 0 where the date has none.
        /// </summary>
        public int Year { get; set; }

        public int Month { get; set; }

        public int Day { get; set; }

        /// <summary>
        /// No date (null) for an empty text.
        /// </summary>
        public static Date Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            return new Date { Value = text.Trim() };
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
