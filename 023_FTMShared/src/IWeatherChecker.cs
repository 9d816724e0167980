/*
 * Decides whether a sync may continue; the incremental check also returns a status Uri.
 */
using System.Windows.Forms;
using System;

namespace FTM.Shared
{
    public interface IWeatherChecker
    {
        bool CanContinueSync();
        bool CanContinueIncrementalSync(out Uri statusUri, Form owner = null);
    }
}
