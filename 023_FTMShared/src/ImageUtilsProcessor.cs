/*
 * Declares two preference enums, for smart stories and for copying media files, and the image
 * utility interface. Both enums give several names for each value: AutoPopulate and
 * Automatically_POP are both 0. Code that switches on these values, or turns one into a name,
 * therefore cannot tell the aliases apart.
 */
namespace FTM.Shared {
    /// <summary>
    /// Both enums share PromptMe as the ask-the-user choice. The names with underscores are the
    /// ones the Preferences' warnings tab gives the same choices.
    /// </summary>
    public enum AutoPopulateSmartStories { AutoPopulate, LeaveBlank, PromptMe, Automatically_POP = AutoPopulate, Leave_SmartStories_Blank = LeaveBlank, Prompt_Me = PromptMe }
    /// <summary>
    /// CopyFiles and its aliases Copy_them_to_My_Documents and AlwaysCopy are 0, LeaveFiles and its
    /// three aliases are 1, and PromptMe and its two aliases are 2.
    /// </summary>
    public enum CopyMediaFilesWarning { CopyFiles, LeaveFiles, PromptMe, Copy_them_to_My_Documents = CopyFiles, Do_not_copy_them = LeaveFiles, Prompt_Me = PromptMe,
        AlwaysCopy = CopyFiles, DontCopy = LeaveFiles, DoNotCopy = LeaveFiles, AskEachTime = PromptMe }

    /// <summary>
    /// Image parameters and results are typed as object, so callers and implementations must agree
    /// on the concrete image type. Only Resize and Save use System.Drawing types directly.
    /// </summary>
    public interface IImageUtilsProcessor {
        int GetScalingFactor();
        string ConvertImageToJpg(string fileSavePath);
        object CreateThumbnail(string filename);
        byte[] SaveThumbnail(object source);
        object ImageFromBytes(byte[] bytes);
        string GetBase64Image(object img, bool usePrefix = true);
        object CreateThumbnail(string fileName, object cropShape);
        bool SaveProfilePicture(string sourcePath, string targetPath, object rectangle);
        bool SaveProfilePicture(object imageSource, string targetPath, object rectangle);
        System.IO.Stream GetProfilePictureStream(string sourcePath);
        System.IO.Stream GetHomePersonThumbnailStream(long personID);
        bool TryGetImageSize(string fileName, out int width, out int height);
        bool IsPngImage(object img);
        object SafeCloneImageToBitmap(object srcImage);
        object ImageFromFile(string filePath, bool asBitmapSource);
        System.Drawing.Image Resize(System.Drawing.Image source, System.Drawing.Size size, System.Drawing.Color color);
        void Save(System.Drawing.Bitmap source, System.Drawing.Imaging.ImageFormat format, long quality, string path);
    }
}
