/*
 * Holds the media-errors report setting IncludeMediaWithoutErrors on top of the shared report
 * context. Assigning a different value calls InvalidateItems, while assigning the current value
 * does nothing.
 */
using FTM.UI.PublishModule;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaErrors
{
    public class MediaErrorsContext : BaseReportContext
    {
        #region ContextProperty IncludeMediaWithoutErrors
        private bool _includeMediaWithoutErrors;
        public bool IncludeMediaWithoutErrors
        {
            get
            {
                return _includeMediaWithoutErrors;
            }
            set
            {
                if (_includeMediaWithoutErrors == value)
                    return;
                _includeMediaWithoutErrors = value;
                this.InvalidateItems();
            }
        }
        #endregion

        public MediaErrorsContext(IDataService ds) : base(ds) { }
    }
}
