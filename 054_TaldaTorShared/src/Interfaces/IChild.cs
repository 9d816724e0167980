/*
 * A child's person and relationship to each parent, ordered through IOrdered.
 */
namespace TaldaTor.Shared.Interfaces
{
	public interface IChild : IOrdered
	{
		IPerson Person { get; }
		RelationshipInfo RelationshipWithFather { get; set; }
		RelationshipInfo RelationshipWithMother { get; set; }
	}
}
