using System;
using System.Windows.Controls;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Formats a name and date into a truncated string.
    /// </summary>
    public class CompressedPersonWpfFormatInfo : PersonFormatInfo
    {
        #region Private fields

        private readonly TextBlock _textBlock;
        #endregion

        #region Constructor

        public CompressedPersonWpfFormatInfo( TextBlock textBlock )
        {
            _textBlock = textBlock;
        }

        #endregion

        #region Private methods
        protected override string GetCacheKey( object obj )
        {
            // while we're compressed, i'm going to say we don't want anything to do with caching.
            return null;
        }

        /// <summary>
        /// Internal implementation of IFormattable.ToString. Constructs the
        /// format string into the supplied StringBuilder.
        /// </summary>
        protected override string FormatPerson( string format, IPerson arg, IFormatProvider formatProvider )
        {
            var name = base.FormatPerson( format, arg, formatProvider );
            return Compress( name );
        }

        protected override string FormatName( string format, IPersonName arg, IFormatProvider formatProvider )
        {
            var name = base.FormatName( format, arg, formatProvider );
            return Compress( name );
        }

        /// <summary>
        /// Returns empty until the TextBlock has a width. Each pass drops one more character from
        /// the end of the original string and appends an ellipsis, for up to 100 passes.
        /// </summary>
        private string Compress( string s )
        {
            if( _textBlock == null || _textBlock.ActualWidth <= 0.001 )
            {
                return string.Empty;
            }

            var text = s;
            var ndx = 0;
            while( WpfHelper.IsTextTrimmed( _textBlock, text ) && ndx++ < 100 )
            {
                // as part of our "SaveSelection" protection, we need to preserve the label as much
                // as possible, so we're going to skip things we don't have.  if we run out, what remains
                // is our best guess.
                if( text.Length <= 0 || s.Length - ndx <= 0 )
                {
                    // We reached the end of the string without getting a shorter string
                    break;
                }

                // compress the string down as much as possible while we're still too long.
                text = s.Substring( 0, s.Length - ndx ) + "…";
            }

            return text;
        }
        #endregion
    }
}
