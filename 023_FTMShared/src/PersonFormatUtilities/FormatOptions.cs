namespace FTM.Shared.PersonFormatUtilities {
   /// <summary>
   /// Each value is a single bit, so options combine with |. For example, Pronoun | AddCitation =
   /// 0x81.
   /// </summary>
   public enum FormatOptions {
      Default = 0x0,
      None = Default,
      Pronoun = 0x1,
      IsForChild = 0x2,
      AddParentage = 0x10,
      AddPaternalLine = 0x20,
      AddGenerationNumber = 0x40,
      AddCitation = 0x80,
      ShowPrivateFacts = 0x100,
      /// <summary>
      /// Normal writes a name plainly rather than formatted; Possessive marks a possessive token;
      /// NoLinkToPerson writes a name without its link. The other names are the chart
      /// formatters' for the options above.
      /// </summary>
      Normal = 0x200,
      Possessive = 0x400,
      NoLinkToPerson = 0x800,
      IncludeParentage = AddParentage,
      Parentage = AddParentage,
      PaternalLine = AddPaternalLine,
      GenerationNumber = AddGenerationNumber,
      Citation = AddCitation,
      IncludeCitations = AddCitation,
      UsePronoun = Pronoun,
      ForcePronoun = Pronoun,
      IsChild = IsForChild,
      IncludeSources = AddCitation,
      ShowCitation = AddCitation,
      IncludePrivateFacts = ShowPrivateFacts,
      UseParenthesisForParentChildRelationshipType = 0x1000,
      IncludeMotherOrFatherFullName = 0x2000,
      IncludeShortDecorationOnWarnings = 0x4000,
      AlwaysShowParents = 0x8000,
      BirthUseStillborn = 0x10000,
      ExcludeDeathParents = 0x20000,
      OmitSpouses = 0x40000,
   }
}
