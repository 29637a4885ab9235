/*
 * Declares a dispatch-only COM interface for a shell item, whose calls go through IDispatch by
 * dispatch ID. Name is readable and writable, and as ID 0 it is the default member; GetLink is
 * read-only.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
    [ComImport]
    [Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    [DefaultMember("Name")]
    public interface FolderItem
    {
        [DispId(0)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(0)]
            set;
        }

        /// <summary>
        /// GetLink is a property, not a method, and its getter marshals the returned IDispatch
        /// pointer as a plain object.
        /// </summary>
        [DispId(0x60020005)]
        object GetLink
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [DispId(0x60020005)]
            get;
        }
    }
}
