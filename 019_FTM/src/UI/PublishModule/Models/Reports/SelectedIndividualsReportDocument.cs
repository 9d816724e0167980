/*
 * Declares an abstract base for reports built over a chosen set of individuals, adding only a
 * constructor to BaseReportDocument, plus a ConcurrentDictionary helper.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.Reports
{
    public abstract class SelectedIndividualsReportDocument : BaseReportDocument
    {
        protected SelectedIndividualsReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
        }
    }

    static class ExtensionMethods
    {
        /// <summary>
        /// Inserts the key or replaces its value outright; the update delegate ignores the old
        /// value.
        /// </summary>
        public static void AddOrUpdate<TKey, TValue>(this System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
        }
    }

}
