/*
 * Lets an implementer ask its owner to close it, passing a boolean with the request.
 */
using System;

namespace FTM.Shared.Controls
{
	public interface ICloseable
	{
		event EventHandler<bool> CloseRequest;
	}
}
