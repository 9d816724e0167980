/*
 * Three kinds of category, one each for media, tasks and people.
 */
namespace TaldaTor.Shared.Interfaces
{
	public enum CategoryType
	{
		Media,
		Task,
		Person
	}
}
