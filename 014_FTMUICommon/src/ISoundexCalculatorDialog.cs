namespace FTM.UI.Common
{
    /// <summary>
    /// The Soundex calculator's view: a surname and its Soundex code.
    /// </summary>
    public interface ISoundexCalculatorDialog
    {
        string Surname { get; set; }

        string SoundexCode { get; }
    }
}
