/*
 * Contract for the chart preview, built on IGraphicsGenerator. It exposes the current
 * PublishMetaChart, its pages and its gadget sack, and raises events around gadget loading and
 * unloading. GadgetsAreLoaded and GadgetsLoadedMessageId report the loaded state. Other members
 * reload at a ChartStateLevel, publish page and chart-change information, and apply layout actions
 * such as centering, avoiding page breaks and spacing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Controls;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    
    public interface IPublishDetailsPreviewView : IGraphicsGenerator
    {
        event GadgetsLoadingEventHandler GadgetsLoadingEventHandler;
        event GadgetsLoadedEventHandler GadgetsLoadedEventHandler;
        event GadgetsUnloadingEventHandler GadgetsUnloadingEventHandler;
        event GadgetsUnloadedEventHandler GadgetsUnloadedEventHandler;
        PublishMetaChart MetaChart { get; }
        /// <summary>
        /// This property is write-only, so options can be pushed in but not read back through this
        /// interface.
        /// </summary>
        BasicChartOptions ChartOptions { set; }
        bool IsActive();
        void ReLoad(ChartStateLevel chartStateLevel, Keys keys);

        List<Page> Pages { get; }

        GadgetSack Gadgets { get; }
        bool GadgetsAreLoaded { get; }
        long GadgetsLoadedMessageId { get; }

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
