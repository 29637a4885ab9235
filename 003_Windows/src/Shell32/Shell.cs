using System.Runtime.InteropServices;

namespace Shell32
{
    /// <summary>
    /// Embedded COM types for the shell's automation objects, with only the members that
    /// App.ResolveShortcutTarget calls; they are called through IDispatch by DispId.
    /// </summary>
    [ComImport]
    [Guid("13709620-C279-11CE-A49E-444553540000")]
    public class ShellClass
    {
    }

    [ComImport]
    [Guid("D8F015C0-C278-11CE-A49E-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [CoClass(typeof(ShellClass))]
    [TypeIdentifier]
    public interface Shell
    {
        [DispId(0x60020002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Folder NameSpace([In, MarshalAs(UnmanagedType.Struct)] object vDir);
    }

    [ComImport]
    [Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface Folder
    {
        [DispId(0x60020005)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItem ParseName([In, MarshalAs(UnmanagedType.BStr)] string bName);
    }

    [ComImport]
    [Guid("88A05C00-F000-11CE-8350-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    public interface ShellLinkObject
    {
        [DispId(0x60020000)]
        string Path
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
