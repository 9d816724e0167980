/*
 * Runs delegates in the UI context, either as a direct call that returns the result or as a task
 * that completes with it.
 */
using System;
using System.Threading.Tasks;

namespace FTM.Shared.Services
{
    public interface IFtmExecutionContext
    {
        void InvokeInUI(Action action);
        T InvokeInUI<T>(Func< T> func);
        Task InvokeInUIAsync(Action action);
        Task<T> InvokeInUIAsync<T>(Func<T> func);
    }
}
