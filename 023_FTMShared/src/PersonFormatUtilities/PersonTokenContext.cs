/*
 * The kinds of context a person token can be written in: name forms, pronoun, relative or anchor.
 */
namespace FTM.Shared.PersonFormatUtilities
{
   public enum PersonTokenContext
   {
      FormattedName,
      Pronoun,
      FullName,
      FormalName,
      Relative,
      Anchor
   }
}
