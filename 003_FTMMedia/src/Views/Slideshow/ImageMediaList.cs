/*
 * Builds a slideshow list from media objects, keeping only files that ImageUtils accepts as an
 * image or tap. Each kept item is wrapped in a SlideshowMedia with an order number. Its thumbnail
 * is marked as missing when the file is not on disk.
 */
using System.Collections.Generic;
using System.IO;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Slideshow
{
    public class ImageMediaList : MediaList
	{
		internal ImageMediaList()
		{}

		public override void Add(IMedia mediaObject)
		{
			AddItem(mediaObject, 0);
		}

        public override void AddRange(IEnumerable<IMedia> mediaCollection)
		{
			// The order counts every input item, including items AddItem skips, so kept items can
			// have gaps in their order; Add always uses 0.
			int order = 0;
            foreach (IMedia data in mediaCollection)
			{
				AddItem(data, order++);
			}
		}

        private void AddItem(IMedia mediaObject, int order)
        {
            if (ImageUtils.IsImage(mediaObject.Filename) || ImageUtils.IsTap(mediaObject.Filename))
            {
                var slideShowMedia = new SlideshowMedia(mediaObject, order);
                if (!File.Exists(mediaObject.Filename)) slideShowMedia.Thumbnail = FTM.Shared.Controls.ImageProcessing.ImageUtils.MarkAsMissing(mediaObject.Thumbnail);
                base.Add(slideShowMedia);
            }
        }
	}
}
