using System;
using System.Windows;

namespace FTM.BaseWPF
{
    /// <summary>
    /// A XAML resource dictionary (a report's templates and styles) loaded from its pack URI.
    /// </summary>
    public class XAMLResource
    {
        readonly ResourceDictionary _dictionary;

        public XAMLResource(string uriString)
        {
            _dictionary = new ResourceDictionary { Source = new Uri(uriString, UriKind.RelativeOrAbsolute) };
        }

        /// <summary>
        /// The resource under the key, or null when it is missing or of another type.
        /// </summary>
        public T GetResource<T>(string key) where T : class
        {
            return _dictionary[key] as T;
        }
    }
}
