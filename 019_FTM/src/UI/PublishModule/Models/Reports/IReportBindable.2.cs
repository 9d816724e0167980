using System;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Defines an interface that allow report data  to be bound to the report. 
    /// Should be implemented by all report data objects for all reports.
    /// It is up to the implementer on how the binding is implemented. 
    /// </summary>
    public interface IReportBindable
    {
        /// <summary>  
        /// Data source with which the report data is associated. 
        /// </summary>
        Object DataSource { get; }
        /// <summary>
        /// Generate report data. The token is optional; callers that pass nothing get a run that
        /// cannot be cancelled.
        /// </summary>
        void GenerateData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <summary>
        /// Set up any saved elements for this report (i.e. update on load).
        /// </summary>
        void SetupSavedElements();
    }
}
