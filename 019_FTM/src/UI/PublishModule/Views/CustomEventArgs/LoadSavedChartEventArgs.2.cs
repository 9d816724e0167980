/*
 * Carries one IPublication to event handlers. The constructor sets it, and the getter-only
 * Publication property exposes it; only subclasses can reach the protected field.
 */
using System;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.PublicationOptions;
using FTM.UI.PublishModule.Views.Dialogs;


namespace FTM.UI.PublishModule.Views.CustomEventArgs
{
	public class LoadSavedChartEventArgs : EventArgs
	{
		protected IPublication publication;

		public LoadSavedChartEventArgs(IPublication publication)
		{
			this.publication = publication;
		}

		public IPublication Publication
		{
			get {return this.publication;}
		}
	}
}
