/*
 * Exposes a list of categories, typed by T, attached to an object.
 */
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
	public interface ICategorized<T>
	{
		IList<T> Categories { get; }
	}
}
