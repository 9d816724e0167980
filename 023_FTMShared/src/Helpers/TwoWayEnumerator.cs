using System.Collections;
using System.Collections.Generic;

namespace FTM.Shared.Helpers
{
    /// <summary>
    /// Steps both ways over a one-way enumerator: the items read so far are kept, so MovePrevious
    /// goes back over them and MoveNext reads on from the source only past the last one kept.
    /// ReverseEnumeratorDirection swaps the two moves.
    /// </summary>
    public class TwoWayEnumerator<T> : ITwoWayEnumerator<T>
    {
        private readonly IEnumerator<T> _source;
        private readonly List<T> _read = new List<T>();
        private int _index = -1;

        public TwoWayEnumerator(IEnumerator<T> source)
        {
            _source = source;
        }

        public bool ReverseEnumeratorDirection { get; set; }

        public T Current => _read[_index];

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            return ReverseEnumeratorDirection ? StepBack() : StepForward();
        }

        public bool MovePrevious()
        {
            return ReverseEnumeratorDirection ? StepForward() : StepBack();
        }

        private bool StepForward()
        {
            if (_index + 1 < _read.Count)
            {
                _index++;
                return true;
            }

            if (!_source.MoveNext())
            {
                return false;
            }

            _read.Add(_source.Current);
            _index++;
            return true;
        }

        private bool StepBack()
        {
            if (_index <= 0)
            {
                return false;
            }

            _index--;
            return true;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose()
        {
            _source.Dispose();
        }
    }
}
