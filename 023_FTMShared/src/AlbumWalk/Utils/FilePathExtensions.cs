using System.IO;

namespace FTM.Shared.AlbumWalk
{
    /// <summary>
    /// File operations on a path string, as the album walk code calls them.
    /// </summary>
    public static class FilePathExtensions
    {
        public static bool Exists(this string filePath) => !string.IsNullOrEmpty(filePath) && File.Exists(filePath);

        public static void Delete(this string filePath) => File.Delete(filePath);

        public static void Move(this string filePath, string destination) => File.Move(filePath, destination);

        public static void Copy(this string filePath, string destination, bool overwrite) => File.Copy(filePath, destination, overwrite);

        public static string GetFileName(this string filePath) => Path.GetFileName(filePath);

        public static string GetFileNameWithoutExtension(this string filePath) => Path.GetFileNameWithoutExtension(filePath);

        public static bool IsAWalkImage(this string filePath) => ImageUtils.IsAWalkImage(filePath);

        public static bool IsTap(this string filePath) => ImageUtils.IsTap(filePath);
    }
}
