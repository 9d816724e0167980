/*
 * Delegate that takes an ImportPreviewInfo and hands back a bool.
 */
namespace FTM.Import
{
  public delegate bool ShowImportDialog(ImportPreviewInfo info);
}
