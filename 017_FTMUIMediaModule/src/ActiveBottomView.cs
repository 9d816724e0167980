/*
 * Names the bottom pane in view: notes, people and places, or none.
 */
namespace FTM.UI.MediaModule
{
  internal enum ActiveBottomView
  {
    Notes,
    PeoplePlaces,
    None
  }
}
