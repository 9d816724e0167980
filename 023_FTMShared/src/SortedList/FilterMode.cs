using System.Collections.Generic;

namespace FTM.Shared.SortedList
{
   /// <summary>
   /// List TOC - Filter modes.
   /// Exclude - remove the matching facts/relationships.
   /// Include - Avail only the matching facts.
   /// </summary>
   public enum FilterMode
   {
      /// <summary>
      /// Include is 0, so it is the value of an unset FilterMode.
      /// </summary>
      Include,
      Exclude,
      /// <summary>
      /// The names the data-object providers use: only the filtered IDs (Include), or the
      /// unfiltered rows, those not in the filter (Exclude).
      /// </summary>
      IncludeFilteredIDs = Include,
      UnfilteredFirst = Exclude
   }
}
