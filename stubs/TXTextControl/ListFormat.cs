// Stand-in for the TX Text Control list format (TXTextControl.ListFormat, ListType): the kind of
// bullet or numbering of a list of paragraphs and its indent, held as given.
namespace TXTextControl
{
    public enum ListType
    {
        None,
        HollowDot
    }

    public class ListFormat
    {
        public ListType Type { get; set; }

        /// <summary>Indent of the list's paragraphs, in twips.</summary>
        public int LeftIndent { get; set; }
    }
}
