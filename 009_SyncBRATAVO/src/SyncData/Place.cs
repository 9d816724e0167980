namespace FTM.Sync.Data
{
    /// <summary>
    /// A fact's place as sync carries it: the whole place text and its parts.
    /// </summary>
    public class Place
    {
        public string Value { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
