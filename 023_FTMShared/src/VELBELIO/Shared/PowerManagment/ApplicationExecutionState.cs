/*
 * Keeps Windows from sleeping while any managed thread has marked itself as being inside a
 * critical operation. Each mark lives in a shared dictionary keyed by managed thread id, reached
 * through one lazily created instance. Setting a mark requests system and away-mode availability
 * through SetThreadExecutionState. Clearing a mark removes it and re-evaluates the marks that
 * remain, so normal sleep returns only when none are left. Set and Reset must be paired on the
 * same thread, because the key is the caller's thread id.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace VELBELIO.Shared.PowerManagment
{
    public class ApplicationExecutionState
    {
        private static object _syncRoot = new object();
        /// <summary>
        /// Volatile so the unlocked null check in Instance sees a fully constructed object.
        /// </summary>
        private static volatile ApplicationExecutionState _instance;
        /// <summary>
        /// This class only ever stores true, so the presence of a key means that thread is inside a
        /// critical operation.
        /// </summary>
        private ConcurrentDictionary<Int32, Boolean> _cryticalOperationStateMap;

        [Flags]
        private enum EXECUTION_STATE : uint
        {
            ES_AWAYMODE_REQUIRED = 0x00000040,
            ES_CONTINUOUS = 0x80000000,
            ES_DISPLAY_REQUIRED = 0x00000002,
            ES_SYSTEM_REQUIRED = 0x00000001
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

        private ApplicationExecutionState()
        {
            _cryticalOperationStateMap = new ConcurrentDictionary<Int32, Boolean>();
        }

        public static ApplicationExecutionState Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                        {
                            _instance = new ApplicationExecutionState();
                        }
                    }
                }

                return _instance;
            }
        }

        public void SetCriticalOperationState()
        {
            Int32 currentThreadId = Thread.CurrentThread.ManagedThreadId;
            Boolean needCheck = true;

            Boolean prevVal;
            if (_cryticalOperationStateMap.TryGetValue(currentThreadId, out prevVal))
            {
                // A repeated Set on a thread that is already marked skips the native call.
                needCheck = !prevVal;
            }


            _cryticalOperationStateMap.AddOrUpdate
                (
                    key: currentThreadId,
                    addValue: true,
                    updateValueFactory: (Int32 id, Boolean oldValue) =>
                    {
                        return true;
                    }
                );
            if (needCheck)
            {
                DisableEnteringInSleepMode();
            }
        }

        public void ResetCriticalOperationState()
        {
            Int32 currentThreadId = Thread.CurrentThread.ManagedThreadId;
            Boolean needCheck = true;

            Boolean prevVal;
            if (_cryticalOperationStateMap.TryGetValue(currentThreadId, out prevVal))
            {
                // A Reset from an unmarked thread leaves needCheck true and still re-evaluates the
                // global state.
                needCheck = prevVal;
                _cryticalOperationStateMap.TryRemove(key: currentThreadId, value: out prevVal);
            }

            if (needCheck)
            {
                // For example, threads 5 and 7 both Set; after 5 resets, 7's mark keeps sleep
                // disabled; after 7 resets, the map is empty and sleep is allowed again.
                CheckStateAndApplyResult();
            }
        }

        public Boolean IsCriticalOperationState
        {
            get
            {
                return _cryticalOperationStateMap.Any(pair => pair.Value);
            }
        }

        private void CheckStateAndApplyResult()
        {
            if (_cryticalOperationStateMap.Any(pair => pair.Value))
            {
                DisableEnteringInSleepMode();
            }
            else
            {
                EnableEnteringInSleepMode();
            }
        }

        private void DisableEnteringInSleepMode()
        {
            // With ES_CONTINUOUS, these requirements stay in force until the next call that passes
            // ES_CONTINUOUS.
            SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS | EXECUTION_STATE.ES_SYSTEM_REQUIRED | EXECUTION_STATE.ES_AWAYMODE_REQUIRED);
        }

        private void EnableEnteringInSleepMode()
        {
            // ES_CONTINUOUS alone clears the requirements set earlier.
            SetThreadExecutionState(EXECUTION_STATE.ES_CONTINUOUS);
        }

    }
}
