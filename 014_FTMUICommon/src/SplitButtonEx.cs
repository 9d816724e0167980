namespace FTM.UI.Common
{
    /// <summary>
    /// The split button of the people views (the mini navigator's index button with its recent-people menu).
    /// </summary>
    public class SplitButtonEx : SplitButton
    {
    }
}
