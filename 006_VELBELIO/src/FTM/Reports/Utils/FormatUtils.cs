/*
 * Converts RTF through a RichEditDocumentServer into plain text, a stream of paragraph and run
 * callbacks, or calls on an IContentRenderer. ParseRTF and RenderRTF first load the RTF. If the
 * server reports the format as invalid, they treat the input as plain lines; otherwise they walk
 * the paragraphs and runs of the server's WordML XML section. RenderRTF also fills in run
 * formatting a run lacks from its paragraph properties and the paragraph-style chain held by
 * StylesContainer, and turns embedded pictures into GenericImageInfo images. Both methods swallow
 * any exception, keeping only the output already produced.
 */
using DevExpress.XtraRichEdit;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using System.Xml;
using static FTM.Reports.Utils.FormatUtils;

namespace FTM.Reports.Utils
{
  public static class FormatUtils
  {
    public enum RTFAction
    {
      StartParagraph,
      AddText
    }

    /// <summary>
    /// The values are bits combined with |, so bold plus italic is 3.
    /// </summary>
    public enum RTFTextFlags
    {
      Default = 0,
      Bold = 1,
      Italic = 2,
      Underline = 4
    }

    #region RTF formatting

    /// <summary>
    /// Returns the plain text the server extracts; the server is disposed when the method returns.
    /// </summary>
    public static string TextFromRTF(string rtf)
    {
      using var rdoc = new RichEditDocumentServer();
      rdoc.RtfText = rtf;

      return rdoc.Text;
    }

    /// <summary>
    /// Парсинг RTF текста с вызовом callback-функции на основные действия обработки:
    /// старт параграфа, новая часть текста с атрибутом (форматированием)
    /// </summary>
    public static void ParseRTF(string rtf, Action<RTFAction, string, RTFTextFlags, string> cb)
    {
      try
      {
        using var rdoc = new RichEditDocumentServer();
        var formatIsValid = true;
        // Clears the flag if the server raises InvalidFormatException during loading. The handler
        // is detached right after loading, so only this one load counts.
        RichEditInvalidFormatExceptionEventHandler exhandler = delegate (object s,
          RichEditInvalidFormatExceptionEventArgs args)
        {
          formatIsValid = false;
        };

        rdoc.InvalidFormatException += exhandler;
        rdoc.RtfText = rtf;
        rdoc.InvalidFormatException -= exhandler;

        XmlElement s;

        if (!formatIsValid)
        {
          // In the fallback, each non-blank line becomes one paragraph holding a single
          // default-format run, and blank lines produce nothing.
          using var txtr = new StringReader(rtf);
          for (; ; )
          {
            var str = txtr.ReadLine();
            if (str == null)
              break;

            if (!string.IsNullOrWhiteSpace(str))
            {
              cb(RTFAction.StartParagraph, null, RTFTextFlags.Default, null);
              cb(RTFAction.AddText, str, RTFTextFlags.Default, null);
            }
          }
          return;
        }

        var xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(rdoc.WordMLText);

        // A missing wordDocument or body element makes this indexing throw. The catch below
        // absorbs it, and no callbacks are made.
        s = xmlDoc["w:wordDocument"]["w:body"]["wx:sect"];
        if (s != null && s.HasChildNodes)
        {
          // Every child of the section starts a paragraph, even one that is not a w:p element.
          foreach (var paro in s.ChildNodes)
          {
            cb(RTFAction.StartParagraph, null, RTFTextFlags.Default, null);

            var hasContent = false;

            if ((paro as XmlNode)?.Name == "w:p" && ((XmlNode)paro).HasChildNodes)
            {
              var par = (XmlNode)paro;

              foreach (var ro in par.ChildNodes)
              {
                if ((ro as XmlNode)?.Name == "w:r")
                {
                  var run = (XmlNode)ro;

                  var rp = run["w:rPr"];
                  var flags = RTFTextFlags.Default;
                  string runClr = null;
                  if (rp != null)
                  {
                    // Bold and italic count only when w:val is "on", while underline counts for
                    // any w:val that is present.
                    if (rp["w:b"]?.Attributes["w:val"]?.Value == "on") flags |= RTFTextFlags.Bold;
                    if (rp["w:i"]?.Attributes["w:val"]?.Value == "on") flags |= RTFTextFlags.Italic;
                    if (rp["w:u"]?.Attributes["w:val"]?.Value != null) flags |= RTFTextFlags.Underline;
                    runClr = rp["w:color"]?.Attributes["w:val"]?.Value;
                  }

                  var strbld = new StringBuilder();
                  // Only w:t text and w:tab (as a tab character) become run text; all other
                  // children are ignored.
                  foreach (var node in run.ChildNodes)
                  {
                    if ((node as XmlNode)?.Name == "w:t")
                      strbld.Append(((XmlNode)node).InnerText);
                    else if ((node as XmlNode)?.Name == "w:tab") strbld.Append("\t");
                  }

                  cb(RTFAction.AddText, strbld.ToString(), flags, runClr);
                  hasContent = true;
                }
              }
            }

            // Ensures every started paragraph gets at least one AddText call, here a single space.
            if (!hasContent) cb(RTFAction.AddText, " ", RTFTextFlags.Default, null);
          }
        }
      }
      catch
      {
        /* NOP */
      }
    }

