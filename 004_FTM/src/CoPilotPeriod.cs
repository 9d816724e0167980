using System;
using FTM.Shared;

namespace FTM
{
	/// <summary>
	/// Class representing a time period that Copilot should be operating in
	/// </summary>
	internal class CoPilotPeriod : BaseBinarySerializable<DateTime>
	{
		/// <summary>
		/// End time of the Copilot period - included in the period
		/// </summary>
		private DateTime _endTime;
		public DateTime EndTime
		{
			get
			{
				return _endTime;
			}
		}

		/// <summary>
		/// Until StartNew or Reset is used, the end time stays at DateTime.MinValue.
		/// </summary>
		public CoPilotPeriod()
		{

		}

		/// <summary>
		/// Start Copilot for a new period
		/// </summary>
		/// <param name="period">end time of the period</param>
		public static CoPilotPeriod StartNew(DateTime period)
		{
			CoPilotPeriod coPilotPeriod = new CoPilotPeriod();
			coPilotPeriod.LoadValue(period);
			return coPilotPeriod;
		}

		/// <summary>
		/// Reset to default value
		/// </summary>
		public void Reset()
		{
			// DateTime.MaxValue stands for a period that never expires.
			_endTime = DateTime.MaxValue;
		}

		/// <summary>
		/// Convert from a DateTime object
		/// </summary>
		/// <param name="t">calue to convert from in DateTime</param>
		protected override void LoadValue(DateTime t)
		{
			_endTime = t;
		}

		/// <summary>
		/// Convert to a DateTime object
		/// </summary>
		/// <returns>Time value represented in DateTime class</returns>
		protected override DateTime SaveValue()
		{
			return _endTime;
		}

		/// <summary>
		/// A null operand makes both &gt; and &lt; return false, as do equal end times, so neither
		/// operator orders them.
		/// </summary>
		public static bool operator >(CoPilotPeriod a, CoPilotPeriod b)
		{
			if (a == null || b == null)
			{
				return false;
			}

			return a.EndTime > b.EndTime;
		}

		public static bool operator <(CoPilotPeriod a, CoPilotPeriod b)
		{
			if (a == null ||  b == null)
			{
				return false;
			}

			return a.EndTime < b.EndTime;
		}
	}
}
