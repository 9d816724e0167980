/*
 * Contract for report data that is generated, cancellably by token, then exposed through
 * DataSource.
 */
using System.Threading;

namespace FTM.UI.PublishModule.Models.Reports {
    
    public interface IReportBindable {
        object DataSource { get; }
        void GenerateData(CancellationToken cancellationToken = default(CancellationToken));
        void SetupSavedElements();
    }
}
