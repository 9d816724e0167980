/*
 * Bit flags choosing which item kinds a find covers, combined with bitwise OR.
 */
using System;
using System.Windows.Forms;

namespace FTM
{
    [Flags]
    public enum FindOptions
    {
        None = 0,
        Facts = 1,
        Sources = 2,
        Media = 4,
        Notes = 8,
        Tasks = 16,
        Places = 32,
        All = 8191
    }
}
