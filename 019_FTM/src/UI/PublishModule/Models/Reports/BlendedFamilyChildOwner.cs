/*
 * Marks a blended-family child as his, hers, ours or unknown.
 */
namespace FTM.UI.PublishModule.Models.Reports
{
	public enum BlendedFamilyChildOwner
	{
		Unknown,
		His,
		Hers,
		Ours
	}
}
