using System;
using System.Collections.Concurrent;

namespace FTM.Data.DF.Utils
{
	/// <summary>
	/// Provides a GUID-parameter structure to be used with SortDescriptorFormattingFunctions
	/// This is due to switching to All-CachedAllFields onwards & the fact that SQLite does not guarantee 
	/// that the same arguments to a deterministic formatting function will be used / called once
	/// </summary>
	public class CustomFunctionParameterProvider
	{
		/// <summary>
		/// volatile makes the double-checked lock publish a fully built instance to other threads.
		/// </summary>
		private static volatile CustomFunctionParameterProvider _instance;
		private static object syncRoot = new Object();
		ConcurrentDictionary<Guid, object> _parameters;
		CustomFunctionParameterProvider()
		{
			_parameters = new ConcurrentDictionary<Guid, object>();
		}

		public static CustomFunctionParameterProvider Instance
		{
			get
			{
				//thread-safe “Double-Check Locking”
				if (_instance == null)
				{
					lock (syncRoot)
					{
						if (_instance == null)
							_instance = new CustomFunctionParameterProvider();
					}
				}
				return _instance;
			}
		}
		/// <summary>
		/// Returns null for an unknown or already removed id instead of throwing.
		/// </summary>
		public object this[Guid index]
		{
			get
			{
				object param;
				_parameters.TryGetValue(index, out param);
				return param;
			}
		}
		public void AddParameter(Guid uid, object param)
		{
			// Adding under an id that is already present replaces the earlier parameter.
			_parameters.AddOrUpdate(uid, param, (key, val) => param);
		}
		public void RemoveParameter(Guid uid)
		{
			object param;
			// Removing an unknown id does nothing.
			_parameters.TryRemove(uid, out param);
		}
	}
	/// <summary>
	/// Holds one query's parameter, plus room for the last processed row id and its result.
	/// </summary>
	public class FormattingFunctionParameterBase
	{
		internal FormattingFunctionParameterBase(object parameter)
		{
			Parameter = parameter;
		}
		public object Parameter { get; }
		public long LastProccessedID { get; set; }
		public object LastProccessedResult { get; set; }
	}

	public class FormattingFunctionParameter : FormattingFunctionParameterBase
	{
		internal FormattingFunctionParameter(System.Collections.Generic.List<string> sentColumnsOrderedList, object parameter) : base(parameter)
		{
			this.SentColumnsOrderedList = sentColumnsOrderedList;
		}

		public System.Collections.Generic.List<string> SentColumnsOrderedList { get; }
		public System.Data.SQLite.SQLiteConnection Connection { get; set; }
	}
}
