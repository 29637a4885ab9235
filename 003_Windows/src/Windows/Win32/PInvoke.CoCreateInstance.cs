/*
 * Declares the OLE32 CoCreateInstance import and two overloads that take Guids by in reference
 * instead of pointers. Both overloads pin the class ID, plus the interface ID where one is given,
 * and then forward to the extern.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// Loading is limited to System32, so OLE32.dll is not resolved from the application
        /// directory or PATH.
        /// </summary>
        [DllImport("OLE32.dll", EntryPoint = "CoCreateInstance", ExactSpelling = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [SupportedOSPlatform("windows5.0")]
        internal static extern unsafe HRESULT CoCreateInstance(Guid* rclsid, [Optional][MarshalAs(UnmanagedType.IUnknown)] object? pUnkOuter, Windows.Win32.System.Com.CLSCTX dwClsContext, Guid* riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppv);

        /// <inheritdoc cref="CoCreateInstance(Guid*, object, CLSCTX, Guid*, out object)" />
        internal static unsafe HRESULT CoCreateInstance<T>(in Guid rclsid, object? pUnkOuter, Windows.Win32.System.Com.CLSCTX dwClsContext, out T? ppv)
            where T : class
        {
            fixed (Guid* pclsid_local = &rclsid)
            {
                // typeof(T).GUID comes from T's GuidAttribute, so T must be the COM interface
                // being requested. A local copy is needed because its address is what gets passed.
                global::System.Guid __iid_new_type_safe_local = typeof(T).GUID;
                var __retVal = CoCreateInstance(pclsid_local, pUnkOuter, (Windows.Win32.System.Com.CLSCTX)dwClsContext, &__iid_new_type_safe_local, out object ppv_local);
                // On failure ppv_local can be null, and the cast then yields null; the HRESULT is
                // returned for the caller to check.
                ppv = (T?)ppv_local;
                return __retVal;
            }
        }

        /// <inheritdoc cref="CoCreateInstance(Guid*, object, CLSCTX, Guid*, out object)" />
        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT CoCreateInstance(in Guid rclsid, [Optional] object? pUnkOuter, Windows.Win32.System.Com.CLSCTX dwClsContext, in Guid riid, out object? ppv)
        {
            // riid is pinned in the outer block and rclsid in the inner one, so both stay fixed
            // until the extern returns.
            fixed (Guid* piid_local = &riid)
            {
                fixed (Guid* pclsid_local = &rclsid)
                {
                    return CoCreateInstance(pclsid_local, pUnkOuter, (Windows.Win32.System.Com.CLSCTX)dwClsContext, piid_local, out ppv);
                }
            }
        }
    }
}
