namespace FTM.Shared.PersonFormatUtilities {
   public enum FactTokenType {
      /// <summary>
      /// Undefined is 0, the value of an unset field.
      /// </summary>
      Undefined,
      Person,
      Couple,
      HisHerTheir,
      OnDate,
      DateOnly,
      InPlace,
      FromPlace,
      ToPlace,
      PlaceOnly,
      Description,
      ParenthDescription,
      Spouse,
      /// <summary>
      /// The date and place tokens only a shared fact offers; no token of TokenExpressions
      /// carries them in this version.
      /// </summary>
      SharedFactDate,
      sharedPlace
   }
}
