using System;
using System.Collections.Generic;
using System.Drawing;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Slideshow
{
    /// <summary>
    /// A picture of the slide show: the tree's media, its place in the show and the thumbnail shown
    /// (marked when the file is missing). It stands in the slide show's lists for the tree's media,
    /// whose other members it passes on.
    /// </summary>
    public class SlideshowMedia : IMedia
    {
        public SlideshowMedia(IMedia original, int order)
        {
            Original = original;
            Order = order;
            Thumbnail = original.Thumbnail;
        }

        public IMedia Original { get; }
        public int Order { get; }
        public Image Thumbnail { get; set; }

        public MediaID ID => Original.ID;
        public MediaID PID => Original.PID;
        public IList<string> Categories => Original.Categories;
        public string Filename { get => Original.Filename; set => Original.Filename = value; }
        public string Caption { get => Original.Caption; set => Original.Caption = value; }
        public string Date { get => Original.Date; set => Original.Date = value; }
        public string Description { get => Original.Description; set => Original.Description = value; }
        public DateTime FileModifiedTime { get => Original.FileModifiedTime; set => Original.FileModifiedTime = value; }
        public string Type { get => Original.Type; set => Original.Type = value; }
        public bool IsPrivate { get => Original.IsPrivate; set => Original.IsPrivate = value; }
        public bool IsValid => Original.IsValid;
        public bool IsFolder => Original.IsFolder;
        public FileTypeEnum FileType => Original.FileType;
        public string FileHash => Original.FileHash;
        public IList<IMedia> ChildMedia => Original.ChildMedia;
        public int ParentId { get => Original.ParentId; set => Original.ParentId = value; }
        public IMedia Parent => Original.Parent;
        public void MediaFileContentChanged() => Original.MediaFileContentChanged();
        public void MediaItemUpdateCreationDateToNowUtc() => Original.MediaItemUpdateCreationDateToNowUtc();
    }
}
