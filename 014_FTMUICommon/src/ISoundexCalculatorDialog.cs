namespace FTM.UI.Common
{
    /// <summary>
    /// The Soundex calculator's view: its surname.
    /// </summary>
    public interface ISoundexCalculatorDialog
    {
        string Surname { get; set; }
    }
}
