/*
 * Names the navigation pane shown: facts, links, notes, or a blank one.
 */
namespace FTM.UI.MediaModule
{
  public enum NavViews
  {
    Facts,
    Links,
    Notes,
    Blank
  }
}
