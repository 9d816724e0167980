namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// Data class used to store and return dummy and actual container request.
    /// </summary>
    public class PairAPI3ContainerRequest
    {
        /// <summary>
        /// Private setters fix both requests at construction.
        /// </summary>
        public API3UpdateContainerRequest Dummy { get; private set; }
        public API3UpdateContainerRequest Actual { get; private set; }

        /// <summary>
        /// The constructor accepts nulls, so check IsValid before using either request.
        /// </summary>
        public bool IsValid { get { return Dummy != null && Actual != null; } }

        public PairAPI3ContainerRequest(API3UpdateContainerRequest dummy, API3UpdateContainerRequest actual)
        {
            Dummy = dummy;
            Actual = actual;
        }
    }
}
