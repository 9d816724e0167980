/*
 * Converts between degrees and radians, and gives the great-circle distance between two points by
 * the spherical law of cosines.
 */
using System;

namespace Augmentation.Authorities.PlaceAuthority
{
    public static class PlaceAuthority
    {
        public static double DegToRad(double deg)
        {
            return deg * (Math.PI / 180.0);
        }

        public static double RadToDeg(double rad)
        {
            return rad * (180.0 / Math.PI);
        }

        /// <summary>
        /// The inputs go straight to Sin and Cos, so they must already be in radians.
        /// </summary>
        public static float ComputeDistance(float lat1, float lon1, float lat2, float lon2)
        {
            double cosAngle = Math.Sin(lat1) * Math.Sin(lat2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Cos(lon1 - lon2);
            // The cosine is clamped to [-1, 1] so that rounding cannot push Acos out of its domain
            // and return NaN. The angle is then multiplied by 6371.
            double dist = Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosAngle))) * 6371;
            return (float)dist;
        }

        public const int UnitedStatesPlaceId = 2;
        public const int UnitedKingdomPlaceId = 3257;
        public const int USNavalAndMilitaryForcesPlaceId = 79683;
    }
}
