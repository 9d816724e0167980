/*
 * Relates two untyped objects, ego and other, through a role given as text.
 */
namespace TaldaTor.Shared
{
	public interface IKinship
	{
		object Ego { get; }
		object Other { get; }
		string Role { get; }
	}
}
