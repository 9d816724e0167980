/*
 * A Windows Forms application context with a shared instance, an optional main form and a weak
 * reference to a splash window, plus two fixed feature switches: workspace use is off and chart
 * acceleration is on.
 */
using System;
using System.Windows.Forms;

namespace FTM.Shared
{
    public class FTMApplicationContext : ApplicationContext
    {
        /// <summary>
        /// Created without a main form; the start sets its MainForm and SplashWindow.
        /// </summary>
        public static readonly FTMApplicationContext Instance = new FTMApplicationContext();

        private static bool? _isChartCreatingAndPrintingAccelerateEnabled;

        public FTMApplicationContext()
        {
        }

        public FTMApplicationContext(Form mainForm) : base(mainForm)
        {
        }

        /// <summary>
        /// Held weakly so this context does not by itself keep the splash window alive.
        /// </summary>
        public WeakReference SplashWindow { get; set; }

        public static bool IsUsingWorkspaceEnabled => false;

        public static bool IsChartCreatingAndPrintingAccelerateEnabled => true;
    }
}
