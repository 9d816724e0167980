/*
 * Contract for a report edit view that can be activated or deactivated and that loads a saved
 * report from a publication or from XML.
 */
using System;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Controls
{
    internal interface IPublishDetailsEditReportView
    {
        void Activate();
        void Deactivate();
        void LoadSavedReport(IPublication publication);
        void LoadSavedReport(String xml);
        bool Initializing { get; set; }
    }
}
