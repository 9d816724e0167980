/*
 * Forwards each IProgress report to the wrapped ProgressDialog, setting the string as text slot 0
 * and then the integer as position.
 */
using FTM.UI.Common;
using System;

namespace FTM.UI.PlanModule
{
 public  class DownloadProgress : IProgress<Tuple<int, string>>
    {
        ProgressDialog _progress;

        public DownloadProgress(ProgressDialog dialog)
        {
            _progress = dialog;
        }
        public void Report(Tuple<int, string> value)
        {
            _progress.SetText(0, value.Item2);
            _progress.SetPosition(value.Item1);
        }
    }
}
