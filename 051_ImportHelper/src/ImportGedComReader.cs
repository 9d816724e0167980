/*
 * Turns the import callbacks into text lines. Each line is a tag and its fields joined by
 * "::--::". Relationship records go to the relationship writer, and all other record types go to
 * the person writer. Person, relationship and data callbacks are counted for the header totals,
 * and each one also advances a progress estimate. That estimate is based on the totals announced
 * through GenerateIDs, and it is reported through ProgressUpdated. Every callback returns false
 * once IsCancelling has been set.
 */
using ImExGED;
using System;

namespace ImportHelper
{
    public class ImportGedComReader : IImportGedCom
    {
        /// <summary>
        /// These hold the counts last announced through GenerateIDs for "persona" and "data". They
        /// keep 1000 and 500 until such a call arrives.
        /// </summary>
        internal int _personaCount = 1000;
        internal int _dataCount = 500;

        WriterUtility _perWriter;
        WriterUtility _relWriter;

        /// <summary>
        /// This is the progress denominator. GenerateIDs adds each announced count to it, and the
        /// first record callback then scales the sum once.
        /// </summary>
        internal int _recordsToProcess = 0;
        internal int _recordsProcessed = 0;
        bool _updatedRecordsToProcess = false;

        internal int _onPersonCount = 0;
        internal int _onRelationshipCount = 0;
        internal int _onDataCount = 0;

        bool _isCancelling;

        int _lastUpdatedPos = -1;
        public event UpdateProgressDelegate ProgressUpdated;

        private ImportGedComReader() { }

        public ImportGedComReader(WriterUtility personWriter, WriterUtility relationshipWriter)
        {
            this._perWriter = personWriter;
            this._relWriter = relationshipWriter;
        }

        ~ImportGedComReader()
        {
            this.Cleanup();
        }

        /// <summary>
        /// ImportWorker sets this when the user cancels. From then on, every callback returns
        /// false.
        /// </summary>
        internal bool IsCancelling
        {
            get { return this._isCancelling; }
            set { this._isCancelling = value; }
        }

        /// <summary>
        /// Clears the estimate and its scaled flag, so later GenerateIDs totals start from zero and
        /// get scaled again.
        /// </summary>
        public void Cleanup()
        {
            this._updatedRecordsToProcess = false;
            this._recordsToProcess = 0;
        }

        private void UpdateRecordsToProcess()
        {
            if (this._updatedRecordsToProcess)
                return;

            //Adjust the record counter set in GenerateIDs
            this._recordsToProcess = Convert.ToInt32((this._recordsToProcess * 1.5));

            this._updatedRecordsToProcess = true;
        }

        /// <summary>
        /// Counts one record and reports its share of the estimate; with 225 expected, the 45th
        /// record reports 20. Results of 100 or more are not raised, so listeners never receive 100
        /// from this method.
        /// </summary>
        private void NotifyRecordsProcessed()
        {
            this._recordsProcessed++;

            if (this.ProgressUpdated != null)
            {
                int progress = Convert.ToInt32((this._recordsProcessed / (double)this._recordsToProcess) * 100);

                if (progress < 100)
                {
                    this._lastUpdatedPos = progress;
                    this.ProgressUpdated(progress);
                }
            }
        }

        /// <summary>
        /// Every type adds nCount to the expected total, but only "persona" and "data" are also
        /// stored as their own count. The return value is always 1.
        /// </summary>
        int IImportGedCom.GenerateIDs(string sType, int nCount)
        {
            this._recordsToProcess += nCount;

            if (sType == "persona")
                this._personaCount = nCount;
            else if (sType == "data")
                this._dataCount = nCount;

            return 1;
        }

        /// <summary>
        /// Each record callback settles the estimate first, then counts the record, writes one line
        /// and raises progress.
        /// </summary>
        bool IImportGedCom.OnPersona(int nPID, int fAttributes, string sAssertionXML, string sPIDCookie)
        {
            this.UpdateRecordsToProcess();
            this._onPersonCount++;

            this._perWriter.Write(string.Format("onp::--::{0}::--::{1}::--::{2}::--::{3}", nPID, fAttributes, sAssertionXML, sPIDCookie));
            this.NotifyRecordsProcessed();

            return !this._isCancelling;
        }

        bool IImportGedCom.OnRelationship(int nPID, string sRelationshipType, int nRID, int fRelationshipAttributes, string sRelationshipXML, string sCookie)
        {
            this.UpdateRecordsToProcess();
            this._onRelationshipCount++;
            this._relWriter.Write(string.Format("onr::--::{0}::--::{1}::--::{2}::--::{3}::--::{4}::--::{5}", nPID, sRelationshipType, nRID, fRelationshipAttributes, sRelationshipXML, sCookie));
            this.NotifyRecordsProcessed();

            return !this._isCancelling;
        }

        bool IImportGedCom.OnData(int nID, string sType, string sDataXML, string sCookie)
        {
            this.UpdateRecordsToProcess();
            this._onDataCount++;

            this._perWriter.Write(string.Format("ond::--::{0}::--::{1}::--::{2}::--::{3}", nID, sType, sDataXML, sCookie));
            this.NotifyRecordsProcessed();

            return !this._isCancelling;
        }

        bool IImportGedCom.OnObject(string pszGUID, string pszName, byte[] data, string pszType, string pszSubType, string pszMetaDataXML)
        {
            // The third field carries the ProjectStrings path rather than the byte data. Object
            // callbacks neither count toward the header totals nor raise progress.
            string path = ProjectStrings.FilepathGoesHere;
            this._perWriter.Write(string.Format("ono::--::{0}::--::{1}::--::{2}::--::{3}::--::{4}::--::{5}", pszGUID, pszName, path, pszType, pszSubType, pszMetaDataXML));

            return !this._isCancelling;
        }

        bool IImportGedCom.OnObjectReference(string pszGUID, int idPersona)
        {
            this._perWriter.Write(string.Format("onor::--::{0}::--::{1}", pszGUID, idPersona));

            return !this._isCancelling;
        }

        bool IImportGedCom.OnProgress(int nPercentComplete)
        {
            this._perWriter.Write(string.Format("onprog::--::{0}", nPercentComplete));
            return !this._isCancelling;
        }

        bool IImportGedCom.OnCompletion()
        {
            // mark the end of each file
            this._relWriter.Write("onc::--::1");
            this._perWriter.Write("onc::--::1");
            this._perWriter.WriteDebug("Completed", true);
            this._relWriter.WriteDebug("Completed", true);

            return !this._isCancelling;
        }
    }
}
