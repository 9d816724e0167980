/*
 * Fetches DNA kits asynchronously; the returned task carries no result value.
 */
using System.Threading.Tasks;

namespace FTM.Shared.Services
{
    public interface IDnaMatchService
    {
        Task GetDnaKits();
    }
}
