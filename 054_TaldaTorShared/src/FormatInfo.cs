using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Base of the formatters. A format string is read as terms (runs of letters) and literal
    /// text; each term is handed to the CustomFormatter of the formatted object, which returns the
    /// term's text. Each formatted type has one default formatter, kept by GetDefault/SetDefault.
    /// </summary>
    public class FormatInfo : IFormatProvider, ICustomFormatterEx, ICloneable
    {
        private static readonly Dictionary<Type, FormatInfo> s_defaults = new Dictionary<Type, FormatInfo>();
        private static readonly Regex s_whitespace = new Regex(@"\s+", RegexOptions.Compiled);

        protected string defaultFormat = "G";
        private MyCache<string> _cache;

        /// <summary>
        /// The formatter of the current thread's culture; the plain base formatter.
        /// </summary>
        public static FormatInfo CurrentInfo
        {
            get { return GetDefault<object, FormatInfo>(); }
        }

        /// <summary>
        /// Returns the default formatter registered for T, creating a TFormatInfo on first use.
        /// </summary>
        public static TFormatInfo GetDefault<T, TFormatInfo>() where TFormatInfo : FormatInfo, new()
        {
            lock (s_defaults)
            {
                FormatInfo info;
                if (!s_defaults.TryGetValue(typeof(T), out info) || !(info is TFormatInfo))
                {
                    info = new TFormatInfo();
                    s_defaults[typeof(T)] = info;
                }
                return (TFormatInfo)info;
            }
        }

        public static void SetDefault<T, TFormatInfo>(TFormatInfo info) where TFormatInfo : FormatInfo
        {
            lock (s_defaults)
            {
                s_defaults[typeof(T)] = info;
            }
        }

        /// <summary>
        /// Empties the string cache of the default formatter of T, if it has one.
        /// </summary>
        public static void RemoveFromCache<T>()
        {
            FormatInfo info;
            lock (s_defaults)
            {
                s_defaults.TryGetValue(typeof(T), out info);
            }
            if (info != null && info._cache != null)
                info._cache.Flush();
        }

        /// <summary>
        /// Formatted strings are kept here by format and cache key; null (the default) keeps none.
        /// </summary>
        public MyCache<string> Cache
        {
            get { return _cache; }
            set { _cache = value; }
        }

        /// <summary>
        /// Empties this formatter's string cache, if it has one.
        /// </summary>
        public void FlushCache()
        {
            if (_cache != null)
                _cache.Flush();
        }

        public string DefaultFormat
        {
            get { return defaultFormat; }
            set { defaultFormat = value; }
        }

        #region IFormatProvider, ICustomFormatter

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;
            return null;
        }

        /// <summary>
        /// Declared explicitly, so that inside the formatters the name Format stays free for their
        /// "using Format = ..." aliases; callers reach it through FormatInfoExtensions.Format.
        /// </summary>
        string ICustomFormatter.Format(string format, object arg, IFormatProvider formatProvider)
        {
            return FormatObject(format, arg, formatProvider);
        }

        /// <summary>
        /// A provider that is another formatter formats the object itself. A null format uses
        /// DefaultFormat. The result is cached when the object has a cache key.
        /// </summary>
        internal string FormatObject(string format, object arg, IFormatProvider formatProvider)
        {
            FormatInfo provider = formatProvider as FormatInfo;
            if (provider != null && provider != this)
                return provider.FormatObject(format, arg, formatProvider);

            if (format == null)
                format = defaultFormat;

            string key = _cache != null ? GetCacheKey(arg) : null;
            if (key != null)
            {
                key = format + "\u0001" + key;
                string cached = _cache[key];
                if (cached != null)
                    return cached;
            }

            string result = PostFormat(InnerFormat(format, arg, formatProvider));

            if (key != null && result != null)
                _cache.Add(key, result);
            return result;
        }

        #endregion

        /// <summary>
        /// Strings are their own key; other objects are not cached unless a formatter says so.
        /// </summary>
        protected virtual string GetCacheKey(object obj)
        {
            return obj as string;
        }

        /// <summary>
        /// Formats through the object's own IFormattable for plain values, else replaces the terms
        /// of the format string through GetCustomFormatter.
        /// </summary>
        protected virtual string InnerFormat(string format, object obj, IFormatProvider formatProvider)
        {
            if (obj == null)
                return string.Empty;
            if (obj is string && (format == null || format == "G"))
                return (string)obj;
            if (!(obj is IFormattableEx) && obj is IFormattable)
                return ((IFormattable)obj).ToString(format == "G" ? null : format, formatProvider);
            if (format == null || format == "G")
                return obj.ToString();

            return GetCustomFormatter(obj).FormatTerms(format);
        }

        protected virtual string PostFormat(string s)
        {
            return s;
        }

        protected virtual CustomFormatter GetCustomFormatter(object arg)
        {
            return new CustomFormatter();
        }

        /// <summary>
        /// Turns every run of white space into one space.
        /// </summary>
        protected static string CollapseWhitespace(string s)
        {
            return s == null ? null : s_whitespace.Replace(s, " ");
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Replaces the terms of a format string. A term is a run of letters; text between single
        /// quotes and every other character are copied as they are.
        /// </summary>
        public class CustomFormatter
        {
            public virtual string ReplaceTerm(string term)
            {
                return term;
            }

            public string FormatTerms(string format)
            {
                StringBuilder sb = new StringBuilder();
                int i = 0;
                while (i < format.Length)
                {
                    char c = format[i];
                    if (char.IsLetter(c))
                    {
                        int start = i;
                        while (i < format.Length && char.IsLetter(format[i]))
                            i++;
                        sb.Append(ReplaceTerm(format.Substring(start, i - start)));
                    }
                    else if (c == '\'')
                    {
                        int end = format.IndexOf('\'', i + 1);
                        if (end < 0)
                            end = format.Length;
                        sb.Append(format, i + 1, end - i - 1);
                        i = end + 1;
                    }
                    else
                    {
                        sb.Append(c);
                        i++;
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Gives a formatter another string cache until disposed, then puts the old one back.
        /// </summary>
        public class CacheSwapper : IDisposable
        {
            private readonly FormatInfo _info;
            private readonly MyCache<string> _old;

            public CacheSwapper(MyCache<string> cache, FormatInfo info)
            {
                _info = info;
                _old = info._cache;
                info._cache = cache;
            }

            public void Dispose()
            {
                _info._cache = _old;
            }
        }
    }

    public static class FormatInfoExtensions
    {
        /// <summary>
        /// Formats arg with the formatter (see FormatInfo).
        /// </summary>
        public static string Format(this FormatInfo formatInfo, string format, object arg, IFormatProvider formatProvider)
        {
            return formatInfo.FormatObject(format, arg, formatProvider);
        }
    }
}