    /// <summary>
    /// Maps each paragraph styleId to its style node. The dictionary is created lazily, so it stays
    /// null when the document defines no paragraph styles.
    /// </summary>
    class StylesContainer
    {
      Dictionary<string, XmlNode> _parStyles;

      internal StylesContainer(XmlElement doc)
      {
        var sdocs = doc["w:styles"];
        if (sdocs != null)
          foreach (var st in sdocs.ChildNodes)
          {
            var stype = ((XmlNode)st).Attributes["w:type"].Value;
            var sname = ((XmlNode)st).Attributes["w:styleId"].Value;

            if (stype == "paragraph")
            {
              if (_parStyles == null) _parStyles = new Dictionary<string, XmlNode>();
              // When a styleId appears more than once, the later definition overwrites the earlier
              // one.
              _parStyles[sname] = (XmlNode)st;
            }
          }
      }

      /// <summary>
      /// Looks in the paragraph's own pPr/rPr first, then in its pStyle, then along the basedOn
      /// chain. It returns the first value found, or null.
      /// </summary>
      internal string GetRunStyleValue(XmlNode paragraph, string childName, string attrName = null)
      {
        var pProp = paragraph["w:pPr"];
        if (pProp == null) return null;

        var rProp = pProp["w:rPr"];
        string val = null;

        if (rProp != null)
        {
          val = FormatUtils.getValue(rProp, childName, attrName);
          if (val != null) return val;
        }

        var parStyle = FormatUtils.getValue(pProp, "w:pStyle");
        // Caps the style walk at 20 steps, so a basedOn cycle such as A based on B based on A ends
        // with null.
        var watchdog = 20;

        while (_parStyles != null && parStyle != null && watchdog-- > 0)
        {
          // A style id missing from the dictionary ends the search.
          if (!_parStyles.TryGetValue(parStyle, out var st)) break;
          rProp = st["w:rPr"];

          if (rProp != null)
          {
            val = FormatUtils.getValue(rProp, childName, attrName);
            if (val != null) return val;
          }

          parStyle = FormatUtils.getValue(st, "w:basedOn");
        }

        return null;
      }
    }

