using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// The media items of the tree whose files are missing.
	/// </summary>
	public class MissingMediaItemCollection : List<MissingMediaItem>
	{
		public void Add(IMedia media)
		{
			Add(new MissingMediaItem(media));
		}
	}
}
