/*
 * Status values a FamilySearch match can carry: none, ignored or accepted.
 */
namespace FTM.Data.DF.DataObjectProvider
{
#region Enum -> FamilySearchMatchStatusType

  public enum FamilySearchMatchStatusType
  {
    None = 0,
    Ignored = 1,
    Accepted = 2
  }

#endregion
}
