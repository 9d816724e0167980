/*
 * Immutable holder for the six name parts of a contact, set once in the constructor. The contact
 * mapper passes the display, given, family and middle names, an empty prefix and the Graph
 * Generation value as the suffix.
 */
namespace OutlookNewContacts
{
    using TaldaTor.Shared.Contacts;
    internal class OutlookNewContactName : IName
    {
        internal OutlookNewContactName(string displayName, string prefix, string givenName, string familyName,
            string middleName, string suffix)
        {
            DisplayName = displayName;
            Prefix = prefix;
            GivenName = givenName;
            FamilyName = familyName;
            MiddleName = middleName;
            Suffix = suffix;
        }


        public string DisplayName { get; }
        public string Prefix { get; }
        public string GivenName { get; }
        public string FamilyName { get; }
        public string MiddleName { get; }
        public string Suffix { get; }
    }
}
