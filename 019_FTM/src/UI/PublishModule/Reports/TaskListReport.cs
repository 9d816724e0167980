/*
 * Prints a task list whose column headings repeat on every page, building on a base report that
 * supplies the options, fonts, width and common bands. InitializeFromOptions copies four include
 * flags from the task-list options. SetupReportSpecificSections applies fonts, lays out the header
 * and detail controls across the shared width, and hides the fields that are excluded. BeforePrint
 * handlers run for each row: priority selects an icon from the bound value, and the owner,
 * category and created labels copy their bound Tag into Text. The flags are read both during setup
 * and while rows print, so they only take effect if they are set before either runs.
 */
using System.Drawing;
using System.Drawing.Printing;

using DevExpress.XtraReports.UI;

using TaldaTor.Shared.Interfaces;

using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;



namespace FTM.UI.PublishModule.Reports
{
    public partial class TaskListReport : BaseReport
    {
        #region Member Variables

        /// <summary>
        /// All flags start true, so every optional field shows when the options passed in are not
        /// TaskListReportOptions.
        /// </summary>
        private bool _incOwner = true;
        private bool _incCategories = true;
        private bool _incCreateDate = true;
        private bool _incDueDate = true;

        #endregion


        #region Constructors

        public TaskListReport()
        {
            InitializeComponent();

            reportName = "TaskListReport";
            Name       = PersonReportsResource.PersonReport_E_TaskList;
        }

        #endregion


        #region Public Methods

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            // For any other options type the cast gives null and the flags keep their current
            // values.
            var taskListOptions = options as TaskListReportOptions;

            if (taskListOptions != null)
            {
                _incOwner      = taskListOptions.IncludeOwner;
                _incCategories = taskListOptions.IncludeCategory;
                _incCreateDate = taskListOptions.IncludeCreateDate;
                _incDueDate    = taskListOptions.IncludeDueDate;
            }
        }

        #endregion


        #region Protected Methods

        protected override void SetupReportSpecificSections()
        {
            // Change label font for group header
            TextOptions options;

            // Key 11 holds the group header text options and the body font the detail text options; the
            // second lookup reuses the same variable.
            fontOptions.TextOptionsDictionary.TryGetValue(11, out options);

            ReportUtils.SetControlOptions(xrLabelStatus, options, true);
            ReportUtils.SetControlOptions(xrLabelTask, options, true);
            ReportUtils.SetControlOptions(xrLabelDue, options, true);
            ReportUtils.SetControlOptions(xrLabelOwner, options, false);
            ReportUtils.SetControlOptions(xrLabelCategories, options, false);
            ReportUtils.SetControlOptions(xrLabelCreated, options, false);

            // Change label font for details
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);

            ReportUtils.SetControlOptions(xrDataTask, options, false);
            ReportUtils.SetControlOptions(xrDataDue, options, true);
            ReportUtils.SetControlOptions(xrDataOwner, options, false);
            ReportUtils.SetControlOptions(xrDataCategories, options, false);
            ReportUtils.SetControlOptions(xrDataCreated, options, false);

            // Widths should all be the same
            xrLineTitle.Width  = width;
            xrLineGroup.Width  = width;
            xrLineTask.Width   = width;
            xrLineFooter.Width = width;

            // Size fields
            var smallGap       = 5;
            // Subtracting three gaps leaves room for the gaps after complete, after priority and
            // before due. Example: width 786, complete 30, priority 84 gives 786 - 30 - 84 - 15 =
            // 657.
            var totalDataWidth = width - xrDataComplete.Width - xrDataPriority.Width - (smallGap * 3);

            // Priority field
            xrDataPriority.Left = xrDataComplete.Right + smallGap;

            // Task field (and label)
            xrDataTask.Left  = xrDataPriority.Right + smallGap;
            xrDataTask.Width = totalDataWidth;

            if (_incDueDate)
            {
                // This reserves the due column. Continuing the example, 657 - (120 + 5) = 532, so
                // with complete at 0 the task column starts at 124 and due starts at 661.
                xrDataTask.Width -= (xrDataDue.Width + smallGap);
            }

