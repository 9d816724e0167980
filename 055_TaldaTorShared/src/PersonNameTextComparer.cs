/*
 * Orders people by the Text of their Name, delegating to a TextComparer that can be reversed.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public class PersonNameTextComparer : IComparer<IPerson>
    {
        private IComparer<string> _comparer;

        public PersonNameTextComparer()
            : this(false)
        {

        }

        public PersonNameTextComparer(bool reverse)
        {
            _comparer = new TextComparer(reverse);
        }

        public int Compare(IPerson x, IPerson y)
        {
            // A null person and a person with no name both yield null text, which is passed on to
            // TextComparer.
            var xn = x == null ? null : x.Name;
            var yn = y == null ? null : y.Name;
            return _comparer.Compare(xn == null ? null : xn.Text, yn == null ? null : yn.Text);
        }
    }
}
