/*
 * Builds a citation's full reference note from a template chosen by the master source's template
 * id. The template is only used when the citation has no footnote. In the template syntax, {term}
 * is replaced through MyCustomFormatter, where F followed by a number picks that entry of the
 * template data. A [ ... ] section is dropped when its output matches what the same section gives
 * for an all-empty citation. The parser is recursive descent over one shared index. The
 * empty-citation outputs are cached in a static dictionary guarded by a lock.
 */
namespace TaldaTor.Shared.Data
{
	using System;
	using System.Text;
	using FTM.Sources;
	using Interfaces;

	public class TemplatizedCitationFormatInfo : CitationFormatInfo
	{
		private const Char DELIMITER_BEGINOPTIONAL = '[';
		private const Char DELIMITER_ENDOPTIONAL = ']';
		private const Char DELIMITER_BEGINFIELD = '{';
		private const Char DELIMITER_ENDFIELD = '}';
		/// <summary>
		/// Rendering an optional section against this all-empty citation gives the baseline text
		/// that the section produces when no field has a value.
		/// </summary>
		private static object s_emptyCitation = new EmptyCitation();
		/// <summary>
		/// Keyed by the rest of the format string from just after a '[', so any template ending in
		/// the same text shares one entry.
		/// </summary>
		private static System.Collections.Specialized.StringDictionary s_emptyFormatStrings
			= new System.Collections.Specialized.StringDictionary();

		private class EmptyCitation : ICitation
		{
			#region ICitation Members

			SourceID ICitation.PID
			{
				get { return SourceID.None; }
				set { }
			}

			CitationInfo ICitation.Info
			{
				get { return (CitationInfo)0; }
				set { }
			}

			IMasterSource ICitation.Master
			{
				get { return null; }
				set { }
			}

			String ICitation.Location
			{
				get { return string.Empty; }
				set { }
			}

			String ICitation.CitationText
			{
				get { return string.Empty; }
				set { }
			}

			String ICitation.Footnote
			{
				get { return string.Empty; }
				set { }
			}

			String ICitation.Abbreviation
			{
				get { return string.Empty; }
				set { }
			}

			String ICitation.Url
			{
				get { return string.Empty; }
				set { }
			}

			#endregion

			#region IIdentifiable<SourceID> Members

			SourceID IIdentifiable<SourceID>.ID
			{
				get { return SourceID.None; }
			}

			#endregion

			#region IFactory<IMasterSource,MasterSourceData> Members

			IMasterSource IFactory<IMasterSource, MasterSourceData>.Create( MasterSourceData data )
			{
				return null;
			}

			#endregion

			#region IFormattableEx Members

			String IFormattableEx.ToString()
			{
				return string.Empty;
			}

			String IFormattableEx.ToString( String format )
			{
				return string.Empty;
			}

			String IFormattableEx.ToString( IFormatProvider formatProvider )
			{
				return string.Empty;
			}

			FormatInfo IFormattableEx.Formatter
			{
				get { return null; }
				set { }
			}

			#endregion

			#region IFormattable Members

			String IFormattable.ToString( String format, IFormatProvider formatProvider )
			{
				return string.Empty;
			}

			#endregion
		}

		public static new TemplatizedCitationFormatInfo Default
		{
			get { return FormatInfo.GetDefault<ICitation,TemplatizedCitationFormatInfo>(); }
		}

		/// <summary>
		/// For citations the key is the type name, a colon and the ID, so different citation types
		/// with equal IDs get separate entries.
		/// </summary>
		protected override String GetCacheKey( object obj )
		{
			if(obj is ICitation)
			{
				return obj.GetType().Name + ":" + (obj as ICitation).ID.ToString();
			}
			else
			{
				return base.GetCacheKey( obj );
			}
		}

		#region Full Reference Note formatting

		/// <summary>
		/// The template is looked up in resources under "&lt;SourceType name&gt;_RefNoteFormat".
		/// The base note is used when there is no templated master, when a footnote is set, or when
		/// no such resource exists.
		/// </summary>
		protected override String FormatFullReferenceNote( ICitation citation, IFormatProvider formatProvider )
		{
			if(citation.Master != null
				&& citation.Master is ITemplatized
				&& string.IsNullOrEmpty( citation.Footnote ))
			{
				SourceType tid = (SourceType)((ITemplatized)citation.Master).TemplateId;
				string tname = tid.ToString();
				string format = Data.Properties.Resources.ResourceManager.GetString(
					string.Format( "{0}_RefNoteFormat", tname ) );

				if(string.IsNullOrEmpty( format )
					== false)
				{
					return FormatTemplate( format, citation, formatProvider );
				}
				else
				{
					return base.FormatFullReferenceNote( citation, formatProvider );
				}
			}
			else
			{
				return base.FormatFullReferenceNote( citation, formatProvider );
			}
		}

		private String FormatTemplate( String format, object citation, IFormatProvider formatProvider )
		{
			if(string.IsNullOrEmpty( format ))
			{
				return string.Empty;
			}

			int idx = 0;

			return FormatTemplate( format, citation, formatProvider, ref idx );
		}

