using System;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The parts of the persons a request asks the service for.
    /// </summary>
    [Flags]
    public enum FieldsToDownload
    {
        None = 0,
        Names = 1,
        Genders = 2,
        Events = 4,
        Family = 8,
        Evidences = 16,
        Notes = 32
    }
}
