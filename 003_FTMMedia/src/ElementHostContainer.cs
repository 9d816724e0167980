using FTM.Shared;
using System.Windows;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Commands;
using System.Windows.Forms;

namespace FTM.Media
{
	/// <summary>
	/// Container for the ElementHost control needed to display a view defined in WPF.
	/// </summary>
	public interface IElementHostContainer
	{
		/// <summary>
		/// Places a WPF element inside the Windows Forms UI, and removes it again.
		/// </summary>
		void ShowElementHost(UIElement child);
		void HideElementHost();
	}

	public interface IMediaViewerHost : IElementHostContainer
	{
		MediaViewerHostResponse ApproveChanges(IMedia media, FTMCommand mediaChangesCommand);
	}

	/// <summary>
	/// The host's answer to a pending media change command.
	/// </summary>
	public enum MediaViewerHostResponse
	{
		Decline,
		Approve,
		TakeOwnership
	}
	
}
