/*
 * Adds extension overloads to COM interfaces such as IStream, IMoniker, IEnumString and
 * IRunningObjectTable that take managed references, spans and arrays instead of raw pointers. Each
 * overload pins its by-reference arguments with fixed, so the garbage collector cannot move them
 * while the native method reads or writes through the address, and then forwards to the
 * interface's pointer-based method. Span and array overloads take the element count from the
 * length. Overloads without an out count pass null in that slot, so the callee does not report it.
 * No state is shared, and the calls need no particular order.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32
{

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IBindCtx_Extensions
    {
        /// <summary>
        /// The BIND_OPTS value is pinned only for the duration of this call, so the address handed
        /// to the interface is valid only until it returns.
        /// </summary>
        internal static unsafe void SetBindOptions(this Windows.Win32.System.Com.IBindCtx @this, in BIND_OPTS pbindopts)
        {
            fixed (Windows.Win32.System.Com.BIND_OPTS* __local_pbindopts = &pbindopts)
                @this.SetBindOptions(__local_pbindopts);
        }

        /// <summary>
        /// Taking the argument by ref rather than out means the caller's existing contents reach
        /// the callee along with the address, and whatever the callee writes lands directly in that
        /// same variable.
        /// </summary>
        internal static unsafe void GetBindOptions(this Windows.Win32.System.Com.IBindCtx @this, ref BIND_OPTS pbindopts)
        {
            fixed (Windows.Win32.System.Com.BIND_OPTS* __local_pbindopts = &pbindopts)
                @this.GetBindOptions(__local_pbindopts);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IEnumMoniker_Extensions
    {
        /// <summary>
        /// Requests as many monikers as rgelt holds, and a null array sends a count of 0.
        /// pceltFetched receives the number of slots actually filled, which can be fewer than the
        /// length (for example 2 of a 5-element array), so only that many leading entries are
        /// meaningful.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HRESULT Next(this Windows.Win32.System.Com.IEnumMoniker @this, IMoniker[]? rgelt, out uint pceltFetched)
        {
            fixed (uint* __local_fetchedPinned = &pceltFetched)
                return @this.Next(rgelt is null ? 0 : (uint)rgelt.Length, rgelt, __local_fetchedPinned);
        }

        /// <summary>
        /// Same request with a null fetched-count pointer, so a short batch can only be detected
        /// from the returned HRESULT.
        /// </summary>
        internal static unsafe HRESULT Next(this Windows.Win32.System.Com.IEnumMoniker @this, IMoniker[]? rgelt)
        {
            return @this.Next(rgelt is null ? 0 : (uint)rgelt.Length, rgelt, null);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IEnumString_Extensions
    {
        /// <summary>
        /// Both the count and the span's first element are pinned, and the native method writes
        /// PWSTR values straight into the span's memory. An empty span pins a null reference, so
        /// the callee receives a null pointer with a count of 0.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HRESULT Next(this Windows.Win32.System.Com.IEnumString @this, scoped Span<PWSTR> rgelt, out uint pceltFetched)
        {
            fixed (uint* __local_fetchedPinned = &pceltFetched)
            fixed (PWSTR* __local_rgelt = &rgelt.GetPinnableReference())
                return @this.Next((uint)rgelt.Length, __local_rgelt, __local_fetchedPinned);
        }

        /// <summary>
        /// Same as the overload above but passes null for the fetched count.
        /// </summary>
        internal static unsafe HRESULT Next(this Windows.Win32.System.Com.IEnumString @this, scoped Span<PWSTR> rgelt)
        {
            fixed (PWSTR* __local_rgelt = &rgelt.GetPinnableReference())
                return @this.Next((uint)rgelt.Length, __local_rgelt, null);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IMoniker_Extensions
    {
        /// <summary>
        /// The class GUID is written through the pinned address directly into the caller's
        /// variable.
        /// </summary>
        internal static unsafe void GetClassID(this Windows.Win32.System.Com.IMoniker @this, out Guid pClassID)
        {
            fixed (Guid* __local_pClassIDPinned = &pClassID)
                @this.GetClassID(__local_pClassIDPinned);
        }

        /// <summary>
        /// riidResult is pinned so its address can serve as the requested interface ID. The bound
        /// object comes back through the interface method's own out parameter, and pmkToLeft may be
        /// null.
        /// </summary>
        internal static unsafe void BindToObject(this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, [Optional] Windows.Win32.System.Com.IMoniker? pmkToLeft, in Guid riidResult, out object ppvResult)
        {
            fixed (Guid* __local_riidResultPinned = &riidResult)
                @this.BindToObject(pbc, pmkToLeft, __local_riidResultPinned, out ppvResult);
        }

        /// <summary>
        /// Follows the same pattern as BindToObject, but riid names the storage interface wanted
        /// from the bind.
        /// </summary>
        internal static unsafe void BindToStorage(this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, [Optional] Windows.Win32.System.Com.IMoniker? pmkToLeft, in Guid riid, out object ppvObj)
        {
            fixed (Guid* __local_riidPinned = &riid)
                @this.BindToStorage(pbc, pmkToLeft, __local_riidPinned, out ppvObj);
        }

        /// <summary>
        /// The FILETIME is filled in place through the pinned address of the caller's out variable.
        /// </summary>
        internal static unsafe void GetTimeOfLastChange(this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, Windows.Win32.System.Com.IMoniker? pmkToLeft, out global::System.Runtime.InteropServices.ComTypes.FILETIME pFileTime)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* __local_pFileTimePinned = &pFileTime)
                @this.GetTimeOfLastChange(pbc, pmkToLeft, __local_pFileTimePinned);
        }

        /// <summary>
        /// ppszDisplayName receives a pointer to a string allocated by the callee. Under COM rules
        /// the caller frees it with CoTaskMemFree once it is done with it.
        /// </summary>
        internal static unsafe void GetDisplayName(this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, Windows.Win32.System.Com.IMoniker? pmkToLeft, out Windows.Win32.Foundation.PWSTR ppszDisplayName)
        {
            fixed (Windows.Win32.Foundation.PWSTR* __local_ppszDisplayNamePinned = &ppszDisplayName)
                @this.GetDisplayName(pbc, pmkToLeft, __local_ppszDisplayNamePinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IPersistStream_Extensions
    {
        /// <summary>
        /// IPersistStream and IPersist each get their own copy of GetClassID because an extension
        /// method binds to the declared receiver type.
        /// </summary>
        internal static unsafe void GetClassID(this Windows.Win32.System.Com.IPersistStream @this, out Guid pClassID)
        {
            fixed (Guid* __local_pClassIDPinned = &pClassID)
                @this.GetClassID(__local_pClassIDPinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IPersist_Extensions
    {
        internal static unsafe void GetClassID(this Windows.Win32.System.Com.IPersist @this, out Guid pClassID)
        {
            fixed (Guid* __local_pClassIDPinned = &pClassID)
                @this.GetClassID(__local_pClassIDPinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IRunningObjectTable_Extensions
    {
        /// <summary>
        /// dwRegister is passed unchanged, and only the FILETIME is pinned so that its address can
        /// be passed.
        /// </summary>
        internal static unsafe void NoteChangeTime(this Windows.Win32.System.Com.IRunningObjectTable @this, uint dwRegister, in global::System.Runtime.InteropServices.ComTypes.FILETIME pfiletime)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* __local_pfiletimePinned = &pfiletime)
                @this.NoteChangeTime(dwRegister, __local_pfiletimePinned);
        }

        /// <summary>
        /// The FILETIME for the named moniker is written into the caller's variable through the
        /// pinned address.
        /// </summary>
        internal static unsafe void GetTimeOfLastChange(this Windows.Win32.System.Com.IRunningObjectTable @this, Windows.Win32.System.Com.IMoniker pmkObjectName, out global::System.Runtime.InteropServices.ComTypes.FILETIME pfiletime)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* __local_pfiletimePinned = &pfiletime)
                @this.GetTimeOfLastChange(pmkObjectName, __local_pfiletimePinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_ISequentialStream_Extensions
    {
        /// <summary>
        /// Reads up to pv.Length bytes into the span's own memory. pcbRead reports how many bytes
        /// actually arrived; for example, a 4096-byte span with 100 bytes left in the stream yields
        /// 100, so only pv[..100] is valid.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HRESULT Read(this Windows.Win32.System.Com.ISequentialStream @this, scoped Span<byte> pv, out uint pcbRead)
        {
            fixed (uint* __local_pcbReadPinned = &pcbRead)
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Read(__local_pvPinned, (uint)pv.Length, __local_pcbReadPinned);
        }

        /// <summary>
        /// Passes null for the byte count, leaving the caller with only the HRESULT to tell whether
        /// fewer bytes than pv.Length were read.
        /// </summary>
        internal static unsafe HRESULT Read(this Windows.Win32.System.Com.ISequentialStream @this, scoped Span<byte> pv)
        {
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Read(__local_pvPinned, (uint)pv.Length, null);
        }

        /// <summary>
        /// The read-only span is pinned and handed over as a byte pointer, and pv.Length becomes
        /// the byte count; pcbWritten receives how many bytes were accepted.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HRESULT Write(this Windows.Win32.System.Com.ISequentialStream @this, ReadOnlySpan<byte> pv, out uint pcbWritten)
        {
            fixed (uint* __local_pcbWrittenPinned = &pcbWritten)
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Write(__local_pvPinned, (uint)pv.Length, __local_pcbWrittenPinned);
        }

        /// <summary>
        /// Writes the whole span without asking how many bytes were accepted.
        /// </summary>
        internal static unsafe HRESULT Write(this Windows.Win32.System.Com.ISequentialStream @this, ReadOnlySpan<byte> pv)
        {
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Write(__local_pvPinned, (uint)pv.Length, null);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class System_Com_IStream_Extensions
    {
        /// <summary>
        /// IStream repeats the ISequentialStream overloads because extension methods resolve
        /// against the receiver's declared interface type.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HRESULT Read(this Windows.Win32.System.Com.IStream @this, scoped Span<byte> pv, out uint pcbRead)
        {
            fixed (uint* __local_pcbReadPinned = &pcbRead)
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Read(__local_pvPinned, (uint)pv.Length, __local_pcbReadPinned);
        }

        internal static unsafe HRESULT Read(this Windows.Win32.System.Com.IStream @this, scoped Span<byte> pv)
        {
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Read(__local_pvPinned, (uint)pv.Length, null);
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HRESULT Write(this Windows.Win32.System.Com.IStream @this, ReadOnlySpan<byte> pv, out uint pcbWritten)
        {
            fixed (uint* __local_pcbWrittenPinned = &pcbWritten)
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Write(__local_pvPinned, (uint)pv.Length, __local_pcbWrittenPinned);
        }

        internal static unsafe HRESULT Write(this Windows.Win32.System.Com.IStream @this, ReadOnlySpan<byte> pv)
        {
            fixed (byte* __local_pvPinned = &pv.GetPinnableReference())
                return @this.Write(__local_pvPinned, (uint)pv.Length, null);
        }

        /// <summary>
        /// SeekOrigin Begin, Current and End have the values 0, 1 and 2, and they are passed
        /// through as the stream's seek origin. The resulting absolute position is written into
        /// plibNewPosition.
        /// </summary>
        internal static unsafe void Seek(this Windows.Win32.System.Com.IStream @this, long dlibMove, global::System.IO.SeekOrigin dwOrigin, out ulong plibNewPosition)
        {
            fixed (ulong* __local_plibNewPositionPinned = &plibNewPosition)
                @this.Seek(dlibMove, dwOrigin, __local_plibNewPositionPinned);
        }

        /// <summary>
        /// Passes null for the new-position pointer, so the stream moves but does not report where
        /// it ended up.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void Seek(this Windows.Win32.System.Com.IStream @this, long dlibMove, global::System.IO.SeekOrigin dwOrigin)
        {
            @this.Seek(dlibMove, dwOrigin, null);
        }

        /// <summary>
        /// Both byte counters are pinned in nested fixed blocks; their order does not matter
        /// because both stay pinned until the call returns.
        /// </summary>
        internal static unsafe void CopyTo(this Windows.Win32.System.Com.IStream @this, Windows.Win32.System.Com.IStream pstm, ulong cb, out ulong pcbRead, out ulong pcbWritten)
        {
            fixed (ulong* __local_pcbWrittenPinned = &pcbWritten)
            fixed (ulong* __local_pcbReadPinned = &pcbRead)
                @this.CopyTo(pstm, cb, __local_pcbReadPinned, __local_pcbWrittenPinned);
        }

        /// <summary>
        /// Copies up to cb bytes to pstm and passes null for both counters.
        /// </summary>
        internal static unsafe void CopyTo(this Windows.Win32.System.Com.IStream @this, Windows.Win32.System.Com.IStream pstm, ulong cb)
        {
            @this.CopyTo(pstm, cb, null, null);
        }

        /// <summary>
        /// The STATSTG is filled in place. grfStatFlag controls whether the callee also allocates
        /// the name string inside it, which the caller then owns.
        /// </summary>
        internal static unsafe void Stat(this Windows.Win32.System.Com.IStream @this, out Windows.Win32.System.Com.STATSTG pstatstg, Windows.Win32.System.Com.STATFLAG grfStatFlag)
        {
            fixed (Windows.Win32.System.Com.STATSTG* __local_pstatstgPinned = &pstatstg)
                @this.Stat(__local_pstatstgPinned, grfStatFlag);
        }
    }
}
