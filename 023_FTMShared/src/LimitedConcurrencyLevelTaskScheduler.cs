using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared
{
    /// <summary>
    /// Runs at most maxDegreeOfParallelism tasks at a time on pool threads. Each task is queued
    /// with the Priority set when it was queued; High tasks run before Normal ones, and within one
    /// priority the order is first-in-first-out (isFifo) or last-in-first-out.
    /// </summary>
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Tuple<Task, TaskPriority>> _tasks = new LinkedList<Tuple<Task, TaskPriority>>();
        private readonly int _maxDegreeOfParallelism;
        private readonly bool _isFifo;
        private int _running;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism, bool isFifo = true)
        {
            if (maxDegreeOfParallelism < 1)
                throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
            _maxDegreeOfParallelism = maxDegreeOfParallelism;
            _isFifo = isFifo;
        }

        public TaskPriority Priority { get; set; }

        public override int MaximumConcurrencyLevel => _maxDegreeOfParallelism;

        protected override void QueueTask(Task task)
        {
            lock (_tasks)
            {
                _tasks.AddLast(Tuple.Create(task, Priority));
                if (_running < _maxDegreeOfParallelism)
                {
                    _running++;
                    ThreadPool.UnsafeQueueUserWorkItem(_ => RunQueued(), null);
                }
            }
        }

        private void RunQueued()
        {
            while (true)
            {
                Task next;
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                    {
                        _running--;
                        return;
                    }
                    var top = _tasks.Max(t => t.Item2);
                    var node = _isFifo ? _tasks.First : _tasks.Last;
                    while (node.Value.Item2 != top)
                        node = _isFifo ? node.Next : node.Previous;
                    _tasks.Remove(node);
                    next = node.Value.Item1;
                }
                TryExecuteTask(next);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (taskWasPreviouslyQueued && !TryDequeue(task))
                return false;
            return TryExecuteTask(task);
        }

        protected override bool TryDequeue(Task task)
        {
            lock (_tasks)
            {
                for (var node = _tasks.First; node != null; node = node.Next)
                {
                    if (node.Value.Item1 == task)
                    {
                        _tasks.Remove(node);
                        return true;
                    }
                }
                return false;
            }
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_tasks)
            {
                return _tasks.Select(t => t.Item1).ToArray();
            }
        }
    }
}