    public static void RenderRTF(string rtfStr, IContentRenderer renderer)
    {
      try
      {
        using var rdoc = new RichEditDocumentServer();
        var formatIsValid = true;
        RichEditInvalidFormatExceptionEventHandler exhandler = delegate (object s,
          RichEditInvalidFormatExceptionEventArgs args)
        {
          formatIsValid = false;
        };

        rdoc.InvalidFormatException += exhandler;
        rdoc.RtfText = rtfStr;
        rdoc.InvalidFormatException -= exhandler;

        if (!formatIsValid)
        {
          using var txtr = new StringReader(rtfStr);
          for (; ; )
          {
            var str = txtr.ReadLine();
            if (str == null)
              break;

            if (string.IsNullOrWhiteSpace(str))
              continue;

            // Each fallback line becomes its own paragraph, which is disposed right after its text
            // is added.
            using var par = renderer.AddParagraph();
            par.AddText(str);
          }
          return;
        }

        var xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(rdoc.WordMLText);
        var body = xmlDoc["w:wordDocument"]["w:body"]["wx:sect"];
        if (body != null && body.HasChildNodes)
        {
          // Styles are read from the whole document once and shared by every paragraph.
          var styles = new StylesContainer(xmlDoc["w:wordDocument"]);

          foreach (var n in body.ChildNodes)
          {
            var par = n as XmlNode;
            // Unlike ParseRTF, this skips non-paragraph children and paragraphs with no children.
            if (par?.Name == "w:p" && par.HasChildNodes)
              RenderParagraph(par, styles, renderer);
          }
        }
      }
      catch
      {
        /* NOP */
      }
    }

    #endregion
    #region Render RTF

    /// <summary>
    /// The paragraph object stays open until all of its runs have been added and is disposed when
    /// this method returns.
    /// </summary>
    static void RenderParagraph(XmlNode parNode, StylesContainer styles, IContentRenderer renderer)
    {
      using var par = renderer.AddParagraph();

      var parProps = parNode["w:pPr"];
      if (parProps != null)
        SetParagraphFormat(par, parProps);

      foreach (var rNode in parNode.ChildNodes)
      {
        if ((rNode as XmlNode)?.Name != "w:r") continue;

        var rNode_ = (XmlNode)rNode;
        var runProps = rNode_["w:rPr"];

        foreach (var node in rNode_.ChildNodes)
        {
          switch (((XmlNode)node).Name)
          {
            case "w:t":
              {
                var txt = ((XmlNode)node)?.InnerText;
                // Whitespace-only text is skipped completely and gets no run.
                if (string.IsNullOrWhiteSpace(txt))
                  continue;

                // Each text piece is formatted on its own from the run's properties, with the
                // paragraph and style chain as fallback.
                SetupRunFormat(par.AddText(txt), runProps, styles, parNode);

                break;
              }
            case "w:tab":
              {
                par.AddTab();
                break;
              }
            case "w:pict":
              {
                AddPicture(par, (XmlNode)node);
                break;
              }
          }
        }
      }
    }

    /// <summary>
    /// Does nothing unless the picture has both base64 w:binData and a v:shape style. Any decoding
    /// error is swallowed.
    /// </summary>
    static void AddPicture(IParagraph par, XmlNode pict)
    {
      var binData = pict["w:binData"]?.InnerText;
      var ps = pict.getValue("v:shape", "style");
      if (binData == null || ps == null) return;

      try
      {
        int width = 0, height = 0;
        byte[] imgData = Convert.FromBase64String(binData);
        BitmapImage imgSrc = new();

        using (System.IO.MemoryStream mStream = new(imgData))
        {
          mStream.Position = 0;
          imgSrc.BeginInit();
          imgSrc.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
          // OnLoad and Freeze make the bitmap decode fully before the memory stream is disposed.
          imgSrc.CacheOption = BitmapCacheOption.OnLoad;
          imgSrc.UriSource = null;
          imgSrc.StreamSource = mStream;
          imgSrc.EndInit();
          imgSrc.Freeze();
        }

        width = imgSrc.PixelWidth;
        height = imgSrc.PixelHeight;

        double reqWidth = -1, reqHeight = -1;

        // Splits the style into name:value pairs. For example, "width:120pt;height:80pt" gives
        // reqWidth 120 and reqHeight 80, with the unit dropped.
        foreach (var pss in ps.Split(';'))
        {
          var pVal = pss.Split(':');
          if (pVal.Length >= 2)
          {
            switch (pVal[0].ToLower())
            {
              case "width": reqWidth = getDouble(pVal[1]); break;
              case "height": reqHeight = getDouble(pVal[1]); break;
            }
          }
        }

        var ximgInfo = new GenericImageInfo(imgSrc, null, "", null, width, height);

        // Sizes that are missing or not positive are passed as null.
        double? ww = null;
        if (reqWidth > 0) ww = reqWidth;

        double? wh = null;
        if (reqHeight > 0) wh = reqHeight;

        par.AddImage(ximgInfo, ww, wh);
      }
      catch { /* nop */ }
    }

