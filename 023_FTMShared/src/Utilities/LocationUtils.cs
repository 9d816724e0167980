/*
 * Converts between radians and degrees, and formats a latitude/longitude pair given in radians as
 * degree text with hemisphere letters.
 */
using System;

namespace FTM.Shared.Utilities
{
    public static class LocationUtils
    {
        /// <summary>
        /// Multiplies by 180/π, so an input of about 1.5708 returns about 90.
        /// </summary>
        public static float ConvertDegToCart(float deg)
        {
            return (float)(57.29577951308232d * deg);
        }

        /// <summary>
        /// Multiplies by π/180, so 90 returns about 1.5708.
        /// </summary>
        public static float ConvertCartToDeg(float cart)
        {
            return (float)(cart * Math.PI / 180d);
        }

        public static string BuildLocationDisplayString(float lat, float lon)
        {
            float LatDomain = ConvertDegToCart(lat);
            float LonDomain = ConvertDegToCart(lon);

            // Only a value above zero gets the N or E text, so 0 shows as S or W. An input of -0.5
            // radians shows as 28.6479° followed by the S text.
            string LatString = (LatDomain > 0) ? "° " + GlobalStrings.N : "° " + GlobalStrings.S;
            string LonString = (LonDomain > 0) ? "° " + GlobalStrings.E : "° " + GlobalStrings.W;

            LatString = LatString.Insert(0, Math.Abs(LatDomain).ToString("0.####"));
            LonString = LonString.Insert(0, Math.Abs(LonDomain).ToString("0.####"));

            return string.Format("{0}, {1}", LatString, LonString);
        }
    }
}
