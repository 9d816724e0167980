using Microsoft.Practices.CompositeUI;

namespace FTM
{
	/// <summary>
	/// The program's root work item.
	/// </summary>
	public class MyWorkItem : WorkItem
	{
	}
}
