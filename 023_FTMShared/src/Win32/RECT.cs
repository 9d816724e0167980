/*
 * Win32 rectangle with four int edges; field order Left, Top, Right, Bottom fixes the sequential
 * layout passed to FillRect.
 */
namespace FTM.Shared.Win32
{
    public struct RECT
    {
        public RECT(int left, int top, int right, int botom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = botom;
        }

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
