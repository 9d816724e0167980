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
      UnfilteredFirst = Exclude,
      /// <summary>
      /// The names the media lists use: no mode given (None) keeps the default, Include, and
      /// Contains shows the items whose IDs the filter contains.
      /// </summary>
      None = Include,
      Contains = Include
   }
}
