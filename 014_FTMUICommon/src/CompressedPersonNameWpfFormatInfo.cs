using System;
using System.Windows.Controls;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Formats a name and date into a truncated string.
    /// </summary>
    public class CompressedPersonNameWpfFormatInfo : PersonNameFormatInfo
    {
        #region Private fields

        private readonly TextBlock _textBlock;
        private string _format;
        #endregion

        #region Constructor

        public CompressedPersonNameWpfFormatInfo( TextBlock textBlock )
        {
            _textBlock = textBlock;
        }

        public CompressedPersonNameWpfFormatInfo( TextBlock textBlock, string format )
        {
            _textBlock = textBlock;
            _format = format;
        }

        #endregion

        #region Private methods
        protected override string GetCacheKey( object obj )
        {
            // while we're compressed, i'm going to say we don't want anything to do with caching.
            return null;
        }

        /// <summary>
        /// Only "G" and "LFM" are compressed, and the choice comes from the format given to the
        /// constructor, not the format argument; any other format falls back to the base
        /// formatting.
        /// </summary>
        protected override string InnerFormat( string format, object arg, IFormatProvider formatProvider )
        {
            if (arg == null)
                throw new ArgumentNullException("arg");

            if (_format == null)
            {
                _format = "G"; // default format
            }
            switch( _format )
            {
                case "G":
                case "LFM":
                    return FormatCompressed(arg as IPersonName);
                default:
                    return base.InnerFormat(format, arg, formatProvider);
            }
        }

        /// <summary>
        /// Returns empty until the TextBlock has been laid out with a width. The given names are
        /// shortened first, then the suffix is dropped, and only then is the family name cut one
        /// letter at a time.
        /// </summary>
        private string FormatCompressed(IPersonName name)
        {
            if (_textBlock == null || _textBlock.ActualWidth <= 0.001)
            {
                return string.Empty;
            }

            // determine the size of the full text.
            var s = ((IFormattableEx)name ).ToString( _format );

            var givenName = name.GivenName ?? string.Empty;
            var familyName = name.FamilyName ?? string.Empty;
            var suffix = name.NameSuffix ?? string.Empty;

            var text = s;
            var tmpFamiliyName = familyName;

            var ndx = 0;
            while( WpfHelper.IsTextTrimmed( _textBlock, text ) && ndx++ < 100 )
            {
                // as part of our "SaveSelection" protection, we need to preserve the label as much
                // as possible, so we're going to skip things we don't have.  if we run out, what remains
                // is our best guess.

                // trim the names
                givenName = givenName.Trim();

                // shorten the name.
                var i = givenName.LastIndexOf( " ", StringComparison.CurrentCulture );
                // After the increment i is the index just past the last space, or 0 when there is
                // no space; "i > 1" also rules out a leading space.
                i++;

                //we didn't find a '\0' which means there's no other spaces in the string or its 0
                if ( i > 1 )
                {
                    // Keeps the letter after the last space as an initial, e.g. "Mary Ann" becomes
                    // "Mary A"; when only one character follows the space, the name is cut at the
                    // space instead.
                    if( givenName.Length - 1 > i )
                    {
                        givenName = givenName.Remove( i + 1 );
                    }
                    else
                    {
                        givenName = givenName.Remove( i );
                    }
                }
                else if( givenName.Length > 1 )
                {
                    // we've got nothing to setup as a delimiting supporter, so start
                    // erasing the name.  if what we have left is completely shortened down,
                    // so be it.
                    givenName = givenName.Remove( 1 );
                }
                else if( suffix.Length > 0 )
                {
                    suffix = "";
                }
                else if( 0 < tmpFamiliyName.Length )
                {
                    // we don't have anything left to shorten.
                    // cut from the right side of the string.
                    tmpFamiliyName = tmpFamiliyName.Remove( tmpFamiliyName.Length - 1 );
                }

                // compress the string down as much as possible while we're still too long.
                if( _format == "LFM" )
                {
                    // The fit is measured on text, and s is built from the same shortened family
                    // name; the caller always receives s.
                    text = ( tmpFamiliyName + ", " + givenName + " " + suffix ).Trim();
                    s = ( tmpFamiliyName + ", " + givenName + " " + suffix ).Trim();
                }
                else
                {
                    text = ( givenName + " " + tmpFamiliyName + " " + suffix ).Trim();
                    s = ( givenName + " " + tmpFamiliyName + " " + suffix ).Trim();
                }

                // Removes the double spaces left by empty parts so the measured text matches what
                // is displayed.
                text = CollapseWhitespace( text );
                s = CollapseWhitespace( s );
            }
            return s;
        }
        #endregion
    }
}
