/*
 * Priority passed with each hint request, numbered from IgnoreLimit, 0, through Invisible, 3.
 */
namespace FTM.Shared.Services
{
    public enum HintPriority
    {
        IgnoreLimit,
        Urgent,
        Visible,
        Invisible
    }
}
