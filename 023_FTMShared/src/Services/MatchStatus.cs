/*
 * Status of a hint match. The values are spaced at -1, 0, 2 and 8, so a stored number such as 1
 * maps to no named member.
 */
namespace FTM.Shared.Services
{
   public enum MatchStatus
   {
      Unknown = -1,
      None = 0,
      Ignore = 2,
      Merged = 8
   }
}
