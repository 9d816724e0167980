/*
 * Collects report text as styled chunks grouped into paragraphs, then renders it into a document
 * or enumerates it as merged inline runs. ReportInlinesProcessor owns a list of
 * ParagraphWithInlines and decides when a new paragraph begins, while each ParagraphWithInlines
 * stores its InlineData chunks. Rich text is parsed through one static AddRTF that reports
 * paragraph starts and formatted text through two callbacks, which each class wires to its own
 * chunk-adding methods. Rendering joins adjacent chunks into runs and splits them again at line
 * breaks. Enumeration instead merges chunks into ITextBlockInlineData items by flags, color and
 * extras.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Document = FTM.BaseWPF.Reports.Document;

using FTM.Shared.PersonFormatUtilities;
using FTM.Reports.Utils;
using FTM.BaseWPF.Reports.Document;
using FTM.BaseWPF.Tools;
using TaldaTor.Shared.Interfaces;
using System.Windows.Documents;
using System.Linq;
using FTM.Shared;

namespace FTM.Workspace.Publish.Reports
  {
  /// <summary>
  /// Explicit bold, italic, underline and color overrides for a chunk; value equality over these
  /// fields decides whether two chunks may share a run when they are compared by CompareFormat.
  /// </summary>
  public class ReportInlineFormat
    {
    public bool IsBold { get; set; }
    public bool IsItalic { get; set; }
    public bool IsUnderline { get; set; }
    public string Color { get; set; }
    public override bool Equals(object obj)
      {
      if(obj is ReportInlineFormat f)
        {
        if(IsBold != f.IsBold || IsItalic != f.IsItalic || IsUnderline != f.IsUnderline)
          return false;
        // A null color and an empty color count as equal.
        if((Color ?? "") != (f.Color ?? ""))
          return false;
        return true;
        }
      return false;
      }

    public override int GetHashCode()
      {
      return base.GetHashCode();
      }
    }
  
  /// <summary>
  /// A single paragraph of chunks, created only when the first chunk arrives; line breaks inside
  /// chunk text become separate rendered paragraphs.
  /// </summary>
  public class ParagraphWithInlines : IParagraphWithInlines, IEnumerable<ITextBlockInlineData>
    {
    private static readonly char[] kEOLChars = new char[]{ '\r', '\n' };

    public class InlineData
      {
      public string Text { get; internal set; }
      public ChunkType Type { get; }
      public ReportInlineFormat Format { get; }
      public FormatExtras Extras { get; }
      //
      internal InlineData(string str, ChunkType tp, ReportInlineFormat fmt, FormatExtras extras)
        {
        Text = str;
        Type = tp;
        Format = fmt;
        Extras = extras;
        }

      internal void AppendString(string arg)
        {
        //
        if(String.IsNullOrEmpty(arg))
          return;
        Text += arg;
        }

      /// <summary>
      /// True when the chunk types match and the formats are the same reference or value-equal; a
      /// null format never matches a non-null one.
      /// </summary>
      internal bool CompareFormat(InlineData data)
        {
        if(Type != data.Type)
          return false;
        //
        return Format != data.Format ? Format?.Equals(data.Format) ?? false : true;
        }
      }
    
    public ParagraphSpacing TopSpacing => _topSpacing;
    private ParagraphSpacing _topSpacing;
    public IReadOnlyCollection<InlineData> Inlines => _itemDatas;
    private List<InlineData> _itemDatas;

    /// <summary>
    /// Both a never-filled and a cleared paragraph report empty, since Clear drops the list to
    /// null.
    /// </summary>
    public bool IsEmpty => _itemDatas == null || _itemDatas.Count == 0;

    //
    public ParagraphWithInlines()
      {
      _topSpacing = ParagraphSpacing.Normal;
      }
    internal ParagraphWithInlines(ParagraphSpacing topSpacing)
      {
      _topSpacing = topSpacing;
      }
    
    public void Clear()
      {
      _itemDatas?.Clear();
      _itemDatas = null;
      }

    public void AddChunk(string text, ChunkType type)
      {
      AddChunkWithExtras(text, type, null, null);
      }

    public void AddChunkWithExtras(string text, ChunkType type, FormatExtras extras)
      {
      AddChunkWithExtras(text, type, null, extras);
      }

    /// <summary>
    /// Unlike the processor, empty or null text is stored here as given.
    /// </summary>
    internal void AddChunkWithExtras(string text, ChunkType type, ReportInlineFormat fmt, FormatExtras extras)
      {
      if(_itemDatas == null)
        _itemDatas = new List<InlineData>();
      //
      _itemDatas.Add(new InlineData(text, type, fmt, extras));
      }
    /// <summary>
    /// RTF paragraph starts are turned into "\n" chunks inside this one paragraph. A start with no
    /// text yet written is skipped, and a later start is only queued until text follows. For the
    /// sequence start, "a", start, "b", the chunks become "a", "\n", "b", so no leading or trailing
    /// newline appears. Several starts in a row still yield at most one newline.
    /// </summary>
    public void AddRTF(string rtfStr, ChunkType chunkType = ChunkType.Plain)
      {
      var ignorePar = true;
      var addPar = false;
      //
      ReportInlinesProcessor.AddRTF(rtfStr, () => {
        if(ignorePar)
          {
          ignorePar = false;
          }
        else
          {
          ignorePar = true;
          addPar = true;
          }
      }, (str, fmt) => {
          ignorePar = false;
          if(addPar)
            {
            AddChunk("\n", chunkType);
            addPar = false;
            }
          //
          AddChunkWithExtras(str, chunkType, fmt, null);
        });
      }

    // . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . . 
    #region Rendering
    //
		public void RenderToContent(IContentRenderer renderer, ParagraphStyleID parStyle, IChunkStyleProvider styleProvider, IDocumentRenderContext renderContext)
			{
			// Inlines is null until the first chunk is added, so an untouched paragraph renders
			// nothing and creates no paragraph in the renderer.
			if(Inlines == null) return;
			//
			using(var par = new ParagraphProvider(renderer, parStyle))
				{
        InlineData headInl = null;
        RunStyleID headStyle = null;
        string headText = "";
        var isFirst = true;
				// Consecutive inlines with the same run style, the same Format reference and the
				// same Extras reference are joined and rendered as one run. Equal but separate
				// format objects start a new run.
				foreach(var inl in Inlines)
					{
          // Without a style provider every chunk gets a null style, so only format and extras
          // split runs.
          RunStyleID runStyle = styleProvider?.StyleIDForChunkType(inl.Type);
          //
          if(isFirst)
            {
            headInl = inl;
            headStyle = runStyle;
            }
          isFirst = false;
          //
          if(runStyle != headStyle || inl.Format != headInl.Format || inl.Extras != headInl.Extras)
            {
            // Flushes the accumulated run before this chunk becomes the new head; the flushed text
            // may be empty if earlier chunks had empty text.
            RenderInline(headText, headStyle, headInl, par, renderContext);
            headText = inl.Text ?? "";
            headInl = inl;
            headStyle = runStyle;
            }
          else
            {
            headText += inl.Text;
            }
					}
        if(headText != null && headText.Length > 0)
          RenderInline(headText, headStyle, headInl, par, renderContext);
        }
      }
    /// <summary>
    /// Writes one run, starting a new renderer paragraph at each CR or LF and applying the
    /// prototype's format overrides to every piece.
    /// </summary>
    private void RenderInline(string text, RunStyleID styleId, InlineData proto, ParagraphProvider provider, IDocumentRenderContext renderContext)
			{
      var pos = 0;
      var end = text.Length;
      do
  			{
        var sepPos = text.IndexOfAny(kEOLChars, pos);
        // When the text holds no separator it is passed through whole, without a substring copy.
        string str = pos == 0 && sepPos < 0 ? text : text.Substring(pos, (sepPos < 0 ? end : sepPos) - pos );
        //
        IRunFormat obj = provider.Paragraph.AddStyledText(str, styleId);
        var fmt = proto.Format;
        if(fmt != null && obj != null)
          {
          if(fmt.IsBold      ) obj.SetBold       (true);
          if(fmt.IsItalic    ) obj.SetItalic     (true);
          if(fmt.IsUnderline ) obj.SetUnderline  (true);
          if(fmt.Color != null ) obj.SetFontColor(fmt.Color);
          }
        //
        if(sepPos < 0) break;
        provider.StartNewParagraph();
        // Skipping every control character after the separator makes "\r\n" one break: for
        // "ab\r\ncd", "ab" is written, sepPos is 2, pos moves past index 3 to 4, and "cd" goes
        // into the next paragraph.
        pos = sepPos + 1;
        while(pos < end && text[pos] < ' ') pos++;
        }
      while(pos < end);
      //
      int personId = 0;
      // The person index is attached to the paragraph current after the whole run, which is the
      // last one when the run contained breaks.
      if(renderContext is IBaseReportRenderContext ctx)
        if(proto.Extras?.TryGetPersonId(out personId) ?? false)
          ctx.ProcessPersonIndex(provider.Paragraph, (PersonID)personId);
      }

    /// <summary>
    /// Appends a space to the last chunk unless it is empty or already ends in a space or newline,
    /// so a following chunk does not run into it.
    /// </summary>
    public void AddSeparatorSpaceIfNeeded()
      {
      var last = _itemDatas?.LastOrDefault();
      if(last == null) return;
      //
      string s = last.Text;
      if(String.IsNullOrEmpty(s)) return;
      if(!s.EndsWith(" ") && !s.EndsWith("\n"))
        last.AppendString(" ");
      }

    #endregion

    /// <summary>
    /// Replaces trailing commas, periods and spaces of the last chunk with ". ", for example "born
    /// 1900, " becomes "born 1900. ". Text without such trailing characters is left unchanged, and
    /// text made only of them becomes empty.
    /// </summary>
    internal void EndSentence()
      {
      var inl = _itemDatas?.LastOrDefault();
      if(inl == null) return;
      string s = inl.Text;
      if(String.IsNullOrEmpty(s)) return;
      var i = s.Length-1;
      var updated = false;
      while(i >= 0)
        {
        var ch = s[i];
        if(',' == ch || '.' == ch || ' ' == ch)
          {
          i--;
          updated = true;
          continue;
          }
        break;
        }
      if(updated)
        inl.Text = i >= 0 ? s.Substring(0, i + 1) + ". " : "";
      }

    /// <summary>
    /// Yields merged runs rather than raw chunks.
    /// </summary>
    public IEnumerator<ITextBlockInlineData> GetEnumerator()
      {
      return new TextBlockInlinesEnumerator(_itemDatas);
      }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
      return new TextBlockInlinesEnumerator(_itemDatas);
      }

    public override string ToString()
      {
      if(_itemDatas == null) return "";
      var sb = new StringBuilder();
      foreach(var inl in _itemDatas)
        sb.Append(inl.Text);
      return sb.ToString();
      }
    
    /// <summary>
    /// Hands out the current renderer paragraph, creating it only on first access; after
    /// StartNewParagraph the next access adds a fresh one, so no paragraph is added until text is
    /// written into it.
    /// </summary>
    private class ParagraphProvider : IDisposable
      {
      private IContentRenderer _renderer;
      private ParagraphStyleID _parStyle;
      private IParagraph _par;
      internal IParagraph Paragraph => _par ?? (_par = _renderer.AddParagraph(_parStyle));

      internal ParagraphProvider(IContentRenderer renderer, ParagraphStyleID parStyle)
        { _renderer = renderer; _parStyle = parStyle; }
      internal void StartNewParagraph() => DisposeParagraph();
      public void Dispose() => DisposeParagraph();
      /// <summary>
      /// The field is cleared before disposing, so the next Paragraph access creates a new
      /// paragraph.
      /// </summary>
      private void DisposeParagraph() { var a = _par as IDisposable; _par = null; a?.Dispose(); }
      }

    /// <summary>
    /// Merges consecutive chunks into one item when their flags, color and Extras reference match.
    /// The same DataItem instance is refilled on every MoveNext, so a caller that keeps Current
    /// must copy its values.
    /// </summary>
    class TextBlockInlinesEnumerator : IEnumerator<ITextBlockInlineData>, System.Collections.IEnumerator
      {
      private class DataItem : ITextBlockInlineData
        {
        public string Text { get; private set; }
        public InlineRunFlags Flags { get; private set; }
        public string ColorString { get; private set; }
        public FormatExtras Extras { get; private set; }

        internal void SetData(string text, InlineRunFlags type, string colorStr, FormatExtras extras)
          {
          Text = text;
          Flags = type;
          ColorString = colorStr;
          Extras = extras;
          }
        /// <summary>
        /// Refuses to merge on any differing flag, color or Extras reference, so the caller can end
        /// the current item at that chunk.
        /// </summary>
        internal bool TryAppendData(string text, InlineRunFlags flags, string colorStr, FormatExtras extras)
          {
          if(Flags != flags || !ReferenceEquals(Extras, extras))
            return false;
          if((ColorString ?? "") != (colorStr ?? ""))
            return false;
          Text += text;
          return true;
          }
        }

      private IReadOnlyList<InlineData> _datas;
      private DataItem _current;
      private int _idx;

      public ITextBlockInlineData Current => _current;
      object System.Collections.IEnumerator.Current => _current;

      public TextBlockInlinesEnumerator(IReadOnlyList<InlineData> itemDatas)
        {
        _datas = itemDatas;
        _idx = -1;
        }
      public void Dispose() { /*nothing*/ }
      //
      public bool MoveNext()
        {
        // Each call starts at the chunk after the last one consumed and absorbs following chunks
        // until one does not merge.
        if(_datas == null) return false;
        if(_idx+1 >= _datas.Count) return false;
        var first = true;
        do
          {
          _idx++;
          var data = _datas[_idx];
          InlineRunFlags tp = 0;
          // Header types mark a style change to style 01, and the auxiliary types mark the run as
          // carrying extras; all other types start with no flags.
          switch(data.Type)
            {
            case ChunkType.Header:
            case ChunkType.Header1:
              tp = InlineRunFlags.StyleHasChanged | InlineRunFlags.StyleId01;
              break;
            case ChunkType.Auxilliary1:
            case ChunkType.Auxilliary2:
              tp = InlineRunFlags.WithExtras;
              break;
            default:
              break;
            }
          //
          if(data.Format?.IsBold ?? false) tp |= InlineRunFlags.SetBold;
          if(data.Format?.IsItalic ?? false) tp |= InlineRunFlags.SetItalic;
          if(data.Format?.IsUnderline ?? false) tp |= InlineRunFlags.SetUnderline;
          //
          if(_current == null)
            _current = new DataItem();
          //
          if(first)
            _current.SetData(data.Text, tp, data.Format?.Color, data.Extras);
          else if(!_current.TryAppendData(data.Text, tp, data.Format?.Color, data.Extras))
            {
            // Steps back so the chunk that did not merge starts the next item.
            _idx--;
            break;
            }
          first = false;
          }
        while(_idx+1 < _datas.Count);
        return true;
        }

      /// <summary>
      /// Dropping the item means the next MoveNext allocates a fresh one.
      /// </summary>
      public void Reset()
        {
        _idx = -1;
        _current = null;
        }
      }
    }

  /// <summary>
  /// The list of paragraphs that report code writes chunks into; paragraphs are created lazily at
  /// the first chunk and after each StartParagraph.
  /// </summary>
  public class ReportInlinesProcessor : IInlinedTextWithParagraphsProcessor, IEnumerable<IEnumerable<ITextBlockInlineData>>
    {
    public IReadOnlyCollection<ParagraphWithInlines> Paragraphs => _paragraphs;
    private List<ParagraphWithInlines> _paragraphs;
    public bool IsEmpty => _paragraphs == null || _paragraphs.Count == 0;
    public ParagraphWithInlines FirstParagraph => _paragraphs?.FirstOrDefault();

    /// <summary>
    /// Set by every accepted chunk and cleared only by ResetDirtyFlag, not by Clear.
    /// </summary>
    private bool _isDirty = false;
    public bool IsDirty => _isDirty;

    public ReportInlinesProcessor()
      {
      _paragraphs = new List<ParagraphWithInlines>();
      }
    /// <summary>
    /// A pending request for a new paragraph, consumed by the next non-empty chunk together with
    /// _nextParSpacing.
    /// </summary>
    private bool _addParagraphOnInsert;
    private ParagraphSpacing _nextParSpacing;
    //
    public void EndSentence()
      {
      var par = _paragraphs.LastOrDefault();
      if(par == null) return;
      par.EndSentence();
      }
    //
    public void AddChunk(string text, ChunkType type)
      {
      AddChunkWithExtras(text, type, null);
      }
    public void AddChunk(string text, ChunkType type, ReportInlineFormat fmt)
      {
      AddChunkWithExtras(text, type, fmt, null);
      }

    public void AddChunkWithExtras(string text, ChunkType type, FormatExtras extras)
      {
      AddChunkWithExtras(text, type, null, extras);
      }

    public void AddChunkWithExtras(string text, ChunkType type, ReportInlineFormat fmt, FormatExtras extras)
      {
      // Null or empty text is dropped before a paragraph is created, so a StartParagraph followed
      // only by empty chunks adds no paragraph.
      if(String.IsNullOrEmpty(text))
        return;
      //
      var isEmpty = _paragraphs.Count == 0;
      // The first paragraph is created even without StartParagraph, using whatever spacing was
      // last stored.
      if(isEmpty || _addParagraphOnInsert)
        _paragraphs.Add(new ParagraphWithInlines(_nextParSpacing));
      _addParagraphOnInsert = false;
      //
      _paragraphs.Last().AddChunkWithExtras(text, type, fmt, extras);
			_isDirty = true;
      }
    /// <summary>
    /// Only records the request; calling it twice before text keeps the later spacing and still
    /// yields one paragraph.
    /// </summary>
    public void StartParagraph(ParagraphSpacing topSpacing)
      {
      _addParagraphOnInsert = true;
      _nextParSpacing = topSpacing;
      }
    public void AddSeparatorSpaceIfNeeded()
      {
      if(_paragraphs.Count > 0)
        _paragraphs.Last().AddSeparatorSpaceIfNeeded();
      }
    public void Clear()
      {
      _paragraphs.Clear();
      }
		public void ResetDirtyFlag()
			{
			_isDirty = false;
			}

    /// <summary>
    /// Converts parser callbacks into paragraph starts and formatted text for the two delegates;
    /// other parser actions are ignored.
    /// </summary>
    public static void AddRTF(string rtf, Action addParagraph, Action<string, ReportInlineFormat> addChunk)
			{
      FormatUtils.ParseRTF(rtf, (FormatUtils.RTFAction act, string str, FormatUtils.RTFTextFlags flags, string colorStr) =>
        {
        switch(act)
          {
          case FormatUtils.RTFAction.StartParagraph:
            addParagraph?.Invoke();
            break;
          case FormatUtils.RTFAction.AddText:
            // A format object is created only when a flag is set, so plain text carries a null
            // format and can join other unformatted chunks into one rendered run.
            ReportInlineFormat fmt = null;
            if(FormatUtils.RTFTextFlags.Bold    == (flags & FormatUtils.RTFTextFlags.Bold    )) { (fmt ?? (fmt = new ReportInlineFormat())).IsBold       = true; }
            if(FormatUtils.RTFTextFlags.Italic  == (flags & FormatUtils.RTFTextFlags.Italic  )) { (fmt ?? (fmt = new ReportInlineFormat())).IsItalic     = true; }
            if(FormatUtils.RTFTextFlags.Underline== (flags & FormatUtils.RTFTextFlags.Underline)) { (fmt ?? (fmt = new ReportInlineFormat())).IsUnderline  = true; }
            addChunk?.Invoke(str, fmt);
            break;
          default:
            break;
          }
        });
			}

    /// <summary>
    /// Each RTF paragraph start becomes a separate ParagraphWithInlines with the given spacing,
    /// unlike the ParagraphWithInlines version, which uses newline chunks.
    /// </summary>
    public void AddRTF(string rtf, ChunkType type = ChunkType.Plain, ParagraphSpacing parSpacing = ParagraphSpacing.Single)
			{
      AddRTF(rtf, () => { StartParagraph(parSpacing); }, (str, fmt) => { AddChunk(str, type, fmt); } );
			}
			
    public void RenderToContent(IContentRenderer renderer, ParagraphStyleID parStyle, IChunkStyleProvider styleProvider, IDocumentRenderContext renderContext)
      {
			foreach(var par in _paragraphs)
				par.RenderToContent(renderer, parStyle, styleProvider, renderContext);
      }

    #region ToString etc. methods
		//
    public override string ToString()
      {
      var sb = new StringBuilder();
      var first = true;
			foreach(var par in _paragraphs)
        {
        // Paragraphs are joined with a single "\n" and no trailing separator.
        if(!first) sb.Append("\n");
        first = false;
        sb.Append(par.ToString());
        }
      return sb.ToString();
      }
    #endregion

    #region Interfaces
    //
		public IEnumerator<IEnumerable<ITextBlockInlineData>> GetEnumerator()
      {
      // Each paragraph is itself a sequence of inline data, so the list enumerator is returned
      // directly through IEnumerator<T> covariance.
      return _paragraphs.GetEnumerator();
      }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
      return _paragraphs.GetEnumerator();
      }
    #endregion
    }
  }
