using System;
using System.Globalization;
using System.IO;
using FTM.Sync.Data;
using FTM.Sync.Shared;

namespace FTM.Shared
{
    /// <summary>
    /// Helpers the sync engine uses to compare records and time its requests.
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// Places are equal when their whole texts are (no place equals an empty one).
        /// </summary>
        public static bool IsPlaceEqual(Place a, Place b)
        {
            return AreEqual(a?.Value ?? string.Empty, b?.Value ?? string.Empty, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Dates are equal when their texts are (no date equals an empty one).
        /// </summary>
        public static bool IsDateEqual(Date a, Date b)
        {
            return AreEqual(a?.Value ?? string.Empty, b?.Value ?? string.Empty, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// A media file stays out of sync when the online tree takes no file of its type, or, with
        /// checkExists, when the file isn't there.
        /// </summary>
        public static bool IsFileIgnoredForSync(string fileName, bool checkExists)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return true;
            }
            if (checkExists && !File.Exists(fileName))
            {
                return true;
            }
            return MimeUtil.Instance.LookupMimeType(Path.GetExtension(fileName), null) == null;
        }

        /// <summary>
        /// The time as the online service writes it: UTC, invariant, to the millisecond.
        /// </summary>
        public static string ConvertDateTimeToStringInvariant(DateTime dateTime)
        {
            return dateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The end (exclusive) of the batch of batchSize items starting at begin, within count
        /// items: GetEndItem(100, 50, 120) is 120.
        /// </summary>
        public static int GetEndItem(int begin, int batchSize, int count)
        {
            return Math.Min(begin + batchSize, count);
        }

        /// <summary>
        /// How many milliseconds the server's clock is ahead of the local one.
        /// </summary>
        public static double DetectDifferenceTime(DateTime serverTime, DateTime localTime)
        {
            return (serverTime - localTime).TotalMilliseconds;
        }
    }
}
