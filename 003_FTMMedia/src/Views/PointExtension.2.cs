/*
 * Scales a point's X and Y by the same factor, so (3, 4) times 2 gives (6, 8).
 */
using System.Windows;

namespace FTM.Media.Views
{
    public static class PointExtension
    {
        public static Point MultiplyCoordinates(this Point point, double value)
        {
            return new Point(point.X * value, point.Y * value);
        }
    }
}
