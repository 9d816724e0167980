/*
 * Builds a tree of display items from album-walk data: an album item gets one child per tap in its
 * Taps list, in that order, while a tap item starts with no children until AddChildItem is called.
 * Each item copies a few display fields and also keeps the source album or tap object.
 */
using System.Collections.Generic;
using FTM.Shared.AlbumWalk.Interfaces;

namespace FTM.Shared.AlbumWalk
{
    public class AwTvItem
    {
        public IList<AwTvItem> ChildrenItems { get; } = new List<AwTvItem>();
        /// <summary>
        /// Id comes from ServerId, but MediaFilename takes the album's own Id, so the two can
        /// differ.
        /// </summary>
        public AwTvItem(IAWTapAlbum awAlbum)
        {
            Id = awAlbum.ServerId;
            this.MediaFilename = awAlbum.Id;
            this.MediaCaption = awAlbum.Name;
            AWAlbum = awAlbum;
            foreach (var story in AWAlbum.Taps)
            {
                AddChildItem(story);
            }
        }

        /// <summary>
        /// Id and MediaFilename both take the tap file's ClientId; a null TapFile or Metadata
        /// throws NullReferenceException here.
        /// </summary>
        public AwTvItem(IAWTapDataJSON awTapData)
        {
            Id = awTapData.TapFile.ClientId;
            this.MediaFilename = awTapData.TapFile.ClientId;
            this.MediaCaption = awTapData.TapFile.Name;
            this.MediaDescription = awTapData.TapFile.Metadata.EventName;
            AWTapData = awTapData;
        }

        public string Id { get; }
        public string MediaFilename { get; set; }
        public string MediaCaption { get; set; }
        public string MediaDescription { get; set; }
        public int MediaParent { get; set; }
        public string Payload { get; set; }
        public IAWTapAlbum AWAlbum { get; set; }
        public IAWTapDataJSON AWTapData { get; set; }

        public void AddChildItem(IAWTapDataJSON awStory)
        {
            this.ChildrenItems.Add(new AwTvItem(awStory));
        }

        public void AddChildItem(AwTvItem childItem)
        {
            this.ChildrenItems.Add(childItem);
        }
    }
}
