/*
 * Register and unregister pair through which ICanInvokeScript objects attach to a host or leave
 * it.
 */
namespace FTM.Shared.Interfaces
{
    public interface IInvokeScriptHost
    {
        void RegisterScriptInvoker(ICanInvokeScript invoker);
        void UnregisterScriptInvoker(ICanInvokeScript invoker);
    }
}
