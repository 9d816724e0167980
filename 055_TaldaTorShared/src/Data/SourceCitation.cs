/*
 * Stores a genealogical source citation together with its evidence ratings, and renders sources
 * through a case-aware formatter. SourceCitation keeps every scalar field in one EvidenceData
 * record. It builds its note and media managers only when needed, and hands all ToString calls to
 * a replaceable FormatInfo. Its copy constructor rebuilds the master source, repository, notes,
 * media and evidence values as new objects. SourceFormatInfo picks a layout from a format code and
 * then trims trailing punctuation. Its MyCustomFormatter turns term codes into source fields or
 * case-change markers, which PostFormat later resolves into lower, sentence or title case.
 */
namespace TaldaTor.Shared.Data
{
	using System;
	using Interfaces;

	public class SourceCitation
		: ICitation
		, IMasterSourceContainer
		, IMediaContainer
		, IEvidence
		, INoteContainer
		{
			/// <summary>
			/// Stays null until the Master setter or the copy constructor sets it; MasterSourceID
			/// in _data is copied separately and is not kept in step with this field.
			/// </summary>
			private Source _master = null;
			private MediaManager _media = null;
			private NoteManager _notes = null;
			private FormatInfo _formatter = CitationFormatInfo.Default;
			/// <summary>
			/// Single backing store for both the citation fields and the evidence fields, so the
			/// citation and IEvidence properties read and write the same record.
			/// </summary>
			private EvidenceData _data = new EvidenceData();

			public SourceCitation()
			{
				Initialize( new CitationData() );
			}

			public SourceCitation( CitationData data )
			{
				// Initialize only reads field values, so the clone passed to it is used just for
				// that copy.
				Initialize( (CitationData)data.Clone() );
			}

			/// <summary>
			/// This is a copy constructor
			/// </summary>
			/// <param name="citation"></param>
			public SourceCitation( ICitation citation )
			{
				// Initialize copies the nine citation fields; the master, notes, media and
				// evidence values are rebuilt by the blocks below.
				Initialize( new CitationData( citation ) );
				if(citation.Master != null)
				{
					// The master and its repository are built as new objects from data records
					// rather than by taking the other citation's references.
					_master = new Source( new MasterSourceData( citation.Master ) );
					if(citation.Master.Repository != null)
					{
						_master.Repository = new Repository( new RepositoryData( citation.Master.Repository ) );
					}
				}
				{
					// The note manager is created only once a note turns up, so copying a citation
					// with no notes leaves _notes null until the Notes getter creates it.
					foreach(Interfaces.INote note in (citation as Interfaces.INoteContainer).Notes.GetAll())
					{
						if(_notes == null)
						{
							_notes = new GenericNoteManager( this );
						}
						_notes.Create( new NoteData( note ) );
					}
				}
				{
					foreach(Interfaces.IMedia media in (citation as Interfaces.IMediaContainer).Media.GetAll())
					{
						if(_media == null)
						{
							_media = new GenericMediaManager();
						}
						_media.Create( new MediaData( media ) );
					}
				}
				{
					// If the source does not implement IEvidence, the evidence fields keep the
					// values of a fresh EvidenceData.
					if(citation is Interfaces.IEvidence)
					{
						_data.Calculated = ((Interfaces.IEvidence)citation).Calculated;
						_data.Clear = ((Interfaces.IEvidence)citation).Clear;
						_data.Justification = ((Interfaces.IEvidence)citation).Justification;
						_data.Original = ((Interfaces.IEvidence)citation).Original;
						_data.Primary = ((Interfaces.IEvidence)citation).Primary;
						_data.Score = ((Interfaces.IEvidence)citation).Score;
						_data.Direct = ((Interfaces.IEvidence)citation).Direct;
					}
				}
			}

			/// <summary>
			/// Evidence fields (Score, Calculated and so on) are deliberately not touched here,
			/// which is why the copy constructor fills them in afterwards.
			/// </summary>
			private void Initialize( CitationData data )
			{
				_data.ID = data.ID;
				_data.Abbreviation = data.Abbreviation;
				_data.CitationText = data.CitationText;
				_data.Footnote = data.Footnote;
				_data.Info = data.Info;
				_data.Location = data.Location;
				_data.MasterSourceID = data.MasterSourceID;
				_data.PID = data.PID;
				_data.Url = data.Url;
			}

			#region ICitation Members

			public virtual SourceID PID
			{
				get { return _data.PID; }
				set { _data.PID = value; }
			}

			public CitationInfo Info
			{
				get { return _data.Info; }
				set { _data.Info = value; }
			}

			public IMasterSource Master
			{
				get { return _master; }
				// A value that is already a Source is stored as the same reference. Any other
				// IMasterSource is wrapped in a new Source built from TemplatizedSourceData,
				// carrying over its Repository reference. A null value clears the master.
				set
				{
					if(value != null)
					{
						if(value is Source == false)
						{
							_master = new Source( new TemplatizedSourceData( value ) );
							_master.Repository = value.Repository;
						}
						else
						{
							_master = (Source)value;
						}
					}
					else
					{
						_master = null;
					}
				}
			}

			public string Location
			{
				get { return _data.Location; }
				set { _data.Location = value; }
			}

			public string CitationText
			{
				get { return _data.CitationText; }
				set { _data.CitationText = value; }
			}

			public string Footnote
			{
				get { return _data.Footnote ?? string.Empty; }
				// The incoming value is stored only if it differs from the formatter's "FRN"
				// output. Setting Footnote to exactly the generated note therefore leaves the
				// stored footnote unchanged, so generated text is not saved as a hand-written
				// footnote. TemplatizedCitationFormatInfo uses its template only while Footnote is
				// empty.
				set
				{
					if((string)((IFormattableEx)this).ToString( "FRN" ) != value)
					{
						_data.Footnote = value;
					}
				}
			}

			public string Abbreviation
			{
				get { return _data.Abbreviation; }
				set { _data.Abbreviation = value; }
			}

			public string Url
			{
				get { return _data.Url; }
				set { _data.Url = value; }
			}

			/// <summary>
			/// Read-only; the ID comes only from the data passed to a constructor.
			/// </summary>
			public SourceID ID
			{
				get { return _data.ID; }
			}

			#endregion

			#region IFactory<IMasterSource,MasterSourceData> Members

			public IMasterSource Create( MasterSourceData data )
			{
				throw new Exception( "The method or operation is not implemented." );
			}

			#endregion

			#region IMediaContainer Members

			/// <summary>
			/// Created on first access, so reading Media never returns null.
			/// </summary>
			public MediaManager Media
			{
				get
				{
					if(_media == null)
					{
						_media = new GenericMediaManager();
					}
					return _media;
				}
			}

			#endregion

			#region IFormattableEx Members

			/// <summary>
			/// Every ToString overload passes this citation to the current formatter; a missing
			/// format or provider is passed as null.
			/// </summary>
			public override string ToString()
			{
				return (string)_formatter.Format( null, this, null );
			}

			public string ToString( string format )
			{
				return (string)_formatter.Format( format, this, null );
			}

			public string ToString( IFormatProvider formatProvider )
			{
				return (string)_formatter.Format( null, this, formatProvider );
			}

			public FormatInfo Formatter
			{
				get { return _formatter; }
				set { _formatter = value; }
			}

			public virtual string ToString( string format, IFormatProvider formatProvider )
			{
				return (string)_formatter.Format( format, this, formatProvider );
			}

			#endregion

			#region INoteContainer Members

			/// <summary>
			/// Created on first access with this citation as its owner, matching the manager the
			/// copy constructor creates.
			/// </summary>
			public NoteManager Notes
			{
				get
				{
					if(_notes == null)
					{
						_notes = new GenericNoteManager( this );
					}
					return _notes;
				}
			}

			#endregion

			#region IEvidence Members

			public Int32 Score
			{
				get { return _data.Score; }
				set { _data.Score = value; }
			}

			public Boolean Calculated
			{
				get { return _data.Calculated; }
				set { _data.Calculated = value; }
			}

			public String Justification
			{
				get { return _data.Justification; }
				set { _data.Justification = value; }
			}

			public System.Nullable<Boolean> Original
			{
				get { return _data.Original; }
				set { _data.Original = value; }
			}

			public System.Nullable<Boolean> Clear
			{
				get { return _data.Clear; }
				set { _data.Clear = value; }
			}

			public System.Nullable<Boolean> Primary
			{
				get { return _data.Primary; }
				set { _data.Primary = value; }
			}

			public System.Nullable<Boolean> Direct
			{
				get { return _data.Direct; }
				set { _data.Direct = value; }
			}

			#endregion
		}

