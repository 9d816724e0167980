namespace FTM.Sync.Data
{
    /// <summary>
    /// A person's preferred photo (its online id) and crop, as one side of an image conflict.
    /// </summary>
    public class PersonImage
    {
        public string ImageId { get; set; }

        public CropRect ImageCropRect { get; set; }

        public ConflictResolutionType ConflictResolution { get; set; }
    }
}
