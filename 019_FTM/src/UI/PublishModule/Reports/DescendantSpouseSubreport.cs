/*
 * Builds one spouse section of a descendant report. Init sizes the biography box by numbering
 * system, nests a child-list subreport when there are children, and either binds the spouse record
 * or drops the empty biography box. Every subreport it creates is tracked so Dispose can release
 * it.
 */
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace FTM.UI.PublishModule.Reports
{
    public partial class DescendantSpouseSubreport : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Collects each child XRSubreport made by Init; Dispose disposes each one's report source,
        /// then clears the list.
        /// </summary>
        private List<DevExpress.XtraReports.UI.XRSubreport> _subReportsCreated = null;

        public DescendantSpouseSubreport()
        {
            InitializeComponent();
            this._subReportsCreated = new List<DevExpress.XtraReports.UI.XRSubreport>();
        }

        public void Init(SpouseRelationshipData spouseRelationshipData, int width, FontOptions fontOptions, DescendantNumberingSystem numberingSystem)
        {
            TextOptions spouseOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out spouseOptions);
            ReportUtils.SetControlOptions(this.xrRichTextBio, spouseOptions, true);

            // Henry and Kekule start the bio at the left edge across the full width. Other systems
            // keep the designer's left offset, so width 650 with Left 50 gives 600.
            if (numberingSystem == DescendantNumberingSystem.Henry || numberingSystem == DescendantNumberingSystem.Kekule)
            {
                this.xrRichTextBio.Left = 0;
                this.xrRichTextBio.Width = width;
            }
            else
            {
                this.xrRichTextBio.Width = Math.Abs(width - this.xrRichTextBio.Left);
            }

            if ((spouseRelationshipData.ParentChildListInfo != null) && (spouseRelationshipData.ParentChildListInfo.ChildrenInfo.Count > 0))
            {
                var childListSubreport = new ChildListSubreport();
                childListSubreport.Init(spouseRelationshipData.ParentChildListInfo, width, fontOptions, numberingSystem);
                var childXrSubreport = new DevExpress.XtraReports.UI.XRSubreport
                {
                    ReportSource = childListSubreport,
                    Location = new Point(0, 0)
                };
                this.DetailChild.Controls.Add(childXrSubreport);
                this._subReportsCreated.Add(childXrSubreport);
            }

            if (!String.IsNullOrEmpty(spouseRelationshipData.Bio))
            {
                // A one-item list prints the band once and feeds the Bio and PersonIds bindings.
                this.DataSource = new List<SpouseRelationshipData>(new SpouseRelationshipData[]{ spouseRelationshipData });
            }
            else
            {
                // With no bio the box is removed so nothing blank prints, and DataSource stays
                // unset.
                this.GroupHeader.Controls.Remove(this.xrRichTextBio);
            }
        }
    }
}
