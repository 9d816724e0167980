namespace FTM.UI.Common
{
    /// <summary>
    /// Where a long match reports how far it has come: a top (overall) and a bottom (current
    /// step) progress range, position and text.
    /// </summary>
    public interface IMatchProgress
    {
        bool IsCancelled { get; }

        void TopSetRange(int minimum, int maximum);

        void TopSetText(string text);

        void TopSetPosition(int val);

        void TopIncrementPosition();

        void BottomSetRange(int minimum, int maximum);

        void BottomSetText(string text);

        void BottomSetPosition(int val);

        void BottomIncrementPosition();
    }
}
