/*
 * Spacing kinds placed above a paragraph. Normal is another name for Single, so the two compare
 * equal.
 */
namespace FTM.Shared.PersonFormatUtilities {
   public enum ParagraphSpacing {
      Single,
      Double,
      Mul_1_5,
      None,
      Half,
      Full,
      Body,
      BodyStart,
      GroupStart,
      Specific,
      Normal = Single
   }
}
