namespace TaldaTor.Shared.Contacts
{
    /// <summary>
    /// The name of a contact, in parts.
    /// </summary>
    public interface IName
    {
        string DisplayName { get; }

        string Prefix { get; }

        string GivenName { get; }

        string FamilyName { get; }

        string MiddleName { get; }

        string Suffix { get; }
    }
}
