/*
 * An immutable pair of a numeric ID and a path, both set by the constructor.
 */
namespace FTM.Shared
{
    public class MediaUploaded
    {
        public MediaUploaded(int id, string path)
        {
            Id = id;
            Path = path;
        }

        public int Id { get; }
        public string Path { get; }
    }
}
