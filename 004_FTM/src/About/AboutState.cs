/*
 * Records how an About window was closed and which window should follow.
 */
namespace FTM.About
{
    public enum AboutState
    {
        About = 0,
        Credits = 1,
        None = 2
    }
}
