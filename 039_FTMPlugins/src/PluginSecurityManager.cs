using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace FTM.Plugins
{
    /// <summary>
    /// Decides whether a plug-in assembly may be loaded: only an assembly signed with the same
    /// strong-name key as this program's plug-in host is authorised. Unsigned assemblies and
    /// those of other publishers are refused.
    /// </summary>
    public static class PluginSecurityManager
    {
        private static Task<List<string>> _trafficList;

        /// <summary>
        /// Starts reading the online service's traffic list (JSON entries) in the background at
        /// start-up, so the first plug-in check does not wait on the network. A failed read
        /// gives null. The entries' plug-in data has no model here, so authorisation rests on
        /// the signing key alone.
        /// </summary>
        public static void InitializeAsync(Func<List<string>> trafficListProvider)
        {
            _trafficList = Task.Run(trafficListProvider);
        }

        /// <summary>
        /// shortName is the assembly's simple name, for the refusal message. No plug-in is taken
        /// as an old version here, and no extra allow-lists are handed out.
        /// </summary>
        public static bool IsAuthorized(Assembly pluginAssembly, out string shortName, out bool isOldVersion, out string oldMessage,
            out List<string> customPluginWhiteList, out List<string> customAssemblyWhiteList)
        {
            AssemblyName name = pluginAssembly.GetName();
            shortName = name.Name;
            isOldVersion = false;
            oldMessage = string.Empty;
            customPluginWhiteList = null;
            customAssemblyWhiteList = null;

            byte[] pluginToken = name.GetPublicKeyToken();
            byte[] hostToken = typeof(PluginSecurityManager).Assembly.GetName().GetPublicKeyToken();
            return pluginToken != null && pluginToken.Length > 0
                && hostToken != null && pluginToken.SequenceEqual(hostToken);
        }
    }
}
