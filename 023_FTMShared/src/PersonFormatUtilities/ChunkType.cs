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
      /// <summary>
      /// The names the chart formatters use: a name without a link (PersonName), a plain name
      /// (Name), the generation number written after a given name, the owner's life span, the
      /// owner prefix of a fact and the names in a paternal line (AssociateName).
      /// </summary>
      PersonName,
      Name,
      FormattedName_GenerationNumber,
      OwnerLifeSpan,
      FactOwner,
      AssociateName,
      /// <summary>
      /// Names the chart formatters give the kinds above.
      /// </summary>
      FormattedName = MainName,
      PersonNameWithHyperlink = MainName,
      EmbeddedPersonName = SpouseName,
      Spouse = SpouseName,
      UnknownSpouse = SpouseUnknown,
      MarriageSeqNumb = SpouseNumber,
      Citation = CitationRef,
      CitationStyleText = CitationRef,
      ParentageStyleText = Parentage,
      ParenChild = Parentage,
      GenerationNumber = PaternalGenIndex,
      Plain = Unknown,
      BodyText = 100,
      BodyTextCitations,
      ChildrenHeading,
      ChunkGroupHeading,
      RelationshipParas,
      RelatedPersonName,
      RelationshipNamePrimary,
      PrimaryName,
      ForeName,
      Header,
      Header1,
      Title,
      Auxilliary1,
      Auxilliary2,
      NormalText,
      Note,
      NoteRow,
      Fact,
      FactString,
      FactASource,
      Data,
      Common,
      LivingDate,
      PrincipleDate,
      SourceReference,
      ReferenceIndex,
      UnknowLabel,
      Citations = CitationRef,
      CitationText = CitationRef,
   }
}
