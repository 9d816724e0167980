/*
 * Each member is a distinct single bit, so flags combine with |, e.g. Step | Adopted = 1 + 1048576
 * = 1048577.
 */
using System;

namespace FTM.Import
{
	/// <summary>
	/// XMLRelationshipFlags
	/// </summary>
	[Flags()]
	public enum XMLRelationshipFlags
	{
      None = 0,
      Step = 1,
      Adopted = 1048576,
      Foster = 2097152,
      Biological = 524288,
      Guardian = 1073741824

	} //XMLRelationshipFlags
}
