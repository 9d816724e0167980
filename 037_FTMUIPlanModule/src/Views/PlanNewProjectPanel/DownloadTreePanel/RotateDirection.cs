/*
 * Rotation direction, with CW equal to 0 and CCW equal to 1.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public enum RotateDirection { CW = 0, CCW }
}
