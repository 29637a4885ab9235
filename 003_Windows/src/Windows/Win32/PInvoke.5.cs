/*
 * Wraps Win32 heap, virtual-memory, file-mapping, working-set and global-memory calls so managed
 * callers can pass SafeHandle objects, spans and ref/out variables instead of raw handles and
 * pointers. Each wrapper pins its managed arguments with fixed and turns any SafeHandle into a raw
 * HANDLE or HGLOBAL while holding a reference count on it. It then forwards to the pointer-based
 * overload of the same name in this partial class and drops the count in a finally block. Wrappers
 * that return a SafeHandle create it before the native call and then store the returned value into
 * it. The class holds no state, so the methods are independent and can be called in any order.
 */
#pragma warning disable CS8981, SA1300, SA1313

#pragma warning disable 1591
namespace Windows.Win32
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.Versioning;
    using global::Windows.Win32.Foundation;

    internal static partial class PInvoke
    {
        /// <summary>
        /// The SafeHandle overload of HeapLock. OverloadResolutionPriority(1) makes the compiler
        /// choose this overload when a call could bind to it or to a lower-priority one.
        /// SupportedOSPlatform lets the platform analyzer warn about callers that are not guarded
        /// for that Windows version.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL HeapLock(global::System.Runtime.InteropServices.SafeHandle hHeap)
        {
            // Stays false until DangerousAddRef actually raises the count. If hHeap is null, the
            // method throws before AddRef, so nothing is released. If the handle is already
            // closed, DangerousAddRef throws ObjectDisposedException with the flag still false. In
            // both cases the finally block leaves the count alone.
            bool hHeap_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is object)
                {
                    // AddRef has to come before DangerousGetHandle. Otherwise another thread could
                    // close the handle, and the OS could reuse its value, between reading the raw
                    // value and using it in the native call.
                    hHeap.DangerousAddRef(ref hHeap_addRef);
                    __hHeap_local = (Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    // Unlike HeapQueryInformation, this wrapper rejects a null handle instead of
                    // passing zero to the native call.
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                // The return sits inside the try, so the finally block releases the count whether
                // the native call returns normally or throws.
                return HeapLock(__hHeap_local);
            }
            finally
            {
                // Releasing only when the flag is set keeps the AddRef and Release calls balanced.
                // An unbalanced release would let the SafeHandle close the native handle while
                // other code still relies on it.
                if (hHeap_addRef)
                {
                    hHeap.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Uses the same acquire, forward and release pattern as HeapLock. On Win32, each
        /// successful HeapLock on a heap must be matched by a HeapUnlock on the same heap.
        /// Otherwise other threads stay blocked from that heap.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL HeapUnlock(global::System.Runtime.InteropServices.SafeHandle hHeap)
        {
            bool hHeap_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is object)
                {
                    hHeap.DangerousAddRef(ref hHeap_addRef);
                    __hHeap_local = (Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                return HeapUnlock(__hHeap_local);
            }
            finally
            {
                if (hHeap_addRef)
                {
                    hHeap.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// lpEntry is passed by ref because it carries state both ways. The caller passes the entry
        /// from the previous call back in to advance the walk, and the native call overwrites it
        /// with the next entry. Reuse the same variable across calls.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL HeapWalk(global::System.Runtime.InteropServices.SafeHandle hHeap, ref Windows.Win32.System.Memory.PROCESS_HEAP_ENTRY lpEntry)
        {
            bool hHeap_addRef = false;
            try
            {
                // Pinning keeps the struct from being moved by the GC while native code writes
                // through the pointer. This matters when the ref points into a heap object, such
                // as a class field or array element. The pin is taken before the handle is
                // acquired.
                fixed (Windows.Win32.System.Memory.PROCESS_HEAP_ENTRY* pLpEntry = &lpEntry)
                {
                    Windows.Win32.Foundation.HANDLE __hHeap_local;
                    if (hHeap is object)
                    {
                        hHeap.DangerousAddRef(ref hHeap_addRef);
                        __hHeap_local = (Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hHeap));
                    }

                    return HeapWalk(__hHeap_local, pLpEntry);
                }
            }
            finally
            {
                // The count is held only for the duration of the single step; a multi-call walk
                // must keep the SafeHandle open itself between calls.
                if (hHeap_addRef)
                {
                    hHeap.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// This overload accepts a null HeapHandle. In that case it sends a zero HANDLE instead of
        /// throwing, and the finally block releases nothing. The byte length of the span becomes
        /// the buffer size, and ReturnLength receives the size the native call reports.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL HeapQueryInformation([Optional] global::System.Runtime.InteropServices.SafeHandle? HeapHandle, Windows.Win32.System.Memory.HEAP_INFORMATION_CLASS HeapInformationClass, [Optional] global::System.Span<byte> HeapInformation, out nuint ReturnLength)
        {
            bool HeapHandle_addRef = false;
            try
            {
                // The out variable is pinned first so the native call can write the reported
                // length straight into the caller's variable.
                fixed (nuint* pReturnLength = &ReturnLength)
                {
                    // For an empty span, GetPinnableReference returns a null reference, so the
                    // pointer is null and the length sent is 0. This is how the [Optional] buffer
                    // turns into a null buffer argument.
                    fixed (byte* pHeapInformation = &HeapInformation.GetPinnableReference())
                    {
                        Windows.Win32.Foundation.HANDLE __HeapHandle_local;
                        if (HeapHandle is object)
                        {
                            HeapHandle.DangerousAddRef(ref HeapHandle_addRef);
                            __HeapHandle_local = (Windows.Win32.Foundation.HANDLE)HeapHandle.DangerousGetHandle();
                        }
                        else
                        {
                            // A zero handle goes to the native call unchanged. HeapHandle_addRef
                            // stays false, so the finally block does not call DangerousRelease on
                            // the null reference.
                            __HeapHandle_local = (Windows.Win32.Foundation.HANDLE)(IntPtr)0;
                        }

                        return HeapQueryInformation(__HeapHandle_local, HeapInformationClass, pHeapInformation, (nuint)HeapInformation.Length, pReturnLength);
                    }
                }
            }
            finally
            {
                if (HeapHandle_addRef)
                {
                    HeapHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Same as the previous overload, but sends a null length pointer, so the caller gets no
        /// size report. Use the other overload when the required buffer size is needed.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL HeapQueryInformation([Optional] global::System.Runtime.InteropServices.SafeHandle? HeapHandle, Windows.Win32.System.Memory.HEAP_INFORMATION_CLASS HeapInformationClass, [Optional] global::System.Span<byte> HeapInformation)
        {
            bool HeapHandle_addRef = false;
            try
            {
                fixed (byte* pHeapInformation = &HeapInformation.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __HeapHandle_local;
                    if (HeapHandle is object)
                    {
                        HeapHandle.DangerousAddRef(ref HeapHandle_addRef);
                        __HeapHandle_local = (Windows.Win32.Foundation.HANDLE)HeapHandle.DangerousGetHandle();
                    }
                    else
                    {
                        __HeapHandle_local = (Windows.Win32.Foundation.HANDLE)(IntPtr)0;
                    }

                    // default(nuint*) is a null pointer, the native form of leaving ReturnLength
                    // out.
                    return HeapQueryInformation(__HeapHandle_local, HeapInformationClass, pHeapInformation, (nuint)HeapInformation.Length, default(nuint*));
                }
            }
            finally
            {
                if (HeapHandle_addRef)
                {
                    HeapHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// No handle is involved, so only the out parameter needs pinning. lpAddress is already a
        /// raw pointer and is passed through unchanged.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL VirtualProtect(void* lpAddress, nuint dwSize, Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS flNewProtect, out Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS lpflOldProtect)
        {
            // The previous protection is written directly into the caller's variable through this
            // pinned pointer.
            fixed (Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS* pLpflOldProtect = &lpflOldProtect)
            {
                return VirtualProtect(lpAddress, dwSize, flNewProtect, pLpflOldProtect);
            }
        }

        /// <summary>
        /// The span's bytes are reinterpreted as a MEMORY_BASIC_INFORMATION pointer, and the span's
        /// byte length is sent as the buffer size. The native call returns the number of bytes it
        /// wrote into the buffer, and 0 on failure.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe nuint VirtualQuery([Optional] void* lpAddress, global::System.Span<byte> lpBuffer)
        {
            fixed (byte* pLpBuffer = &lpBuffer.GetPinnableReference())
            {
                return VirtualQuery(lpAddress, (Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION*)pLpBuffer, (nuint)lpBuffer.Length);
            }
        }

        /// <summary>
        /// Queries into a single struct without requiring the caller to allocate a byte buffer.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe nuint VirtualQuery([Optional] void* lpAddress, out Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION lpBuffer)
        {
            // An out parameter must be assigned before a reference to it can be taken. The zeroing
            // also means a failed query leaves an all-default struct.
            lpBuffer = default;
            // new Span(ref lpBuffer) makes a one-element span over the caller's own variable, and
            // AsBytes reinterprets it as its raw bytes. For example, a 48-byte struct becomes a
            // 48-byte span, so the native call writes straight into lpBuffer with no copy.
            return VirtualQuery(lpAddress, MemoryMarshal.AsBytes<Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION>(new Span<Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION>(ref lpBuffer)));
        }

        /// <summary>
        /// Returns a raw address in the target process, not a SafeHandle. Nothing frees it
        /// automatically, so the caller releases it, for example with VirtualFreeEx below. The
        /// process handle's count is held only while the native call runs.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void* VirtualAllocEx(global::System.Runtime.InteropServices.SafeHandle hProcess, [Optional] void* lpAddress, nuint dwSize, Windows.Win32.System.Memory.VIRTUAL_ALLOCATION_TYPE flAllocationType, Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS flProtect)
        {
            bool hProcess_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is object)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                return VirtualAllocEx(__hProcess_local, lpAddress, dwSize, flAllocationType, flProtect);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// The out parameter is pinned before the handle check. A null hProcess therefore throws
        /// from inside the fixed block, while the flag is still false, and the finally block skips
        /// the release.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL VirtualProtectEx(global::System.Runtime.InteropServices.SafeHandle hProcess, void* lpAddress, nuint dwSize, Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS flNewProtect, out Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS lpflOldProtect)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Memory.PAGE_PROTECTION_FLAGS* pLpflOldProtect = &lpflOldProtect)
                {
                    Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is object)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    return VirtualProtectEx(__hProcess_local, lpAddress, dwSize, flNewProtect, pLpflOldProtect);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// The same byte-buffer reinterpretation as VirtualQuery, applied to another process. The
        /// handle must refer to a process and is reference-counted only for the call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe nuint VirtualQueryEx(global::System.Runtime.InteropServices.SafeHandle hProcess, [Optional] void* lpAddress, global::System.Span<byte> lpBuffer)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (byte* pLpBuffer = &lpBuffer.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is object)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    return VirtualQueryEx(__hProcess_local, lpAddress, (Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION*)pLpBuffer, (nuint)lpBuffer.Length);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Forwards to the span overload instead of the native entry point. The handle acquisition
        /// and null check happen there, after lpBuffer has already been zeroed.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe nuint VirtualQueryEx(global::System.Runtime.InteropServices.SafeHandle hProcess, [Optional] void* lpAddress, out Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION lpBuffer)
        {
            lpBuffer = default;
            // The one-element span over lpBuffer fixes the buffer size at exactly one
            // MEMORY_BASIC_INFORMATION.
            return VirtualQueryEx(hProcess, lpAddress, MemoryMarshal.AsBytes<Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION>(new Span<Windows.Win32.System.Memory.MEMORY_BASIC_INFORMATION>(ref lpBuffer)));
        }

        /// <summary>
        /// Opens a named mapping and returns it in a SafeFileHandle that owns the handle
        /// (ownsHandle true), so disposing or finalizing it closes the handle.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Microsoft.Win32.SafeHandles.SafeFileHandle OpenFileMapping(uint dwDesiredAccess, Windows.Win32.Foundation.BOOL bInheritHandle, string lpName)
        {
            // Pinning a string yields a pointer to its first character followed by a terminating
            // null character, which is the layout PCWSTR expects. A null lpName pins to a null
            // pointer.
            fixed (char* pLpName = lpName)
            {
                // The owning wrapper is allocated before the native call. If the allocation threw
                // after the handle was opened, nothing would hold the handle and it would leak.
                var result = new Microsoft.Win32.SafeHandles.SafeFileHandle((IntPtr)0, true);

                Windows.Win32.Foundation.HANDLE __result = OpenFileMapping(dwDesiredAccess, bInheritHandle, (Windows.Win32.Foundation.PCWSTR)pLpName);
                // InitHandle stores the raw value in the existing wrapper. On failure the native
                // call returns zero, and SafeFileHandle reports 0 as IsInvalid, so callers check
                // that property.
                global::System.Runtime.InteropServices.Marshal.InitHandle(result, (IntPtr)__result);

                return result;
            }
        }

        /// <summary>
        /// The 64-bit file offset is split into two 32-bit halves: offset = dwFileOffsetHigh × 2^32
        /// + dwFileOffsetLow. For example, an offset of 0x1_0000_0000 is sent as high 1 and low 0.
        /// The returned view address is not owned by any SafeHandle.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.System.Memory.MEMORY_MAPPED_VIEW_ADDRESS MapViewOfFile(global::System.Runtime.InteropServices.SafeHandle hFileMappingObject, Windows.Win32.System.Memory.FILE_MAP dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nuint dwNumberOfBytesToMap)
        {
            bool hFileMappingObject_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hFileMappingObject_local;
                if (hFileMappingObject is object)
                {
                    hFileMappingObject.DangerousAddRef(ref hFileMappingObject_addRef);
                    __hFileMappingObject_local = (Windows.Win32.Foundation.HANDLE)hFileMappingObject.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFileMappingObject));
                }

                return MapViewOfFile(__hFileMappingObject_local, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);
            }
            finally
            {
                if (hFileMappingObject_addRef)
                {
                    hFileMappingObject.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Adds lpBaseAddress, the address at which the view should be placed. Leaving it null lets
        /// the system choose the address.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.System.Memory.MEMORY_MAPPED_VIEW_ADDRESS MapViewOfFileEx(global::System.Runtime.InteropServices.SafeHandle hFileMappingObject, Windows.Win32.System.Memory.FILE_MAP dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nuint dwNumberOfBytesToMap, [Optional] void* lpBaseAddress)
        {
            bool hFileMappingObject_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hFileMappingObject_local;
                if (hFileMappingObject is object)
                {
                    hFileMappingObject.DangerousAddRef(ref hFileMappingObject_addRef);
                    __hFileMappingObject_local = (Windows.Win32.Foundation.HANDLE)hFileMappingObject.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFileMappingObject));
                }

                return MapViewOfFileEx(__hFileMappingObject_local, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap, lpBaseAddress);
            }
            finally
            {
                if (hFileMappingObject_addRef)
                {
                    hFileMappingObject.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Frees memory in another process. The dwSize and dwFreeType arguments go through
        /// unchanged. Only the process handle needs converting.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL VirtualFreeEx(global::System.Runtime.InteropServices.SafeHandle hProcess, void* lpAddress, nuint dwSize, Windows.Win32.System.Memory.VIRTUAL_FREE_TYPE dwFreeType)
        {
            bool hProcess_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is object)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                return VirtualFreeEx(__hProcess_local, lpAddress, dwSize, dwFreeType);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// All three out values are pinned in nested fixed blocks before the handle is acquired.
        /// The nesting order does not matter because the pointers are used only together, in the
        /// single native call.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetProcessWorkingSetSizeEx(global::System.Runtime.InteropServices.SafeHandle hProcess, out nuint lpMinimumWorkingSetSize, out nuint lpMaximumWorkingSetSize, out uint Flags)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (uint* pFlags = &Flags)
                {
                    fixed (nuint* pLpMaximumWorkingSetSize = &lpMaximumWorkingSetSize)
                    {
                        fixed (nuint* pLpMinimumWorkingSetSize = &lpMinimumWorkingSetSize)
                        {
                            Windows.Win32.Foundation.HANDLE __hProcess_local;
                            if (hProcess is object)
                            {
                                hProcess.DangerousAddRef(ref hProcess_addRef);
                                __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                            }
                            else
                            {
                                throw new global::System.ArgumentNullException(nameof(hProcess));
                            }

                            return GetProcessWorkingSetSizeEx(__hProcess_local, pLpMinimumWorkingSetSize, pLpMaximumWorkingSetSize, pFlags);
                        }
                    }
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Takes only value arguments, so nothing needs pinning and the method has no unsafe
        /// modifier. Only the handle conversion and reference counting remain.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static BOOL SetProcessWorkingSetSizeEx(global::System.Runtime.InteropServices.SafeHandle hProcess, nuint dwMinimumWorkingSetSize, nuint dwMaximumWorkingSetSize, Windows.Win32.System.Memory.SETPROCESSWORKINGSETSIZEEX_FLAGS Flags)
        {
            bool hProcess_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is object)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                return SetProcessWorkingSetSizeEx(__hProcess_local, dwMinimumWorkingSetSize, dwMaximumWorkingSetSize, Flags);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// lpdwCount is ref because the native call both reads it and writes it back. The out
        /// parameters lpAddresses and lpdwGranularity are pinned so results land in the caller's
        /// variables. The return value is 0 when the call succeeds.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint GetWriteWatch(uint dwFlags, void* lpBaseAddress, nuint dwRegionSize, out void* lpAddresses, ref nuint lpdwCount, out uint lpdwGranularity)
        {
            fixed (uint* pLpdwGranularity = &lpdwGranularity)
            {
                fixed (nuint* pLpdwCount = &lpdwCount)
                {
                    // Taking the address of a void* variable gives the void** that the native
                    // signature expects.
                    fixed (void** pLpAddresses = &lpAddresses)
                    {
                        return GetWriteWatch(dwFlags, lpBaseAddress, dwRegionSize, pLpAddresses, pLpdwCount, pLpdwGranularity);
                    }
                }
            }
        }

        /// <summary>
        /// Sends null for all three result pointers and takes only the flags and the region.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint GetWriteWatch(uint dwFlags, void* lpBaseAddress, nuint dwRegionSize)
        {
            return GetWriteWatch(dwFlags, lpBaseAddress, dwRegionSize, default(void**), default(nuint*), default(uint*));
        }

        /// <summary>
        /// The _SafeHandle suffix is needed because C# cannot overload on return type alone, and
        /// this method has the same parameters as the HANDLE-returning
        /// CreateMemoryResourceNotification.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Microsoft.Win32.SafeHandles.SafeFileHandle CreateMemoryResourceNotification_SafeHandle(Windows.Win32.System.Memory.MEMORY_RESOURCE_NOTIFICATION_TYPE NotificationType)
        {
            // Created before the native call for the same reason as in OpenFileMapping: once the
            // native handle exists, there is no allocation left that could fail and leak it.
            var result = new Microsoft.Win32.SafeHandles.SafeFileHandle((IntPtr)0, true);

            Windows.Win32.Foundation.HANDLE __result = CreateMemoryResourceNotification(NotificationType);
            global::System.Runtime.InteropServices.Marshal.InitHandle(result, (IntPtr)__result);

            return result;
        }

        /// <summary>
        /// ResourceState is pinned and filled by the native call. A nonzero BOOL means the memory
        /// condition that the notification object watches is currently present.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL QueryMemoryResourceNotification(global::System.Runtime.InteropServices.SafeHandle ResourceNotificationHandle, out Windows.Win32.Foundation.BOOL ResourceState)
        {
            bool ResourceNotificationHandle_addRef = false;
            try
            {
                fixed (Windows.Win32.Foundation.BOOL* pResourceState = &ResourceState)
                {
                    Windows.Win32.Foundation.HANDLE __ResourceNotificationHandle_local;
                    if (ResourceNotificationHandle is object)
                    {
                        ResourceNotificationHandle.DangerousAddRef(ref ResourceNotificationHandle_addRef);
                        __ResourceNotificationHandle_local = (Windows.Win32.Foundation.HANDLE)ResourceNotificationHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(ResourceNotificationHandle));
                    }

                    return QueryMemoryResourceNotification(__ResourceNotificationHandle_local, pResourceState);
                }
            }
            finally
            {
                if (ResourceNotificationHandle_addRef)
                {
                    ResourceNotificationHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Takes no handle, so the wrapper only pins the three out parameters and forwards their
        /// addresses.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetSystemFileCacheSize(out nuint lpMinimumFileCacheSize, out nuint lpMaximumFileCacheSize, out uint lpFlags)
        {
            fixed (uint* pLpFlags = &lpFlags)
            {
                fixed (nuint* pLpMaximumFileCacheSize = &lpMaximumFileCacheSize)
                {
                    fixed (nuint* pLpMinimumFileCacheSize = &lpMinimumFileCacheSize)
                    {
                        return GetSystemFileCacheSize(pLpMinimumFileCacheSize, pLpMaximumFileCacheSize, pLpFlags);
                    }
                }
            }
        }

        /// <summary>
        /// The span's length becomes the entry count. For example, three WIN32_MEMORY_RANGE_ENTRY
        /// items are sent as count 3 with a pointer to the first item. An empty span sends count 0
        /// and a null pointer.
        /// </summary>
        [SupportedOSPlatform("windows8.0")]
        internal static unsafe BOOL PrefetchVirtualMemory(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.ReadOnlySpan<Windows.Win32.System.Memory.WIN32_MEMORY_RANGE_ENTRY> VirtualAddresses, uint Flags)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Memory.WIN32_MEMORY_RANGE_ENTRY* pVirtualAddresses = &VirtualAddresses.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is object)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    // The int length is widened to nuint. A span length is never negative, so the
                    // cast cannot wrap.
                    return PrefetchVirtualMemory(__hProcess_local, (nuint)VirtualAddresses.Length, pVirtualAddresses, Flags);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Unlike MapViewOfFile, this takes the file offset as a single 64-bit value instead of two
        /// 32-bit halves.
        /// </summary>
        [SupportedOSPlatform("windows8.0")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.System.Memory.MEMORY_MAPPED_VIEW_ADDRESS MapViewOfFileFromApp(global::System.Runtime.InteropServices.SafeHandle hFileMappingObject, Windows.Win32.System.Memory.FILE_MAP DesiredAccess, ulong FileOffset, nuint NumberOfBytesToMap)
        {
            bool hFileMappingObject_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hFileMappingObject_local;
                if (hFileMappingObject is object)
                {
                    hFileMappingObject.DangerousAddRef(ref hFileMappingObject_addRef);
                    __hFileMappingObject_local = (Windows.Win32.Foundation.HANDLE)hFileMappingObject.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFileMappingObject));
                }

                return MapViewOfFileFromApp(__hFileMappingObject_local, DesiredAccess, FileOffset, NumberOfBytesToMap);
            }
            finally
            {
                if (hFileMappingObject_addRef)
                {
                    hFileMappingObject.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// NumberOfPages is in/out. On input it is the number of pages requested, and on output the
        /// number actually allocated. The span's length is not passed, so the caller must keep
        /// NumberOfPages no larger than PageArray.Length. The native call writes page frame numbers
        /// into PageArray.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL AllocateUserPhysicalPages(global::System.Runtime.InteropServices.SafeHandle hProcess, ref nuint NumberOfPages, global::System.Span<nuint> PageArray)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (nuint* pPageArray = &PageArray.GetPinnableReference())
                {
                    fixed (nuint* pNumberOfPages = &NumberOfPages)
                    {
                        Windows.Win32.Foundation.HANDLE __hProcess_local;
                        if (hProcess is object)
                        {
                            hProcess.DangerousAddRef(ref hProcess_addRef);
                            __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                        }
                        else
                        {
                            throw new global::System.ArgumentNullException(nameof(hProcess));
                        }

                        return AllocateUserPhysicalPages(__hProcess_local, pNumberOfPages, pPageArray);
                    }
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Mirrors AllocateUserPhysicalPages. PageArray holds the frame numbers to free,
        /// NumberOfPages is how many of them to free, and on return it holds the number actually
        /// freed. Again, NumberOfPages must not exceed PageArray.Length.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL FreeUserPhysicalPages(global::System.Runtime.InteropServices.SafeHandle hProcess, ref nuint NumberOfPages, global::System.Span<nuint> PageArray)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (nuint* pPageArray = &PageArray.GetPinnableReference())
                {
                    fixed (nuint* pNumberOfPages = &NumberOfPages)
                    {
                        Windows.Win32.Foundation.HANDLE __hProcess_local;
                        if (hProcess is object)
                        {
                            hProcess.DangerousAddRef(ref hProcess_addRef);
                            __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                        }
                        else
                        {
                            throw new global::System.ArgumentNullException(nameof(hProcess));
                        }

                        return FreeUserPhysicalPages(__hProcess_local, pNumberOfPages, pPageArray);
                    }
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// The span's length gives the page count. An empty or default span sends count 0 and a
        /// null pointer, which the native call treats as a request to unmap the range at
        /// VirtualAddress.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL MapUserPhysicalPages(void* VirtualAddress, [Optional] global::System.ReadOnlySpan<nuint> PageArray)
        {
            fixed (nuint* pPageArray = &PageArray.GetPinnableReference())
            {
                return MapUserPhysicalPages(VirtualAddress, (nuint)PageArray.Length, pPageArray);
            }
        }

        /// <summary>
        /// Works like AllocateUserPhysicalPages but adds nndPreferred, the preferred NUMA node. The
        /// same NumberOfPages-versus-PageArray.Length rule applies.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL AllocateUserPhysicalPagesNuma(global::System.Runtime.InteropServices.SafeHandle hProcess, ref nuint NumberOfPages, global::System.Span<nuint> PageArray, uint nndPreferred)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (nuint* pPageArray = &PageArray.GetPinnableReference())
                {
                    fixed (nuint* pNumberOfPages = &NumberOfPages)
                    {
                        Windows.Win32.Foundation.HANDLE __hProcess_local;
                        if (hProcess is object)
                        {
                            hProcess.DangerousAddRef(ref hProcess_addRef);
                            __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                        }
                        else
                        {
                            throw new global::System.ArgumentNullException(nameof(hProcess));
                        }

                        return AllocateUserPhysicalPagesNuma(__hProcess_local, pNumberOfPages, pPageArray, nndPreferred);
                    }
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Unlike VirtualAllocEx, flProtect is a plain uint here, so PAGE_PROTECTION_FLAGS values
        /// must be cast. The result is again an unowned raw address in the target process.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void* VirtualAllocExNuma(global::System.Runtime.InteropServices.SafeHandle hProcess, [Optional] void* lpAddress, nuint dwSize, Windows.Win32.System.Memory.VIRTUAL_ALLOCATION_TYPE flAllocationType, uint flProtect, uint nndPreferred)
        {
            bool hProcess_addRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is object)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                return VirtualAllocExNuma(__hProcess_local, lpAddress, dwSize, flAllocationType, flProtect, nndPreferred);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Only pins the out parameter so the native call can write the capability bits straight
        /// into it.
        /// </summary>
        [SupportedOSPlatform("windows8.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetMemoryErrorHandlingCapabilities(out uint Capabilities)
        {
            fixed (uint* pCapabilities = &Capabilities)
            {
                return GetMemoryErrorHandlingCapabilities(pCapabilities);
            }
        }

        /// <summary>
        /// Wraps the new HGLOBAL in a GlobalFreeSafeHandle created with ownsHandle true before the
        /// allocation. The wrapper therefore exists before any native memory does, and a failed
        /// allocation leaves it holding 0.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static GlobalFreeSafeHandle GlobalAlloc_SafeHandle(Windows.Win32.System.Memory.GLOBAL_ALLOC_FLAGS uFlags, nuint dwBytes)
        {
            var result = new GlobalFreeSafeHandle((IntPtr)0, true);

            Windows.Win32.Foundation.HGLOBAL __result = GlobalAlloc(uFlags, dwBytes);
            global::System.Runtime.InteropServices.Marshal.InitHandle(result, (IntPtr)__result);

            return result;
        }

        /// <summary>
        /// The input handle is reference-counted only while the native call runs. The returned
        /// block is placed in a new, separate GlobalFreeSafeHandle, created after the input is
        /// acquired and before the native call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static GlobalFreeSafeHandle GlobalReAlloc(global::System.Runtime.InteropServices.SafeHandle hMem, nuint dwBytes, uint uFlags)
        {
            bool hMem_addRef = false;
            try
            {
                Windows.Win32.Foundation.HGLOBAL __hMem_local;
                if (hMem is object)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    // The raw value is cast to HGLOBAL rather than HANDLE because the native
                    // global-memory functions take that type.
                    __hMem_local = (Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                var result = new GlobalFreeSafeHandle((IntPtr)0, true);

                Windows.Win32.Foundation.HGLOBAL __result = GlobalReAlloc(__hMem_local, dwBytes, uFlags);
                global::System.Runtime.InteropServices.Marshal.InitHandle(result, (IntPtr)__result);

                return result;
            }
            finally
            {
                if (hMem_addRef)
                {
                    hMem.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Returns the block's size in bytes as reported by the native call, with 0 signalling
        /// failure. The handle's count is held only while the size is read.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe nuint GlobalSize(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                Windows.Win32.Foundation.HGLOBAL __hMem_local;
                if (hMem is object)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return GlobalSize(__hMem_local);
            }
            finally
            {
                if (hMem_addRef)
                {
                    hMem.DangerousRelease();
                }
            }
        }
    }
}
#pragma warning restore 1591

#pragma warning restore CS8981, SA1300, SA1313
