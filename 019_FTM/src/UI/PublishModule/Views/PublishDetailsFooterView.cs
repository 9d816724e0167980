/*
 * Shows a footer strip of three bordered panels holding the page count, the paper size and the
 * chart size. Its presenter is injected through the Presenter setter and is told when the control
 * loads. The presenter then fills in the values through the internal Set methods. Sizes arrive in
 * inches, are converted to centimetres when the current region is metric, and are shown with at
 * most two decimals. A Suspender turns the notifyPresenter flag off for the length of a using
 * block.
 */
namespace FTM.UI.PublishModule.Views
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Microsoft.Practices.CompositeUI.SmartParts;
	using Microsoft.Practices.ObjectBuilder;
	using FTM.UI.Common;
	using FTM.Charting.Shared.Drawing;
	using System.Globalization;

	/// <summary>
	/// Summary for PublishDetailsFooterView.
	/// </summary>
	[ToolboxItem(false) , SmartPart]
	public class PublishDetailsFooterView : System.Windows.Forms.UserControl, IPublishDetailsFooterView
    {
        #region Private Instance Variables
        PublishDetailsFooterViewPresenter _presenter;
        private Label labelPages;
        private Label labelPageCountNumber;
        private ToolTip toolTip1;
        private Panel panel1;
        private Panel panel2;
        private Label labelPaperSize;
        private Label labelSize;
        private Panel panel3;
        private Label labelChartSize;
        private Label labelForChartSize;
        /// <summary>
        /// Set to false while a Suspender is alive and back to true when it is disposed.
        /// </summary>
        protected bool notifyPresenter = true;

        #endregion Private Instance Variables

        #region Constructors and Destructor
        public PublishDetailsFooterView()
		{
            InitializeComponent();
        }

        /// <summary>
        /// Meant for a using block: notifyPresenter stays false until the returned object is
        /// disposed.
        /// </summary>
        public Suspender CreateSuspender()
        {
            return new Suspender(this);
        }

        /// <summary>
        /// The Suspender keeps no count, so disposing any one of them sets the flag back to true
        /// even if another is still alive.
        /// </summary>
        public class Suspender : IDisposable
        {
            protected PublishDetailsFooterView view;
            public Suspender(PublishDetailsFooterView view)
            {
                this.view = view;
                view.notifyPresenter = false;
            }

            public void Dispose()
            {
                view.notifyPresenter = true;
            }
        }
        #endregion Constructors and Destructor

        #region Public Accessors
        [CreateNew]
		public PublishDetailsFooterViewPresenter Presenter
		{
			set
			{
                _presenter = value;
				_presenter.View = this;
			}
		}
        #endregion Public Accessors
        #region System Overridden Methods

        /// <summary>
        /// The presenter is told the view is ready once the control loads; the null check covers a
        /// view that was built without injection.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            if (_presenter != null)
                _presenter.OnViewReady();
        }
        #endregion System Overridden Methods

        #region IPublishDetailsFooterView Interface Methods
        #endregion IPublishDetailsFooterView Interface Methods       

        #region Protected and Private Methods
        internal void SetPageCount(int p)
        {
            // Formatted with the current culture and no unit or label; labelPages supplies the
            // caption.
            labelPageCountNumber.Text = p.ToString();
        }
        internal void SetPaperSize(SizeF paperSize)
        {
            // The region decides the unit, and no unit suffix is added. For example, 8.5 x 11 in
            // gives "8.5 X 11", or "21.59 X 27.94" in a metric region.
            bool isMetric = RegionInfo.CurrentRegion.IsMetric;
            if (isMetric)
                paperSize = UnitConversionUtil.InchesToCentimeters(paperSize);
            
            // The "0.##" format drops trailing zeros and rounds to two decimals.
            labelPaperSize.Text = string.Format("{0:0.##} X {1:0.##}", paperSize.Width, paperSize.Height);
        }

        /// <summary>
        /// sets size of chart on target media - in lower right corner of view
        /// </summary>
        internal void SetChartSize(SizeF chartSize)
        {
            // Same unit rule as the paper size. For example, 10 x 7.5 in shows as "10 X 7.5", or
            // as "25.4 X 19.05" when metric.
            bool isMetric = RegionInfo.CurrentRegion.IsMetric;
            if (isMetric)
                chartSize = UnitConversionUtil.InchesToCentimeters(chartSize);

            labelChartSize.Text = string.Format("{0:0.##} X {1:0.##}", chartSize.Width, chartSize.Height);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			// The presenter and components are disposed only on an explicit Dispose.
			if (disposing)
			{
				if (this._presenter != null)
					this._presenter.Dispose();
                if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion Protected and Private Methods

        #region Event Handlers
        #endregion Event Handlers

        #region Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsFooterView));
            this.labelPages = new System.Windows.Forms.Label();
            this.labelPageCountNumber = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelPaperSize = new System.Windows.Forms.Label();
            this.labelSize = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelChartSize = new System.Windows.Forms.Label();
            this.labelForChartSize = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelPages
            // 
            resources.ApplyResources(this.labelPages, "labelPages");
            this.labelPages.Name = "labelPages";
            // 
            // labelPageCountNumber
            // 
            resources.ApplyResources(this.labelPageCountNumber, "labelPageCountNumber");
            this.labelPageCountNumber.Name = "labelPageCountNumber";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labelPageCountNumber);
            this.panel1.Controls.Add(this.labelPages);
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.labelPaperSize);
            this.panel2.Controls.Add(this.labelSize);
            this.panel2.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // labelPaperSize
            // 
            resources.ApplyResources(this.labelPaperSize, "labelPaperSize");
            this.labelPaperSize.Name = "labelPaperSize";
            // 
            // labelSize
            // 
            resources.ApplyResources(this.labelSize, "labelSize");
            this.labelSize.Name = "labelSize";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.labelChartSize);
            this.panel3.Controls.Add(this.labelForChartSize);
            this.panel3.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // labelChartSize
            // 
            resources.ApplyResources(this.labelChartSize, "labelChartSize");
            this.labelChartSize.Name = "labelChartSize";
            // 
            // labelForChartSize
            // 
            resources.ApplyResources(this.labelForChartSize, "labelForChartSize");
            this.labelForChartSize.Name = "labelForChartSize";
            // 
            // PublishDetailsFooterView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(228)))), ((int)(((byte)(208)))));
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "PublishDetailsFooterView";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Designer generated code
    }
}
