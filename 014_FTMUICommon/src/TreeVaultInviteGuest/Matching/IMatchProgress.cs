namespace FTM.UI.Common
{
    /// <summary>
    /// Where a long match reports how far it has come: the bottom (current step) progress range
    /// and position.
    /// </summary>
    public interface IMatchProgress
    {
        void BottomSetRange(int minimum, int maximum);

        void BottomSetPosition(int val);

        void BottomIncrementPosition();
    }
}