            // The header label shares the task column's left and width, so xrLabelTask.Right
            // equals xrDataTask.Right and both due controls line up.
            xrLabelTask.Left  = xrDataTask.Left;
            xrLabelTask.Width = xrDataTask.Width;

            // Due date field (and label)
            xrLabelDue.Left = xrLabelTask.Right + smallGap;
            xrDataDue.Left  = xrDataTask.Right + smallGap;

            // Owner field (and label)
            xrLabelOwner.Left  = xrDataTask.Left;
            xrDataOwner.Left   = xrLabelOwner.Right + smallGap;
            // The owner value fills the rest of the task column after its label, for example 532 -
            // 18 - 5 = 509.
            xrDataOwner.Width  = xrDataTask.Width - xrLabelOwner.Width - smallGap;

            // Category and Created fields (and labels)
            xrLabelCategories.Left = xrDataTask.Left;
            xrDataCategories.Left  = xrLabelCategories.Right + smallGap;
            xrDataCategories.Width = xrDataTask.Width - xrLabelCategories.Width - smallGap;
            xrLabelCreated.Left    = xrDataTask.Left;
            xrDataCreated.Left     = xrLabelCreated.Right + smallGap;
            xrDataCreated.Width    = xrDataTask.Width - xrLabelCreated.Width - smallGap;

            // Excluded labels are blanked rather than removed, so the detail layout keeps its
            // positions. Only the due controls are removed.
            xrLabelDue.Text        = _incDueDate ? xrLabelDue.Text : string.Empty;
            xrLabelOwner.Text      = _incOwner ? xrLabelOwner.Text : string.Empty;
            xrLabelCategories.Text = _incCategories ? xrLabelCategories.Text : string.Empty;
            xrLabelCreated.Text    = _incCreateDate ? xrLabelCreated.Text : string.Empty;

            // Remove field(s) if we need to	
            if (!_incDueDate)
            {
                // This runs after layout, so the task column has already given up the due column's
                // space.
                GroupHeader1.Controls.Remove(xrLabelDue);
                Detail.Controls.Remove(xrDataDue);
            }
        }

        #endregion


        private void xrDataPriority_BeforePrint(object sender, PrintEventArgs e)
        {
            var pictureBox = sender as XRPictureBox;

            if (pictureBox != null)
            {
                // Tag comes from the priority binding. If the value is not a string, priority is
                // null and no image is set.
                string priority = pictureBox.Tag as string;

                // Only "0", "1" and "2" map to the high, medium and low icons. Any other value
                // leaves the image unchanged.
                if ("0" == priority)
                {
                    pictureBox.Image = GlobalResources.priority_high;
                }
                else if ("1" == priority)
                {
                    pictureBox.Image = GlobalResources.priority_medium;
                }
                else if ("2" == priority)
                {
                    pictureBox.Image = GlobalResources.priority_low;
                }
            }
        }

        /// <summary>
        /// The binding has already filled Text with the due date. Here it is cleared when due dates
        /// are excluded.
        /// </summary>
        private void xrDataDue_BeforePrint(object sender, PrintEventArgs e)
        {
            ((XRLabel) sender).Text = _incDueDate ? ((XRLabel) sender).Text : string.Empty;
        }

        /// <summary>
        /// This handler is attached to xrDataOwner, whose Tag is bound to the owner column. Text is
        /// copied from Tag and becomes null if Tag is not a string.
        /// </summary>
        private void xrLabelOwner_BeforePrint(object sender, PrintEventArgs e)
        {
            ((XRLabel) sender).Text = _incOwner ? ((XRLabel) sender).Tag as string : string.Empty;
        }

        /// <summary>
        /// Categories follow the same Tag-to-Text pattern, gated by the category flag.
        /// </summary>
        private void xrDataCategories_BeforePrint(object sender, PrintEventArgs e)
        {
            ((XRLabel) sender).Text = _incCategories ? ((XRLabel) sender).Tag as string : string.Empty;
        }
        /// <summary>
        /// The create date arrives through Tag and is shown only when create dates are included.
        /// </summary>
        private void xrDataCreated_BeforePrint(object sender, PrintEventArgs e)
        {
            ((XRLabel) sender).Text = _incCreateDate ? ((XRLabel) sender).Tag as string : string.Empty;
        }
        
    }
}
