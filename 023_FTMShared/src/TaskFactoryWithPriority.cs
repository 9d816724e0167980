/*
 * Starts tasks on a LimitedConcurrencyLevelTaskScheduler, which caps how many run at once, and
 * sets the scheduler's Priority before each start. For a repeated cache key it can hand back the
 * task already started instead of running the work again. One lock guards the cache, the caching
 * flag, and each set-priority-then-start sequence. Overloads without a priority use
 * TaskPriority.High, and overloads without a key never cache.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared {
	public class TaskFactoryWithPriority : TaskFactory {
		private readonly object _lock = new object();
		/// <summary>
		/// Maps a cache key to the task started for it and the priority it was started with. It may
		/// be a dictionary supplied by the caller.
		/// </summary>
		private readonly IDictionary<string, Tuple<Task, TaskPriority>> _cachedTasks;
		private bool _useTaskCaching;

		/// <summary>
		/// Turning caching off also empties the cache, so turning it back on later starts from no
		/// entries.
		/// </summary>
		public bool UseTaskCaching {
			get {
				lock (_lock) { return _useTaskCaching; }
			}
			set {
				lock (_lock) {
					_useTaskCaching = value;
					if (!_useTaskCaching) {
						_cachedTasks.Clear();
					}
				}
			}
		}

		public TaskFactoryWithPriority(int maxDegreeOfParallelism, bool isFifo = true)
			: base(new LimitedConcurrencyLevelTaskScheduler(maxDegreeOfParallelism, isFifo)) {
			_cachedTasks = new Dictionary<string, Tuple<Task, TaskPriority>>();
		}

		/// <summary>
		/// The supplied dictionary is used as-is, not copied, so factories given the same instance
		/// see each other's cached tasks.
		/// </summary>
		public TaskFactoryWithPriority(int maxDegreeOfParallelism, IDictionary<string, Tuple<Task, TaskPriority>> cacheDictionary, bool isFifo = true)
			: base(new LimitedConcurrencyLevelTaskScheduler(maxDegreeOfParallelism, isFifo)) {
			_cachedTasks = cacheDictionary;
		}

		/// <summary>
		/// A null key empties the whole cache. An unknown key does nothing.
		/// </summary>
		public void ClearTaskCache(string cacheKey = null) {
			lock (_lock) {
				if (cacheKey == null) {
					_cachedTasks.Clear();
					return;
				}
				if (_cachedTasks.ContainsKey(cacheKey)) {
					_cachedTasks.Remove(cacheKey);
				}
			}
		}

		public Task StartNew(Action action, CancellationToken token, string cacheKey) {
			return StartNew(action, token, TaskPriority.High, cacheKey);
		}

		public Task StartNew(Action action, CancellationToken token, TaskPriority taskPriority) {
			return StartNew(action, token, taskPriority, null);
		}

		/// <summary>
		/// This overload reuses and stores cache entries whenever a key is given, without reading
		/// UseTaskCaching. A reused task is returned as-is, even if it has already finished or
		/// faulted.
		/// </summary>
		public Task StartNew(Action action, CancellationToken token, TaskPriority taskPriority, string cacheKey) {
			Task task;
			lock (_lock) {
				if (cacheKey != null && _cachedTasks.ContainsKey(cacheKey) && _cachedTasks[cacheKey] != null) {
					task = _cachedTasks[cacheKey].Item1;
				}
				else {
					(Scheduler as LimitedConcurrencyLevelTaskScheduler).Priority = taskPriority;
					// Priority is set on the shared scheduler and the task is queued inside the
					// same lock, so concurrent calls cannot interleave one caller's priority with
					// another caller's task.
					task = base.StartNew(action, token);
					if (cacheKey != null) {
						_cachedTasks[cacheKey] = Tuple.Create(task, taskPriority);
					}
				}
			}
			return task;
		}

		public Task<TResult> StartNew<TResult>(Func<TResult> function, CancellationToken token, string cacheKey) {
			return StartNew<TResult>(function, token, TaskPriority.High, cacheKey);
		}

		public Task<TResult> StartNew<TResult>(Func<TResult> function, CancellationToken token, TaskPriority taskPriority) {
			return StartNew<TResult>(function, token, taskPriority, null);
		}

		public Task<TResult> StartNew<TResult>(Func<TResult> function, CancellationToken token, TaskPriority taskPriority, string cacheKey) {
			Task<TResult> task;
			lock (_lock) {
				// Suppose key "a" holds a Task<int> and a Task<string> is requested. The cast
				// gives null, so a new task starts and replaces the entry for "a".
				if (UseTaskCaching && cacheKey != null && _cachedTasks.ContainsKey(cacheKey)) {
					var cachedTaskResult = _cachedTasks[cacheKey].Item1 as Task<TResult>;
					if (cachedTaskResult != null) {
						task = cachedTaskResult;
					}
					else {
						(Scheduler as LimitedConcurrencyLevelTaskScheduler).Priority = taskPriority;
						task = base.StartNew<TResult>(function, token);
						_cachedTasks[cacheKey] = Tuple.Create((Task)task, taskPriority);
					}
				}
				else {
					(Scheduler as LimitedConcurrencyLevelTaskScheduler).Priority = taskPriority;
					task = base.StartNew<TResult>(function, token);
					if (UseTaskCaching && cacheKey != null) {
						_cachedTasks[cacheKey] = Tuple.Create((Task)task, taskPriority);
					}
				}
			}
			return task;
		}
	}
}
