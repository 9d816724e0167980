using System.Drawing.Printing;
using System.Threading.Tasks;

namespace FTM.UI.PublishModule.Utilities
{
    /// <summary>
    /// Handles the complex printer information found from the System.Drawing.Printing.PrinterSettings
    /// Only updates once per execution...
    /// </summary>
    internal sealed class CachedPrinterSettings
    {
        /// <summary>
        /// One shared instance, created when the class is first used.
        /// </summary>
        private static readonly CachedPrinterSettings sInstanse = new CachedPrinterSettings();

        /// <summary>
        /// Volatile so the array written on the background task is seen by the thread that reads
        /// it.
        /// </summary>
        private volatile PaperSize[] _paperSizeCollection;
        private Task _updatingInfoTask;
        private PrinterSettings _printerSettings;

        private CachedPrinterSettings() {
        }

        // This is so that the retrieval of the PaperKinds can be done on a seperate thread
        // since it is a really inefficient one and only executes onece in the applications 
        // life time...
        public static CachedPrinterSettings Instance {
            get { return sInstanse; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether there is data in the cache.
        /// After the first call to Update, it's safe to call methods in a block of 
        /// <c>if(IsCacheAvailable){...}</c>.
        /// </summary>
        public bool IsCacheAvailable {
            get; set;
        }

        /// <summary>
        /// Returns array of available paper sizes.
        /// </summary>
        /// <returns>
        /// Array of available paper sizes.
        /// </returns>
        public PaperSize[] GetPaperSizeCollection() {
            // Blocks until a running update finishes. Returns null when Update has never run, when
            // the printer reports no paper sizes, or when the update faulted before assigning.
            if (IsUpdateRunning()) {
                _updatingInfoTask.Wait();
            }
            return _paperSizeCollection;
        }

        /// <summary>
        /// Update cached printer settings.
        /// </summary>
        /// <param name="printerSettings">The printer settings.</param>
        public void Update(PrinterSettings printerSettings) {
            // A call made while an update is still pending is dropped, and its settings are never
            // read.
            if (IsUpdateRunning()) {
                return;
            }
            _printerSettings = printerSettings;
            _updatingInfoTask = new Task(UpdatePaperSizeCollection);
            _updatingInfoTask.Start();
        }

        private void UpdatePaperSizeCollection() {
            PaperSize[] collection = null;
            // An empty paper size list leaves the result null, not an empty array.
            if (_printerSettings.PaperSizes.Count > 0) {
                collection = new PaperSize[_printerSettings.PaperSizes.Count];
                _printerSettings.PaperSizes.CopyTo(collection, 0);
            }
            _paperSizeCollection = collection;
            // Released once copied; this method is its only reader.
            _printerSettings = null;
        }

        private bool IsUpdateRunning() {
            bool isRunning = false;
            // A task in Created, WaitingToRun or Running counts as running; any finished state,
            // faulted included, does not.
            if (_updatingInfoTask != null &&
                _updatingInfoTask.Status != TaskStatus.RanToCompletion &&
                _updatingInfoTask.Status != TaskStatus.Faulted &&
                _updatingInfoTask.Status != TaskStatus.Canceled) {
                isRunning = true;
            }
            return isRunning;
        }
    }
}
