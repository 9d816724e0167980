/*
 * Caller-supplied lookup of a person's sex by object id, wrapped by DbCallbacks.
 */
namespace FTM.Bridge
{
	public interface IDbCallbacks
	{
		PersonSex SexForPerson(int objId);
	}
}
