/*
 * Formats SQLite update and trace events into single log lines tagged with a caller-supplied Guid
 * and the current time.
 */
using System;
using System.Data.SQLite;
using FTM.Shared.Logging;

namespace FTM.Data.DF.Utils
{
	class LogHelper
	{
		public static void WriteLog(ILogStream logStream, Guid uid, UpdateEventArgs e)
		{
			DateTime now = DateTime.Now;
			string nowStr = now.ToString("hh:mm:ss.fff");
			// Ticks are logged beside the 12-hour time of day so entries stay orderable across
			// noon and across days.
			string logStr = string.Format("ID-{0} Time-{1}({2}): Database={3}, Event={4} Table={5}, RowId = {6}", uid, nowStr, now.Ticks, e.Database, e.Event, e.Table, e.RowId);
			logStream.WriteLine(logStr);
		}
		public static void WriteLog(ILogStream logStream, Guid uid, TraceEventArgs e)
		{
			DateTime now = DateTime.Now;
			string nowStr = now.ToString("hh:mm:ss.fff");
			string logStr = string.Format("ID-{0} Time-{1}({2}): {3}", uid, nowStr, now.Ticks, e.Statement);
			logStream.WriteLine(logStr);
		}
	}
}
