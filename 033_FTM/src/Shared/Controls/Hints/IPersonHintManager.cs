using System.Collections.Generic;
using FTM.Services.Research;

namespace FTM.Shared.Controls.Hints
{
	/// <summary>
	/// Interface that represents a hint manager.
	/// </summary>
	public interface IPersonHintManager
	{
		/// <summary>
		/// Gets all the hints for a given person.
		/// </summary>
		IEnumerable<IPersonHintResult> Hints { get; }
	}
}
