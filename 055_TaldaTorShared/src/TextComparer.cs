/*
 * Orders strings with culture-sensitive String.CompareTo, with nulls last unless reversed.
 */
#region Using Directives


#endregion

namespace TaldaTor.Shared
{
    public class TextComparer : ReversibleComparer<string>
    {
        public TextComparer() : base(false){}
        public TextComparer(bool reverse) : base(reverse){}
    }
}
