using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Formats a name and date into a truncated string.
    /// </summary>
    [ToolboxItem( false )]
    public class CompressedRelationshipDisplayFormatInfo : FormatInfo
    {
        #region Private fields

        private Font _font;
        private int _maxWidth;
        #endregion

        #region Constructor

        public CompressedRelationshipDisplayFormatInfo( Font font, int maxWidth )
        {
            _font = font;
            _maxWidth = maxWidth;
        }

        #endregion

        #region Private methods
        protected override string GetCacheKey( object obj )
        {
            // while we're compressed, i'm going to say we don't want anything to do with caching.
            return null;
        }

        /// <summary>
        /// Only the "G" format, which is also the default for null, builds the compressed couple
        /// label; other formats use the base formatting.
        /// </summary>
        protected override string InnerFormat( string format, object arg, IFormatProvider formatProvider )
        {
            if( arg == null )
                throw new ArgumentNullException( "arg" );

            if( format == null )
            {
                format = "G"; // default format
            }
            var text = string.Empty;
            switch( format )
            {
                case "G":
                    text = FormatCompressed( arg as IRelationship, formatProvider );
                    break;
                default:
                    return base.InnerFormat( format, arg, formatProvider );
            }
            return text;
        }

        /// <summary>
        /// Builds "A &amp; B" from each partner's given name, or the family name when there is no
        /// given name, or the full formatted name when neither exists; a missing partner shows the
        /// unknown-spouse label.
        /// </summary>
        private string FormatCompressed( IRelationship rel, IFormatProvider formatProvider )
        {
            // Determine the size of the full text.
            string s;
            IPersonName name;

            var shortPrimary = string.Empty;

            if( rel.Primary != null )
            {
                name = rel.Primary.Name;
                if( string.IsNullOrEmpty( name.GivenName ) && string.IsNullOrEmpty( name.FamilyName ) )
                    shortPrimary = ((IFormattableEx) rel.Primary.Name).ToString();
                else
                    shortPrimary = string.IsNullOrEmpty( name.GivenName ) ? name.FamilyName : name.GivenName;
            }
            else
            {
                // This label is never shortened in the loop below, so the missing side always
                // stays whole.
                shortPrimary = GlobalStrings.UnknownSpouseLabel;
            }

            var shortSecondary = string.Empty;

            if( rel.Secondary != null )
            {
                name = rel.Secondary.Name;
                if( string.IsNullOrEmpty( name.GivenName ) && string.IsNullOrEmpty( name.FamilyName ) )
                    shortSecondary = ((IFormattableEx)rel.Secondary.Name).ToString();
                else
                    shortSecondary = string.IsNullOrEmpty( name.GivenName ) ? name.FamilyName : name.GivenName;

            }
            else
            {
                shortSecondary = GlobalStrings.UnknownSpouseLabel;
            }

            var ndxP = 0;
            var ndxR = 0;
            var text = string.Format("{0} & {1}", shortPrimary, shortSecondary );

            s = string.Format("{0} & {1}", shortPrimary, shortSecondary);

            var tSize = TextRenderer.MeasureText( s, _font );

            // A zero or negative width gives an empty string.
            if( _maxWidth <= 0 )
            {
                return string.Empty;
            }

            var ndx = 0;
            while( tSize.Width >= _maxWidth && ndx++ < 100 )
            {
                // as part of our "SaveSelection" protection, we need to preserve the label as much
                // as possible, so we're going to skip things we don't have.  if we run out, what remains
                // is our best guess.
                if( !shortPrimary.Equals( GlobalStrings.UnknownSpouseLabel ) )
                {
                    // trim the names
                    shortPrimary = shortPrimary.Trim();

                    // shorten the name.
                    ndxP = shortPrimary.LastIndexOf( " " );
                    //we didn't find a '\0' which means there's no other spaces in the string or its 0
                    ndxP++;
                    // Cuts each name just after its last space, so "Anna Marie" becomes "Anna ". A
                    // name without a space is left as it is, and the loop can then spend all 100
                    // passes without making the label any shorter.
                    if( ndxP > 1 )
                    {
                        if( shortPrimary.Length - 1 >= ndxP )
                        {
                            shortPrimary = shortPrimary.Remove( ndxP );
                        }
                        else
                        {
                            shortPrimary = shortPrimary.Remove( ndxP );
                        }
                    }
                }

                // do the same thing to the other spouse
                if( !shortSecondary.Equals( GlobalStrings.UnknownSpouseLabel ) )
                {
                    // trim the names
                    shortSecondary = shortSecondary.Trim();

                    // shorten the name.
                    ndxR = shortSecondary.LastIndexOf( " " );
                    //we didn't find a '\0' which means there's no other spaces in the string or its 0
                    ndxR++;
                    if( ndxR > 1 )
                    {
                        if( shortSecondary.Length - 1 >= ndxR )
                        {
                            shortSecondary = shortSecondary.Remove( ndxR );
                        }
                        else
                        {
                            shortSecondary = shortSecondary.Remove( ndxR );
                        }
                    }
                }

                text = string.Format( "{0} & {1}", shortPrimary, shortSecondary );
                text = CollapseWhitespace( text );

                s = string.Format( "{0} & {1}", shortPrimary, shortSecondary );
                s = CollapseWhitespace( s );

                // Only text is measured again; s is built from the same parts, so both stay equal
                // after whitespace collapsing.
                tSize = TextRenderer.MeasureText( text, _font );
            }

            return s;
        }

        #endregion
    }
}
