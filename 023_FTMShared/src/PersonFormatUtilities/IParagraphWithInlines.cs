/*
 * A paragraph that accepts chunks and exposes its top spacing as read-only.
 */
namespace FTM.Shared.PersonFormatUtilities {
   public interface IParagraphWithInlines : IInlinedTextProcessor {
      ParagraphSpacing TopSpacing { get; }
   }
}
