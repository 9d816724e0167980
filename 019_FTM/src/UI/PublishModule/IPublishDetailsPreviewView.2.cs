/*
 * Chart preview view contract, also an IGraphicsGenerator: it exposes the meta chart, pages and
 * gadgets, takes chart options, and reloads at a chart state level with the pressed keys. Four
 * events bracket gadget loading and unloading, beside a loaded flag and a message id.
 * PublishMessageFlags, a bit set, sits below.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Views;

namespace FTM.UI.PublishModule
{
    public interface IPublishDetailsPreviewView : IGraphicsGenerator
    {
        PublishMetaChart MetaChart { get; }
        BasicChartOptions ChartOptions { set; }
        bool IsActive();
        void ReLoad(ChartStateLevel chartStateLevel, Keys keys);
        List<Page> Pages { get; }
        GadgetSack Gadgets { get; }
        bool GadgetsAreLoaded { get; }
        long GadgetsLoadedMessageId { get; }

        event GadgetsLoadingEventHandler GadgetsLoadingEventHandler;

        event GadgetsLoadedEventHandler GadgetsLoadedEventHandler;

        event GadgetsUnloadingEventHandler GadgetsUnloadingEventHandler;

        event GadgetsUnloadedEventHandler GadgetsUnloadedEventHandler;

        /// <summary>
        /// PublishPageInformation
        /// </summary>
        void PublishPageInformation();

        void PublishChartChanged();

        void StartWaitCursor();

        void UseDefaultCursor();

        void ResetPanel();

        void CenterCharts();

        void AvoidPageBreaks();

        void SpacingChanged();
    }
}

namespace FTM.UI.PublishModule.Models
{
    /// <summary>
    /// Members are distinct bits, so they combine with |: GENERATE_TITLE | RELOAD_CHART_DATA is
    /// 0x01 | 0x04 = 0x05. Test a flag with a mask, since HasFlag(NONE) is always true.
    /// </summary>
    [System.Flags]
    public enum PublishMessageFlags
    {
        NONE = 0,
        GENERATE_TITLE = 0x01,
        REGENERATE_CHART = 0x02,
        RELOAD_CHART_DATA = 0x04,
        RELOAD_ALL_DATA = 0x8000
    }
}
