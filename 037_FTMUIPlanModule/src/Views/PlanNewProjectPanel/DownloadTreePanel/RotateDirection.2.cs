/*
 * Clockwise or counterclockwise rotation, where CW is 0.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public enum RotateDirection
    {
      CW = 0,
      CCW
    }
}
