/*
 * Holds font settings for report text and applies them to WPF text. ReportFontInfo starts from
 * size-based defaults, can be overwritten from chart text options or a preset, and converts its
 * state to TextAttributes. Its setters report whether a value actually changed, so LoadOptions can
 * tell the caller whether a refresh is needed. FontInfo is an attached property that copies a
 * ReportFontInfo onto a TextBlock whenever it is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace FTM.Workspace.Publish.Reports
  {
  public class ReportFontInfo
    {
    public double Size        { get; private set; }
    public FontWeight Weight  { get; private set; }
    public FontStyle Style    { get; private set; }
    public Brush Foreground   { get; private set; }
    private string _fontFamilyName;
    public FontFamily Family { get; private set; }
    public TextAlignment Alignment { get; private set; }
	public TextDecorationCollection Decorations { get; private set; }
	
    private uint _colorARGB;
    /// <summary>
    /// Starts as opaque black Segoe UI, left-aligned, normal weight and style, sized from the size
    /// enum.
    /// </summary>
    public ReportFontInfo(ReportFontInfoSize sz)
      {
      Weight = FontWeights.Normal;
      Style = FontStyles.Normal;
      SetColorARGB(0xFF000000);
      Foreground.Freeze();
      SetFontFamilyNamed("Segoe UI");
      Alignment = TextAlignment.Left;
      //
      switch(sz)
        {
        // A size value not listed below leaves Size at 0.
        default: break;
        case ReportFontInfoSize.Normal:   Size = 12.0; break;
        case ReportFontInfoSize.Tiny:     Size = 9.0;  break;
        case ReportFontInfoSize.Small:    Size = 10.0; break;
        case ReportFontInfoSize.Large:    Size = 13.0; break;
        case ReportFontInfoSize.Huge:     Size = 16.0; break;
        }
      }

    /// <summary>
    /// Returns whether the name differs from the stored one; if constructing the family throws, the
    /// previous Family is kept while the new name is still recorded.
    /// </summary>
    private bool SetFontFamilyNamed(string famName)
      {
      bool result = _fontFamilyName != famName;
      _fontFamilyName = famName;
      try { Family = new FontFamily(famName); }
      catch { }
      return result;
      }

    private bool SetColorARGB(uint col)
      {
      bool result = _colorARGB != col;
      _colorARGB = col;
      // With little-endian byte order, index 3 is the top byte, so 0xFF000000 gives alpha 255 and
      // red, green and blue 0.
      var argb = BitConverter.GetBytes(_colorARGB);
      Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(argb[3], argb[2], argb[1], argb[0]));
      Brush brush = Foreground;
      if(brush != null) brush.Freeze();
      return result;
      }

    /// <summary>
    /// The result compares the new flag with whether any decoration was present before.
    /// </summary>
    private bool SetUnderline(bool flag)
      {
      var prevFlag = Decorations != null && Decorations.Count > 0;
      if(flag)
        {
        Decorations = new TextDecorationCollection() { FTM.Themes.Controls.TextBlockWithInlines.UnderlineDecoration };
        Decorations.Freeze();
        }
      else
        Decorations = null;
      return flag != prevFlag;
      }

    /// <summary>
    /// Copies alignment, font and color from chart text options and returns true if any applied
    /// value differs from the previous one.
    /// </summary>
    public bool LoadOptions(FTM.Charting.Shared.Models.TextOptions textOptions)
      {
      bool changed = false;

      // align
      var textAlignment = TextAlignment.Left;
      switch(textOptions.TextAlignment)
        {
        case FTM.Charting.Shared.Models.TextAlignment.Left: textAlignment = TextAlignment.Left; break;
        case FTM.Charting.Shared.Models.TextAlignment.Right: textAlignment = TextAlignment.Right; break;
        case FTM.Charting.Shared.Models.TextAlignment.Center: textAlignment = TextAlignment.Center; break;
        }
      if(Alignment != textAlignment)
        changed = true;
      Alignment = textAlignment;

      // font
      var font = textOptions.TextFont;
      if(font != null)
        {
        // Points times 96/72 gives pixels, rounded to a quarter pixel: 10 pt gives 53.33/4,
        // rounded to 53/4 = 13.25.
        var size = Math.Round(font.Size * 4 * 96 / 72) / 4; // From Points to pixel size
        if(Math.Abs(size-Size) > 0.1)
          changed = true;
        Size = size;

        if(SetFontFamilyNamed(font.FontFamily.Name))
          changed = true;

        // Weight
        var weight = font.Bold ? FontWeights.SemiBold : FontWeights.Normal; // Using 'SemiBold' over 'Bold', since most fonts display ugly
        if(Weight != weight)
          changed = true;
        Weight = weight;

        // Style
        var style = font.Italic ? FontStyles.Italic : FontStyles.Normal;
        if(Style != style)
          changed = true;
        Style = style;
        }

      if(font != null && SetUnderline(font.Underline))
        changed = true;

      // color
      var col = (uint) textOptions.TextColorARGB;
      // A zero ARGB value falls back to the named color string.
      if(col == 0) col = (uint) System.Drawing.Color.FromName(textOptions.TextColor).ToArgb();
      if(SetColorARGB(col))
        changed = true;

      return changed;
      }
    
    /// <summary>
    /// Only the change-log title preset changes anything, and no change flag is reported.
    /// </summary>
    public void LoadPreset(ReportFontInfoPreset preset)
      {
      switch(preset)
        {
        case ReportFontInfoPreset.ChageLogTitle:
          Size = 18.0;
          Weight = FontWeights.SemiBold;
          Alignment = TextAlignment.Center;
          break;
        default:
          break;
        }
      }

    /// <summary>
    /// Stretch, trimming and capitals are always passed as fixed values.
    /// </summary>
    public FTM.Reports.Interfaces.TextAttributes ToAttributes()
      {
      return new FTM.Reports.Interfaces.TextAttributes(Foreground, Size, Family, Style, Weight,
        FontStretches.Normal, Alignment, TextTrimming.None, FontCapitals.Normal, Decorations);
      }
    }
  
  /// <summary>
  /// Exposes the attached "Info" property through GetInfo and SetInfo on TextBlock.
  /// </summary>
  public class FontInfo
    {
    private static readonly DependencyProperty FontInfoProperty = DependencyProperty.RegisterAttached("Info",
        typeof(ReportFontInfo), typeof(FontInfo),
        new PropertyMetadata(new PropertyChangedCallback(
          delegate(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            if(d is TextBlock textBlock)
              {
              // Setting a non-font value or null leaves the TextBlock's previous font values in
              // place.
              if(e.NewValue is ReportFontInfo fi)
                {
                textBlock.FontFamily = fi.Family;
                textBlock.FontWeight = fi.Weight;
                textBlock.FontStyle = fi.Style;
                textBlock.FontSize = fi.Size;
                textBlock.Foreground = fi.Foreground;
                textBlock.TextAlignment = fi.Alignment;
                textBlock.TextDecorations = fi.Decorations;
                // The max-lines setup is run again after the font changes, but only when a
                // positive limit is set.
                if(TextBlockMaxLines.GetMaxLines(textBlock) > 0)
                  TextBlockMaxLines.SetupTextBlock(textBlock);
                }
              }
            })));

    public static ReportFontInfo GetInfo(TextBlock obj)
      {
      return (ReportFontInfo) obj.GetValue(FontInfoProperty);
      }
    public static void SetInfo(TextBlock obj, ReportFontInfo value)
      {
      obj.SetValue(FontInfoProperty, value);
      }
    }
  }
