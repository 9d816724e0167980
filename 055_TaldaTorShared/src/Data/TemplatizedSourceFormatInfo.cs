/*
 * Renders templatized sources by looking up a resource template named after the source's template
 * type and expanding it against the source's data; other sources go to the base formatter. The
 * template walker (both FormatTemplate overloads, FormatOptional and FormatField) shares one index
 * by reference, and each step leaves it on the last character it consumed so the enclosing loop's
 * increment moves past it. A square-bracket section is emitted only when its output differs from
 * what it yields for EmptySource, and that baseline is cached in a static dictionary shared by all
 * instances.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Text;
using FTM.Sources;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data.Properties;

namespace TaldaTor.Shared.Data
{
  public class TemplatizedSourceFormatInfo : SourceFormatInfo
  {
    /// <summary>
    /// Template syntax: text between square brackets is an optional section and text between braces
    /// is a field term; the parser compares against the same characters written as literals.
    /// </summary>
    private const char DELIMITER_BEGINOPTIONAL = '[';
    private const char DELIMITER_ENDOPTIONAL = ']';
    private const char DELIMITER_BEGINFIELD = '{';
    private const char DELIMITER_ENDFIELD = '}';
    /// <summary>
    /// Shared placeholder whose every field reads empty; formatting an optional section against it
    /// gives the baseline that marks the section as having no content.
    /// </summary>
    private static object s_emptySource = new EmptySource();
    /// <summary>
    /// Maps the format text after an optional section's '[' to that section's output for the empty
    /// source; access is guarded by locking on the dictionary itself.
    /// </summary>
    private static StringDictionary s_emptyFormatStrings = new StringDictionary();

    public static TemplatizedSourceFormatInfo Default
    {
      get => GetDefault<ISource, TemplatizedSourceFormatInfo>();
    }

    /// <summary>
    /// Master sources are keyed by their runtime type name, a colon and the ID's string form, so
    /// two master sources with the same ID but different types get separate keys.
    /// </summary>
    protected override string GetCacheKey(object obj)
    {
      object obj1 = obj;
      if (obj1 is IMasterSource)
        return obj.GetType().Name + ":" + ((IIdentifiable<SourceID>) (obj1 as IMasterSource)).ID.ToString();
      return base.GetCacheKey(obj);
    }

    protected override string FormatSourceListEntry(ISource source, IFormatProvider formatProvider)
    {
      if (!(source is ITemplatized))
        return base.FormatSourceListEntry(source, formatProvider);
      // The template ID is cast to the SourceType enum and the member name builds the resource
      // key; an ID with no matching member prints as its number, giving a key such as
      // "-1_SourceTitle".
      SourceType sourceType = (SourceType) (source as ITemplatized).TemplateId;
      string name = sourceType.ToString();
      string str = Resources.ResourceManager.GetString(string.Format("{0}_SourceTitle", (object) name));
      if (string.IsNullOrEmpty(str))
        return base.FormatSourceListEntry(source, formatProvider);
      str = str.Replace("{I}", string.Empty);
      str = str.Replace("{i}", string.Empty);
      return this.FormatTemplate(str, (object) source, formatProvider);
    }

    protected override string FormatFullReferenceNote(ISource source, IFormatProvider formatProvider)
    {
      if (!(source is ITemplatized))
        return base.FormatFullReferenceNote(source, formatProvider);
      SourceType sourceType = (SourceType) (source as ITemplatized).TemplateId;
      string name = sourceType.ToString();
      // Same lookup as the list entry but with the "_SourceListFormat" suffix and no terms
      // stripped.
      string str = Resources.ResourceManager.GetString(string.Format("{0}_SourceListFormat", (object) name));
      if (!string.IsNullOrEmpty(str))
        return this.FormatTemplate(str, (object) source, formatProvider);
      return base.FormatFullReferenceNote(source, formatProvider);
    }

    private string FormatTemplate(string format, object source, IFormatProvider formatProvider)
    {
      if (string.IsNullOrEmpty(format))
        return string.Empty;
      int idx = 0;
      return this.FormatTemplate(format, source, formatProvider, ref idx);
    }

    /// <summary>
    /// Copies literal characters and expands sections until the end of the format or a ']'. On ']'
    /// the index moves back one so FormatOptional's loop increment lands on the ']' and ends the
    /// section.
    /// </summary>
    private string FormatTemplate(string format, object source, IFormatProvider formatProvider, ref int idx)
    {
      StringBuilder stringBuilder = new StringBuilder();
      for (; idx < format.Length; ++idx)
      {
        if (format[idx] == '[')
        {
          ++idx;
          // The baseline is taken before FormatOptional moves idx, since both must start from the
          // character after '['.
          string formatOptionalEmpty = this.FormatOptionalEmpty(format, formatProvider, idx);
          string str = this.FormatOptional(format, source, formatProvider, ref idx);
          // Example: with "{F0}[, {F1}]" and Data {"Smith", ""} the section gives ", " like its
          // baseline and is dropped, giving "Smith"; with Data[1] "1900" it gives ", 1900" and is
          // kept. A section holding only literal text always equals its baseline and never
          // appears.
          if (str != formatOptionalEmpty)
            stringBuilder.Append(str);
        }
        else if (format[idx] == '{')
        {
          ++idx;
          string field = this.FormatField(format, source, formatProvider, ref idx);
          stringBuilder.Append(field);
        }
        else
        {
          if (format[idx] == ']')
          {
            --idx;
            break;
          }
          stringBuilder.Append(format[idx]);
        }
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Loops until the matching ']', calling FormatTemplate for each run; it returns with idx on
    /// the ']' or at the end of the format, and nested sections are handled by FormatTemplate's own
    /// '[' branch.
    /// </summary>
    private string FormatOptional(string format, object source, IFormatProvider formatProvider, ref int idx)
    {
      StringBuilder stringBuilder = new StringBuilder();
      for (; idx < format.Length; ++idx)
      {
        if (format[idx] == ']')
          break;
        stringBuilder.Append(this.FormatTemplate(format, source, formatProvider, ref idx));
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// idx is taken by value, so computing the baseline does not move the caller's position.
    /// </summary>
    private string FormatOptionalEmpty(string format, IFormatProvider formatProvider, int idx)
    {
      lock (s_emptyFormatStrings)
      {
        // The key runs from idx to the end of the whole format, not just to this section's ']'.
        string key = format.Substring(idx);
        if (!s_emptyFormatStrings.ContainsKey(key))
        {
          int idx1 = idx;
          string str = this.FormatOptional(format, s_emptySource, formatProvider, ref idx1);
          if (!s_emptyFormatStrings.ContainsKey(key))
            s_emptyFormatStrings.Add(key, str);
        }
        return s_emptyFormatStrings[key];
      }
    }

    /// <summary>
    /// Gathers the term name up to '}' and leaves idx on it; an unclosed brace takes the rest of
    /// the format as the term.
    /// </summary>
    private string FormatField(string format, object source, IFormatProvider formatProvider, ref int idx)
    {
      StringBuilder stringBuilder1 = new StringBuilder();
      for (; idx < format.Length; ++idx)
      {
        char ch = format[idx];
        if (ch == '}')
          break;
        stringBuilder1.Append(ch);
      }
      return this.GetCustomFormatter(source).ReplaceTerm(stringBuilder1.ToString());
    }

    protected override FormatInfo.CustomFormatter GetCustomFormatter(object arg)
    {
      return (FormatInfo.CustomFormatter) new MyCustomFormatter((ISource) arg, this._options);
    }

    /// <summary>
    /// Null-object source: every property reads empty, null, None or -1 and every setter discards
    /// its value, so field terms evaluate to empty text.
    /// </summary>
    internal class EmptySource : ISource, IIdentifiable<SourceID>, IEquatable<ISource>, IFormattableEx, IFormattable, ITemplatized, IMasterSource, IFactory<IRepository, RepositoryData>, IEquatable<IMasterSource>
    {
      /// <summary>
      /// Twenty empty strings, so F0 to F19 read empty on the baseline; higher indexes also give
      /// empty through GetField's length check.
      /// </summary>
      private object[] _data = new object[20]
      {
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty,
        (object) string.Empty
      };

      SourceID ISource.PID => SourceID.None;

      IRepository ISource.Repository
      {
        get => (IRepository) null;
        set
        {
        }
      }

      string ISource.Title
      {
        get => string.Empty;
        set
        {
        }
      }

      string ISource.Author
      {
        get => string.Empty;
        set
        {
        }
      }

      string ISource.PublisherName
      {
        get => string.Empty;
        set
        {
        }
      }

      string ISource.PublisherLocation
      {
        get => string.Empty;
        set
        {
        }
      }

      string ISource.PublishDate
      {
        get => string.Empty;
        set
        {
        }
      }

      string ISource.CallNumber
      {
        get => string.Empty;
        set
        {
        }
      }

      string ISource.Comments
      {
        get => string.Empty;
        set
        {
        }
      }

      SourceID IIdentifiable<SourceID>.ID => SourceID.None;

      bool IEquatable<ISource>.Equals(ISource other) => false;

      string IFormattableEx.ToString() => string.Empty;

      string IFormattableEx.ToString(string format) => string.Empty;

      string IFormattableEx.ToString(IFormatProvider formatProvider) => string.Empty;

      FormatInfo IFormattableEx.Formatter
      {
        get => (FormatInfo) null;
        set
        {
        }
      }

      string IFormattable.ToString(string format, IFormatProvider formatProvider) => string.Empty;

      int ITemplatized.TemplateId
      {
        get => -1;
        set
        {
        }
      }

      object[] ITemplatized.Data
      {
        get => this._data;
        set
        {
        }
      }

      SourceID IMasterSource.PID => SourceID.None;

      IRepository IMasterSource.Repository
      {
        get => (IRepository) null;
        set
        {
        }
      }

      string IMasterSource.Title
      {
        get => string.Empty;
        set
        {
        }
      }

      string IMasterSource.Author
      {
        get => string.Empty;
        set
        {
        }
      }

      string IMasterSource.PublisherName
      {
        get => string.Empty;
        set
        {
        }
      }

      string IMasterSource.PublisherLocation
      {
        get => string.Empty;
        set
        {
        }
      }

      string IMasterSource.PublishDate
      {
        get => string.Empty;
        set
        {
        }
      }

      string IMasterSource.CallNumber
      {
        get => string.Empty;
        set
        {
        }
      }

      string IMasterSource.Comment
      {
        get => string.Empty;
        set
        {
        }
      }

      IRepository IFactory<IRepository, RepositoryData>.Create(RepositoryData data) => (IRepository) null;

      bool IEquatable<IMasterSource>.Equals(IMasterSource other) => false;
    }

    protected class MyCustomFormatter : SourceFormatInfo.MyCustomFormatter
    {
      public MyCustomFormatter(ISource src, RtfFormatInfo.FormatOptions options)
        : base(src, options)
      {
      }

      public override string ReplaceTerm(string term)
      {
        string str = string.Empty;
        int result;
        // A term of F followed by an integer, e.g. "F3", reads Data[3]; a lone "F" or a
        // non-numeric suffix goes to the base formatter.
        if (term.Length > 1 && term[0] == 'F' && int.TryParse(term.Substring(1), out result))
          str = this.GetField(result);
        else
          str = base.ReplaceTerm(term);
        return str;
      }

      /// <summary>
      /// Indexes at or past the end of Data give an empty string; otherwise the entry is converted
      /// with ToString.
      /// </summary>
      private string GetField(int idx)
      {
        if (((ITemplatized) this._src).Data.Length > idx)
          return ((ITemplatized) this._src).Data[idx].ToString();
        return string.Empty;
      }
    }
  }
}
