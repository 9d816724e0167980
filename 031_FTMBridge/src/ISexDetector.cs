/*
 * Maps a person object id to the TFTMSex code that the kinship callback returns.
 */
namespace FTM.Bridge
{
	public interface ISexDetector
	{
		TFTMSex sexForPersonWithId(int objId);
	}
}