    /// <summary>
    /// Cuts everything after the last digit or dot, so "12.5pt" becomes 12.5. Text with no digit,
    /// such as "auto", fails to parse and yields 0.
    /// </summary>
    static double getDouble(string str)
    {
      var ind = str.LastIndexOfAny("0123456789.".ToCharArray());
      if (ind >= 0)
        str = str.Substring(0, ind + 1);

      if (!double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out var res))
        return 0;
      return res;
    }

    static string getValue(this XmlNode element, string childName, string attrName = null)
    {
      // Defaults to w:val, which holds the value for most WordML properties.
      if (attrName == null) attrName = "w:val"; // most of elements
      return element?[childName]?.Attributes[attrName]?.Value;
    }

    static void SetParagraphFormat(IParagraph par, XmlElement parProps)
    {
      var pFmt = par.Format;
      if (pFmt == null) return;

      // Only "center" and "right" change the alignment; any other value leaves the format as it
      // is.
      var jc = getValue(parProps, childName: "w:jc", attrName: "w:val");
      switch (jc)
      {
        case "center":
          pFmt.SetTextAlignment(HorizontalAlignment.Center);
          break;

        case "right":
          pFmt.SetTextAlignment(HorizontalAlignment.Right);
          break;
      }
    }

    static void SetupRunFormat(IRunFormat runFmt, XmlElement runProps, StylesContainer styles, XmlNode parNode)
    {
      if (runFmt == null) return;

      // A property set on the run wins; the style chain is consulted only when the run lacks that
      // property.
      var hasBold = ((getValue(runProps, "w:b", null) ?? styles.GetRunStyleValue(parNode, "w:b", null)) == "on");
      var hasItalic = ((getValue(runProps, "w:i", null) ?? styles.GetRunStyleValue(parNode, "w:i", null)) == "on");
      // Underline applies for any value other than "none".
      var hasUnder = ((getValue(runProps, "w:u", null) ?? styles.GetRunStyleValue(parNode, "w:u", null)) is string under && under != "none");
      var runColor = (getValue(runProps, "w:color", null) ?? styles.GetRunStyleValue(parNode, "w:color", null));
      var sizeInHalfPoints = getValue(runProps, "w:sz", null) ?? styles.GetRunStyleValue(parNode, "w:sz", null);
      // Prefers the ascii font over h-ansi, and checks the run before the style chain.
      var fontname = getValue(runProps, "w:rFonts", "w:ascii") ??
        getValue(runProps, "w:rFonts", "w:h-ansi") ??
        styles.GetRunStyleValue(parNode, "w:rFonts", "w:ascii") ??
        styles.GetRunStyleValue(parNode, "w:rFonts", "w:h-ansi");

      if (hasBold) runFmt.SetBold(true);
      if (hasItalic) runFmt.SetItalic(true);
      if (hasUnder) runFmt.SetUnderline(true);

      if (runColor != null) runFmt.SetFontColor(runColor);
      // w:sz is in half-points, so "23" becomes 11.5 pt and "24" becomes 12 pt.
      if (sizeInHalfPoints != null && double.TryParse(sizeInHalfPoints, out double fsize))
        runFmt.SetFontSize(Math.Round(fsize) * 0.5);

      if (fontname != null)
        runFmt.SetFontName(fontname);
    }

    #endregion
  }

  
}