		/// <summary>
		/// Format codes SLE, FRN and SRN choose a layout; the single- and double-letter codes are
		/// terms that MyCustomFormatter replaces with source fields.
		/// </summary>
		public class SourceFormatInfo : RtfFormatInfo
		{
			public const string SLE = "SLE";	// Source List Entry
			public const string FRN = "FRN";	// Full Reference Note
			public const string SRN = "SRN";	// Short Reference Note
			public const string Title = "T";
			public const string Author = "A";
			public const string PublisherName = "PN";
			public const string PublisherLocation = "PL";
			public const string PublishDate = "PD";
			public const string CallNumber = "CN";
			public const string Comments = "CM";
			public const string RepositoryName = "RN";
			public const string RepositoryLocation = "RL";

			/// <summary>
			/// Matches a run of two or more periods, spaces or commas at the very end, unless the
			/// run directly follows an RTF \i0 control word. For example, "Title, ." becomes
			/// "Title.".
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex s_dupPunctuation =
				new System.Text.RegularExpressions.Regex( @"(?<!\\i0)[\. ,][\. ,]+$", System.Text.RegularExpressions.RegexOptions.Compiled );

			/// <summary>
			/// Placeholders emitted by ReplaceTerm for the case terms and swapped out in
			/// PostFormat; they must not occur in real source text.
			/// </summary>
			private const string TOKEN_BEGINSENTENCECASE = "##TOKEN_BSC##";
			private const string TOKEN_ENDSENTENCECASE = "##TOKEN_ESC##";
			private const string TOKEN_BEGINTITLECASE = "##TOKEN_BTC##";
			private const string TOKEN_ENDTITLECASE = "##TOKEN_ETC##";
			private const string TOKEN_BEGINLOWERCASE = "##TOKEN_BLC##";
			private const string TOKEN_ENDLOWERCASE = "##TOKEN_ELC##";

