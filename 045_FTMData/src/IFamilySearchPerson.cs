namespace FTM.Data
{
    /// <summary>
    /// A person's link to a FamilySearch.org person, holding its ID and status.
    /// </summary>
    public interface IFamilySearchPerson
    {
        /// <summary>
        /// Gets Person.ID in FamilySearch.org servers.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets or sets the Status used on FamilySearch.org server.
        /// </summary>
        string Status { get; set; }

        /// <summary>
        /// Connects the person to the given FamilySearch.org ID.
        /// </summary>
        void Connect(string id, string status);

        /// <summary>
        /// Removes connection to the FamilySearch.org person ID.
        /// </summary>
        void Disconnect();
    }
}
