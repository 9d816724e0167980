/*
 * Wraps a HistoryEntry with a single-line name, owner details and a command type. Questions about
 * micro commands are handed to an optional provider. With no provider, the flag properties return
 * false and the info lookup returns null. Identifier loading runs in the background and can be
 * cancelled. Only the newest load may publish its result, and publishing raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared
{
	public class HistoryEntryEx : HistoryEntry, IHistoryItem, IDetailedMicroCommandEntry, INotifyPropertyChanged
	{
		private readonly IDetailedMicroCommandInfoProvider2 _microCommandDetailsProvider;
		private readonly object _ctsLockObj = new object();
		/// <summary>
		/// A new source replaces this one at each load start. Access is guarded by _ctsLockObj.
		/// </summary>
		private CancellationTokenSource _cts = new CancellationTokenSource();
		/// <summary>
		/// This stays null until a load completes. Once it is set, later load requests return at
		/// once.
		/// </summary>
		private IList<long> _detailedMicroCommandIdentifiers;

		/// <summary>
		/// This constructor sets no provider and leaves ActionTitle empty.
		/// </summary>
		protected HistoryEntryEx(int id, string desc, HistoryEntryType type, DateTime time, string name) : base(id, string.Empty, desc, type, time)
		{
			Name = TakeFirstLine(name);
		}

		public HistoryEntryEx(
			HistoryEntry historyEntry,
			string name,
			IDetailedMicroCommandInfoProvider2 microCommandDetailsProvider,
			CommandOwner? owner,
			int? ownerId,
			CommandOperationType? commandType
		)
			: base(historyEntry.ID, historyEntry.ActionTitle, historyEntry.Description, historyEntry.Type, historyEntry.Time)
		{
			Name = TakeFirstLine(name);
			Owner = owner;
			OwnerId = ownerId;
			CommandType = commandType;
			_microCommandDetailsProvider = microCommandDetailsProvider;
		}

		/// <summary>
		/// Null or empty input is returned unchanged. "\r\nAbc\nDef" gives "Abc". Input made only
		/// of line breaks gives null.
		/// </summary>
		private static string TakeFirstLine(string src)
		{
			return string.IsNullOrEmpty(src) ? src : src.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
		}

		#region IHistoryItem Members

		int IHistoryItem.ID
		{
			get { return base.ID; }
		}

		HistoryEntryType IHistoryItem.Type
		{
			get { return base.Type; }
		}

		string IHistoryItem.Description
		{
			get { return base.Description; }
		}

		DateTime IHistoryItem.Time
		{
			get { return base.Time; }
		}

		#endregion IHistoryItem Members

		#region IMicroCommandProvider Members

		public string Name { get; }

		public CommandOwner? Owner { get; }

		public int? OwnerId { get; }

		public CommandOperationType? CommandType { get; }

		public bool HasDetailedMicroCommands
		{
			get
			{
				// Without a provider this is false. If the provider names no single detailed
				// command, the result is true. Otherwise it is true only when that command's
				// description differs from this entry's.
				if (_microCommandDetailsProvider?.MacroCommandHasDetailedCommands(ID, out var detailedCommandId) ?? false)
				{
					if (detailedCommandId == null)
					{
						return true;
					}

					return _microCommandDetailsProvider?.IsDetailedCommandDescriptionEqualTo(detailedCommandId.Value, Description) == false;
				}

				return false;
			}
		}

		public bool HasAtLeastTwoMicroCommands => _microCommandDetailsProvider?.MacroCommandHasAtLeastTwoDetailedCommands(ID) ?? false;

		public IList<long> DetailedMicroCommandIdentifiers
		{
			get => _detailedMicroCommandIdentifiers;
			private set
			{
				_detailedMicroCommandIdentifiers = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DetailedMicroCommandIdentifiers)));
			}
		}

		public CommandInfo LoadDetailedMicroCommandInfo(long microCommandId) => _microCommandDetailsProvider?.GetDetailedCommandInfo(microCommandId);

		public void PrintDetailedMicroCommandReport()
		{
			_microCommandDetailsProvider.ShowDetailedReportForMacroCommand(ID);
		}

		/// <summary>
		/// Any earlier load is cancelled first. If cancellation arrives during the await, the
		/// fetched ids are discarded, so a superseded load never overwrites the result. All
		/// exceptions are swallowed.
		/// </summary>
		public async void StartLoadingDetailedMicroCommandIdentifiers()
		{
			try
			{
				if (_detailedMicroCommandIdentifiers != null)
				{
					return;
				}

				CancellationToken ct;
				lock (_ctsLockObj)
				{
					_cts.Cancel();
					_cts = new CancellationTokenSource();
					ct = _cts.Token;
				}

				var ids = await _microCommandDetailsProvider.GetDetailedMicroCommandIdentifiersAsync(ID, ct);

				if (ct.IsCancellationRequested)
				{
					return;
				}

				DetailedMicroCommandIdentifiers = ids;
			}
			catch
			{
			}
		}

		/// <summary>
		/// This cancels the current load only. The next start creates a fresh source.
		/// </summary>
		public void CancelLoadingDetailedMicroCommandIdentifiers()
		{
			lock (_ctsLockObj)
			{
				_cts.Cancel();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