			/// <summary>
			/// The shared default is the TemplatizedSourceFormatInfo registered for ISource.
			/// </summary>
			public static new SourceFormatInfo Default
			{
				get { return FormatInfo.GetDefault<ISource,TemplatizedSourceFormatInfo>(); }
			}

			/// <summary>
			/// Only ISource arguments take the source layouts; anything else goes to the RTF base
			/// formatter.
			/// </summary>
			protected override String InnerFormat( String format, Object arg, IFormatProvider formatProvider )
			{
				String s;

				if(arg is ISource)
				{
					s = FormatSource( format, (ISource)arg, formatProvider );
				}
				else
				{
					s = base.InnerFormat( format, arg, formatProvider );
				}

				return s;
			}

			/// <summary>
			/// This method post-processes the formatted string to convert
			/// any built-in tokens into their desired replacement text.
			/// Overrides might call this one last if they do not replace all tokens.
			/// </summary>
			/// <param name="s"></param>
			/// <returns></returns>
			protected override String PostFormat( String s )
			{
				// Each token pair is replaced by its enclosed text, converted in this order: lower
				// case, then sentence case through ToProper, then title case. The base PostFormat
				// runs last. For example, lower-case tokens around "Smith" become "smith".
				s = System.Text.RegularExpressions.Regex.Replace( s, TOKEN_BEGINLOWERCASE + @"(.*)" + TOKEN_ENDLOWERCASE,
					delegate( System.Text.RegularExpressions.Match m )
					{
						return m.Groups[1].Value.ToLower();
					} );
				s = System.Text.RegularExpressions.Regex.Replace( s, TOKEN_BEGINSENTENCECASE + @"(.*)" + TOKEN_ENDSENTENCECASE,
					delegate( System.Text.RegularExpressions.Match m )
					{
						return m.Groups[1].Value.ToProper();
					} );
				s = System.Text.RegularExpressions.Regex.Replace( s, TOKEN_BEGINTITLECASE + @"(.*)" + TOKEN_ENDTITLECASE,
					delegate( System.Text.RegularExpressions.Match m )
					{
						return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase( m.Groups[1].Value );
					} );

				return base.PostFormat( s );
			}

