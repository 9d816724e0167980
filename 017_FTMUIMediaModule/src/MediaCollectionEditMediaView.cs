using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using FTM.Shared;
using FTM.Shared.Controls.WatermarkMediaPanel;
using FTM.UI.Common;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.MediaModule
{
  /// <summary>
  /// The view of the edit media UI module.
  /// </summary>
  [ToolboxItem(false),
  SmartPart]
  public partial class MediaCollectionEditMediaView : UserControl, IMediaCollectionEditMediaView
  {
    #region private data
    /// <summary>
    /// The view's presenter.
    /// </summary>
    private MediaCollectionEditMediaViewPresenter viewPresenter;

    //Disable events when initializing control data
    private bool saveChanges = false;
    #endregion

    #region properties
    //Determine whether controls can save data
    private bool CanSave
    {
      get
      {
        // False while controls are being filled, after Dispose has cleared the presenter, and when
        // no media item is selected. This keeps Leave and property-change handlers from writing to
        // the model.
        return saveChanges && viewPresenter != null && viewPresenter.MediaItem != null;
      }
    }
    #endregion

    #region private data
    private WatermarkMediaPanelVm _watermarkMediaPanelVm;
    #endregion


    #region Presenter
    /// <summary>
    /// The view's presenter.
    /// </summary>
    [CreateNew]
    public MediaCollectionEditMediaViewPresenter Presenter
    {
      set
      {
        viewPresenter = value;
        viewPresenter.View = this;

        // Editing is enabled only when the data can be written and an item is selected. The same
        // rule is applied in PreferencesChanged and UpdateControls.
        UpdateControlState(!viewPresenter.DataService.IsReadOnly && viewPresenter.MediaItem != null);
      }
    }
    #endregion

    #region Constructor/Destructor

    /// <summary>
    /// Constructs a new instance of the MediaCollectionEditMediaView user control.
    /// </summary>
    public MediaCollectionEditMediaView()
    {

      InitializeComponent();
      SetDisplayColors();
    }

    #region CreateWatermarkMediaPanel
    private void CreateWatermarkMediaPanel()
    {
      _watermarkMediaPanelVm = new WatermarkMediaPanelVm(viewPresenter.WorkItem);

      WatermarkMediaPanel watermarkMediaPanel = new WatermarkMediaPanel { DataContext = _watermarkMediaPanelVm };

      hostWatermarkMediaPanel.Child = watermarkMediaPanel;
      _watermarkMediaPanelVm.PropertyChanged += _watermarkMediaPanelVm_PropertyChanged;

    }
    #endregion

    #region  OnMediaPrivateChanged
    private void _watermarkMediaPanelVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Setting IsMediaPrivate from UpdateControls or ClearControls also raises this event;
      // CanSave is false during those loads, so only a user change is written back to the model.
      if(e.PropertyName == "IsMediaPrivate" && CanSave)
      {
        viewPresenter.UpdateMediaPrivate(_watermarkMediaPanelVm.IsMediaPrivate);
      }
    }
    #endregion

    public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
    {
      if((info & ProgramSettingsInfoChanged.SettingsChanged.Colors) != 0)
      {
        //Update view with new colors
        SetDisplayColors();
      }
      //Update control state - do not set editable controls to true if the data is read-only or no locked
      UpdateControlState(!viewPresenter.DataService.IsReadOnly && viewPresenter.MediaItem != null);
    }

    /// <summary>
    /// Updates data in controls.
    /// </summary>
    public void UpdateView()
    {
      // The view model needs the presenter's WorkItem, which is not injected yet when the
      // constructor runs, so the panel is created on the first update. It must exist before
      // UpdateControls, because ClearControls writes to it.
      if(_watermarkMediaPanelVm == null)
      {
        CreateWatermarkMediaPanel();
      }

      UpdateControls();
    }

    /// <summary>
    /// Cleanup references and disposes of children controls.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        if(viewPresenter != null)
        {
          viewPresenter.Dispose();
          // Clearing the presenter makes CanSave false for any event raised after disposal.
          viewPresenter = null;
        }

        if(components != null)
        {
          components.Dispose();
          components = null;
        }

        if(fileWatcher != null)
        {
          fileWatcher.Dispose();
          fileWatcher = null;
        }

        if(_watermarkMediaPanelVm != null)
        {
          // Detaching the handler keeps the view model from holding a reference to this disposed
          // view.
          _watermarkMediaPanelVm.PropertyChanged -= _watermarkMediaPanelVm_PropertyChanged;
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region SetDisplayColors
    /// <summary>
    /// Sets the display colors of the editor controls
    /// </summary>
    private void SetDisplayColors()
    {
      BackColor = Settings.Default.ControlLightColor;
    }
    #endregion SetDisplayColors

    #region ClearControls

    /// <summary>
    /// Clears the data in the controls without updating the model
    /// </summary>
    private void ClearControls()
    {
      saveChanges = false;
      linkLabelFilename.Text = string.Empty;
      labelLocationPath.Text = string.Empty;
      textBoxCaption.Text = string.Empty;
      textBoxDate.Text = string.Empty;
      textBoxDescription.Text = string.Empty;
      _watermarkMediaPanelVm.IsMediaPrivate = false;
      _watermarkMediaPanelVm.MediaImagePath = string.Empty;
      labelCategoriesList.Text = string.Empty;
      saveChanges = true;
    }

    #endregion

    #region UpdateControls

    /// <summary>
    /// Updates all controls from the model
    /// </summary>
    private void UpdateControls()
    {
      ClearControls();
      UpdateControlState(!viewPresenter.DataService.IsReadOnly && viewPresenter.MediaItem != null);

      if(viewPresenter.MediaItem != null)
      {
        // ClearControls ends by setting saveChanges back to true, so it has to be turned off again
        // here. Otherwise assigning IsMediaPrivate would save the loaded value as if the user had
        // changed it.
        saveChanges = false;
        textBoxCaption.Text = viewPresenter.MediaItem.Caption;
        textBoxDate.Text = viewPresenter.MediaItem.Date;
        textBoxDescription.Text = viewPresenter.MediaItem.Description;
        _watermarkMediaPanelVm.IsMediaPrivate = viewPresenter.MediaItem.IsPrivate;
        _watermarkMediaPanelVm.MediaImagePath = viewPresenter.MediaItem.Filename;
        UpdateFileControls();
        saveChanges = true;
      }
    }

    #endregion

    #region ToggleFileControls

    private void ToggleFileControls(bool visible = true)
    {
      // Visibility is only assigned when at least one of the three controls differs from the
      // requested state.
      if(labelFilename.Visible == visible
        && linkLabelFilename.Visible == visible
        && labelLocationPath.Visible == visible)
      {
        return;
      }

      labelFilename.Visible = visible;
      linkLabelFilename.Visible = visible;
      labelLocationPath.Visible = visible;
    }
    #endregion

    #region UpdateFileControls

    private void UpdateFileControls()
    {
      if(viewPresenter != null && viewPresenter.MediaItem != null)
      {
        string fileName = viewPresenter.MediaItem.Filename;
        string folderName = string.Empty;
        // Only backslash-separated paths are split. "C:\Photos\a.jpg" gives fileName "a.jpg" and
        // folderName "C:\Photos"; a name with no backslash keeps folderName empty, which turns the
        // watcher off below.
        if(fileName.IndexOf("\\") > -1)
        {
          fileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
          folderName = Path.GetDirectoryName(viewPresenter.MediaItem.Filename);
        }

        // The full stored path is checked, not the shortened name. A missing file shows the
        // warning text in red instead of a blue link.
        if(File.Exists(viewPresenter.MediaItem.Filename))
        {
          linkLabelFilename.Text = fileName;
          linkLabelFilename.LinkColor = System.Drawing.Color.Blue;
        }
        else
        {
          linkLabelFilename.Text = String.Format(GlobalStrings.FileNotFoundWarning, fileName);
          linkLabelFilename.LinkColor = System.Drawing.Color.Red;
        }
        labelLocationPath.Text = folderName;
        labelCategoriesList.Text = viewPresenter.BuildCateogyList();

        // Folder items hide the file name and location rows.
        ToggleFileControls(!viewPresenter.MediaItem.IsFolder);

        //Listen for folder changes on the currently selected item
        try
        {
          if(!string.IsNullOrEmpty(folderName) && Directory.Exists(folderName))
          {
            fileWatcher.Path = folderName;
            // The filter is the bare file name, so only events for the selected file refresh the
            // labels.
            fileWatcher.Filter = fileName;
            fileWatcher.EnableRaisingEvents = true;
          }
          else
          {
            fileWatcher.EnableRaisingEvents = false;
          }
        }
        catch { }
      }
    }

    #endregion

    #region UpdateControlState

    /// <summary>
    /// Set whether the controls are enabled based on read only state.
    /// </summary>
    /// <param name="enabled"></param>
    private void UpdateControlState(bool enabled)
    {
      linkLabelFilename.Enabled = enabled;

      textBoxCaption.Enabled = enabled;
      textBoxDate.Enabled = enabled;
      textBoxDescription.Enabled = enabled;
      hostWatermarkMediaPanel.Enabled = enabled;
      labelCategoriesList.Enabled = enabled;

      buttonEditCategories.Enabled = enabled;
    }

    #endregion

    #region Events

    #region buttonEdit_Click
    /// <summary>
    /// Launches the categories editor and updates the model.
    /// </summary>
    private void buttonEdit_Click(object sender, EventArgs args)
    {
      FTM.Shared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Categorize", null);
      
      // The dialog changes categories through the presenter, so the label is rebuilt afterwards to
      // show the new list.
      viewPresenter.ShowCategoriesDialog();
      //Show modified list of categories
      labelCategoriesList.Text = viewPresenter.BuildCateogyList();
    }
    #endregion

    #region linkLabelFilename_LinkClicked
    /// <summary>
    /// Launches the application associated with the type of file for viewing and editing.
    /// </summary>
    private void linkLabelFilename_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
    {
      viewPresenter.OpenMediaItem();
    }
    #endregion

    #region labelLocationPath_LinkClicked
    /// <summary>
    /// Opens the folder that contains the media file.
    /// </summary>
    private void labelLocationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
    {
      viewPresenter.OpenMediaDirectory();
    }
    #endregion

    #region textBoxCaption_Leave
    /// <summary>
    /// Updates caption when focus is lost.
    /// </summary>
    private void textBoxCaption_Leave(object sender, EventArgs args)
    {
      // Caption, date and description are saved when focus leaves the box, not on each keystroke.
      if(CanSave)
      {
        viewPresenter.UpdateMediaCaption(textBoxCaption.Text);
      }
    }
    #endregion

    #region textBoxDescription_Leave
    /// <summary>
    /// Updates description when it loses focus.
    /// </summary>
    private void textBoxDescription_Leave(object sender, EventArgs args)
    {
      if(CanSave)
      {
        viewPresenter.UpdateMediaDescription(textBoxDescription.Text);
      }
    }
    #endregion

    #region textBoxDate_Leave
    /// <summary>
    /// Updates date when it losses focus.
    /// </summary>
    private void textBoxDate_Leave(object sender, EventArgs args)
    {
      if(CanSave)
      {
        viewPresenter.UpdateMediaDate(textBoxDate.Text);
      }
    }
    #endregion

    #region fileWatcher_Changed
    /// <summary>
    /// The watcher's SynchronizingObject is this control, so these handlers run on the UI thread
    /// and can update labels directly. Created and Deleted events are also routed here.
    /// </summary>
    private void fileWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
    {
      UpdateFileControls();
    }
    #endregion

    #region fileWatcher_Renamed
    private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
    {
      UpdateFileControls();
    }
    #endregion
    #endregion
  }
}
