using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Models.Reports
{
    public partial class AncestorReportDataProvider
    {
        /// <summary>
        /// An ancestor's entry: the same full entry as the root's, written as a parent, with the
        /// ancestor's families and their children unless the report leaves children out.
        /// </summary>
        private AncestorReportData GenerateDataForAncestor(PRDirectedGraph<AncestorPerson>.GraphNode node)
        {
            AncestorReportData reportData = GenerateCompleteDataForPerson(node.Value.Person, false);
            if (!(_reportOptions is AncestorReportOptions ancestorOptions && ancestorOptions.ExcludeChildren))
            {
                reportData.ParentChildrenInformation = GenerateParentChildrenInformation(node, null);
            }
            return reportData;
        }
    }
}
