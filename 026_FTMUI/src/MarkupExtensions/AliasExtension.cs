using System;
using System.Collections;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;

namespace FTM.UI.MarkupExtensions
{
    /// <summary>
    /// Bound the key value of the resource dictionary to a string property
    /// </summary>
    public class AliasExtension : MarkupExtension
    {
        //
        // Summary:
        //     When implemented in a derived class, returns an object that is provided as the
        //     value of the target property for this markup extension.
        //
        // Parameters:
        //   serviceProvider:
        //     A service provider helper that can provide services for the markup extension.
        //
        // Returns:
        //     The object value to set on the property where the extension is applied.
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Looks ResourceKey up in the root object being loaded, which must be a dictionary
            // such as a ResourceDictionary. Without a root provider or a dictionary root, the
            // value is null.
            var rootProvider = serviceProvider.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider;
            if (rootProvider == null)
                return null;

            var resDict = rootProvider.RootObject as IDictionary;
            if (resDict == null)
                return null;

            // A missing key gives whatever the dictionary's indexer returns; a ResourceDictionary
            // returns null.
            return resDict[ResourceKey];
        }

        public AliasExtension()
        {
        }

        public AliasExtension(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        //
        // Summary:
        //     Gets or sets the System.Windows.ResourceDictionary key.
        public string ResourceKey { get; set; }
    }
}
