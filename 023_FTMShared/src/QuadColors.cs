/*
 * Four numbered color slots, with Undefined as the zero default.
 */
namespace FTM.Shared
{
    public enum QuadColors
    {
        Undefined = 0,
        QuadColor1 = 1,
        QuadColor2 = 2,
        QuadColor3 = 3,
        QuadColor4 = 4
    }
}
