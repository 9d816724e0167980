/*
 * Base report for one generation section, with a header label and a detail band that derived
 * reports fill. Before each print of the header label, the label's top border is switched on or
 * off according to ShowGenerationDividerLine. When the label prints again with the same text,
 * GlobalStrings.ConT is appended, as happens on repeated page headers.
 */
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Shared;

namespace FTM.UI.PublishModule.Reports
{
    public partial class GenerationReport : XtraReport
    {
        private string _currentGenerationText = string.Empty;
        private bool _showGenerationDividerLine;

        #region Constructors
        public GenerationReport()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Write-only. The default is false, so no divider is drawn unless this is set before
        /// printing.
        /// </summary>
        public bool ShowGenerationDividerLine { set { _showGenerationDividerLine = value; } }
        #endregion

        #region Events
        private void xrLabelGenerationNumber_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            var label = sender as XRLabel;
            if(label == null)
                return;
            label.Borders = _showGenerationDividerLine ? BorderSide.Top : BorderSide.None;

            // The text is captured before anything is appended. If the first print is "Generation
            // 2", the second print matches it and gets ConT added, and the stored value stays
            // "Generation 2".
            var printedText = label.Text;
            // The Contains check stops ConT from being appended twice.
            if (printedText == _currentGenerationText && !printedText.Contains(GlobalStrings.ConT))
                label.Text += GlobalStrings.ConT;
            
            _currentGenerationText = printedText;
        }
        #endregion

        #region Methods
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose(); 
			base.Dispose(disposing);
		}
        #endregion
    }
}
