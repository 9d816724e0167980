using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
    /// <summary>
    /// Local extensions to PointF to make life easier when rendering sequences
    /// </summary>
    public static class PointFExtensions
    {
        /// <summary>
        /// Compute the dot product between two PointF values
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static float DotProduct( this PointF a, PointF b )
        {
            // Zero for perpendicular vectors; (1,2) dot (3,4) = 11.
            return a.X*b.X + a.Y*b.Y;
        }

        /// <summary>
        /// Compute the cross product between two PointF values
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static float CrossProduct( this PointF a, PointF b )
        {
            // The z component of the 3D cross product: its sign gives the turn direction, zero for
            // parallel vectors; (1,0) cross (0,1) = 1.
            return a.X*b.Y - a.Y*b.X;
        }

        /// <summary>
        /// Add two PointF values
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static PointF Add( this PointF a, PointF b )
        {
            // PointF is a struct, so these helpers return new values and leave their arguments
            // unchanged.
            return new PointF( a.X + b.X, a.Y + b.Y );
        }

        /// <summary>
        /// Compute A - B
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static PointF Sub( this PointF a, PointF b )
        {
            return new PointF( a.X - b.X, a.Y - b.Y );
        }

        /// <summary>
        /// Scale A by a scalar
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static PointF Mul( this PointF a, float b )
        {
            return new PointF( a.X*b, a.Y*b );
        }
    }
}
