/*
 * An ICustomFormatter that also exposes a settable default format string.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public interface ICustomFormatterEx : ICustomFormatter
	{
		string DefaultFormat { get; set; }
	}
}
