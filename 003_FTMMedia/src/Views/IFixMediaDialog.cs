/*
 * Dialog with one repair action and a close that takes an optional message.
 */
namespace FTM.Media.Views
{
	public interface IFixMediaDialog
	{
		void FixScrewedUpMedia();
		void CloseDialog(string message = "");
	}
}
