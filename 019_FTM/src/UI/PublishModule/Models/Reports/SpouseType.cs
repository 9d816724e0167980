/*
 * Five spouse kinds: spouse, husband, wife, partner and friend.
 */
namespace FTM.UI.PublishModule.Models.Reports
{
	public enum SpouseType
	{
		Spouse, Husband, Wife, Partner, Friend
	}
}
