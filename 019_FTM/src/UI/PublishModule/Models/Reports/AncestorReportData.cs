/*
 * Carries one page's worth of ancestor-report data, extending the shared genealogy fields with
 * lists of spouse bios and parent-child information. Its numbering-system number is read from
 * AhnentafelNumber rather than from the base property.
 */
using System.Collections.Generic;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Single datum representing all the information needed to 
    /// render one page of the ancestor report.
    /// </summary>
    public class AncestorReportData : GenealogyReportData
    {
        /// <summary>
        /// Both lists start empty and non-null, though the property setters can later replace them
        /// with any list or null.
        /// </summary>
        public AncestorReportData()
            : base()
        {
            // create a collection of IParentChildInfos
            this.parentChildrenInformation = new List<ParentChildInfo>();

            // create list of spouse bios
            this.spouseBios = new List<AncestorSpouseBioData>();
        }

        /// <summary>
        /// The getter and setter use different storage: after setting this to "5", the getter still
        /// returns AhnentafelNumber, e.g. null until that is set.
        /// </summary>
        public override string GenealogicalNumberingSystemNumber
        {
            get
            {
                return AhnentafelNumber;
            }
            set
            {
                base.GenealogicalNumberingSystemNumber = value;
            }
        }

        public string AhnentafelNumber { get; set; }

        #region properties

        public IList<AncestorSpouseBioData> SpouseBios
        {
            get { return this.spouseBios; }
            set { this.spouseBios = value; }
        }

        public IList<ParentChildInfo> ParentChildrenInformation
        {
            get { return this.parentChildrenInformation; }
            set { this.parentChildrenInformation = value; }
        }
        #endregion

        #region private variables

        private IList<AncestorSpouseBioData> spouseBios;
        private IList<ParentChildInfo> parentChildrenInformation;

        #endregion

    }
}
