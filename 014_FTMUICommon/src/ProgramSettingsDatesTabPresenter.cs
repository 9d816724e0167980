/*
 * Presenter for a dates settings tab that lets same-assembly callers announce, through a global
 * event-broker topic, that date format output has changed.
 */
using System;

using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.Common
{
	public class ProgramSettingsDatesTabPresenter : Presenter<IProgramSettingsDatesTab>
	{
		[EventPublication("DateFormatOutputUpdated", PublicationScope.Global)]
		public event EventHandler<EventArgs> DateFormatOutputUpdated;

		public ProgramSettingsDatesTabPresenter()
		{
		    
		}

	    internal void PublishDateFormatOutputUpdate()
	    {
	        // Subscribers receive null rather than EventArgs.Empty, so handlers must not read the
	        // argument.
	        OnDateFormatOutputUpdated(null);
	    }

        protected virtual void OnDateFormatOutputUpdated(EventArgs eventArgs)
        {
            // Without subscribers the delegate is null, and invoking it would throw.
            if (this.DateFormatOutputUpdated != null)
            {
                this.DateFormatOutputUpdated(this, eventArgs);
            }
        }
	}
}
