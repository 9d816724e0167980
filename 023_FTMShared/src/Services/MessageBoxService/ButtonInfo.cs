namespace FTM.Shared.Services.MessageBoxService
{
    /// <summary>
    /// One button of a message box: its caption, where it sits and what a click does.
    /// </summary>
    public class ButtonInfo
    {
        public enum HorizontalAlignment
        {
            Left,
            Center,
            Right,
            Near,
            Far
        }

        public ButtonInfo(string title, HorizontalAlignment alignment, ButtonInfoClicked clicked)
        {
            Title = title;
            Alignment = alignment;
            Clicked = clicked;
        }

        public string Title { get; }

        public HorizontalAlignment Alignment { get; }

        public ButtonInfoClicked Clicked { get; }
    }
}