		/// <summary>
		/// Literal characters are copied as they are. On ']' the index is stepped back so the ++idx
		/// below leaves it on the ']' for FormatOptional to find. For example, with "a[{F0}]b" the
		/// inner call stops with idx on the ']' at position 6.
		/// </summary>
		private String FormatTemplate( String format, object citation, IFormatProvider formatProvider, ref int idx )
		{
			StringBuilder sb = new StringBuilder();
			while(idx < format.Length)
			{
				if(format[idx] == DELIMITER_BEGINOPTIONAL)
				{
					++idx;
					// The baseline takes idx by value and must be computed before FormatOptional
					// moves idx past the section. For example, "[p. {F1}]" has the baseline "p. ",
					// so an empty F1 drops the whole section.
					string empty = FormatOptionalEmpty( format, formatProvider, idx );
					string tmp = FormatOptional( format, citation, formatProvider, ref idx );
					if(tmp != empty)
					{
						sb.Append( tmp );
					}
				}
				else if(format[idx] == DELIMITER_BEGINFIELD)
				{
					++idx;
					string f = FormatField( format, citation, formatProvider, ref idx );
					sb.Append( f );
				}
				else if(format[idx] == DELIMITER_ENDOPTIONAL)
				{
					--idx; // allow other bracket test to pass
					break;
				}
				else
				{
					sb.Append( format[idx] );
				}
				++idx;
			}

			return sb.ToString();
		}

		/// <summary>
		/// An unclosed '[' makes the section run to the end of the format string.
		/// </summary>
		private String FormatOptional( String format, object citation, IFormatProvider formatProvider, ref int idx )
		{
			StringBuilder sb = new StringBuilder();
			while(idx < format.Length)
			{
				if(format[idx] == DELIMITER_ENDOPTIONAL)
				{
					break;
				}
				sb.Append( FormatTemplate( format, citation, formatProvider, ref idx ) );

				++idx; // because we are not at the end of the string we will end on a ']'
			}
			return sb.ToString();
		}

		private String FormatOptionalEmpty( String format, IFormatProvider formatProvider, int idx )
		{
			// The lock is reentrant on the same thread, so nested brackets that call back in here
			// while building a baseline do not block.
			lock(s_emptyFormatStrings)
			{
				string format2 = format.Substring( idx );
				if(s_emptyFormatStrings.ContainsKey( format2 ) == false)
				{
					int tmp = idx;
					string s = FormatOptional( format, s_emptyCitation, formatProvider, ref tmp );
					if(s_emptyFormatStrings.ContainsKey( format2 ) == false)
					{
						s_emptyFormatStrings.Add( format2, s );
					}
				}
				return s_emptyFormatStrings[format2];
			}
		}

		/// <summary>
		/// Leaves idx on the closing '}' so FormatTemplate's increment skips it. A new custom
		/// formatter is created for each field.
		/// </summary>
		private String FormatField( String format, object citation, IFormatProvider formatProvider, ref int idx )
		{
			StringBuilder sb = new StringBuilder();
			while(idx < format.Length)
			{
				char c = format[idx];
				if(c == DELIMITER_ENDFIELD)
				{
					break;
				}

				sb.Append( c );
				++idx;
			}

			// Reached the end of the field, so now get the CustomFormatter
			// and determine its value.
			return GetCustomFormatter( citation ).ReplaceTerm( sb.ToString() );
		}
		#endregion

		protected override CustomFormatter GetCustomFormatter( object arg )
		{
			return new MyCustomFormatter( (ICitation)arg, _options );
		}

		protected class MyCustomFormatter : CitationFormatInfo.MyCustomFormatter
		{
			public MyCustomFormatter( ICitation citation, FormatOptions options )
				:base( citation, options )
			{
			}

			/// <summary>
			/// For example, "F2" gives the third template data value; "F" alone, or F followed by a
			/// non-number, goes to the base formatter.
			/// </summary>
			public override String ReplaceTerm( string term )
			{
				string replacement = string.Empty;

				if(term.Length > 1 && term[0] == 'F')
				{
					int fieldIdx;
					if(Int32.TryParse( term.Substring( 1 ), out fieldIdx ) == true)
					{
						replacement = GetField( fieldIdx );
					}
					else
					{
						replacement = base.ReplaceTerm( term );
					}
				}
				else
				{
					replacement = base.ReplaceTerm( term );
				}

				return replacement;
			}

			/// <summary>
			/// Returns an empty string when the master is not templated or the index is at or
			/// beyond the data length. For example, "F3" with three data entries gives empty.
			/// </summary>
			private String GetField( int idx )
			{
				string s = string.Empty;

				ITemplatized template = _citation.Master as ITemplatized;
				if((template != null ? template.Data.Length : 0) > idx)
				{
					s = template.Data[idx].ToString();
				}

				return s;
			}
		}
	}
}
