/*
 * Shows awalk archives in an embedded WinForms browser. The constructor unpacks a player that
 * ships as an assembly resource into the temp directory. DisplayMedia unpacks each archive into
 * that player's resources folder and opens the player's index.html. When a local page finishes
 * loading, OnDocumentCompleted reads Data.json from that folder and gives its text to the page as
 * a script variable named story. The base class's LastAwalkfile lets a repeat request skip
 * extraction.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FTM.Shared;
using ICSharpCode.SharpZipLib.Zip;

namespace FTM.Media.Views
{
  public class AlphaMediaPlayerWeb : AlphaPlayerBase
  {
    private readonly WebBrowser            _webBrowser;

    protected static string PlayerDirectory { get; private set; }

    public string PlayerResourcesPath {
      get { return Path.Combine(PlayerDirectory, "resources"); }
    }

    public AlphaMediaPlayerWeb()
    {
      _webBrowser = new WebBrowser ();
      _webBrowser.ScriptErrorsSuppressed = true;
      // PlayerDirectory is static, so each new instance extracts the player again and overwrites
      // the shared value.
      PlayerDirectory = ExtractAlphaPlayer (FileUtils.TempDirectory) ? FileUtils.TempDirectory : null;
      _webBrowser.DocumentCompleted += OnDocumentCompleted;
    }

    protected override Control ToControl()
    {
      return _webBrowser;
    }

    private void OnDocumentCompleted (object sender, WebBrowserDocumentCompletedEventArgs webBrowserDocumentCompletedEventArgs)
    {
      // This skips the about:blank load that CleanResources starts, because it is not a file URL.
      if (!webBrowserDocumentCompletedEventArgs.Url.IsFile)
        return;

      string htmlContent = string.Empty;
      try 
      { 
        using (var sr = new StreamReader (Path.Combine (PlayerResourcesPath, "Data.json")))
          htmlContent = sr.ReadToEnd ();          
      }
      catch(Exception){}

      if (_webBrowser.Document == null)
        return;

      _webBrowser.Document.InvokeScript ("eval", new object[] { "var story = '" + EscapeScriptString (htmlContent) + "'" });
    }

    private static string EscapeScriptString(string value)
    {
      // Backslashes are escaped first so the ones added by later replacements are not doubled; for
      // example a'b becomes a\'b. U+2028 and U+2029 end lines inside JavaScript string literals,
      // so they are escaped too.
      return value.Replace ("\\", "\\\\")
                  .Replace ("'", "\\'")
                  .Replace ("\r", "\\r")
                  .Replace ("\n", "\\n")
                  .Replace ("\u2028", "\\u2028")
                  .Replace ("\u2029", "\\u2029");
    }
    
    public override void DisplayMedia(string mediaPath)
    {
      if (ImageUtils.IsAwalk (mediaPath))
      {
        DisplayAwalk (mediaPath);
      } 
      else
      {
        throw new NotSupportedException("Displaying is not supported for this file type.");
      }
    }

    private void DisplayAwalk(string awalkFilePath)
    {
      // The same archive is still on disk, so only the page is reloaded.
      if (LastAwalkfile == awalkFilePath) 
      {
        _webBrowser.Navigate (Path.Combine (PlayerDirectory, "index.html"));
        return;
      }

      // Once the old files are deleted, the previous archive no longer backs the page, so it is
      // forgotten even if the next extraction fails.
      if (CleanResources ())
        LastAwalkfile = null;

      if (FileUtils.ExtractZip (awalkFilePath, PlayerResourcesPath)) 
      {
        LastAwalkfile = awalkFilePath;
        _webBrowser.Navigate (Path.Combine (PlayerDirectory, "index.html"));
      } 
      else
      {
        LastAwalkfile = null;
      }
    }

    private bool ExtractAlphaPlayer(string unpackDirectory)
    {
      try
      {
        // This code page is a static, process-wide setting that SharpZipLib uses for entry names.
        ZipConstants.DefaultCodePage = 850; 
        FastZip fastZip = new FastZip();
        using (Stream resourceStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("FTM.Media.Resources.AlphaPlayer.zip"))
          fastZip.ExtractZip(resourceStream, unpackDirectory, FastZip.Overwrite.Always, null, null, null, false, true);

        return true;
      }
      catch(Exception)
      {
        return false;
      }
    }

    private bool CleanResources()
    {
      try
      {
        // The browser leaves the page before its files are deleted. Only top-level files are
        // removed; subfolders stay.
        _webBrowser.Navigate ("about:blank");

        if (Directory.Exists(PlayerResourcesPath))
        {
          foreach (var file in Directory.GetFiles(PlayerResourcesPath))
          {
            File.Delete(file);
          }
        }
        return true;
      }
      catch(Exception)
      {
        return false;
      }
    }
  }
}
