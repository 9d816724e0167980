using System.Windows.Threading;

namespace FTM.Shared
{
    /// <summary>
    /// The UI thread of the program's weak-reference caches: its dispatcher and managed thread id,
    /// set when the main controller starts, before any window is made.
    /// </summary>
    public static class WeakRefDictionaryCacheHelper
    {
        public static Dispatcher Dipsatcher { get; set; }

        public static int DispatcherThreadId { get; set; }
    }
}
