/*
 * Runs a named script asynchronously with the given arguments and yields its result as a string.
 */
using System.Threading.Tasks;

namespace FTM.Shared.Interfaces
{
    public interface ICanInvokeScript
    {
        Task<string> InvokeScriptAsync(string name, params object[] args);
    }
}
