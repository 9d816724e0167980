/*
 * Lists media associated with an owner and reacts to saved media links through an event-handler
 * method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.DB;
using FTM.Data.Sort;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public interface IMediaManager
	{
		IList<IMedia> GetAssociatedMedia();

		Task<IFtmMediaSortedList> GetSortedAssociatedMedia(bool isImageOnly = false, bool deep = true, bool distinct = false);

		void DB_MediaLinkSaved(object sender, DataEventArgs e);
	}
}
