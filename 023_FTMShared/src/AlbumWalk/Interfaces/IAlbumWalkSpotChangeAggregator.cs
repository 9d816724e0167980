/*
 * Records the old and new center, radius or linked person of a spot, each keyed by the spot id.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.AlbumWalk.Interfaces
{
    public interface IAlbumWalkSpotChangeAggregator
	{
		void RegisterCenterChange(string spotId, string oldCenter, string newCenter);
		void RegisterRadiusChange(string spotId, double oldRadius, double newRadius);
		void RegisterLinkedPersonChange(string spotId, IPerson oldPerson, IPerson newPerson);
	}
}
