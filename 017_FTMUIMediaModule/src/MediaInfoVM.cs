/*
 * Shows and edits one media item's caption, date, description, privacy flag and tags, plus
 * transcript, mini-documentary and sound-spot panels for TAP files. Assigning Media takes a
 * snapshot, loads the TAP file from the pool and re-raises every bound property. When IsDialogMode
 * is false, each setter finds the live item in its container, changes it inside a CommandEditMedia
 * scope and publishes MediaChanged. In dialog mode, setters only fill _changedData, and
 * SaveChanges writes all four fields in one scope. Broker subscriptions re-read state or swap in
 * an updated instance of the same item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Media;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using static FTM.Shared.Utils;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FileUtils = FTM.Shared.FileUtils;

namespace FTM.UI.MediaModule
{
  public class MediaInfoVM : ViewModelBase
  {
    #region Fields
    /// <summary>
    /// Snapshot made when Media is assigned. Filename and IsFileExists read from it, and IsChanged
    /// uses it as the baseline.
    /// </summary>
    private MediaData _originalMediaData;
    private MediaData _changedData;
    /// <summary>
    /// Categories joined as they were when Media was assigned. IsChanged compares this string with
    /// the current Tags.
    /// </summary>
    private string _originalTags;
    private IMedia _media;
    /// <summary>
    /// Stays null unless the file exists on disk, is a TAP file and the pool lookup succeeded.
    /// </summary>
    private IAlbumWalkTapFile _tapFile;
    #endregion
    #region Events
    /// <summary>
    /// Published globally. Other instances receive it through OnMediaChanged(object, ...), which
    /// skips events sent by itself.
    /// </summary>
    [EventPublication("MediaChanged", PublicationScope.Global)]
    public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;
    #endregion
    #region Services
    [ServiceDependency]
    public WorkItem WorkItem { get; set; }
    [ServiceDependency]
    public IAlbumWalkTapFilePool AlbumWalkTapFilePool { get; set; }
    [ServiceDependency]
    public IDataService DataService { get; set; }
    #endregion

    public IMedia Media
    {
      get { return _media; }
      set
      {
        // Re-assigning the same item keeps the existing snapshot and TAP file. The static Equals
        // also handles null on either side.
        if (Equals(_media, value))
          return;

        _originalMediaData = _changedData = value != null ? new MediaData(value) : null;
        // Categories {"a","b"} give "a, b". Null categories or no media give "".
        _originalTags = value != null ? string.Join(", ", value.Categories ?? Array.Empty<string>()) : string.Empty;
        _media = value;
        _tapFile = null;

        // This must come after the snapshot is set, because IsFileExists and IsTap both read the
        // new Filename through it. Pool failures are swallowed, which leaves the TAP panels empty.
        if (IsFileExists && IsTap)
        {
          try
          {
            _tapFile = AlbumWalkTapFilePool[_media];
          }
          catch (Exception)
          {
            _tapFile = null;
          }
        }

        // Tab index 1 is kept only for TAP media. Selecting any other item while that tab is
        // showing falls back to tab 0.
        if (_media != null &&
            SelectedTabIndex == 1 &&
            !IsTap)
        {
          SelectedTabIndex = 0;
        }

        Refresh();
        // Refresh does not include AwSoundSpotsVM, so its change is raised here separately.
        RaisePropertyChanged("AwSoundSpotsVM");
      }
    }

    public string Caption
    {
      // In dialog mode the getter reads the pending copy, otherwise the live item. A null value in
      // either case shows as "".
      get { return (IsDialogMode ? _changedData?.Caption : Media?.Caption) ?? string.Empty; }
      set
      {
        UpdateMediaCaption(value);
        RaisePropertyChanged("Caption");
        RaisePropertyChanged("IsChanged");
      }
    }

    public string Date
    {
      get { return (IsDialogMode ? _changedData?.Date : Media?.Date) ?? string.Empty; }
      set
      {
        UpdateMediaDate(value);
        RaisePropertyChanged("Date");
        RaisePropertyChanged("IsChanged");
      }
    }

    public string Description
    {
      get { return (IsDialogMode ? _changedData?.Description : Media?.Description) ?? string.Empty; }
      set
      {
        UpdateMediaDescription(value);
        RaisePropertyChanged("Description");
        RaisePropertyChanged("IsChanged");
      }
    }

    public bool IsPrivate
    {
      get { return (IsDialogMode ? _changedData?.IsPrivate : Media?.IsPrivate) ?? false; }
      set
      {
        UpdateMediaPrivate(value);
        RaisePropertyChanged("IsPrivate");
        RaisePropertyChanged("IsChanged");
      }
    }

    public int SelectedTabIndex
    {
      get { return Get<int>(); }
      set { Set(value); }
    }

    public bool IsDialogMode
    {
      get { return Get<bool>(); }
      set { Set(value); }
    }

    /// <summary>
    /// Comes from the snapshot, so it tracks Media only when Media is re-assigned.
    /// </summary>
    public string Filename { get { return _originalMediaData?.Filename ?? string.Empty; } }

    public string Transcript { get { return _tapFile?.GetStoryTranscript() ?? string.Empty; } }

    public string Tags
    {
      // Reads live categories, so changes from the categories dialog appear once a tag event
      // triggers Refresh.
      get { return Media == null ? string.Empty : string.Join(", ", Media?.Categories ?? Array.Empty<string>()); }
    }

    /// <summary>
    /// Checks the disk on every read. It is false when there is no snapshot or the filename is
    /// empty.
    /// </summary>
    public bool IsFileExists
    {
      get
      {
        if (_originalMediaData == null || string.IsNullOrEmpty(_originalMediaData.Filename))
          return false;

        var info = new FileInfo(_originalMediaData.Filename);
        return info.Exists;
      }
    }

    public OpenMediaUrlData OpenMediaFileUrlData
    {
      get { return new OpenMediaUrlData(Media) { Command = OpenMediaFileCommand }; }
    }

    public OpenMediaUrlData OpenMediaDirUrlData
    {
      get { return new OpenMediaUrlData(Media, true) { Command = OpenMediaDirectoryCommand }; }
    }
    
    /// <summary>
    /// A missing DataService counts as writable. A read-only service, or having no media, disables
    /// editing.
    /// </summary>
    public bool IsEnabled { get { return !(DataService?.IsReadOnly ?? false) && Media != null; } }
    
    public bool IsTap { get { return ImageUtils.IsTap(Filename); } }
    
    public bool IsEnabledTranscript { get { return IsTap && (_tapFile?.IsValid ?? false); } }
    
    /// <summary>
    /// Compares the live _media and the current tag string against the snapshot. With no media,
    /// every operand is null or "", so the result is false.
    /// </summary>
    public bool IsChanged
    {
      get
      {
        return !(string.Equals(_originalMediaData?.Caption, _media?.Caption, StringComparison.InvariantCulture) &&
                 string.Equals(_originalMediaData?.Description, _media?.Description, StringComparison.InvariantCulture) &&
                 _originalMediaData?.IsPrivate == _media?.IsPrivate &&
                 _originalMediaData?.Date == _media?.Date &&
                 string.Equals(_originalTags, Tags, StringComparison.InvariantCulture));
      }
    }

    public ICommand MediaEditCategoriesCommand { get { return Get<ICommand>() ?? CreateCommand(ShowCategoriesDialog); } }

    public ICommand OpenMediaFileCommand { get { return Get<ICommand>() ?? CreateCommand(OpenMediaItem); } }

    public ICommand OpenMediaDirectoryCommand { get { return Get<ICommand>() ?? CreateCommand(OpenMediaDirectory); } }
    
    /// <summary>
    /// Builds a new view model on each read. Returns null for non-TAP files.
    /// </summary>
    public MediaAboutMiniDocumentaryVM MiniDocumentaryVM
    {
      get { return IsTap ? new MediaAboutMiniDocumentaryVM(_tapFile, null) : null; }
    }

    public MediaAwSoundSpotsVM AwSoundSpotsVM
    {
      get
      {
        return IsTap && ShowAwSoundSpots
          ? new MediaAwSoundSpotsVM(_tapFile, WorkItem)
          : null;
      }
    }

    /// <summary>
    /// The stored flag is only a request. The result is true only if the TAP data has at least one
    /// spot and the TAP file is valid.
    /// </summary>
    public bool ShowAwSoundSpots
    {
      get
      {
        return Get<bool>() &&
               _tapFile?.TapData?.TapFile?.Spots?.Any() == true
               && _tapFile.IsValid;
      }
      set
      {
        Set(value);
        RaisePropertyChanged("AwSoundSpotsVM");
      }
    }
    #region Constructor(s)
    /// <summary>
    /// Goes through the setter, so AwSoundSpotsVM is raised once at construction.
    /// </summary>
    public MediaInfoVM()
    {
      ShowAwSoundSpots = true;
    }

    #endregion

    /// <summary>
    /// Re-raises every derived property so the view re-reads after any media, tag or settings
    /// change. SelectedTabIndex and AwSoundSpotsVM are not included.
    /// </summary>
    private void Refresh()
    {
      RaisePropertyChanged("Media");
      RaisePropertyChanged("Caption");
      RaisePropertyChanged("Date");
      RaisePropertyChanged("Description");
      RaisePropertyChanged("IsPrivate");
      RaisePropertyChanged("Filename");
      RaisePropertyChanged("Tags");
      RaisePropertyChanged("IsFileExists");
      RaisePropertyChanged("OpenMediaFileUrlData");
      RaisePropertyChanged("OpenMediaDirUrlData");
      RaisePropertyChanged("Transcript");
      RaisePropertyChanged("IsEnabled");
      RaisePropertyChanged("IsTap");
      RaisePropertyChanged("IsEnabledTranscript");
      RaisePropertyChanged("MiniDocumentaryVM");
      RaisePropertyChanged("IsChanged");
    }

    /// <summary>
    /// In dialog mode the caption is only stored in _changedData, or dropped if that is null.
    /// Otherwise the item is looked up by ID in the DataService, or in the owner when the media is
    /// IOwned. The caption is set inside a CommandEditMedia scope, and MediaChanged is then
    /// published.
    /// </summary>
    internal void UpdateMediaCaption(string caption)
    {
      if (IsDialogMode)
      {
        if (_changedData != null)
        {
          _changedData.Caption = caption;
        }
        return;
      }

      if (Media == null)
        return;

      // Null and empty count as equal.
      if (string.Compare(Media.Caption ?? string.Empty, caption ?? string.Empty, StringComparison.InvariantCulture) ==
          0)
        return;

      IMediaContainer container = DataService;
      // If the owner is not an IMediaContainer, container becomes null and the edit is silently
      // skipped.
      if (Media is IOwned owned)
        container = owned.Owner as IMediaContainer;

      var mediaItem = container?.Media.Get(Media.ID);
      if (mediaItem == null)
        return;

      var mediaList = new List<IMedia> { mediaItem };
      using (MediaCommandCreator.Create<CommandEditMedia>(mediaList))
      {
        mediaItem.Caption = caption;
        OnMediaChanged(mediaItem, false);
      }
    }

    internal void UpdateMediaDescription(string description)
    {
      if (IsDialogMode)
      {
        if (_changedData != null)
        {
          _changedData.Description = description;
        }
        return;
      }

      if (Media == null)
        return;

      // Here null and "" differ, because string.Compare orders null before "". So replacing a null
      // description with "" still writes the change.
      if (string.Compare(Media.Description, description, StringComparison.InvariantCulture) == 0)
        return;

      IMediaContainer container = DataService;
      if (Media is IOwned owned)
        container = owned.Owner as IMediaContainer;

      var mediaItem = container?.Media.Get(Media.ID);
      if (mediaItem == null)
        return;

      var mediaList = new List<IMedia> { mediaItem };
      using (MediaCommandCreator.Create<CommandEditMedia>(mediaList))
      {
        mediaItem.Description = description;
        OnMediaChanged(mediaItem, false);
      }
    }

    internal void UpdateMediaPrivate(bool isPrivate)
    {
      if (IsDialogMode)
      {
        if (_changedData != null)
        {
          _changedData.IsPrivate = isPrivate;
        }
        return;
      }

      if (Media == null)
        return;

      if (Media.IsPrivate == isPrivate)
        return;

      // The trace is written only for a real privacy change, after the no-op checks.
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.MarkPrivate");

      IMediaContainer container = DataService;
      if (Media is IOwned owned)
        container = owned.Owner as IMediaContainer;

      var mediaItem = container?.Media.Get(Media.ID);
      if (mediaItem == null)
        return;

      var mediaList = new List<IMedia> { mediaItem };
      using (MediaCommandCreator.Create<CommandEditMedia>(mediaList))
      {
        mediaItem.IsPrivate = isPrivate;
        OnMediaChanged(mediaItem, false);
      }
    }

    internal void UpdateMediaDate(string date)
    {
      if (IsDialogMode)
      {
        if (_changedData != null)
        {
          _changedData.Date = date;
        }
        return;
      }

      if (Media == null)
        return;

      if (string.Compare(Media.Date, date, StringComparison.InvariantCulture) == 0)
        return;

      IMediaContainer container = DataService;
      if (Media is IOwned owned)
        container = owned.Owner as IMediaContainer;

      var mediaItem = container?.Media.Get(Media.ID);
      if (mediaItem == null)
        return;

      var mediaList = new List<IMedia> { mediaItem };
      using (MediaCommandCreator.Create<CommandEditMedia>(mediaList))
      {
        mediaItem.Date = date;
        OnMediaChanged(mediaItem, false);
      }
    }

    /// <summary>
    /// With no subscribers this returns early, so IsChanged is not raised either. The
    /// refreshThumbnail flag travels as the second tuple item and is true only after OpenMediaItem
    /// relocates a file.
    /// </summary>
    private void OnMediaChanged(IMedia mediaItem, bool refreshThumbnail)
    {
      if (MediaChanged == null) return;

      var mediaArgs = new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem));
      MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(mediaArgs, refreshThumbnail)));
      RaisePropertyChanged("IsChanged");
    }

    // ReSharper disable UnusedMember.Global
    [EventSubscription("TagAdded", ThreadOption.UserInterface)]
    [EventSubscription("TagDeleted", ThreadOption.UserInterface)]
    [EventSubscription("TagChanged", ThreadOption.UserInterface)]
    public void HandleTagChanged(object sender, EventArgs args)
    {
      // A tag add, delete or rename can change the joined Tags string, and with it IsChanged.
      Refresh();
    }
    // ReSharper restore UnusedMember.Global

    internal void ShowCategoriesDialog()
    {
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Categorize");
      // VolatileState limits these State keys to this command run. Media must be non-null here,
      // because Media.Categories is read without a check.
      using (new VolatileState(WorkItem.State))
      {
        WorkItem.State["SelectedCategories"] = Media.Categories;
        WorkItem.State["CategoryType"] = CategoryType.Media;
        WorkItem.State["SelectedMedia"] = MediaToList();

        WorkItem.Commands["CategoyEditCategories"].Execute();
      }
    }

    internal void OpenMediaItem()
    {
      InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open");
      // An existing file is opened through the MediaOpenMedia command. Otherwise FindMedia is
      // tried, and if it succeeds, subscribers are told to refresh thumbnails.
      if (Media != null && !string.IsNullOrEmpty(Media.Filename) && File.Exists(Media.Filename))
      {
        using (new VolatileState(WorkItem.State))
        {
          WorkItem.State["SelectedMedia"] = MediaToList();
          WorkItem.Commands["MediaOpenMedia"].Execute();
        }
      }
      else if (FTM.Media.FindMediaHelper.FindMedia(WorkItem.RootWorkItem, Media))
      {
        OnMediaChanged(Media, true);
        Refresh();
      }
    }

    /// <summary>
    /// Returns an empty list when there is no media, never null.
    /// </summary>
    private IList<IMedia> MediaToList()
    {
      var mediaList = new List<IMedia>(1);
      if (Media != null)
        mediaList.Add(Media);
      return mediaList;
    }

    /// <summary>
    /// Any exception while opening the folder, including from Path.GetDirectoryName, ends in the
    /// error message box.
    /// </summary>
    internal void OpenMediaDirectory()
    {
      try
      {
        if (Media != null && !string.IsNullOrEmpty(Media.Filename))
        {
          FileUtils.Open(Path.GetDirectoryName(Media.Filename));
        }
      }
      catch
      {
        MessageBox.Show(GlobalStrings.EditMediaFileErrorText, GlobalStrings.EditMediaFileErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    #region Event handlers

    [EventSubscription("GlobalRefresh", Thread = ThreadOption.UserInterface)]
    // ReSharper disable once UnusedMember.Global
    public void HandleGlobalRefresh(object sender, EventArgs e)
    {
      Refresh();
    }

    [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
    // ReSharper disable once UnusedMember.Global
    public void OnMediaSelected(object sender, MediaEventArgs args)
    {
      // Only the first picture in the selection is shown. A selection with no pictures, or an
      // empty one, clears the panel. Refresh is called again because the setter returns early for
      // the same item.
      Media = args.HasMedia ? args.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Picture) : null;
      Refresh();
    }

    [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
    // ReSharper disable once UnusedMember.Global
    public void OnMediaDeleted(object sender, MediaEventArgs args)
    {
      Refresh();
    }

    [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
    // ReSharper disable once UnusedMember.Global
    public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
    {
      // Events from this instance are skipped, since its own edit already changed the item. For
      // other senders, the incoming instance with a matching ID replaces Media. SingleOrDefault
      // throws if that ID appears more than once.
      if (!ReferenceEquals(sender, this) && Media != null && args.Data.Item1 != null && args.Data.Item1.Media.Any(x => x.ID == Media.ID))
      {
        Media = args.Data.Item1.Media.SingleOrDefault(x => x.ID == Media.ID);
      }
      Refresh();
    }

    [EventSubscription("MediaPrivatized", ThreadOption.UserInterface)]
    public void OnMediaPrivatized(object sender, MediaEventArgs args)
    {
      UpdateView(sender, args);
    }

    private void UpdateView(object sender, MediaEventArgs args)
    {
      // Privatize events from this instance, or arriving while no media is shown, change nothing
      // but still skip Refresh.
      if (sender == this || Media == null)
        return;

      // Takes the first instance with a matching ID and stops. If none matches, Media stays as it
      // was.
      foreach (var media in args.Media)
      {
        if (media.ID != Media.ID)
          continue;

        Media = media;
        break;
      }

      Refresh();
    }

    [EventSubscription("MediaMissing", ThreadOption.UserInterface)]
    // ReSharper disable once UnusedMember.Global
    public void OnMediaMissing(object sender, EventArgs<IMedia> args)
    {
      Refresh();
    }

    [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
    // ReSharper disable once UnusedMember.Global
    public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args)
    {
      Refresh();
    }
    #endregion
    
    /// <summary>
    /// Saves only when there is media, a pending copy and IsChanged is true. Caption, date,
    /// description and privacy are written in one edit scope and published once. Tags are not
    /// written here.
    /// </summary>
    public void SaveChanges()
    {
      if (Media == null)
        return;

      if (_changedData == null)
        return;

      if (!IsChanged)
        return;

      IMediaContainer container = DataService;
      if (Media is IOwned owned)
        container = owned.Owner as IMediaContainer;

      var mediaItem = container?.Media.Get(Media.ID);
      if (mediaItem == null)
        return;

      var mediaList = new List<IMedia> { mediaItem };
      using (MediaCommandCreator.Create<CommandEditMedia>(mediaList))
      {
        mediaItem.Caption = _changedData.Caption;
        mediaItem.Date = _changedData.Date;
        mediaItem.Description = _changedData.Description;
        mediaItem.IsPrivate = _changedData.IsPrivate;
        OnMediaChanged(mediaItem, false);
      }
    }
  }
}
