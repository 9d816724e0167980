/*
 * Names the part of a fact or relationship that a filter criterion tests.
 */
namespace TaldaTor.Shared
{
	public enum FilterPart : int
	{
		Description,
		Date,
		Place,
		AllFact,
		Note,
		Media,
		MediaInfo,
		MediaNote,
		SourceInfo,
		SourceNote,
		SpouseCount,
		UnionRelationshipType,
		ChildRelationshipType,
		RelationshipStatus,
	}
}
