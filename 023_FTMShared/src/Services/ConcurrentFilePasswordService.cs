using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security;

namespace FTM.Shared.Services
{
    /// <summary>
    /// Keeps the passwords of open tree files for this session, keyed by the file's full path
    /// (letter case ignored), safe to use from several threads.
    /// </summary>
    public class ConcurrentFilePasswordService : IFilePasswordService
    {
        private readonly ConcurrentDictionary<string, SecureString> _passwords =
            new ConcurrentDictionary<string, SecureString>(StringComparer.OrdinalIgnoreCase);

        public bool TryGet(string filePath, out SecureString password)
        {
            return _passwords.TryGetValue(Path.GetFullPath(filePath), out password);
        }

        public void Set(string filePath, SecureString password)
        {
            _passwords[Path.GetFullPath(filePath)] = password;
        }

        public bool TryRemove(string filePath, out SecureString password)
        {
            return _passwords.TryRemove(Path.GetFullPath(filePath), out password);
        }
    }
}
