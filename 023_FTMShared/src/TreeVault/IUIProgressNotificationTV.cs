/*
 * Raises ReportProgress events carrying UploadProgressReportArgs.
 */
using System;

namespace FTM.Shared.TreeVault
{
  using TreeVault;
  using ArgsEvent;

  public interface IUIProgressNotificationTV
    {

        event EventHandler<UploadProgressReportArgs> ReportProgress;
        

    }
}
