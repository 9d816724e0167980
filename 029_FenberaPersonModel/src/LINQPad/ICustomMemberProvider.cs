/*
 * Declares the LINQPad hook through which an object supplies its own member names, types and
 * values as three parallel sequences.
 */
using System;
using System.Collections.Generic;

namespace LINQPad
{
    public interface ICustomMemberProvider
    {
        IEnumerable<string> GetNames ();
        IEnumerable<Type> GetTypes ();
        IEnumerable<object> GetValues ();
    }
}
