using System.IO;

namespace Augmentation.Properties
{
    /// <summary>
    /// The data files the authorities load, embedded beside the code (src/Resources): the date
    /// terms of each culture, the proper-cased words and the gzipped high-value term list.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] DateAuthority
        {
            get { return Read("Augmentation.Resources.DateAuthority.xml"); }
        }

        internal static byte[] ProperCasedWords_en
        {
            get { return Read("Augmentation.Resources.ProperCasedWords_en.txt"); }
        }

        internal static byte[] HighValueDataAll_txt
        {
            get { return Read("Augmentation.Resources.HighValueDataAll.txt.gz"); }
        }

        private static byte[] Read(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(name))
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
