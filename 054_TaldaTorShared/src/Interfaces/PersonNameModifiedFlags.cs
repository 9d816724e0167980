/*
 * Bit flags marking which parts of a person's name changed, combined with bitwise OR.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
    [Flags]
    public enum PersonNameModifiedFlags
    {
        None = 0,
        FamilyNameModified = 1,
        GivenNameModified = 2,
        NameSuffixModified = 4,
        /// <summary>
        /// 1 | 2 | 4 gives 7.
        /// </summary>
        All = FamilyNameModified | GivenNameModified | NameSuffixModified
    }
}
