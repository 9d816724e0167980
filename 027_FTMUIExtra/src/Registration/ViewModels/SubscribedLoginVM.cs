/*
 * LoginVM variant with the same constructor, whose Hide override does nothing instead of running
 * the base behaviour.
 */
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.Registration.ViewModels
{
	public class SubscribedLoginVM : LoginVM
	{
		public SubscribedLoginVM(IRegistrationSharedContext c, WorkItem workItem)
			: base(c, workItem)
		{
		}

		public override void Hide()
		{
		}
	}
}
