/*
 * Adds MovePrevious and a settable direction flag to IEnumerator<T>.
 */
using System.Collections;
using System.Collections.Generic;

namespace FTM.Shared.Helpers
{
    public interface ITwoWayEnumerator<T> : IEnumerator<T>
    {
        bool ReverseEnumeratorDirection { get; set; }

        bool MovePrevious();
    }
}