			/// <summary>
			/// "G" and SLE share the source-list layout, and all trailing periods, spaces and
			/// commas are stripped from it. For example, "Smith, J. " becomes "Smith, J". Every
			/// result, including unknown codes passed to the base, then has a trailing punctuation
			/// run collapsed to a single period.
			/// </summary>
			private string FormatSource( String format, ISource arg, IFormatProvider formatProvider )
			{
				string s = string.Empty;

				switch(format)
				{
					case "G":
					case SLE:
						s = FormatSourceListEntry( arg, formatProvider );
						s = System.Text.RegularExpressions.Regex.Replace( s, @"[\. ,]+$", string.Empty );
						break;
					case FRN:
						s = FormatFullReferenceNote( arg, formatProvider );
						break;
					case SRN:
						s = FormatShortReferenceNote( arg, formatProvider );
						break;
					default:
						s = base.InnerFormat( format, arg, formatProvider );
						break;
				}

				// Be nice and cleanup any duplicate punctuation marks that might have
				// snuck through due to lame fail-safis
				s = s_dupPunctuation.Replace( s, "." );

				return s;
			}

			/// <summary>
			/// All three layouts return only the title here; derived formatters override them to
			/// build fuller layouts.
			/// </summary>
			protected virtual String FormatSourceListEntry( ISource source, IFormatProvider formatProvider )
			{
				return source.Title;
			}

			protected virtual String FormatFullReferenceNote( ISource source, IFormatProvider formatProvider )
			{
				return source.Title;
			}

			protected virtual String FormatShortReferenceNote( ISource source, IFormatProvider formatProvider )
			{
				return source.Title;
			}

			/// <summary>
			/// The argument must be an ISource, since it is cast without checking.
			/// </summary>
			protected override CustomFormatter GetCustomFormatter( object arg )
			{
				return new MyCustomFormatter( (ISource)arg, _options );
			}

			protected class MyCustomFormatter : RtfFormatInfo.MyCustomFormatter
			{
				protected ISource _src = null;

				public MyCustomFormatter( ISource src, FormatOptions options )
					:base( options )
				{
					_src = src;
				}

				/// <summary>
				/// Unknown terms fall through to the RTF base formatter. Repository terms give an
				/// empty string when the source has no repository.
				/// </summary>
				public override string ReplaceTerm( string term )
				{
					string s = string.Empty;

					switch(term)
					{
						case Title:
							s = _src.Title;
							break;
						case Author:
							s = _src.Author;
							break;
						case PublisherName:
							s = _src.PublisherName;
							break;
						case PublisherLocation:
							s = _src.PublisherLocation;
							break;
						case PublishDate:
							s = _src.PublishDate;
							break;
						case CallNumber:
							s = _src.CallNumber;
							break;
						case Comments:
							s = _src.Comments;
							break;
						case RepositoryName:
							s = (_src.Repository != null) ? _src.Repository.Name : (string.Empty);
							break;
						case RepositoryLocation:
							s = (_src.Repository != null) ? _src.Repository.Address : (string.Empty);
							break;
						// Upper-case codes open a case section and matching lower-case codes close
						// it; the markers are resolved only in PostFormat.
						case "SC": // Sentence Case
							s = TOKEN_BEGINSENTENCECASE;
							break;
						case "sc": // end Sentence Case
							s = TOKEN_ENDSENTENCECASE;
							break;
						case "TC": // Proper Case
							s = TOKEN_BEGINTITLECASE;
							break;
						case "tc": // end Proper Case
							s = TOKEN_ENDTITLECASE;
							break;
						case "LC": // lower case
							s = TOKEN_BEGINLOWERCASE;
							break;
						case "lc": // end lower case
							s = TOKEN_ENDLOWERCASE;
							break;
						default:
							s = base.ReplaceTerm( term );
							break;
					}

					return s;
				}
			}
		}

}
