/*
 * Registers a window in the Win32 clipboard viewer chain and caches the most recent clipboard
 * payload stored under the custom format name so other code can read it. Initialize is called once
 * with a form handle and records the window that follows it in the chain. DrawClipboard and
 * ChangeClipboardChain take the raw message, wparam and lparam, update the cache or the next
 * handle, and pass messages on so the rest of the chain keeps working. The finalizer removes the
 * window from the chain. FTMClipboardObject is the serializable payload, stamped with the id of
 * the process that created it.
 */
namespace FTM.UI.Common
{
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using System.Runtime.Serialization;
  using System.Windows.Forms;

  public class ClipboardViewer
  {
    /// <summary>
    /// Created on first access of Instance and then reused for the rest of the process.
    /// </summary>
    private static ClipboardViewer _instance;
    /// <summary>
    /// Last payload read from the clipboard in the custom format, or set directly through the
    /// property; it keeps its old value while the clipboard holds other data.
    /// </summary>
    private FTMClipboardObject _lastFCO;
    public const string ClipboardFormatName = "FTMClipboardObject";

    /// <summary>
    /// Makes Initialize add the window to the chain only once, and tells the finalizer whether
    /// there is anything to unhook.
    /// </summary>
    private bool _wasInitialize = false;
    private IntPtr _formHandle = IntPtr.Zero;
    /// <summary>
    /// Handle returned by SetClipboardViewer, which is the window after this one in the chain and
    /// the target of forwarded messages; it is zero when no other viewer was registered.
    /// </summary>
    private IntPtr _clipboardViewerNext = IntPtr.Zero;

    #region DLL Imports

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

    [DllImport("User32.dll")]
    static extern Boolean ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

    #endregion

    /// <summary>
    /// Gets the ClipboardViewer Singleton
    /// </summary>
    public static ClipboardViewer Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new ClipboardViewer();
        }

        return _instance;
      }
    }

    public FTMClipboardObject FTMClipboardObject
    {
      get
      {
        return _lastFCO;
      }
      set
      {
        _lastFCO = value;
      }
    }

    public void Initialize(IntPtr handle)
    {
      if (!_wasInitialize)
      {
        // SetClipboardViewer puts the handle at the front of the chain and returns the previous
        // first viewer, which becomes the next link.
        _clipboardViewerNext = SetClipboardViewer(handle);
        _formHandle = handle;

        _wasInitialize = true;
      }
    }

    ~ClipboardViewer()
    {
      if (_wasInitialize)
      {
        // Splices this window out of the chain by handing its successor to the window before it.
        ChangeClipboardChain(this._formHandle, this._clipboardViewerNext);
      }

      this._wasInitialize = false;
    }

    public void DrawClipboard(int msg, IntPtr wparam, IntPtr lparam)
    {
      if (Clipboard.ContainsData(ClipboardFormatName))
      {
        // The as cast yields null when the stored data is not this type, so a foreign payload
        // under the same format name clears the cache.
        this._lastFCO = Clipboard.GetData(ClipboardFormatName) as FTMClipboardObject;
      }

      Win32.SendMessage(this._clipboardViewerNext, msg, wparam, lparam);
    }

    public void ChangeClipboardChain(int msg, IntPtr wparam, IntPtr lparam)
    {
      if (wparam == this._clipboardViewerNext)        // removed from the viewer list
      {
        // Clipboard next points to lparam (the next windows in the list)
        this._clipboardViewerNext = lparam;
      }
      else        // not removed -> forward to the next window in the list
      {
        Win32.SendMessage(this._clipboardViewerNext, msg, wparam, lparam);
      }
    }
  }

  /// <summary>
  /// Allows you to add a Format or Note object to the clipboard that can be seen and utilized by FTM.
  /// </summary>
  [Serializable]
  public class FTMClipboardObject
  {
    public FTMClipboardObjectFormat Format;
    public Int32 PID;
    public string Note;

    public FTMClipboardObject()
    {
      this.Format = FTMClipboardObjectFormat.Unknown;
      // Records the id of the creating process in every payload.
      this.PID = Process.GetCurrentProcess().Id;
    }

    public FTMClipboardObject(FTMClipboardObjectFormat format, string note)
    {
      this.Format = format;
      this.PID = Process.GetCurrentProcess().Id;
      this.Note = note;
    }

    #region Serializable
    public FTMClipboardObject(SerializationInfo info, StreamingContext ctxt)
    {
      // Format travels as its integer value, as GetObjectData writes it, and is cast back, so any
      // integer survives the round trip even if no enum member matches.
      Int32 num = (Int32)info.GetValue("Format", typeof(Int32));
      this.Format = (FTMClipboardObjectFormat)num;
      this.PID = (Int32)info.GetValue("PID", typeof(Int32));
      this.Note = (String)info.GetValue("Note", typeof(String));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
      info.AddValue("Format", (Int32)this.Format);
      info.AddValue("PID", this.PID);
      info.AddValue("Note", this.Note);
    }
    #endregion
  }

  public class FTMClipboardFormatNames
  {
    public const string FTMNote = "FTMNote";
    public const string SourceReferenceNote = "SourceReferenceNote";
  }
}
