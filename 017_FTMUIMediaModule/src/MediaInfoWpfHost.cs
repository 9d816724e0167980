/*
 * Hosts MediaInfoView with its MediaInfoVM as a SmartPart, exposing the view model's sound-spot
 * flag as ShowAwSpots.
 */
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.MediaModule;

[SmartPart]
public class MediaInfoWpfHost :
	FTM.Shared.Controls.WPFUtils.WpfHostWrapper<MediaInfoView, MediaInfoVM>
{
	public MediaInfoWpfHost(MediaInfoVM vm) : base(vm) { }
		
	public bool ShowAwSpots 
	{
		get => base.ViewModel.ShowAwSoundSpots;
		set => base.ViewModel.ShowAwSoundSpots = value;
	}
}
