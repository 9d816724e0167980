namespace FTM.Services
{
    /// <summary>
    /// A family of a record: its members and the facts they share.
    /// </summary>
    public class ClanType
    {
        public ClanMemberType[] Members { get; set; }
        public FactType[] Facts { get; set; }
    }
}
