namespace FTM.Data.DB
{
    /// <summary>
    /// Whether an invitation went to a guest's address (the Contact table's Status column).
    /// </summary>
    public enum InvitationStatus
    {
        NOTSENT = 0,
        SENT = 1
    }

    /// <summary>
    /// Which of a guest's invitation addresses a look-up gives: its e-mail addresses (Email; as
    /// the guest's contact has them, ContactEmail), its phone numbers for text messages (TEXT),
    /// both (Combined), or those an invitation went to (Sent).
    /// </summary>
    public enum InvitationSourcesType
    {
        Email,
        ContactEmail,
        Combined,
        Sent,
        TEXT
    }
}
