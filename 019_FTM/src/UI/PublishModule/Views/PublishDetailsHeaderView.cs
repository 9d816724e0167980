/*
 * Header strip of the publish preview that shows and edits the zoom, poster page breaks and smart
 * snapping, and displays the page count, paper size and chart size. User edits go from control
 * event handlers to the presenter, which writes them into the chart options. Values coming back
 * from the presenter are pushed into the controls through the internal setters. The shared
 * notifyPresenter flag, lowered by a Suspender, lets a zoom update made by code skip calling the
 * presenter. The fit-to-view button bypasses the presenter and publishes a global event-broker
 * topic instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ChartOptions;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule.Views
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsHeaderView : UserControl, IPublishDetailsHeaderView
    {
        /// <summary>
        /// Set only through the injected Presenter property; the handlers below assume injection
        /// has already happened.
        /// </summary>
        private PublishDetailsHeaderViewPresenter _presenter;
        /// <summary>
        /// When false, the next zoom text update is shown but not forwarded to the presenter;
        /// ComoboBoxZoomUpdated sets it back to true every time it runs.
        /// </summary>
        protected bool notifyPresenter = true;

        public PublishDetailsHeaderView()
        {
            InitializeComponent();
            this.buttonFitToView.Image = GlobalResources.ImageFitToScreen;
            this.buttonActualSize.Image = GlobalResources.ImageActualSize;            
        }

        /// <summary>
        /// Scope object for the presenter's echo updates: construction lowers notifyPresenter and
        /// Dispose raises it, so code inside a using block can write the zoom box without that
        /// write being sent back as a user edit.
        /// </summary>
        public class Suspender : IDisposable
        {
            protected PublishDetailsHeaderView view;

            public Suspender(PublishDetailsHeaderView view)
            {
                this.view = view;
                this.view.notifyPresenter = false;
            }

            public void Dispose()
            {
                this.view.notifyPresenter = true;
            }
        }

        public Suspender CreateSuspender()
        {
            return new Suspender(this);
        }

        /// <summary>
        /// ObjectBuilder creates a new presenter for this view. The setter links the presenter
        /// back, and that link pushes the presenter's current chart options into the controls, or
        /// changes nothing if it has none yet.
        /// </summary>
        [CreateNew]
        public PublishDetailsHeaderViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Settings colors replace the designer colors here, before the presenter is told the view
        /// is ready.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.BackColor = FTM.Shared.Settings.Default.BackgroundPanel;
            this.bottomBorder.BackColor = FTM.Shared.Settings.Default.GrayTextColor;
            if (_presenter != null)
            {
                _presenter.OnViewReady();
            }
        }

        public void SetZoom(float scaleFactor)
        {
            // Converts a scale factor to a whole percent, e.g. 0.75 → 75 → "75%". The presenter
            // works in factors, while the box shows percents.
            int scalePercent = (int)(Math.Round(scaleFactor * 100));
            this.comboBoxZoom.Text = String.Format("{0}%", scalePercent.ToString());
        }        

        private void comboBoxZoom_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ComoboBoxZoomUpdated(comboBoxZoom.Text);
            }
        }

        private void comboBoxZoom_Leave(object sender, EventArgs e)
        {
            ComoboBoxZoomUpdated(comboBoxZoom.Text);
        }

        /// <summary>
        /// Parses the typed or chosen text, clamps it to 1–1000 and sends it as a factor. The '%'
        /// becomes a space, so "150%" parses as 150 and is sent as 1.5; "2000%" is clamped to 1000
        /// and sent as 10.0.
        /// </summary>
        private void ComoboBoxZoomUpdated(string text)
        {
            float percent = 100.0F;
            String comboText = text;
            comboText = comboText.Replace('%', ' ');

            try
            {                
                percent = (float)(Convert.ToDecimal(comboText));
                if (percent < 1)
                {
                    percent = 1;
                }
                else if (percent > 1000)
                {
                    percent = 1000;
                }
            }
            catch (Exception)
            {
                // For text that cannot be parsed, the SelectedValue is used when there is one.
                // Otherwise the box is reset to "100" while percent keeps its starting 100, so
                // "abc" sends 1.0.
                if (comboBoxZoom.SelectedValue != null)
                {
                    this.comboBoxZoom.Text = comboBoxZoom.SelectedValue.ToString();
                    comboText = comboBoxZoom.Text;
                    comboText = comboText.Replace('%', ' ');
                    percent = (float)(Convert.ToDecimal(comboText));
                }
                else
                {
                    this.comboBoxZoom.Text = "100";
                }
            }
            
            // Inside a Suspender the value is only displayed; either way the flag is raised again
            // afterwards.
            if (notifyPresenter)
            {
                percent /= 100;
                _presenter.SetZoom(percent);
            }
            notifyPresenter = true;
        }

        /// <summary>
        /// Reads the chosen item's own text rather than comboBoxZoom.Text. Index -1 means no list
        /// item is selected, so nothing is sent.
        /// </summary>
        private void comboBoxZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxZoom.SelectedIndex != -1)
            {
                String text = comboBoxZoom.Items[comboBoxZoom.SelectedIndex].ToString();
                ComoboBoxZoomUpdated(text);
            }
        }        
        
        private void buttonActualSize_Click(object sender, EventArgs e)
        {
            // Actual size is a factor of 1; if the zoom changes, the presenter echoes "100%" into
            // the box.
            _presenter.SetZoom(1);
        }

        private void buttonFitToView_Click(object sender, EventArgs e)
        {                                          
            PublishFitPagesToView();
        }

        /// <summary>
        /// Published on the global broker so that subscribers elsewhere fit the pages; the event
        /// arguments are passed as null.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsHeaderView/FitPagesToView", PublicationScope.Global)]
        public event EventHandler<EventArgs> FitPagesToViewEvent;

        private void PublishFitPagesToView()
        {            
            if (FitPagesToViewEvent != null)
            {
                FitPagesToViewEvent(this, null);
            }
        }

        internal  void SetPageCount(int p)        
        {
            labelPageCountNumber.Text = p.ToString();
        }

        /// <summary>
        /// Sizes arrive in inches and are converted only for metric regions. The "0.##" format
        /// keeps up to two decimals, so 8.5 x 11 shows as "8.5 x 11" and 8.267 as "8.27".
        /// </summary>
        internal void SetPaperSize(SizeF paperSize)
        {
            if (RegionInfo.CurrentRegion.IsMetric)
            {
                paperSize = UnitConversionUtil.InchesToCentimeters(paperSize);
            }

            labelPaperSize.Text = string.Format("{0:0.##} x {1:0.##}", paperSize.Width, paperSize.Height);
        }

        internal void SetChartSize(SizeF chartSize)
        {
            if (RegionInfo.CurrentRegion.IsMetric)
            {
                chartSize = UnitConversionUtil.InchesToCentimeters(chartSize);
            }

            labelChartSize.Text = string.Format("{0:0.##} x {1:0.##}", chartSize.Width, chartSize.Height);
        }

        /// <summary>
        /// Pushes all options into the controls in one pass; null options leave the controls
        /// unchanged. Setting a checkbox here can fire its CheckedChanged handler, which calls back
        /// into the presenter; the presenter ignores values equal to those the options already
        /// hold.
        /// </summary>
        internal void SetUIElements(BasicChartOptions chartOptions)
        {
            if (chartOptions != null)
            {
                SetZoom(chartOptions.Zoom.Width);
                SetPaperSize(chartOptions.ChartPrintDocument.PaperSizeInInches);
                SetPosterPageBreaks(chartOptions.PosterPageBreaks);
                LayoutChanged(chartOptions);
                SetSmartSnapping(chartOptions.AllowSmartSnapping);
                SetSmartSnappingDim(chartOptions.DimSmartSnappingCheckbox);

                ChartReportType chartReportType = chartOptions.ChartReportType;

                // Whatever snapping values were just applied, the snapping checkbox ends up hidden
                // and the options' AllowSmartSnapping is forced to false.
                DisableSnappingCheckbox();

                chartOptions.AllowSmartSnapping = false;
                    
            }
        }
        
        internal void SetPosterPageBreaks(bool posterPageBreaks)
        {
            this.checkBox_PosterBageBreaks.Checked = posterPageBreaks;
        }

        internal void DisableSnappingCheckbox()
        {
            this.checkBox_smartSnapping.Visible = false;
        }

        internal void EnableSnappingCheckbox()
        {
            this.checkBox_smartSnapping.Visible = true;
        }

        internal void SetSmartSnappingDim(bool dimSmartSnapping)
        {
            this.checkBox_smartSnapping.Enabled = !dimSmartSnapping;
        }

        internal void SetSmartSnapping(bool allowSmartSnapping)
        {
            this.checkBox_smartSnapping.Checked = allowSmartSnapping;
        }

        private void checkBox_smartSnapping_CheckedChanged(object sender, EventArgs e)
        {
            _presenter.SetSmartSnapping(this.checkBox_smartSnapping.Checked);
        }

        /// <summary>
        /// Image 0 is the page-breaks picture and image 1 the continuous one, matching the key
        /// names in the designer's image list.
        /// </summary>
        private void checkBox_PosterBageBreaks_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBox_PosterBageBreaks.Checked)
                this.checkBox_PosterBageBreaks.ImageIndex = 0;
            else
                this.checkBox_PosterBageBreaks.ImageIndex = 1;

            _presenter.SetPosterPageBreaks(this.checkBox_PosterBageBreaks.Checked);
        }

        /// <summary>
        /// The tooltip names the action a click would take: hide the breaks while checked, show
        /// them while unchecked.
        /// </summary>
        private void checkBox_PosterBageBreaks_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.checkBox_PosterBageBreaks.Checked)
                this.toolTip1.SetToolTip(this.checkBox_PosterBageBreaks, GlobalStrings.HidePageBreaks);
            else
                this.toolTip1.SetToolTip(this.checkBox_PosterBageBreaks, GlobalStrings.ShowPageBreaks);
        }

        /// <summary>
        /// Only the poster layout shows and enables the page-break toggle; every other layout hides
        /// and disables it.
        /// </summary>
        internal void LayoutChanged(BaseChartOptions chartOptions)
        {
            if (chartOptions.Layout == ChartLayoutTypes.Poster)
            {
                this.checkBox_PosterBageBreaks.Visible = true;
                this.checkBox_PosterBageBreaks.Enabled = true;
            }
            else
            {
                this.checkBox_PosterBageBreaks.Visible = false;
                this.checkBox_PosterBageBreaks.Enabled = false;
            }
        }
    }
}
