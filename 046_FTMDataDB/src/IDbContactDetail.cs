using TaldaTor.Shared.Contacts;

namespace FTM.Data.DB
{
    /// <summary>
    /// A guest's name and where the guest came from (the address book or the tree, and its id
    /// there), in the tree file's ContactDetail table.
    /// </summary>
    public interface IDbContactDetail
    {
        int ID { get; }

        string GivenName { get; }

        string FamilyName { get; }

        string NameSuffix { get; }

        string GuestID { get; }

        long? PersonID { get; }

        ContactProvider Provider { get; }

        string ProviderID { get; }
    }
}
