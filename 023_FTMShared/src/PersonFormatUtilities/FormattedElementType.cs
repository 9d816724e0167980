namespace FTM.Shared.PersonFormatUtilities
{
   public enum FormattedElementType
   {
      PersonName,
      SpouseName,
      Date,
      Place,
      Text,
      /// <summary>
      /// Fixed text of the format, and the whole formatted string.
      /// </summary>
      StaticString,
      FullString
   }

   /// <summary>
   /// Marks the span from StartIndex to StartIndex + Length - 1. For example, 5 and 3 cover indexes
   /// 5 to 7.
   /// </summary>
   public struct FormattedElementTypeInfo
   {
      public int StartIndex;
      public int Length;
      public FormattedElementType FormattedElementType;
   }
}
