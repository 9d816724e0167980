/*
 * Plays awalk archives in a WPF view hosted inside a WinForms ElementHost, with a view model bound
 * as the view's DataContext. DisplayMedia unpacks each archive into its own folder under
 * FileUtils.AwalkResourcesPath, named after the file without its extension, and hands that folder
 * to the view model. A folder that already exists is reused without extracting. Hiding the control
 * or unloading the view runs the view model's StopCommand.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using FTM.Shared;
using Control = System.Windows.Forms.Control;

namespace FTM.Media.Views
{
  internal class AlphaMediaPlayerWpf : AlphaPlayerBase
  {
    private readonly ElementHost              _elementHost;
    private readonly AlphaMediaPlayerWpfView  _alphaMediaPlayerWpfView;
    private readonly AlphaMediaPlayerWpfVM    _alphaMediaPlayerWpfVM;

    public override bool Visible
    {
      get { return base.Visible; }
      set
      {
        if (value == false)
        {
          _alphaMediaPlayerWpfVM.StopCommand.Execute(null);
        }

        base.Visible = value;
        AlphaMediaPlayerFocusSet ();
      }
    }

    private void AlphaMediaPlayerFocusSet()
    {
      // Focus moves from the WinForms host to the WPF element, and then keyboard focus is set on
      // the element, so key input reaches the view.
      _elementHost.Focus ();
      _alphaMediaPlayerWpfView.Focus();
      Keyboard.Focus(_alphaMediaPlayerWpfView);
    }

    public AlphaMediaPlayerWpf()
    {
      _elementHost = new ElementHost ();
      _alphaMediaPlayerWpfView = new AlphaMediaPlayerWpfView ();
      _alphaMediaPlayerWpfView.MouseDown  += _alphaMediaPlayer_MouseDown;
      _alphaMediaPlayerWpfVM = new AlphaMediaPlayerWpfVM ();
      _alphaMediaPlayerWpfView.DataContext = _alphaMediaPlayerWpfVM;
      _elementHost.Child = _alphaMediaPlayerWpfView;
      _alphaMediaPlayerWpfView.Unloaded += AlphaMediaPlayerWpfViewOnUnloaded;
    }

    private void _alphaMediaPlayer_MouseDown(object sender, EventArgs e)
    {
      if (Visible) 
      {
        AlphaMediaPlayerFocusSet ();
      }
    }
    
    private void AlphaMediaPlayerWpfViewOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
    {
      _alphaMediaPlayerWpfVM.StopCommand.Execute(null);

      // Both handlers are detached so the unloaded view no longer calls back into this player.
      _alphaMediaPlayerWpfView.Unloaded -= AlphaMediaPlayerWpfViewOnUnloaded;
      _alphaMediaPlayerWpfView.MouseDown -= _alphaMediaPlayer_MouseDown;
    }

    public override void DisplayMedia(string mediaPath)
    {
      if (ImageUtils.IsAwalk (mediaPath))
      {
        AlphaMediaPlayerFocusSet ();
        DisplayAwalk (mediaPath);
        OnPageDisplayed ();
      } 
      else
      {
        throw new NotSupportedException("Displaying is not supported for this file type.");
      }
    }

    private void DisplayAwalk(string awalkFilePath)
    {
      string awalkFilename = FileUtils.GetFileNameWithoutExtension (awalkFilePath);
      string awalkDirectory = Path.Combine (FileUtils.AwalkResourcesPath, awalkFilename);

      if (!Directory.Exists (FileUtils.AwalkResourcesPath)) 
      {
        Directory.CreateDirectory (FileUtils.AwalkResourcesPath);
      }

      // GetDirectories returns full paths, so a match needs awalkDirectory to be built from the
      // same root. For example, tour.awalk maps to AwalkResourcesPath\tour.
      if (Directory.GetDirectories (FileUtils.AwalkResourcesPath).Contains (awalkDirectory)) 
      {
        _alphaMediaPlayerWpfVM.AwalkDirectory = awalkDirectory;
        return;
      }

      if (FileUtils.ExtractZip (awalkFilePath, awalkDirectory)) 
      {
        _alphaMediaPlayerWpfVM.AwalkDirectory = awalkDirectory;
      } 
      else
      {
        // If extraction fails, the view model keeps its previous directory.
        LastAwalkfile = null;
      }
    }

    protected override Control ToControl()
    {
      return _elementHost;
    }
  }
}
