namespace FTM.Shared.PersonFormatUtilities {
   public enum ChunkType {
      /// <summary>
      /// Unknown is first, so it is the value 0 of an unset ChunkType.
      /// </summary>
      Unknown,
      MainName,
      ParentName,
      SpouseName,
      ChildName,
      Date,
      OnDate,
      Place,
      Description,
      Relationship,
      NotesHeader,
      NoteText,
      PreliminaryInfo,
      FactsHeader,
      FactLabel,
      CitationRef,
      Parentage,
      PaternalLine,
      /// <summary>
      /// Subject and possessive pronouns are separate types: HeSheThey and HisHerTheir.
      /// </summary>
      HeSheThey,
      HisHerTheir,
      SpouseNumber,
      SpouseUnknown,
      DateHelperWord,
      PlacePreposition,
      PosessivePrefix,
      DescendantNumber,
      PaternalGenIndex,


   }
}
