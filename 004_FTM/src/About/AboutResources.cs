/*
 * Loads the About and Credits images once into a string-keyed dictionary and exposes each through
 * a typed read-only property. The About image has a default and three variants keyed by the locale
 * identifiers noted beside their fields; choosing among them is up to callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace FTM.About
{
    internal static class AboutResources
    {
        /// <summary>
        /// Filled only by the static constructor, so every key the getters use is present once the
        /// class is initialized.
        /// </summary>
        private static Dictionary<string, object> _resourceDictionary = new Dictionary<string, object>();
        private static string About = "About";
        
        // Different languages, normal image is English
        private static string About2057 = "About_2057"; //UK
        private static string About3081 = "About_3081"; // Australia
        private static string About4105 = "About_4105"; // Canada English

        private static string Credits = "Credits";

        /// <summary>
        /// Runs once, before the first property access; if any image here fails to construct, the
        /// type initializer fails and every later use of the class throws.
        /// </summary>
        static AboutResources()
        {
            _resourceDictionary.Add(About, new BitmapImage(new Uri(@"pack://application:,,,/FTM;component/About/Resources/FTM_About@2x.png", UriKind.RelativeOrAbsolute)));
            _resourceDictionary.Add(About2057, new BitmapImage(new Uri(@"pack://application:,,,/FTM;component/About/Resources/FTM_About_2057@2x.png", UriKind.RelativeOrAbsolute)));
            _resourceDictionary.Add(About3081, new BitmapImage(new Uri(@"pack://application:,,,/FTM;component/About/Resources/FTM_About_3081@2x.png", UriKind.RelativeOrAbsolute)));
            _resourceDictionary.Add(About4105, new BitmapImage(new Uri(@"pack://application:,,,/FTM;component/About/Resources/FTM_About_4105@2x.png", UriKind.RelativeOrAbsolute)));
            
            _resourceDictionary.Add(Credits, new BitmapImage(new Uri(@"pack://application:,,,/FTM;component/About/Resources/FTM_About_Credits@2x.png", UriKind.RelativeOrAbsolute)));
        }


		public static BitmapImage AboutImg
		{
            get
			{
				// Values are stored as object, so each getter casts back to BitmapImage.
				return (BitmapImage)_resourceDictionary[About];
			}
		}

        public static BitmapImage About2057Img
        {
            get
            {
                return (BitmapImage)_resourceDictionary[About2057];
            }
        }

        public static BitmapImage About3081Img
        {
            get
            {
                return (BitmapImage)_resourceDictionary[About3081];
            }
        }

        public static BitmapImage About4105Img
        {
            get
            {
                return (BitmapImage)_resourceDictionary[About4105];
            }
        }

		public static BitmapImage CreditsImg
		{
            get
			{
				return (BitmapImage)_resourceDictionary[Credits];
			}
		}
    }
}
