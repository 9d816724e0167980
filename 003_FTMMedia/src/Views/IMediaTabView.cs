/*
 * Media tab view extending the owned-media view. It has options for duplicates, all media and an
 * empty-state title and text, plus flag sets choosing context menu and toolstrip entries.
 * DisplayMedia shows a container, deep and distinct by default.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	public interface IMediaTabView : IOwnedMediaView
	{
		bool AllowDuplicates { get; set; }
		bool GetAllMedia { get; set; }
		bool ShowNoMedia { get; set; }
		string NoMediaTitle { get; set; }
		string NoMediaText { get; set; }
		MenuOptions ContextMenuOptions { get; set; }
		ToolstripOptions ToolstripMenuOptions { get; set; }

		void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged settings);
		void DisplayMedia(IMediaContainer container, bool clearSelection, bool deep = true, bool distinct = true);
		void UpdateView();
		void UpdateMediaOrder();
		void UpdateThumbnailSize(MediaSize size);
	}
}
