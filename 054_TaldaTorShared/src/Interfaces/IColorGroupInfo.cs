/*
 * Pairs a person ID and a display colour with a list of person group entries.
 */
using System.Collections.Generic;
using System.Drawing;

namespace TaldaTor.Shared.Interfaces
{
	public interface IColorGroupInfo
	{
		long PersonID { get; }
		Color Color { get; }
		List<IPersonGroupInfo> PersonGroups { get; }
	}
}
