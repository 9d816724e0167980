using System;
using System.Globalization;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace FTM
{
	/// <summary>
	/// Writes the crash log: the exception that ended the program, with its time in UTC.
	/// </summary>
	public class FtmTextExceptionFormatter : TextExceptionFormatter
	{
		public FtmTextExceptionFormatter(TextWriter writer, Exception exception)
			: base(writer, exception)
		{
		}

		protected override void WriteDescription()
		{
			WriteLine("An unhandled exception of type '" + Exception.GetType().FullName + "' ended the program.");
			WriteLine("----------------------------------------------------------------------------------");
		}

		protected override void WriteDateTime(DateTime utcNow)
		{
			WriteLine(utcNow.ToString("u", CultureInfo.InvariantCulture));
		}
	}
}
