/*
 * Receiver for each KinshipBridge that a path, step or kinship enumeration produces.
 */
namespace FTM.Bridge
{
	public interface IAddKinshipCB
	{
		void AddKinship(KinshipBridge kb, object ctx);
	}
}
