/*
 * A chunk processor that can also start a new paragraph with a given top spacing.
 */
namespace FTM.Shared.PersonFormatUtilities {
   public interface IInlinedTextWithParagraphsProcessor : IInlinedTextProcessor {
      void StartParagraph(ParagraphSpacing topSpacing);
   }
}
