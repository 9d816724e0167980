// The program registers its SQLite functions and opens its windows from one thread; the tests do the same, one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace FTM.Tests
{
    internal static class UiThread
    {
        // Under Mono every WindowsFormsSynchronizationContext posts to the thread that made the first one, so
        // that one is made here, on a thread that pumps for the whole run as the program's UI thread does.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
            var ready = new System.Threading.ManualResetEventSlim();
            var thread = new System.Threading.Thread(() =>
            {
                new System.Windows.Forms.WindowsFormsSynchronizationContext();
                ready.Set();
                System.Windows.Forms.Application.Run(new System.Windows.Forms.ApplicationContext());
            }) { IsBackground = true };
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            ready.Wait();
        }
    }
}
