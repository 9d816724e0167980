using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Charting.Shared.Models;

using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// This class remembers the different chart options for the various
    /// available chart types.  Since the chart options object doesn't 
    /// need a CUI WorkItem except when the various wizard tabs are
    /// accessed, the Workitem property is excluded from
    /// the GetXml() method, and it is has non-empty content, it will
    /// supersede the applicable field within the chart options.
    /// </summary>
    public class ChartOptionsManager : IDisposable
    {
        #region protected data members
        /// <summary>
        /// A private dictionary that contains the Basic chart options, correctly subclassed
        /// to the appropriate chart type.
        /// </summary>
        protected Dictionary<FTM.Charting.Shared.Models.ChartReportType, BasicChartOptions> chartOptionsDict;

        /// <summary>
        /// The current selected chart type option and its chart type
        /// </summary>
        protected ChartReportType selectedChartType = ChartReportType.FamilyChart;

        /// <summary>
        /// Keep the workitem here.
        /// </summary>
        protected WorkItem workItem;

        /// <summary>
        /// Chart options that are added after initialization, and are
        /// therefore not managed.  These need to be excluded from the
        /// centralized call to Dispose.
        /// </summary>
        protected List<BasicChartOptions> nonManagedChartOptions = new List<BasicChartOptions>();
        #endregion protected data members

        #region constructors
        /// <summary>
        /// This will initialize our internal dictionary.
        /// </summary>
        public ChartOptionsManager()
        {
            chartOptionsDict = new Dictionary<ChartReportType, BasicChartOptions>();
        }
        #endregion constructors

        #region public methods
        /// <summary>
        /// This will retrieve the Chart options associated with a chart type parameter.
        /// </summary>
        /// <param name="chartType">Chart type to retrieve.</param>
        /// <returns>Chart Options associated with the chart type provided.  Null, if the value of the parameter is outside the range of this class.</returns>
        public BasicChartOptions Get(ChartReportType chartType)
        {
            BasicChartOptions opts = null;

            // An unknown chart type is created on first request and cached, so it is never null
            // here.
            if (chartOptionsDict.ContainsKey(chartType))
            {
                opts = chartOptionsDict[chartType];
            }
            else
            {
                opts = GenerateChartOptions(chartType);
                chartOptionsDict.Add(chartType, opts);
            }

            return opts;
        }

        /// <summary>
        /// Generates the specified ChartOptions from the supplied parameter.
        /// </summary>
        /// <param name="chartType">Type to create</param>
        /// <returns>
        /// Options based on chart type.
        /// </returns>
        private BasicChartOptions GenerateChartOptions(ChartReportType chartType)
        {
            BasicChartOptions basicChartOptions = BasicChartOptions.GenerateChartOptions(chartType, false);
            // New options take the current work item; a later WorkItem assignment updates all
            // cached ones.
            basicChartOptions.WorkItem = this.workItem;
            return basicChartOptions;
        }
        #endregion public methods

        #region public properties
        /// <summary>
        /// Returns the ChartOptions for the currently selected chart type.
        /// </summary>
        public BasicChartOptions SelectedItem
        {
            get
            {
                return Get(selectedChartType);
            }
        }

        /// <summary>
        /// This property retrieves and sets the currently selected chart type.
        /// </summary>
        public ChartReportType SelectedType
        {
            get
            {
                return selectedChartType;
            }
            set
            {
                selectedChartType = value;
            }
        }

        /// <summary>
        /// This property is used to push a WorkItem against the dictionary of options.
        /// </summary>
        public WorkItem WorkItem
        {
            set
            {
                workItem = value;
                // Pushes the work item into every cached options object; types created later pick
                // it up in GenerateChartOptions.
                foreach (ChartReportType cType in chartOptionsDict.Keys)
                {
                    chartOptionsDict[cType].WorkItem = workItem;
                }
            }
        }
        #endregion public properties

        #region public methods
        /// <summary>
        /// Adds a chart options to the Options Manager collection.
        /// </summary>
        /// <param name="chartOptions">Item to add.  This will override an existing value for a chart type if necessary.</param>
        public void Add(BasicChartOptions chartOptions)
        {
            // An existing entry for the same type is replaced without being disposed.
            if (chartOptionsDict.ContainsKey(chartOptions.ChartReportType))
            {
                chartOptionsDict[chartOptions.ChartReportType] = chartOptions;
            }
            else
            {
                chartOptionsDict.Add(chartOptions.ChartReportType, chartOptions);
            }
            // Added options are owned by the caller, so Dispose skips them.
            nonManagedChartOptions.Add(chartOptions);
        }
        #endregion public methods

        #region IDisposable Members
        /// <summary>Dispose of memory here before exiting.</summary>
        public void Dispose()
        {
            foreach (ChartReportType rType in chartOptionsDict.Keys)
            {
                // Only options created by this manager are disposed; ones passed to Add are left
                // for their owner.
                if (!nonManagedChartOptions.Contains(chartOptionsDict[rType]))
                {
                    chartOptionsDict[rType].Dispose();
                }
            }
            // Clear also drops entries for added options without disposing them.
            chartOptionsDict.Clear();
            workItem = null;
        }
        #endregion
    }
}
