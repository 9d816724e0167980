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
   }
}
