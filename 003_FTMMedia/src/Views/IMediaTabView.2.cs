/*
 * Contract for a media tab view, plus the enums that configure media views: flag sets for context
 * menu and toolstrip entries, thumbnail sizes, sort and filter modes, and the copy-or-link choice.
 */
using System;
using TaldaTor.Shared.Interfaces;
using System.ComponentModel;
using FTM.Data.Sort;
using FTM.UI.Common;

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

       
        void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settings);
        void DisplayMedia(IMediaContainer container, bool clearSelection, bool deep = true);
        void UpdateView();
		void UpdateMediaOrder();
		void UpdateThumbnailSize(MediaSize size);
	}

	/// <summary>
	/// MenuOptions has no zero member; Add | Link | Print combine to 1 + 4 + 64 = 69.
	/// </summary>
	[Flags]
    public enum MenuOptions
    {
        Add = 1,
        Edit = 2,
        Link = 4,
        Unlink = 8,
        Categorize = 16,
        Usage = 32,
        Print = 64,
        LinkTo = 128,
        Find = 256,
        Slideshow = 512,
        Privatize = 1024
    }

    /// <summary>
    /// Bit values differ from MenuOptions; for example, Unlink is 16 here but 8 there, so casting
    /// one set to the other mixes up entries.
    /// </summary>
    [Flags]
    public enum ToolstripOptions
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Open = 4,
        Usage = 8,
        Unlink = 16,
        Slideshow = 32,
        Reorder = 64,
        Sort = 128,
        Privatize = 256
    }

    public enum MediaSize
    {
        Icon,
        Small,
        Medium,
        Large,
        ExtraLarge
    }

    public enum SortOrder
    {
        Auto,
        Current
    }

    public enum MediaListFilterType
    {
        All,
        MediaCategory,
        MasterSource,
        LinkedPerson,
        ImmediateFamily
    }

    /// <summary>
    /// Shown through LocalizedMediaCopyConverter as localized text.
    /// </summary>
    [TypeConverter(typeof(LocalizedMediaCopyConverter))]
    public enum MediaCopyType
    {
        Copy,
        Link
    }
}
