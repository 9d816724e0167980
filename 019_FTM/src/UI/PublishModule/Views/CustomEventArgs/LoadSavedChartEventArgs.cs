/*
 * Event data carrying the IPublication chosen for loading; the constructor stores it in a
 * protected field and the read-only Publication property returns it unchanged.
 */
using System;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.CustomEventArgs
{
    public class LoadSavedChartEventArgs : System.EventArgs
    {
        protected IPublication publication;

        public LoadSavedChartEventArgs(IPublication publication)
        {
            this.publication = publication;
        }

        public IPublication Publication
        {
            get { return this.publication; }
        }

    }
}
