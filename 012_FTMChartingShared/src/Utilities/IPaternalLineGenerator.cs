using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Writes a person's line of paternal ancestors (PaternalLineGenerator).
    /// </summary>
    public interface IPaternalLineGenerator
    {
        string GetPaternalLine(IPerson person, string familyName);

        void GetPaternalLine(IPerson person, string familyName, IPerson rootPerson, IInlinedTextProcessor result);
    }
}
