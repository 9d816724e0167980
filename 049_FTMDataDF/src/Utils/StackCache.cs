/*
 * Keeps a pool of reusable objects made by a creator delegate and fills it with preferedMaxCount
 * items at the start. Get takes a pooled item or creates a new one, and Back returns it. A timer
 * every five minutes, or returns that greatly exceed takes, trim the pool and dispose surplus
 * items that implement IDisposable. Dispose stops the timer and disposes the pooled items, while
 * items still held by callers stay with them.
 */
using System;
using System.Collections.Concurrent;

using System.Threading;

namespace FTM.Data.DF.Utils
{
	/// <summary>
	/// Простой класс, предоставляющий стэк элементов, предназначенных для общего использования. <br />
	/// Если элементы не были возвращены в полном объёме, то периодически происходит освобождение оставшихся элементов
	/// </summary>
	internal class StackCache<T> : IDisposable
	{
		private ConcurrentBag<T> _store;
		private int _preferedMaxCount;
		private Func<T> _creator;
		private Action<T> _initBeforeGet;
		private Timer _checkSizeTimer;
		private int _checkCountPeriod = 5 * 60 * 1000; // 5 минут
		private int _backCounter;
		private int _thresholdBackCall;

		public StackCache(Func<T> creator, Action<T> initBeforeGet = null, int preferedMaxCount = 30)
		{
			if (creator == null)
				throw new ArgumentNullException(nameof(creator));

			_store = new ConcurrentBag<T>();
			_preferedMaxCount = preferedMaxCount;
			_creator = creator;

			for (int i = 0; i < preferedMaxCount; i++)
			{
				_store.Add(CreateNew());
			}

			_checkSizeTimer = new Timer(TimerCallback, null, _checkCountPeriod, _checkCountPeriod);

			// The trim threshold is the larger of 512 and three times the preferred size; for
			// example, a size of 200 gives 600.
			_thresholdBackCall = 512;
			if (_thresholdBackCall < (preferedMaxCount * 3))
				_thresholdBackCall = preferedMaxCount * 3;

			_initBeforeGet = initBeforeGet;
		}

		public T Get()
		{
			if (_isDisposed)
				throw new ObjectDisposedException(nameof(StackCache<T>));

			_backCounter--;

			T result;
			// The init callback runs only on reused items; newly created items are returned as
			// they are.
			if (!_store.TryTake(out result))
			{
				result = CreateNew();
			}
			else if (_initBeforeGet != null)
			{
				_initBeforeGet(result);
			}

			return result;
		}

		public void Back(T val)
		{
			if (_isDisposed)
				throw new ObjectDisposedException(nameof(StackCache<T>));

			// The counter goes up on each Back and down on each Get, so it grows only while more
			// items come back than go out.
			_backCounter++;

			if (_backCounter > _thresholdBackCall)
				CheckCount();

			_store.Add(val);
		}

		private T CreateNew()
		{
			return _creator();
		}

		private void Destroy(T item)
		{
			var disposable = item as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}

		#region IDisposable Members

		private volatile bool _isDisposed = false;

		private void TimerCallback(object state)
		{
			if (_isDisposed)
				return;

			CheckCount();
		}

		private void CheckCount()
		{
			if (_backCounter > 0)
				_backCounter = 0;

			// Items are taken out and destroyed until the pool holds no more than 1.2 times the
			// preferred size; with the default of 30, trimming stops at 36 items.
			while(_store.Count > _preferedMaxCount * 1.2)
			{
				T item;
				if (!_store.TryTake(out item))
					break;
				Destroy(item);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				_isDisposed = true;
				if (disposing)
				{
					_checkSizeTimer.Dispose();
					_checkSizeTimer = null;

					while (!_store.IsEmpty)
					{
						T item;
						if (!_store.TryTake(out item))
							break;
						Destroy(item);
					}
				}
			}
		}

		/// Обнуляет ничинку. После вызова Dispose использование объекта может вызывать исключения
		public void Dispose()
		{
			// Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
			Dispose(true);
		}

		#endregion IDisposable Members
	}
}
