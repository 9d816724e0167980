namespace FTM.Data.DB
{
    /// <summary>
    /// One invitation address of a guest (an e-mail or a phone number) in the tree file's Contact
    /// table, with the guest's contact detail it belongs to.
    /// </summary>
    public interface IDbContact
    {
        int ID { get; }

        string InvitationSource { get; }

        IDbContactDetail ContactDetail { get; }

        InvitationStatus Status { get; }
    }
}
