using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A view that hosts charts: the panel they are shown and printed in.
    /// </summary>
    public interface IPrintChart
    {
        Panel ChartMainPanel { get; }
    }
}
