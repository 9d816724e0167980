/*
 * Modes the Aw player can run in. The values are explicit, with None last at 6.
 */
namespace FTM.Media.Views
{
    public enum AwPlayerMode
    {
        SingleStory = 0,
        AlbumStory = 1,
        AlbumSlideShow = 2,
        SingleSpot = 3,
        PreviewStory = 4,
        SinglePage = 5,
        None = 6,
    }
}
