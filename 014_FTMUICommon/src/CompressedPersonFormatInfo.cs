using System;
using System.Drawing;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Formats a name and date into a truncated string.
    /// </summary>
    public class CompressedPersonFormatInfo : PersonFormatInfo
    {
        #region Private fields

        private Font _font;
        private int _maxWidth;

        #endregion

        #region Constructor

        public CompressedPersonFormatInfo( Font font, int maxWidth )
        {
            _font = font;
            _maxWidth = maxWidth;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Returning null turns off caching, since the result depends on the font and width, not
        /// only on the formatted object.
        /// </summary>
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
        /// Cuts one character from the end per pass and adds an ellipsis until the measured width
        /// is below _maxWidth, e.g. "Margaret" becomes "Margare…", then "Margar…". At most 100
        /// passes, so a very long name may still be too wide.
        /// </summary>
        private string Compress( string s )
        {
            var text = s;

            // determine the size of the full text.
            var eSize = TextRenderer.MeasureText( s, _font );

            // A zero or negative width gives an empty string rather than a label that can never
            // fit.
            if( _maxWidth <= 0 )
            {
                return string.Empty;
            }
            var ndx = 0;
            // The test uses >=, so text exactly as wide as _maxWidth still counts as too wide.
            while( eSize.Width >= _maxWidth && ndx++ < 100 )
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

                // measure the string again.
                eSize = TextRenderer.MeasureText( text, _font );
            }

            return text;
        }

        #endregion
    }
}
