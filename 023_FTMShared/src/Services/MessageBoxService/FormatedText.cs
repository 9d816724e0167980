namespace FTM.Shared.Services.MessageBoxService
{
    /// <summary>
    /// Message text shown under a header in a message box.
    /// </summary>
    public class FormatedText
    {
        public string Text { get; set; }

        public override string ToString() => Text;
    }
}
