namespace RestorePhotoLibrary.ViewModel
{
    /// <summary>
    /// Shape of the crop selection; Unidentified means no selection tool is open.
    /// </summary>
    public enum CropShape
    {
        Unidentified,
        Square,
        RoundedSquare,
        Round
    }
}
