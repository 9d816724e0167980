namespace Fenbera.PersonModel
{
    /// <summary>
    /// Defines the priority of trees that person gids can belong to
    ///     1) BigTree - FenberaDB based pedigree
    ///     2) MemberTree - Member pedigree chart (includes standard chart, extended chart, basic chart).
    /// </summary>
    public class BigTreeSystem : ITreeSystem
    {
        /// <summary>
        /// Person and tree GIDs of this system use these collection ids, so the values must stay
        /// distinct from other systems' ids.
        /// </summary>
        public int CollectionId => 9009;
        public int TemporaryId => 2;
    }

    public class MemberTreeSystem : ITreeSystem
    {
        /// <summary>
        /// TemporaryId 1 here and 2 for BigTree keep temporary GIDs of the two systems apart.
        /// </summary>
        public int CollectionId => 1030;
        public int TemporaryId => 1;
    }
}
