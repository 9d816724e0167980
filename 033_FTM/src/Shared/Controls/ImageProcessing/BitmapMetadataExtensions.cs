/*
 * Reads a typed value from bitmap metadata by query path, and returns the given default when the
 * query is absent.
 */
using System;
using System.Windows.Media.Imaging;

namespace FTM.Shared.Controls.ImageProcessing
{
    public static class BitmapMetadataExtensions
    {
        public static T GetQueryOrDefault<T>(this BitmapMetadata metadata, string query, T defaultValue)
        {
            if (metadata.ContainsQuery(query))
                return (T)Convert.ChangeType(metadata.GetQuery(query), typeof(T));

            return defaultValue;
        }
    }
}
