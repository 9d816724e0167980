/*
 * Eight named colors numbered 1 to 8, with Undefined as 0.
 */
namespace FTM.Shared
{
    public enum SingleColors
    {
        Undefined = 0,
        Red = 1,
        Orange = 2,
        Yellow = 3,
        Green = 4,
        LightBlue = 5,
        Blue = 6,
        Violet = 7,
        Pink = 8,
    }
}
