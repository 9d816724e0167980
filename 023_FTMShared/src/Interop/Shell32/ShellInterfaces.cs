namespace Interop.Shell32
{
    using global::System.Runtime.InteropServices;

    /// <summary>
    /// The shell's automation object (IShellDispatch), created from CLSID_Shell.
    /// </summary>
    [Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Shell
    {
        [DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    [Guid("744129E0-CBE5-11CE-8350-444553540000")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FolderItems
    {
        [DispId(0x60020000)]
        int Count { get; }

        [DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItem Item([In, MarshalAs(UnmanagedType.Struct)] object index);
    }

    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FolderItem
    {
        [DispId(0x60020004)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x6002000F)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItemVerbs Verbs();
    }

    [Guid("1F8352C0-50B0-11CF-960C-0080C7F4EE85")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FolderItemVerbs
    {
        [DispId(0x60020000)]
        int Count { get; }

        [DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItemVerb Item([In, MarshalAs(UnmanagedType.Struct)] object index);
    }

    [Guid("08EC3E00-50B0-11CF-960C-0080C7F4EE85")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface FolderItemVerb
    {
        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x60020003)]
        void DoIt();
    }

    /// <summary>
    /// The special folders Shell.NameSpace takes.
    /// </summary>
    public enum ShellSpecialFolderConstants
    {
        ssfBITBUCKET = 10
    }
}
