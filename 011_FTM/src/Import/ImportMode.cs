/*
 * Two import modes; New is 0, so default(ImportMode) is New.
 */
namespace FTM.Import
{
  public enum ImportMode
  {
    New,
    Merge,
  }
} 
