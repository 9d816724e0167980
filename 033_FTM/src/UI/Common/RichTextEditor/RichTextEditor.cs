/*
 * Provides a rich-text note editor that loads a note from an IRichTextEditorContentProvider,
 * writes the RTF back to it on every text change, and shows a gauge of how much of the note size
 * limit is used. Toolbar buttons and keyboard shortcuts apply bold, italic, underline, bullets,
 * colour and symbols to the selection, while the track bar sets a zoom factor that is also stored
 * in the shared settings. InitNotesEditor must run before editing, printing or spell checking,
 * because it creates the hidden scratch RichTextBox those features use. One static NetSpell
 * Spelling instance is shared by every editor, and activeSpeller decides which editor its events
 * act on. Printing copies the note into the scratch box, adds a title built from the note owner,
 * and sends the RTF to a TXTextControl document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using NetSpell.SpellChecker.Forms;
using NetSpell.SpellChecker;
using FTM.Shared;
using FTM.Shared.Controls;
using System.IO;
using FTM.Shared.Controls.RichTextEditor;

namespace FTM.UI.Common.RichTextEditor
{
  [ToolboxItem(false), SmartPart]
  public partial class RichTextEditor : UserControl, IRichTextEditor
  {
    /// <summary>
    /// Size limit measured against the ASCII byte count of the whole RTF, markup included; 1048576
    /// is 1024 * 1024.
    /// </summary>
    private int _noteSizeLimit = 1048576;

    /// <summary>
    /// Static, so one speller and its suggestion form are shared by all editor instances and
    /// created lazily by the first spell check.
    /// </summary>
    private static NetSpell.SpellChecker.Spelling spelling;
    private static NetSpell.SpellChecker.Dictionary.WordDictionary wordDictionary;

    public delegate void NoteTypeChanged(NoteType newType);
    public event NoteTypeChanged NoteTypeChangedEvent;
    public event NoteTypeChanged NoteTypeChanging;

    /// <summary>
    /// Off-screen 1x1 RichTextBox created in InitNotesEditor; used as scratch space for multi-line
    /// bullets and printing, and as a focus target while the spell check form is open.
    /// </summary>
    private RichTextBox _hiddenRTB = null;
    private Font _origFont = null;
    private SymbolsDialog2 _symbolsDialog = null;
    private bool _toolbarEnabled = false;
    private bool _noteSizeAlertShowing = false;
    private object _owner = null;
    private NoteOwner _ownerType = 0;
    private IRichTextEditorContentProvider _editorContentProvider = null;
    private bool _shortCutHandled = false;

    const int WM_KEYDOWN = 0x100;

    /// <summary>
    /// Byte size from the previous UpdateCharacterLimiter run, so the alert and undo fire only when
    /// the size grows past the limit, not on every edit that stays above it.
    /// </summary>
    private int _lastByteSyze = 0;

    /// <summary>
    /// keeps track of what instance of an editor is displaying the spellcheck form. (instances are reused)
    /// </summary>
    private static object activeSpeller = null;

    private RichTextEditorPresenter _presenter;

    /// <summary>
    /// RightClickedDenied is routed to rtb_Enter so a right click in the editor also restores the
    /// state left by a spell check.
    /// </summary>
    public RichTextEditor()
    {
      InitializeComponent();

      this.rtb.RightClickedDenied += new EventHandler(rtb_RightClickedDenied);
      SetDisplayColors();

      this.Disposed += new EventHandler(NotesEditor_Disposed);
      panelSize.Visible = false;
      ResizeMe();
    }

    /// <summary>
    /// The static speller outlives this control, so its handlers are removed here; otherwise it
    /// would keep the disposed editor alive and keep calling into it.
    /// </summary>
    void NotesEditor_Disposed(object sender, EventArgs e)
    {
      if (spelling != null)
      {
        spelling.DeletedWord -= new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
        spelling.EndOfText -= new Spelling.EndOfTextEventHandler(spelling_EndOfText);
        spelling.ReplacedWord -= new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
        spelling.SuggestionForm.VisibleChanged -= SuggestionForm_VisibleChanged;
      }

      if (_editorContentProvider != null)
      {
        _editorContentProvider.PropertyChanged -= _editorContentProvider_PropertyChanged;
      }
    }

    /// <summary>
    /// Colours are refreshed only when the DisplayOptions flag is set, but the read-only state is
    /// re-read on every call and can switch the toolbar and text box both ways.
    /// </summary>
    void IRichTextEditor.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
    {
      if ((info & ProgramSettingsInfoChanged.SettingsChanged.DisplayOptions) == ProgramSettingsInfoChanged.SettingsChanged.DisplayOptions)
      {
        SetDisplayColors();
      }

      if (_presenter != null)
      {
        if (_presenter.IsReadOnly())
        {
          toolStrip1.Enabled = false;
          rtb.ReadOnly = true;
        }
        else
        {
          toolStrip1.Enabled = true;
          rtb.ReadOnly = false;
        }
      }
    }

    private void SetDisplayColors()
    {
      this.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
      tbarZoomFactor.BackColor = FTM.Shared.Settings.Default.ControlColor;
      lblSizeText.BackColor = FTM.Shared.Settings.Default.ControlColor;
    }

    /// <summary>
    /// Injected by the composite UI object builder; a read-only presenter disables the toolbar and
    /// the text box, but this setter never turns them back on.
    /// </summary>
    [CreateNew()]
    public RichTextEditorPresenter Presenter
    {
      set
      {
        _presenter = value;
        _presenter.View = this;

        if (_presenter != null && _presenter.IsReadOnly())
        {
          toolStrip1.Enabled = false;
          rtb.ReadOnly = true;
        }
      }
    }

    /// <summary>
    /// Wires the editor to a content provider and prepares its helpers; calling it again unhooks
    /// the previous provider first so PropertyChanged is never handled twice.
    /// </summary>
    public void InitNotesEditor(NoteOwner ownerType, IRichTextEditorContentProvider editorContentProvider)
    {
      if (_editorContentProvider != null)
      {
        _editorContentProvider.PropertyChanged -= _editorContentProvider_PropertyChanged;
      }

      _ownerType = ownerType;

      _editorContentProvider = editorContentProvider;

      if (_editorContentProvider != null)
      {
        _editorContentProvider.PropertyChanged += _editorContentProvider_PropertyChanged;
      }

      rtb.Enabled = true;
      // The Rtf setter throws on content that is not valid RTF, so such a note is shown as plain
      // text instead.
      try
      {
        rtb.Rtf = editorContentProvider.Note;

      }
      catch
      {
        rtb.Text = editorContentProvider.Note;
      }

      tsbPrivate.Checked = editorContentProvider.IsPrivate;

      // A new scratch box is created on each call and added beside rtb in its parent, so rtb must
      // already have a parent here.
      _hiddenRTB = new RichTextBox();
      _hiddenRTB.BulletIndent = rtb.BulletIndent;
      _hiddenRTB.WordWrap = false;
      _hiddenRTB.Visible = false;
      _hiddenRTB.Size = new Size(1, 1);
      _hiddenRTB.Location = rtb.Location;
      _hiddenRTB.SendToBack();
      rtb.Parent.Controls.Add(_hiddenRTB);

      _origFont = rtb.Font;

      tsbBold.Image = GlobalResources.notes_bold_enabled;
      tsbUnderline.Image = GlobalResources.notes_underline_enabled;
      tsbItalic.Image = GlobalResources.notes_italic_enabled;
      tsbBullets.Image = GlobalResources.notes_bullets_enabled;
      tsbSymbols.Image = GlobalResources.notes_specialChar_enabled;
      tsbSpellCheck.Image = GlobalResources.notes_spelling_enabled;
      tsbPrint.Image = GlobalResources.print_sm;
      tsbPrivate.Image = GlobalResources.notes_lock_enabled;

      ToolStripProfessionalRenderer tspr = new NotesToolStripRenderer(new BottomViewProfessionalColorTable());
      tspr.RoundedEdges = false;
      toolStrip1.Renderer = tspr;
      // Forcing the flag to true first makes the following SetToolbarButtons(false) a real
      // transition, so the buttons start disabled until the editor is entered.
      _toolbarEnabled = true;
      SetToolbarButtons(false);

      lblSizeBarUsed.Width = 1;
      lblSizeText.Text = GlobalStrings.EmptyNoteLabel;
      lblSizeText.BackColor = FTM.Shared.Settings.Default.ControlColor;

      // Removing before adding keeps this instance subscribed exactly once even when
      // InitNotesEditor runs again on a reused editor.
      if (spelling != null)
      {
        spelling.Dictionary = wordDictionary;
        spelling.DeletedWord -= new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
        spelling.EndOfText -= new Spelling.EndOfTextEventHandler(spelling_EndOfText);
        spelling.ReplacedWord -= new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
        spelling.DeletedWord += new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
        spelling.EndOfText += new Spelling.EndOfTextEventHandler(spelling_EndOfText);
        spelling.ReplacedWord += new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
      }

      if (wordDictionary != null)
      {
        // Dictionaries are expected in a "dic" folder beside the executable.
        string workingDirectory = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf('\\'));
        wordDictionary.DictionaryFolder = workingDirectory + "\\dic";
      }

      // Initial gauge only: no alert and no undo while loading an existing note.
      UpdateCharacterLimiter(false, false);
    }

    /// <summary>
    /// Keeps the private button in step when IsPrivate is changed through the provider rather than
    /// through the button.
    /// </summary>
    void _editorContentProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_editorContentProvider != null && e.PropertyName == "IsPrivate")
      {
        tsbPrivate.Checked = _editorContentProvider.IsPrivate;
      }
    }

    /// <summary>
    /// Acts only on a real change of _toolbarEnabled, so repeated Enter or Leave events do not
    /// touch the buttons; spell check and print also need non-empty text, e.g. enabling with empty
    /// text leaves both off.
    /// </summary>
    void SetToolbarButtons(bool enable)
    {
      bool needSet = false;

      if (enable && !_toolbarEnabled)
      {
        _toolbarEnabled = true;
        needSet = true;
      }
      else if (_toolbarEnabled && !enable)
      {
        _toolbarEnabled = false;
        needSet = true;
      }

      if (needSet)
      {
        tsbBold.Enabled = enable;
        tsbUnderline.Enabled = enable;
        tsbItalic.Enabled = enable;
        tsbBullets.Enabled = enable;
        tsbSymbols.Enabled = enable;
        tsbColor.Enabled = enable;

        tsbSpellCheck.Enabled = enable && rtb.Text.Length > 0;
        tsbPrint.Enabled = tsbSpellCheck.Enabled;
      }

      // Runs on every call, so in the starter edition the spell check button stays hidden and
      // disabled whatever the enable argument is.
      if (InstallerLib.RegistryManager.IsStarterEdition)
      {
        tsbSpellCheck.Enabled = false;
        tsbSpellCheck.Visible = false;
      }
    }

    /// <summary>
    /// Builds one nullable flag per style: only the styles present in the mask receive the add
    /// value, and every other style is passed as null, e.g. Bold with add true gives (true, null,
    /// null, null).
    /// </summary>
    private void ChangeFontStyle(FontStyle style, bool add)
    {
      if (_presenter != null && _presenter.IsReadOnly())
      {
        return;
      }

      Cursor oldCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      rtb.SetSelectionFontStyle(
        (style & FontStyle.Bold) == FontStyle.Bold ? (bool?)add : null,
        (style & FontStyle.Italic) == FontStyle.Italic ? (bool?)add : null,
        (style & FontStyle.Underline) == FontStyle.Underline ? (bool?)add : null,
        (style & FontStyle.Strikeout) == FontStyle.Strikeout ? (bool?)add : null);

      rtb.Focus();
      this.Cursor = oldCursor;
    }

    private void ChangeFontColor(Color newColor)
    {
      rtb.SetSelectionTextColor(newColor);
      rtb.Focus();
    }

    /// <summary>
    /// A selection of at most one character is bulleted directly; a wider selection is edited line
    /// by line in the scratch box and its RTF copied back, because setting the bullet only on each
    /// line's first visible character needs many Select calls.
    /// </summary>
    private void ChangeSelectionBullet(bool bulletIt)
    {
      int oldSelectionStart = rtb.SelectionStart;
      int oldSelectionLength = rtb.SelectionLength;

      //Fast way is no selection or only one character selected.
      if (oldSelectionLength <= 1 && rtb.SelectionFont != null)
      {
        rtb.SelectionBullet = bulletIt;
        rtb.Focus();
        return;
      }

      // Working on a copy keeps the per-character selections out of the visible box; the original
      // selection is restored after the RTF is copied back.
      _hiddenRTB.Rtf = rtb.Rtf;

      int charIndex = 0;
      int currentLine = -1;
      bool trySetBullet = false;


      // Perf enhancement: Select (and bullet) only the visible lines, not the whole document (Richtxt.Lines[] is VERY slow)
      //  (SelectedRTF has the same perf problem, but checking SelectedRTF length at the beginning of toolbar clicks would defeat any perf enhancements)
      int fli = _hiddenRTB.GetFirstCharIndexFromLine(_hiddenRTB.GetLineFromCharIndex(oldSelectionStart));
      // The line of the selection end is clamped to the last line so Lines[lli] stays in range
      // when the selection reaches the end of the text.
      int lli = _hiddenRTB.GetLineFromCharIndex(oldSelectionStart + oldSelectionLength);
      if (lli > (_hiddenRTB.Lines.Length - 1))
        lli = _hiddenRTB.Lines.Length - 1;
      int toM = _hiddenRTB.GetFirstCharIndexFromLine(lli) + _hiddenRTB.Lines[lli].Length;
      // A new line index re-arms trySetBullet; the bullet is set on the first character of that
      // line that is not a space or newline, and a line holding only those characters gets no
      // bullet.
      for (int i = fli; i < toM; i++)
      {
        charIndex = _hiddenRTB.GetLineFromCharIndex(i);

        if (charIndex != currentLine)
        {
          currentLine = charIndex;
          trySetBullet = true;
        }

        //Only set the bullet on the first character in the line.
        if (trySetBullet)
        {
          _hiddenRTB.Select(i, 1);
          if (_hiddenRTB.SelectedText != " " && _hiddenRTB.SelectedText != "\n")
          {
            _hiddenRTB.SelectionBullet = bulletIt;
            trySetBullet = false;
          }
        }
      }

      rtb.Rtf = _hiddenRTB.Rtf;
      rtb.Select(oldSelectionStart, oldSelectionLength);
      _hiddenRTB.Clear();

      // Copying the RTF back can change the zoom factor, so the stored zoom is reapplied and the
      // box repainted.
      if (rtb.ZoomFactor != FTM.Shared.Settings.Default.NotesZoomFactor)
      {
        //I don't know why, but when there is a bullet, the zoomfactor
        //changes to 1.0. So if there is a bullet and the zoomfactor doesn't
        //match the size of the track  bar, change the zoom factor to match the 
        //track  bar.
        rtb.ZoomFactor = FTM.Shared.Settings.Default.NotesZoomFactor;
        rtb.Invalidate();
      }
    }

    /// <summary>
    /// SelectionFont is null when the selection mixes fonts, in which case every toggle is cleared
    /// and the colour button falls back to the default text colour.
    /// </summary>
    void UpdateToolbarButtons()
    {
      if (rtb.SelectionFont == null)
      {
        tsbBold.Checked = false;
        tsbItalic.Checked = false;
        tsbUnderline.Checked = false;
        tsbBullets.Checked = false;
        tsbColor.ForeColor = SystemColors.ControlText;
        return;
      }

      FontStyle fs = rtb.SelectionFont.Style;

      // An empty SelectionColor also resets the colour button to the default text colour instead
      // of showing an empty colour.
      if (rtb.SelectionColor.IsEmpty)
      {
        tsbColor.ForeColor = SystemColors.ControlText;
      }
      else
      {
        tsbColor.ForeColor = rtb.SelectionColor;
      }

      tsbBold.Checked = (fs & FontStyle.Bold) == FontStyle.Bold;
      tsbItalic.Checked = (fs & FontStyle.Italic) == FontStyle.Italic;
      tsbUnderline.Checked = (fs & FontStyle.Underline) == FontStyle.Underline;
      tsbBullets.Checked = rtb.SelectionBullet;

      fs = FontStyle.Regular;
      if (tsbBold.Checked)
      {
        fs = (FontStyle)((int)fs | (int)FontStyle.Bold);
      }

      if (tsbItalic.Checked)
      {
        fs = (FontStyle)((int)fs | (int)FontStyle.Italic);
      }

      if (tsbUnderline.Checked)
      {
        fs = (FontStyle)((int)fs | (int)FontStyle.Underline);
      }
    }

    //called by parent
    public void ResizeMe()
    {
      // Adds the track bar width to the width and margins of every toolbar item; the size panel is
      // placed left of the track bar only if the leftover toolbar width exceeds the panel width
      // plus 20 pixels.
      int space = 10;
      int leftPartWidth = panelTrackBar.Width;
      foreach (ToolStripItem item in toolStrip1.Items)
      {
        leftPartWidth += item.Width + item.Margin.Left + item.Margin.Right;
      }

      if (((toolStrip1.Width - leftPartWidth) > panelSize.Width + 2 * space))
      {
        //show size info
        panelSize.Location = new Point(panelTrackBar.Location.X - panelSize.Width - space, panelTrackBar.Location.Y);
        panelSize.Visible = true;
      }
      else
      {
        //hide size info
        panelSize.Visible = false;
      }
    }

    /// <summary>
    /// Inserts as plain text, so symbols and other inserted strings take the formatting at the
    /// caret.
    /// </summary>
    public void InsertText(string text)
    {
      rtb.DoPastePlainText(text);
    }

    /// <summary>
    /// The dialog is modal; symbols chosen while it is open are inserted through the SymbolSelected
    /// handler, and the dialog is disposed when it closes.
    /// </summary>
    private void OpenSymbolsDialog()
    {
      _symbolsDialog = new SymbolsDialog2();
      _symbolsDialog.StartPosition = FormStartPosition.CenterParent;
      _symbolsDialog.SymbolSelected += new EventHandler<FTM.Shared.EventArgs<string>>(_symbolsDialog_SymbolSelected);
      _symbolsDialog.ShowDialog();
      _symbolsDialog.Dispose();
      _symbolsDialog = null;
    }

    void _symbolsDialog_SymbolSelected(object sender, FTM.Shared.EventArgs<string> e)
    {
      InsertText(e.Data);
    }

    /// <summary>
    /// NOTE: .NET GetByteCount counts Rtf tags in the resulting count, which is as we want it for this purpose.
    /// see: http://social.msdn.microsoft.com/Forums/en-us/netfxbcl/thread/19c5bb4f-d7bd-4b29-8f54-d5e05a628ea9/
    /// There can be extra data in between Unicode characters because they require escaping per the Rtf spec.
    /// See: http://en.wikipedia.org/wiki/Rich_Text_Format#Encoding_non-ANSI_characters
    /// </summary>
    private void UpdateCharacterLimiter(bool alertUser, bool doUndo)
    {
      string tip;
      int size = 0;

      // ASCII encoding produces one byte per UTF-16 code unit, so size equals the length of the
      // RTF string.
      Encoding encoding = new ASCIIEncoding();
      size = encoding.GetByteCount(rtb?.Rtf ?? "");

      // Only growth past the limit triggers anything, e.g. limit 1048576, last size 1048000, new
      // size 1048700 alerts; a later edit to 1048650 does not.
      if (size > _noteSizeLimit && size > _lastByteSyze)
      {
        // The flag keeps a second warning from opening while the first is still showing.
        if (alertUser && _noteSizeAlertShowing == false)
        {
          _noteSizeAlertShowing = true;
          
          if (DialogResult.OK == MessageBox.Show(GlobalStrings.NoteExceedsLimitWarning, GlobalStrings.NoteExceedsLimitTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning))
          {
            _noteSizeAlertShowing = false;
          }
        }

        // The last edit is undone and the undo buffer cleared so it cannot be redone; the size is
        // then measured again for the gauge.
        if (doUndo && rtb.CanUndo)
        {
          rtb.Undo();
          rtb.ClearUndo();
          size = encoding.GetByteCount(rtb?.Rtf ?? "");
        }
      }

      // Rounded percentage with two corrections, e.g. 524288 bytes gives 50; 100 bytes rounds to 0
      // and is raised to 1; 1048000 bytes rounds to 100 and is lowered to 99 because it is not
      // exactly the limit.
      int percent = Convert.ToInt32(((double)size / (double)_noteSizeLimit) * 100);

      if (percent == 0 && size > 0)
      {
        percent = 1;    //at least let it look used.
      }
      else if (percent == 100 && size != _noteSizeLimit)
      {
        percent = 99;    //less than 100 but rounded up.
      }

      if (percent > 0)
      {
        tip = string.Format(GlobalStrings.Used, percent);
        lblSizeText.Text = string.Format("{0}%", percent);
      }
      else
      {
        tip = GlobalStrings.NoteIsEmptyToolTip;
        lblSizeText.Text = GlobalStrings.EmptyNoteLabel;
      }

      // The used bar is half the percentage in pixels, e.g. 50 percent gives 25 and 1 percent
      // stays 1; a size above the limit can push it past 50.
      lblSizeBarUsed.Width = percent > 1 ? percent / 2 : percent;

      tipSize.SetToolTip(lblSizeText, tip);
      tipSize.SetToolTip(lblSizeBarBg, tip);
      tipSize.SetToolTip(lblSizeBarUsed, tip);

      // Stored after any undo, so the next call compares against the size that actually remains.
      _lastByteSyze = size;
    }

    /// <remarks>ZoomFactors on the track bar (3/4, 1, 1 1/2, 2)</remarks>
    private void ChangeZoomFactor(float zf, bool save)
    {
      //nothing there, just return.
      if (rtb.ZoomFactor == zf)
      {
        return;
      }

      rtb.ZoomFactor = zf;

      // Maps the factor back to a track bar position; any factor other than 0.75, 1.5 or 2 falls
      // back to position 1.
      int val = 1;
      if (zf == (3.0f / 4.0f))
      {
        val = 0;
      }
      else if (zf == (3.0f / 2.0f))
      {
        val = 2;
      }
      else if (zf == (2.0f))
      {
        val = 3;
      }

      tbarZoomFactor.Value = val;

      // Only zoom changes made by the user are stored, so the setting is what
      // ChangeSelectionBullet reapplies.
      if (save)
      {
        FTM.Shared.Settings.Default.NotesZoomFactor = zf;
      }
    }

    #region Control Eventhandler

    #region RichtextBox

    private void RTB_KeyUp(object sender, KeyEventArgs e)
    {
      if (!(sender is RichTextBox))
      {
        return;
      }

      // Print and spell check are enabled only while the box has text, and are re-evaluated on
      // every key release.
      if (!tsbPrint.Enabled)
      {
        tsbPrint.Enabled = rtb.Text.Length > 0;
      }
      else if (rtb.Text.Length == 0)
      {
        tsbPrint.Enabled = false;
      }

      tsbSpellCheck.Enabled = tsbPrint.Enabled;

      // Navigation and deletion keys move the caret or remove text without a click, so the toggles
      // are refreshed for the new selection.
      if (e.KeyCode == Keys.Left ||
        e.KeyCode == Keys.Right ||
        e.KeyCode == Keys.Up ||
        e.KeyCode == Keys.Down ||
        e.KeyCode == Keys.Home ||
        e.KeyCode == Keys.End ||
        e.KeyCode == Keys.Delete ||
        e.KeyCode == Keys.Back ||
        e.KeyCode == Keys.Prior ||
        e.KeyCode == Keys.Next)
      {
        UpdateToolbarButtons();
      }
    }

    private void RTB_MouseClick(object sender, MouseEventArgs e)
    {
      UpdateToolbarButtons();
    }

    private void NotesEditor_Enter(object sender, EventArgs e)
    {
      SetToolbarButtons(true);
    }

    /// <summary>
    /// Clearing the selection on leave means formatting state is re-read from the caret when the
    /// editor is entered again.
    /// </summary>
    private void NotesEditor_Leave(object sender, EventArgs e)
    {
      rtb.DeselectAll();

      SetToolbarButtons(false);
    }
    #endregion

    #region ToolStrip

    /// <summary>
    /// CheckOnClick has already flipped the button, so its new Checked value is the requested
    /// state; the same holds for bold, italic and underline.
    /// </summary>
    private void tsbBullets_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      ChangeSelectionBullet(tsbBullets.Checked);
      Cursor.Current = Cursors.Default;
    }

    private void tsbBold_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      ChangeFontStyle(FontStyle.Bold, tsbBold.Checked);
      Cursor.Current = Cursors.Default;
    }

    private void tsbItalic_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      ChangeFontStyle(FontStyle.Italic, tsbItalic.Checked);
      Cursor.Current = Cursors.Default;
    }

    private void tsbUnderline_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      ChangeFontStyle(FontStyle.Underline, tsbUnderline.Checked);
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// The colour button's text colour doubles as the indicator of the chosen colour.
    /// </summary>
    private void tsbColor_Click(object sender, EventArgs e)
    {
      if (dlgColor.ShowDialog() == DialogResult.OK)
      {
        Cursor.Current = Cursors.WaitCursor;

        tsbColor.ForeColor = dlgColor.Color;
        ChangeFontColor(dlgColor.Color);

        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// A note whose parent note is private cannot be made public: the provider shows a message and
    /// the button is re-checked.
    /// </summary>
    private void tsbPrivate_Click(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      if (_editorContentProvider.IsParentNotePrivate && tsbPrivate.Checked == false)
      {
        _editorContentProvider.ShowIsPrivateCannotBeChanged();

        tsbPrivate.Checked = true;
      }
      else
      {
        _editorContentProvider.IsPrivate = tsbPrivate.Checked;
      }

      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Every change is pushed to the provider as RTF before the size check, which may then undo the
    /// change and raise TextChanged again.
    /// </summary>
    private void RTB_TextChanged(object sender, EventArgs e)
    {
      _editorContentProvider.Note = rtb.Rtf;
      UpdateCharacterLimiter(true, true);
    }

    private void tsbSymbols_Click(object sender, EventArgs e)
    {
      OpenSymbolsDialog();
    }
    #endregion


    #endregion

    /// <summary>
    /// Shortcuts toggle against the current button state, e.g. Ctrl+B on a selection with Bold
    /// unchecked applies bold; they need a non-empty SelectedRtf.
    /// </summary>
    private void RTB_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      //Need to use PreviewKeyDown, as KeyUp would do the same thing but you'll also see the font get changed when the shortcut is used.

      if (e.Control && e.KeyCode == Keys.B && rtb.SelectedRtf.Length > 0)
      {
        ChangeFontStyle(FontStyle.Bold, !tsbBold.Checked);
        UpdateToolbarButtons();
        // The flag makes RTB_KeyPress swallow the character generated by this key combination.
        _shortCutHandled = true;
        return;
      }

      if (e.Control && e.KeyCode == Keys.U && rtb.SelectedRtf.Length > 0)
      {
        ChangeFontStyle(FontStyle.Underline, !tsbUnderline.Checked);
        UpdateToolbarButtons();
        _shortCutHandled = true;
        return;
      }

      if (e.Control && e.KeyCode == Keys.I && rtb.SelectedRtf.Length > 0)
      {
        ChangeFontStyle(FontStyle.Italic, !tsbItalic.Checked);
        UpdateToolbarButtons();
        _shortCutHandled = true;
        return;
      }

      // Cutting the entire text resets formatting at the caret, so the toggles are refreshed.
      if (e.Control && e.KeyCode == Keys.X && rtb.Text.Length == rtb.SelectedText.Length)
      {
        UpdateToolbarButtons();
        _shortCutHandled = true;
      }
    }

    /// <summary>
    /// Consumes exactly one key press after a handled shortcut and clears the flag.
    /// </summary>
    private void RTB_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (_shortCutHandled)
      {
        _shortCutHandled = false;
        e.Handled = true;
        return;
      }
    }

    private void NotesEditor_ParentChanged(object sender, EventArgs e)
    {
      // Subscribes to the new parent's Resize so the size panel is re-placed when the host
      // resizes.
      if (this.Parent != null)
      {
        this.Parent.Resize += new EventHandler(Parent_Resize);
      }
    }

    void Parent_Resize(object sender, EventArgs e)
    {
      ResizeMe();
    }

    private void lblNoNotes_Click(object sender, EventArgs e)
    {
      rtb.Focus();
    }

    private void rtb_RightClickedDenied(object sender, EventArgs e)
    {
      rtb_Enter(sender, null);
    }

    /// <summary>
    /// Returning to the editor while the scratch box is still visible means a spell check was
    /// interrupted: the context menu is restored, and if this editor owns the still-visible
    /// suggestion form, the spell check is started again.
    /// </summary>
    private void rtb_Enter(object sender, EventArgs e)
    {
      if (_hiddenRTB.Visible)
      {
        _hiddenRTB.Visible = false;
        rtb.AllowContextMenu = true;
      }

      if (activeSpeller == this && spelling != null && spelling.SuggestionForm.Visible)
      {
        tsbSpellCheck_Click(this, null);
      }
    }

    #region  Spell Checking

    /// <summary>
    /// Creates the shared speller on first use; any failure while creating it disables the button
    /// and aborts.
    /// </summary>
    private void tsbSpellCheck_Click(object sender, EventArgs e)
    {
      //now only one instance of notes editor is responsible for spellcheck form
      activeSpeller = this;

      if (spelling == null)
      {
        try
        {
          spelling = new Spelling();
          spelling.Dictionary.DictionaryFile = FTM.Shared.GlobalStrings.SpellCheckDictionaryName;
          wordDictionary = new NetSpell.SpellChecker.Dictionary.WordDictionary();

          if (spelling != null)
          {
            spelling.Dictionary = wordDictionary;
            spelling.DeletedWord += new Spelling.DeletedWordEventHandler(spelling_DeletedWord);
            spelling.EndOfText += new Spelling.EndOfTextEventHandler(spelling_EndOfText);
            spelling.ReplacedWord += new Spelling.ReplacedWordEventHandler(spelling_ReplacedWord);
            spelling.SuggestionForm.VisibleChanged += SuggestionForm_VisibleChanged;
          }

          if (wordDictionary != null)
          {
            string workingDirectory = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf('\\'));
            wordDictionary.DictionaryFolder = workingDirectory + "\\dic";
          }

        }
        catch (Exception)
        {
          tsbSpellCheck.Enabled = false;
          return;
        }
      }

      if (spelling != null)
      {
        if (spelling.SuggestionForm != null)
        {
          // The suggestion form is owned by the parent form unless that is the first open
          // application form, in which case it has no owner.
          if (this.ParentForm != null)
          {
            spelling.SuggestionForm.OwnerForm = this.ParentForm;
          }
          else
          {
            spelling.SuggestionForm.OwnerForm = null;
          }

          if (spelling.SuggestionForm.OwnerForm != null)
          {
            if (spelling.SuggestionForm.OwnerForm == Application.OpenForms[0])
            {
              spelling.SuggestionForm.OwnerForm = null;
            }
          }
        }

        string workingDirectory = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf('\\'));

        // The speller checks a plain-text copy; corrections reach rtb through the DeletedWord and
        // ReplacedWord handlers, which use positions in that text.
        spelling.Text = rtb.Text;
        spelling.Dictionary.DictionaryFolder = workingDirectory + "\\dic";
        spelling.InitializeOptions();

        try
        {
          // Focus moves to the hidden box and the context menu is blocked while checking;
          // SuggestionForm_VisibleChanged or rtb_Enter undoes both.
          rtb.AllowContextMenu = false;
          _hiddenRTB.Visible = true;
          _hiddenRTB.Focus();

          // Every word longer than 63 characters is added to the ignore list before checking
          // starts.
          for (int i = 0; i < spelling.WordCount; i++)
          {
            spelling.WordIndex = i;
            if (spelling.CurrentWord.Length > 63)
            {
              spelling.IgnoreList.Add(spelling.CurrentWord);
            }
          }

          // Resets to the first word after the scan above moved WordIndex to the end.
          spelling.WordIndex = 0;

          spelling.SpellCheck();

        }
        catch (Exception)
        {
        }
      }

    }

    /// <summary>
    /// When the suggestion form closes, the context menu is restored and focus returns to the text
    /// box.
    /// </summary>
    void SuggestionForm_VisibleChanged(object sender, EventArgs e)
    {
      if (!spelling.SuggestionForm.Visible && _hiddenRTB.Visible)
      {
        rtb.AllowContextMenu = true;
        _hiddenRTB.Visible = false;
        rtb.Focus();
      }
    }

    /// <summary>
    /// Only the editor that started the check applies the deletion; the previous selection is then
    /// restored, clamped to the shorter text, e.g. text shrinking to 15 with a selection at 18 of
    /// length 2 becomes start 15, length 0.
    /// </summary>
    private void spelling_DeletedWord(object sender, SpellingEventArgs e)
    {
      if (this == activeSpeller)
      {
        int oldSelectionStart = rtb.SelectionStart;
        int oldSelectionLengthChar = rtb.SelectionLength;

        rtb.Select(e.TextIndex, e.Word.Length);
        rtb.SelectedText = "";

        if (oldSelectionStart > rtb.Text.Length)
        {
          oldSelectionStart = rtb.Text.Length;
        }

        if (oldSelectionStart + oldSelectionLengthChar > rtb.Text.Length)
        {
          oldSelectionLengthChar = 0;
        }

        rtb.Select(oldSelectionStart, oldSelectionLengthChar);
      }
    }

    /// <summary>
    /// Same clamping as spelling_DeletedWord; when the replacement is longer, the restored
    /// selection may cover different characters than before.
    /// </summary>
    private void spelling_ReplacedWord(object sender, ReplaceWordEventArgs e)
    {
      if (this == activeSpeller)
      {
        int oldSelectionStart = rtb.SelectionStart;
        int oldSelectionLengthChar = rtb.SelectionLength;

        rtb.Select(e.TextIndex, e.Word.Length);
        rtb.SelectedText = e.ReplacementWord;

        if (oldSelectionStart > rtb.Text.Length)
        {
          oldSelectionStart = rtb.Text.Length;
        }

        if (oldSelectionStart + oldSelectionLengthChar > rtb.Text.Length)
        {
          oldSelectionLengthChar = 0;
        }

        rtb.Select(oldSelectionStart, oldSelectionLengthChar);
      }
    }

    private void spelling_EndOfText(object sender, EventArgs e)
    {
      if (this == activeSpeller)
      {
        Console.WriteLine("EndOfText");
      }
    }

    #endregion

    /// <summary>
    /// Dark top and left edges with white right and bottom edges give the track bar panel a sunken
    /// border.
    /// </summary>
    private void panelTrackBar_Paint(object sender, PaintEventArgs e)
    {
      Pen borderPen = new Pen(FTM.Shared.Settings.Default.ControlDarkColor);
      e.Graphics.DrawLine(borderPen, 0, 0, panelTrackBar.Width, 0);
      e.Graphics.DrawLine(borderPen, 0, 0, 0, panelTrackBar.Height);

      borderPen = new Pen(Color.White);
      e.Graphics.DrawLine(borderPen, panelTrackBar.Width - 1, 0, panelTrackBar.Width - 1, panelTrackBar.Height - 1);
      e.Graphics.DrawLine(borderPen, 0, panelTrackBar.Height - 1, panelTrackBar.Width - 1, panelTrackBar.Height - 1);
      borderPen.Dispose();
    }

    /// <summary>
    /// Track bar positions 0 to 3 map to zoom factors 0.75, 1, 1.5 and 2.
    /// </summary>
    private void tbarZoomFactor_Scroll(object sender, EventArgs e)
    {
      float zf = 1;
      if (tbarZoomFactor.Value == 0)
      {
        zf = 3.0f / 4.0f;
      }
      else if (tbarZoomFactor.Value == 2)
      {
        zf = 3.0f / 2.0f;
      }
      else if (tbarZoomFactor.Value == 3)
      {
        zf = 2.0f;
      }

      ChangeZoomFactor(zf, true);
    }

    /// <summary>
    /// Print font and title sizes follow the zoom position: 0 gives 12 and 8, 1 gives 14 and 10, 2
    /// gives 16 and 12, and 3 gives 18 and 14.
    /// </summary>
    private void tsbPrint_Click(object sender, EventArgs e)
    {
      float fontSize = 12;
      float titleSize = 8;

      //get the font size so we can set our print size accordingly:
      if (tbarZoomFactor.Value == 1)
      {
        fontSize = 14;
        titleSize = 10;
      }
      else if (tbarZoomFactor.Value == 2)
      {
        fontSize = 16;
        titleSize = 12;
      }
      else if (tbarZoomFactor.Value == 3)
      {
        fontSize = 18;
        titleSize = 14;
      }

      _hiddenRTB.Clear();
      _hiddenRTB.Font = new Font(rtb.Font.FontFamily.Name, fontSize);

      string printTitle;
      string printData;
      this.CreatePrintNoteTitle(out printTitle, out printData);

      if (String.IsNullOrEmpty(printData))
      {
        _hiddenRTB.Text = new StringBuilder(printTitle).AppendLine().AppendLine().ToString();
      }
      else
      {
        // Title, a line break, the owner data and two blank lines; the text after the title line
        // gets the smaller title font.
        _hiddenRTB.Text = new StringBuilder(printTitle).AppendLine().AppendLine(printData).AppendLine().AppendLine().ToString();
        _hiddenRTB.Select(printTitle.Length, printData.Length + 1);
        _hiddenRTB.SelectionFont = new Font(rtb.Font.FontFamily.Name, titleSize);
        _hiddenRTB.SelectionLength = 0;
      }
      // The caret is placed at the end so the pasted note follows the title block.
      _hiddenRTB.SelectionStart = _hiddenRTB.Text.Length;


      // The note is pasted through the clipboard so its formatting is kept; the previous clipboard
      // content is saved here and put back afterwards.
      IDataObject presentClipboard = Clipboard.GetDataObject();
      Clipboard.SetText(rtb.Rtf, TextDataFormat.Rtf);
      _hiddenRTB.Paste();

      // The editor font's name in the font table is replaced by Arial for printing.
      string rtf = _hiddenRTB.Rtf.Replace(String.Format("\\fcharset0 {0};",
                  rtb.Font.FontFamily.Name), "\\fcharset0 Arial;");

      //Doubling the size worked out perfectly for us.  I wonder why?
      titleSize *= 2;

      // RTF font sizes are in half points, hence the doubling, e.g. title size 10 becomes 20 and
      // every \fs17 or \fs20 is rewritten as \fs20.
      rtf = rtf.Replace("\\fs17", "\\fs" + Convert.ToInt32(titleSize));
      rtf = rtf.Replace("\\fs20", "\\fs" + Convert.ToInt32(titleSize));
      Clipboard.SetDataObject(presentClipboard);

      TXTextControl.TextControl doc = new TXTextControl.TextControl();
      doc.CreateControl();
      // The finished RTF is loaded into a TXTextControl document with margins of 100 on every side
      // and printed under the note title.
      doc.Load(rtf, TXTextControl.StringStreamType.RichTextFormat);
      doc.PageMargins = new TXTextControl.PageMargins(100, 100, 100, 100);

      doc.Print(printTitle);
      doc.Clear();
      _hiddenRTB.Clear();
    }

    /// <summary>
    /// Ctrl+Y and Ctrl+Z on key down go straight to the text box's redo and undo and are marked
    /// handled; every other key takes the default path.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (msg.Msg == WM_KEYDOWN)
      {
        if (keyData == (Keys.Control | Keys.Y))
        {
          rtb.Redo();
          return true;
        }
        else if (keyData == (Keys.Control | Keys.Z))
        {
          rtb.Undo();
          return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Defaults to the general note label with no data; each owner type can replace them, and an
    /// owner object of the wrong type keeps the defaults.
    /// </summary>
    private void CreatePrintNoteTitle(out string title, out string data)
    {
      title = GlobalStrings.NoteArtifactGeneralNoteLabel;
      data = String.Empty;

      if (_ownerType == NoteOwner.Person)
      {
        IPerson person = _owner as TaldaTor.Shared.Interfaces.IPerson;

        if (person != null)
        {
          person.ToString();
        }
        else
        {
          _ = GlobalStrings.PersonNameUnknown;
        }
      }
      else if (_ownerType == NoteOwner.PersonFact || _ownerType == NoteOwner.UnionFact)
      {
        IFact fact = _owner as TaldaTor.Shared.Interfaces.IFact;
        if (fact != null)
        {
          // With a presenter, the fact is reloaded by ID from the database so its text and type
          // are current.
          if (_presenter != null)
          {
            fact = _presenter.DBManager.Facts.Get(fact.ID);
          }

          data = fact.ToString();

          // A union fact owned by a relationship is titled with that relationship and returns at
          // once; other facts use their owning person if there is one.
          if ((fact.Type.Info & FactTypeInfo.Union) == FactTypeInfo.Union)
          {
            IRelationship rel = ((fact as IOwned)?.Owner as TaldaTor.Shared.Interfaces.IRelationship);
            if (rel != null)
            {
              title = string.Format(GlobalStrings.NotePrintFactFormat, fact.Type.Label, rel.ToString());
              return;
            }
          }

          IPerson person = ((fact as IOwned)?.Owner as TaldaTor.Shared.Interfaces.IPerson);
          if (person != null)
          {
            title = string.Format(GlobalStrings.NotePrintFactFormat, fact.Type.Label, person.ToString());
          }
        }
      }
      else if (_ownerType == NoteOwner.Union)
      {
        IRelationship relationship = _owner as TaldaTor.Shared.Interfaces.IRelationship;

        if (relationship != null)
        {
          title = string.Format(GlobalStrings.NotePrintRelationshipFormat, relationship.ToString());
        }
      }
      else if (_ownerType == NoteOwner.Media)
      {
        IMedia media = _owner as TaldaTor.Shared.Interfaces.IMedia;

        if (media != null)
        {
          title = GlobalStrings.NotePrintMediaLabel;
          // Media uses its caption, or the file name without its folder when the caption is empty.
          data = !string.IsNullOrEmpty(media.Caption) ? media.Caption : Path.GetFileName(media.Filename);
        }
      }
      else if (_ownerType == NoteOwner.Source)
      {
        ICitation citation = _owner as TaldaTor.Shared.Interfaces.ICitation;

        if (citation != null)
        {
          title = GlobalStrings.NotePrintCitationLabel;
          data = citation.ToString();
        }
      }
      else if (_ownerType == NoteOwner.Place)
      {
        IPlace place = _owner as TaldaTor.Shared.Interfaces.IPlace;

        if (place != null)
        {
          title = string.Format(GlobalStrings.NotePrintPlaceFormat, place.ToString());
        }
      }
    }

  }
}
