/*
 * Indexed media collection with lookup by id, HasImages and HasTaps checks, and an asynchronous
 * update that can notify.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using System.Threading.Tasks;

namespace FTM.Media.Views.Internal
{
	public interface IMediaCollection
    {
		IMedia this[int i] { get; }
        bool Contains(int id);
        bool HasImages { get; }
        bool HasTaps { get; }
        int IndexOf(int id);
        int Count { get; }
        void Clear();
        IList<IMedia> ToList();
		Task UpdateCollection(bool notify);
	}
}
