/*
 * Prepare and close calls for the sync error log report.
 */
namespace FTM.Shared.Services
{
  public interface ISyncErrorLogManager
  {
    void PrepareSyncErrorLogReport();
    void CloseSyncErrorLogReport();
  }
}
