/*
 * Settable state for a progress display with two bars, one for the whole job and one for the
 * current step. Each bar has its own text, value, maximum and indeterminate flag. Above the bars
 * sit a header and two lines, each split into bold and regular text.
 */
namespace FTM.Shared.Interfaces
{
    public interface ICustomDoubleProgress
    {
        string HeaderText { get; set; }

        string BoldText1 { get; set; }
        string RegularText1 { get; set; }

        string BoldText2 { get; set; }
        string RegularText2 { get; set; }

        string TotalProgressText { get; set; }
        double TotalProgressValue { get; set; }
        double TotalProgressMax { get; set; }
        bool IsTotalProgressIndeterminate { get; set; }

        string ProgressText { get; set; }
        double ProgressValue { get; set; }
        double ProgressMax { get; set; }
        bool IsProgressIndeterminate { get; set; }
    }
}
