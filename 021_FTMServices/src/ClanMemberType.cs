namespace FTM.Services
{
    /// <summary>
    /// A member of a family: the record person and the role in it.
    /// </summary>
    public class ClanMemberType
    {
        public string Person { get; set; }
        public RoleType Role { get; set; }
    }
}
