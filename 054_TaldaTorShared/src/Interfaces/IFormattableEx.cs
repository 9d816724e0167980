using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines an item that can be formatted into a string.
    /// </summary>
    public interface IFormattableEx : IFormattable
    {
        /// <summary>
        /// Returns the string representation of this item in its default format.
        /// </summary>
        string ToString();

        /// <summary>
        /// Returns the string representation of this item with
        /// the specified <paramref name="format"/>.
        /// </summary>
        /// <param name="format">The format string, or <see langword="null"/>.</param>
        /// <returns>A string.</returns>
        string ToString(string format);

        /// <summary>
        /// Returns the string representation of this item using
        /// the <paramref name="formatProvider"/> to control formatting.
        /// </summary>
        /// <param name="formatProvider">The <see cref="IFormatProvider"/>, or <see langword="null"/>.</param>
        /// <returns>A string.</returns>
        string ToString(IFormatProvider formatProvider);

        /// <summary>
        /// Gets or sets the formatter to be used by this fact.
        /// </summary>
        FormatInfo Formatter { get; set; }
    }
}
