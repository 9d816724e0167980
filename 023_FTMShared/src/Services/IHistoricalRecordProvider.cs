/*
 * Asynchronously counts a person's historical records. The result is a nullable int, so it can
 * carry no count at all.
 */
using TaldaTor.Shared.Interfaces;

using System.Threading.Tasks;

namespace FTM.Shared.Services
{
    public interface IHistoricalRecordProvider
    {
        Task<int?> GetHistoricalRecordCountAsync(IPerson person, HintPriority hintPriority, HintRequestSource hintRequestSource);
    }
}
