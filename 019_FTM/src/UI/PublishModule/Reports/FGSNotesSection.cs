using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// The notes of the family group sheet: a heading, then for each person with notes (one
    /// FGSNotes per person) the person's name and each note under its caption.
    /// </summary>
    public class FGSNotesSection : FGSClickableReport
    {
        private ReportHeaderBand ReportHeader;
        private XRLabel xrLabelNotes;
        private XRLine xrLineNotes;
        private XRLabel xrDataPerson;
        private XRLabel xrDataNotes;

        public FGSNotesSection()
        {
            InitializeComponent();
        }

        public void SetupReportSpecificSections(FontOptions fontOptions, int width, Margins margins)
        {
            this.Margins = margins;
            TextOptions textOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrLabelNotes, textOptions, false);
            }
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrDataPerson, textOptions, false);
            }
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            if (textOptions != null)
            {
                ReportUtils.SetControlOptions(xrDataNotes, textOptions, false);
            }
            xrLabelNotes.Width = width;
            xrLineNotes.Width = width;
            xrDataPerson.Width = width;
            xrDataNotes.Width = width - xrDataNotes.Left;
        }

        /// <summary>
        /// The heading prints only over notes.
        /// </summary>
        private void ReportHeader_BeforePrint(object sender, PrintEventArgs e)
        {
            ICollection<FGSNotes> notes = DataSource as ICollection<FGSNotes>;
            e.Cancel = notes == null || notes.Count == 0;
        }

        /// <summary>
        /// The person's notes as plain text, each on its own line after its caption.
        /// </summary>
        private void xrDataNotes_BeforePrint(object sender, PrintEventArgs e)
        {
            FGSNotes notes = GetCurrentRow() as FGSNotes;
            StringBuilder text = new StringBuilder();
            if (notes != null && notes.Notes != null)
            {
                foreach (FGSNote note in notes.Notes)
                {
                    if (text.Length > 0)
                    {
                        text.AppendLine();
                    }
                    if (!string.IsNullOrEmpty(note.DisplayableHeader))
                    {
                        text.Append(note.DisplayableHeader).Append(": ");
                    }
                    text.Append(Utils.RtfToText(note.NoteText ?? string.Empty, true).Trim());
                }
            }
            xrDataNotes.Text = text.ToString();
        }

        private void InitializeComponent()
        {
            this.ReportHeader = new ReportHeaderBand();
            this.xrLabelNotes = new XRLabel();
            this.xrLineNotes = new XRLine();
            this.xrDataPerson = new XRLabel();
            this.xrDataNotes = new XRLabel();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new XRControl[] {
            this.xrLabelNotes,
            this.xrLineNotes});
            this.ReportHeader.Height = 33;
            this.ReportHeader.Name = "ReportHeader";
            this.ReportHeader.BeforePrint += new PrintEventHandler(this.ReportHeader_BeforePrint);
            // 
            // xrLabelNotes
            // 
            this.xrLabelNotes.Location = new Point(0, 0);
            this.xrLabelNotes.Name = "xrLabelNotes";
            this.xrLabelNotes.Size = new Size(650, 25);
            this.xrLabelNotes.Text = GlobalStrings.Notes;
            // 
            // xrLineNotes
            // 
            this.xrLineNotes.BorderWidth = 3;
            this.xrLineNotes.LineWidth = 3;
            this.xrLineNotes.Location = new Point(0, 25);
            this.xrLineNotes.Name = "xrLineNotes";
            this.xrLineNotes.Size = new Size(650, 8);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrDataPerson,
            this.xrDataNotes});
            this.Detail.Height = 40;
            // 
            // xrDataPerson
            // 
            this.xrDataPerson.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Person")});
            this.xrDataPerson.Location = new Point(0, 0);
            this.xrDataPerson.Name = "xrDataPerson";
            this.xrDataPerson.Size = new Size(650, 20);
            // 
            // xrDataNotes
            // 
            this.xrDataNotes.CanGrow = true;
            this.xrDataNotes.Multiline = true;
            this.xrDataNotes.Location = new Point(20, 20);
            this.xrDataNotes.Name = "xrDataNotes";
            this.xrDataNotes.Size = new Size(630, 20);
            this.xrDataNotes.BeforePrint += new PrintEventHandler(this.xrDataNotes_BeforePrint);
            // 
            // FGSNotesSection
            // 
            this.Bands.AddRange(new Band[] {
            this.ReportHeader});
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
