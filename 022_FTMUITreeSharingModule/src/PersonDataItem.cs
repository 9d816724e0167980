namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// One line of the person's data beside a sticky note: a fact's (or relatives') label and its
    /// text.
    /// </summary>
    public class PersonDataItem
    {
        public PersonDataItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }
}
