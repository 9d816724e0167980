using System;

namespace FTM.Services.Research
{
    /// <summary>
    /// Fenbera hint service exposed by ISearchService; owners must dispose it.
    /// </summary>
    public interface IFenberaHintService : IDisposable
    {
    }
}
