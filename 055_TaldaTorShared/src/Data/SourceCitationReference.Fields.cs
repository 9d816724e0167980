using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The state of the reference: the citation it forwards to and its own PID, which stays
    /// invalid (so the citation's PID shows through) until one is set.
    /// </summary>
    public partial class SourceCitationReference
    {
        private SourceCitation _citation;
        private SourceID _pid;
    }
}
