/*
 * Base identifier source whose Generate ignores the type and whose Initialize does nothing.
 */
using System;
namespace Fenbera.PersonModel
{
	public class Generator
	{
		public virtual GID Generate(Type type)
		{
			return new GID("");
		}

		public virtual void Initialize(Container container)
		{
		}
	}
}
