namespace FTM.UI.MediaModule
{
  /// <summary>
  /// Some presenters may be pushed to maximizable edit views
  /// We need to explicitly set the width and height due to some strange behavior by WinForms
  /// </summary>
  public interface IEditView
  {
    /// <summary>
    /// Width and height are passed explicitly rather than left to WinForms layout.
    /// </summary>
    void SetContainerSize(int width, int height);
  }
}
