// Stand-in for the TX Text Control list format (TXTextControl.ListFormat, ListType): the kind of
// bullet or numbering of a list of paragraphs and its indent; made by the caller it holds what is
// given, taken from a selection it sets the selected paragraphs' bullets and indent.
namespace TXTextControl
{
    public enum ListType
    {
        None,
        HollowDot
    }

    public class ListFormat
    {
        private readonly TextControl _owner;
        private ListType _type;
        private int _leftIndent;

        public ListFormat()
        {
        }

        internal ListFormat(TextControl owner)
        {
            _owner = owner;
        }

        public ListType Type
        {
            get { return _owner != null ? (_owner.SelectionBullet ? ListType.HollowDot : ListType.None) : _type; }
            set
            {
                _type = value;
                if (_owner != null)
                    _owner.SelectionBullet = value != ListType.None;
            }
        }

        /// <summary>Indent of the list's paragraphs, in twips.</summary>
        public int LeftIndent
        {
            get { return _owner != null ? _owner.SelectionIndent * TextControl.TwipsPerPixel : _leftIndent; }
            set
            {
                _leftIndent = value;
                if (_owner != null)
                    _owner.SelectionIndent = value / TextControl.TwipsPerPixel;
            }
        }

        /// <summary>Whether the list's numbering starts again at this paragraph (held; bullets are not numbered).</summary>
        public bool RestartNumbering { get; set; }
    }
}
