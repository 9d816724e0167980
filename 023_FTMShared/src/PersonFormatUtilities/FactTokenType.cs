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
      Spouse
   }
}
