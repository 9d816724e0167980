/*
 * Names the seven combinations of a fact's date, place and description.
 */
namespace FTM.UI.PublishModule.Models
{
	internal enum FactAttributeType
	{
		Date,
		DatePlace,
		DatePlaceDescription,
		DateDescription,
		Place,
		PlaceDescription,
		Description
	}
}
