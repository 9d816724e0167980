/*
 * COM interop view of a shell Folder object. It declares only Title, Items and GetDetailsOf, and
 * uses gap methods to hold the vtable slots in between.
 */
namespace Interop.Shell32
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Reflection;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Windows.Forms;

    /// <summary>
    /// Guid and ComImport bind this interface to an existing COM interface. TypeIdentifier marks it
    /// as an embedded interop type that is matched to that interface by type equivalence.
    /// </summary>
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [ComImport]
    [DefaultMember("Title")]
    [TypeIdentifier]
    public interface Folder
    {
        [DispId(0)]
        string Title { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// The runtime reads a method named _VtblGapN_M as M unused vtable slots, so this reserves
        /// three slots and keeps Items at its own position.
        /// </summary>
        void _VtblGap1_3();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItems Items();

        /// <summary>
        /// Reserves four more slots, so GetDetailsOf lands on its own vtable position.
        /// </summary>
        void _VtblGap2_4();

        /// <summary>
        /// The item is passed as a VARIANT together with a column index, and the result comes back
        /// as a BSTR string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60020009)]
        string GetDetailsOf([In, MarshalAs(UnmanagedType.Struct)] object vItem, [In] int iColumn);
    }

}
