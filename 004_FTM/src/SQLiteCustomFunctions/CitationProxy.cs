/*
 * Lightweight ICitation built from plain values, for use where an ICitation is expected. The
 * constructor stores the values, and when a source type is present it also builds the nested
 * MasterSourceProxy from the template data and the source's display string. Getters for the
 * footnote, comment, abbreviation, page number, URL, master source and the derived Info flags
 * return those values. Every setter and the remaining members throw NotImplementedException.
 */
using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions
{
    internal partial class CitationProxy : ICitation
    {
        #region Internal Classes

        private partial class MasterSourceProxy : IMasterSource
        {
            /// <summary>
            /// Stores its three arguments; none of them is checked for null.
            /// </summary>
            public MasterSourceProxy(long sourceType, object[] templateDataDeserilized, string masterSourceStringRepresantation)
            {
                _sourceType = sourceType;
                _templateDataDeserilized = templateDataDeserilized;
                _masterSourceStringRepresantation = masterSourceStringRepresantation;
            }

            #region IMasterSource Members

            /// <summary>
            /// Like most members here, Author throws on both get and set; only Data, TemplateId and
            /// the parameterless ToString return values.
            /// </summary>
            public string Author
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public string CallNumber
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public string Comment
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public object[] Data
            {
                get
                {
                    // Returns the deserialized template array from the constructor: the same
                    // instance, not a copy.
                    return _templateDataDeserilized;
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public SourceID ID
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public SourceID PID
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            public string PublishDate
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public string PublisherLocation
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public string PublisherName
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public IRepository Repository
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public int TemplateId
            {
                get
                {
                    // Narrows the stored long to int with a cast; a type id outside int range
                    // loses its value or throws, depending on the build's overflow checking.
                    return (int)_sourceType;
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            public string Title
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            #endregion

            #region IFormattableEx Members

            public TaldaTor.Shared.FormatInfo Formatter
            {
                get
                {
                    throw new NotImplementedException();
                }
                set
                {
                    throw new NotImplementedException();
                }
            }

            #endregion

            #region IFactory<IRepository,RepositoryData> Members

            public IRepository Create(RepositoryData data)
            {
                throw new NotImplementedException();
            }

            #endregion

            #region IEquatable<IMasterSource> Members

            /// <summary>
            /// Equals throws, so comparing this proxy with another master source fails instead of
            /// returning false.
            /// </summary>
            public bool Equals(IMasterSource other)
            {
                throw new NotImplementedException();
            }

            #endregion

            public override string ToString()
            {
                // Returns the display string passed to the constructor, which may be null.
                return _masterSourceStringRepresantation;
            }

            public string ToString(string format)
            {
                throw new NotImplementedException();
            }

            public string ToString(IFormatProvider formatProvider)
            {
                throw new NotImplementedException();
            }

            public string ToString(string format, IFormatProvider formatProvider)
            {
                throw new NotImplementedException();
            }
        }

        #endregion Internal Classes

        /// <summary>
        /// includeComment is a bit set, read by IncludeComment (bit 1) and IncludeWebLink (bit 8),
        /// not a boolean.
        /// </summary>
        public CitationProxy(string footNote, int includeComment, string abbreviated, string comment, string pageNumber, long? sourceType, string url, object[] templateDataDeserilized, string masterSourceStringRepresantation)
        {
            _footNote = footNote;
            _includeComment = includeComment;
            _abbreviated = abbreviated;
            _comment = comment;
            _pageNumber = pageNumber;
            _url = url;

            // With no source type, Master stays null and the template data and display string are
            // dropped.
            if (sourceType.HasValue)
            {
                _masterSource = new MasterSourceProxy(sourceType.Value, templateDataDeserilized, masterSourceStringRepresantation);
            }
        }

        #region ICitation Members

        /// <summary>
        /// A null abbreviation reads as an empty string; the other string getters return null
        /// unchanged.
        /// </summary>
        public string Abbreviation { get { return _abbreviated ?? string.Empty; } set { throw new NotImplementedException(); } }

        public string CitationText
        {
            get
            {
                // CitationText reads the value passed as comment.
                return _comment;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string Footnote
        {
            get
            {
                return _footNote;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion ICitation Members

        #region IFormattableEx Members

        /// <summary>
        /// Formatter throws on get and set, so any path that asks the citation for its FormatInfo
        /// fails here.
        /// </summary>
        public TaldaTor.Shared.FormatInfo Formatter
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion 

        #region IIdentifiable<SourceID> Members

        public SourceID ID
        {
            get
            {
                // The citation carries no identity here; reading ID throws.
                throw new NotImplementedException();
            }
        }

        #endregion 

        #region CitationDecoder Members

        private bool IncludeComment
        {
            get
            {
                // Tests bit 1 only: for example, 9 (1 + 8) gives true and 8 gives false.
                return (_includeComment & 1) > 0;
            }
        }

        private bool IncludeWebLink
        {
            get
            {
                // Tests bit 8: 9 gives true and 1 gives false; bits 2 and 4 of the stored value
                // are read by neither property.
                return (_includeComment & 8) > 0;
            }
        }

        #endregion 

        #region ICitation Members

        /// <summary>
        /// Bits 1 and 8 come from the stored flags, but bit 2 is set only when the footnote is null
        /// or empty (bit 4 likewise for the abbreviation). For example, stored 3 with footnote "x"
        /// keeps 1 and drops 2.
        /// </summary>
        public CitationInfo Info
        {
            get
            {
                // The cast applies to the OR of the three int terms, and then the abbreviation
                // flag is ORed in as an enum. For example, stored 8 with a null footnote and
                // abbreviation "ab" yields 8 | 2 = 10 with no abbreviation flag.
                return (CitationInfo)((IncludeComment ? 1 : 0) | (IncludeWebLink ? 8 : 0) | (string.IsNullOrEmpty(_footNote) ? 2 : 0)) | (string.IsNullOrEmpty(_abbreviated) ? CitationInfo.AutoGenerateAbbreviation : CitationInfo.None);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion 

        #region ICitation Members

        public string Location
        {
            get
            {
                // Location is the page number passed to the constructor.
                return _pageNumber;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IMasterSource Master
        {
            get
            {
                // Null when the constructor got no source type, so callers must check before using
                // it.
                return _masterSource;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public SourceID PID
        {
            get
            {
                // PID has no backing value and throws on both get and set.
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public string Url
        {
            get
            {
                // Returned as given, null included; IncludeWebLink, not this value, decides
                // whether the link flag appears in Info.
                return _url;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region IFactory<IMasterSource,MasterSourceData> Members

        /// <summary>
        /// Creating a master source through this proxy is not supported and throws.
        /// </summary>
        public IMasterSource Create(MasterSourceData data)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IFormattable Members

        /// <summary>
        /// This and both other formatted ToString overloads throw, whatever the arguments.
        /// </summary>
        public string ToString(IFormatProvider formatProvider)
        {
            throw new NotImplementedException();
        }

        #endregion

        public string ToString(string format)
        {
            throw new NotImplementedException();
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            throw new NotImplementedException();
        }
    }
}
