using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines a date container.
    /// </summary>
    public interface IDate : IComparable<IDate>, IFormattableEx
    {
        /// <summary>
        /// Each part is nullable, so partial dates such as a year alone can be represented. The
        /// modifier qualifies the whole date.
        /// </summary>
        DateModifier Modifier { get; }
        int? Year { get; }
        int? Month { get; }
        int? Day { get; }
    }
}
