/*
 * Stores SecureString passwords keyed by file path. TryGet and TryRemove report success through
 * their bool and return the password through an out parameter.
 */
using System.Security;

namespace FTM.Shared.Services
{
    public interface IFilePasswordService
    {
        bool TryGet(string filePath, out SecureString password);
        void Set(string filePath, SecureString password);
        bool TryRemove(string filePath, out SecureString password);
    }
}
