/*
 * Extends a source citation with a per-use link record that ties the source to an owner and holds
 * the evidence ratings, the score and an external ID. The base citation is built from the source
 * that the link's SourceID points to, so citation fields still read and write that shared source.
 * Evidence setters return without change in read-only mode and otherwise go through Save. Save
 * recomputes the star score from the four evidence answers, but only after a quality change and
 * only while Calculated is set.
 */
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    internal class LinkedSourceCitation : FtmSourceCitation, IEvidence, IOwned
    {
        #region Member Variables

        protected IDbSourceLink _dbObjLink;
        protected object _owner;

        #endregion

        #region Accessor/Mutators

        /// <summary>
        /// This hides the base Record, so inside this class Record means the link record and not
        /// the source.
        /// </summary>
        internal IDbSourceLink Record
        {
            get { return _dbObjLink; }
        }

        protected override SourceID ExternalID
        {
            // A non-empty link ID takes precedence. For example, a link ExternalID of "" with a
            // source PID of "S12" returns the source's ID.
            get { return string.IsNullOrEmpty(_dbObjLink.ExternalID) ? base.ExternalID : (SourceID)_dbObjLink.ExternalID; }
            set
            {
                _dbObjLink.ExternalID = value.ToString();
                _dbObjLink.Save();
            }
        }
        #endregion

        #region Constructors

        internal LinkedSourceCitation(IManagersProvider managersProvider, IDbSourceLink dbSourceLink, object owner)
            : base(managersProvider, managersProvider.NextDB.DbCitationManager.Get(dbSourceLink.SourceID))
        {
            _dbObjLink = dbSourceLink;
            _owner = owner;
        }

        #endregion

        internal override void OnRecordSaved(DataEventArgs e)
        {
            // The held link is replaced only for a newly created record, with no old values and
            // some new values, whose ID matches. A change notification with an empty property name
            // is raised on every call.
            if (e.OldValues == null && e.NewValues != null && _dbObjLink.ID == e.Data.ID)
            {
                _dbObjLink = (IDbSourceLink) e.Data;
            }
            NotifyPropertyChanged(string.Empty);
        }

        private void Save(string propertyName)
        {
            if (propertyName == "Quality")
            {
                // Stars are recomputed only for quality changes made while Calculated is set. A
                // score assigned directly stands until the next quality change, and switching
                // Calculated on does not recompute by itself.
                if (_dbObjLink.Calculated)
                {
                    IEvidence evidence = this;
                    _dbObjLink.Stars = (int) ((IDataService) _managersProvider).CalculateEvidenceScore(evidence.Original, evidence.Clear,
                        evidence.Primary, evidence.Direct);
                }
            }
            _dbObjLink.Save();
            // Record here is this class's link property, the same object that was just saved.
            Record.Save();
        }

        #region ICitationEvidence Members

        /// <summary>
        /// Original maps to Source, Clear to Clarity, Direct to Evidence and Primary to
        /// Information. A null value means the question is unanswered.
        /// </summary>
        bool? IEvidence.Original
        {
            get { return _dbObjLink.Source; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Source = value;
                Save("Quality");
            }
        }

        bool? IEvidence.Clear
        {
            get { return _dbObjLink.Clarity; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Clarity = value;
                Save("Quality");
            }
        }

        bool? IEvidence.Direct
        {
            get { return _dbObjLink.Evidence; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Evidence = value;
                Save("Quality");
            }
        }

        bool? IEvidence.Primary
        {
            get { return _dbObjLink.Information; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Information = value;
                Save("Quality");
            }
        }

        int IEvidence.Score
        {
            get { return _dbObjLink.Stars; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Stars = value;
                Save("Score");
            }
        }

        bool IEvidence.Calculated
        {
            get { return _dbObjLink.Calculated; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Calculated = value;
                Save("Calculated");
            }
        }

        string IEvidence.Justification
        {
            get { return _dbObjLink.Justification; }
            set
            {
                if (_managersProvider.CheckReadOnly()) return;

                _dbObjLink.Justification = value;
                Save("Justification");
            }
        }
        #endregion

        object IOwned.Owner
        {
            get { return _owner; }
        }
    }
}
