/*
 * COM interface reached through IUnknown with a fixed GUID; PreserveSig returns the call's HRESULT
 * as an int instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTM
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("41C81592-514C-48BD-A22E-E6AF638521A6")]
    public interface IInputPanelConfiguration
    {
        [PreserveSig]
        int EnableFocusTracking();
    }
}
