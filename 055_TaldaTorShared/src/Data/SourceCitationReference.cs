/*
 * Wraps a SourceCitation and exposes it through the citation, identity, formatting, factory,
 * media, evidence and note interfaces by forwarding each member to the wrapped object. Getters
 * read from it and setters write to it, so the wrapper keeps no copy of citation data. Its only
 * state of its own is a PID override: while that holds a valid value it replaces the citation's
 * PID, and otherwise the citation's PID shows through. ID, by contrast, always comes from the
 * citation.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public partial class SourceCitationReference : ICitation
        , IIdentifiable<SourceID>
        , IFormattableEx
        , IFormattable
        , IMasterSourceContainer
        , IFactory<IMasterSource, MasterSourceData>
        , IMediaContainer
        , IEvidence
        , INoteContainer
    {
        #region Constructors
        /// <summary>
        /// Stores the given citation without checking it. Every forwarding member below reads and
        /// writes through this field.
        /// </summary>
        public SourceCitationReference(SourceCitation citation)
        {
            _citation = citation; 
        }
        #endregion

        #region Public members

        #region ICitation members
        public CitationInfo Info
        {
            get
            {
                return _citation.Info;
            }
            set
            {
                _citation.Info = value;
            }
        }

        /// <summary>
        /// Forwards in both directions, so assigning a master here changes the master held by the
        /// wrapped citation.
        /// </summary>
        public IMasterSource Master
        {
            get
            {
                return _citation.Master;
            }
            set
            {
                _citation.Master = value;
            }
        }

        public string Location
        {
            get
            {
                return _citation.Location;
            }
            set
            {
                _citation.Location = value;
            }
        }

        public string CitationText
        {
            get
            {
                return _citation.CitationText;
            }
            set
            {
                _citation.CitationText = value;
            }
        }

        public string Footnote
        {
            get
            {
                return _citation.Footnote;
            }
            set
            {
                _citation.Footnote = value;
            }
        }

        public string Abbreviation
        {
            get
            {
                return _citation.Abbreviation;
            }
            set
            {
                _citation.Abbreviation = value;
            }
        }

        public string Url
        {
            get
            {
                return _citation.Url;
            }
            set
            {
                _citation.Url = value;
            }
        }
        #endregion

        #region Source citation

        /// <summary>
        /// Returns the wrapped citation itself, typed as ICitation, for callers that need the
        /// underlying object rather than this wrapper.
        /// </summary>
        public ICitation SourceCitation
        {
            get { return _citation; }
        }
        #endregion

        #region IIdentifiable members
        /// <summary>
        /// ID is taken from the citation and cannot be overridden, unlike PID below.
        /// </summary>
        public SourceID ID { get { return _citation.ID; } }

        /// <summary>
        /// After PID = p, reading returns p if p.IsValid and the citation's PID if not. The setter
        /// stores p either way and never writes to the citation.
        /// </summary>
        public SourceID PID 
        { 
            get 
            {
                if (!_pid.IsValid)
                    return _citation.PID;
                else
                    return _pid; 
            }
            set 
            {
                _pid = value;
            }
        }
        #endregion

        #region IFormattable
        public string ToString(string format)
        {
            return _citation.ToString(format);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return _citation.ToString(formatProvider);
        }

        #region IFormattableEx members

        public FormatInfo Formatter
        {
            get
            {
                return _citation.Formatter;
            }
            set
            {
                _citation.Formatter = value;
            }
        }
        #endregion

        /// <summary>
        /// The three ToString overloads pass format and provider unchanged to the citation, so all
        /// text formatting is the citation's.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return _citation.ToString(format, formatProvider);
        }
        #endregion

        #region IFactory<IMasterSource,MasterSourceData> members
        /// <summary>
        /// Master sources are built by the wrapped citation, and this wrapper adds nothing to the
        /// created object.
        /// </summary>
        public IMasterSource Create(MasterSourceData data)
        {
            return _citation.Create(data);
        }
        #endregion

        #region IMediaContainer members
        public MediaManager Media
        {
            get { return _citation.Media; }
        }
        #endregion

        #region IEvidence members

        /// <summary>
        /// The evidence members are implemented explicitly, so they are reachable only through an
        /// IEvidence reference. Each one reads or writes the same-named member of the citation.
        /// </summary>
        int IEvidence.Score
        {
            get
            {
                return _citation.Score;
            }
            set
            {
                _citation.Score = value;
            }
        }

        bool IEvidence.Calculated
        {
            get
            {
                return _citation.Calculated;
            }
            set
            {
                _citation.Calculated = value;
            }
        }

        string IEvidence.Justification
        {
            get
            {
                return _citation.Justification;
            }
            set
            {
                _citation.Justification = value;
            }
        }

        /// <summary>
        /// These nullable flags pass null through unchanged in both directions.
        /// </summary>
        bool? IEvidence.Original
        {
            get
            {
                return _citation.Original;
            }
            set
            {
                _citation.Original = value;
            }
        }

        bool? IEvidence.Clear
        {
            get
            {
                return _citation.Clear;
            }
            set
            {
                _citation.Clear = value;
            }
        }

        bool? IEvidence.Primary
        {
            get
            {
                return _citation.Primary;
            }
            set
            {
                _citation.Primary = value;
            }
        }

        bool? IEvidence.Direct
        {
            get
            {
                return _citation.Direct;
            }
            set
            {
                _citation.Direct = value;
            }
        }
        #endregion

        #region INoteContainer members
        /// <summary>
        /// Explicit, like the evidence members; the note manager returned is the citation's own.
        /// </summary>
        NoteManager INoteContainer.Notes
        {
            get { return _citation.Notes; }
        }
        #endregion

        #endregion
    }
}
