/*
 * Adapts Win32 tape, backup, transacted file-system, copy, move, hard-link and volume-label calls
 * to managed argument types, and each wrapper forwards to a pointer-based overload of the same
 * name in PInvoke. Strings are pinned and passed as UTF-16 pointers. Spans are pinned, and where
 * the native signature takes a length, their Length is passed with them. Ref and out arguments are
 * pinned so the native side can read or write them in place. Most SafeHandle arguments are
 * null-checked and have their reference count raised only for the native call, then released in a
 * finally block; calls that return a new handle wrap it in an owning safe handle.
 */
#pragma warning disable

namespace Windows.Win32
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.IO;
    using global::System.IO.MemoryMappedFiles;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.Versioning;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using Microsoft.Win32.SafeHandles;
    using Windows.Win32.System.Com;
    using Windows.Win32.System.RemoteDesktop;
    using Windows.Win32.System.TaskScheduler;
    using Windows.Win32.System.WinRT;
    using Windows.Win32.System.WinRT.Pdf;

    internal static partial class PInvoke
    {
        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetTapeStatus(Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint GetTapeStatus(SafeHandle hDevice)
        {
            // The flag records whether this call actually raised the handle's reference count, so
            // the finally block releases only a reference it took, even when the null check below
            // throws first. The uint result is the native status code, passed back unchanged;
            // under the Win32 contract zero means the drive is ready.
            bool hDeviceAddRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hDevice_local;
                // A null handle throws before any reference is taken, so hDeviceAddRef stays false
                // and the finally block has nothing to undo.
                if (hDevice is not null)
                {
                    // Raising the count stops Dispose or the finalizer from closing the OS handle
                    // while the native call still holds the raw value. DangerousAddRef sets the
                    // flag only after the increment succeeds, and it throws if the handle is
                    // already closed.
                    hDevice.DangerousAddRef(ref hDeviceAddRef);
                    // The raw value is only guaranteed to stay open until the matching
                    // DangerousRelease, so it must not be kept after this method returns.
                    __hDevice_local = (Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hDevice));
                }

                // __hDevice_local is a HANDLE, not a SafeHandle, so overload resolution picks the
                // raw native overload and this wrapper does not call itself.
                return GetTapeStatus(__hDevice_local);
            }
            finally
            {
                // Releasing without a matching successful AddRef would unbalance the count and
                // could close a handle still in use elsewhere, which is why the flag is checked.
                if (hDeviceAddRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetTapeParameters(Foundation.HANDLE,Storage.FileSystem.GET_TAPE_DRIVE_PARAMETERS_OPERATION,System.UInt32*,System.Void*)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint GetTapeParameters(SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.GET_TAPE_DRIVE_PARAMETERS_OPERATION dwOperation, ref uint lpdwSize, Span<byte> lpTapeInformation)
        {
            // lpdwSize is in and out, and the span's own length is not forwarded. Only lpdwSize
            // tells the native side how many bytes it may write, so the caller has to keep it no
            // larger than lpTapeInformation.Length. The native call writes the size of the data
            // back through the same variable.
            bool hDeviceAddRef = false;
            try
            {
                // Span.GetPinnableReference returns a null reference for an empty span, so an
                // empty buffer reaches native code as a null pointer.
                fixed (byte* __lpTapeInformation_1 = &lpTapeInformation.GetPinnableReference())
                {
                    // Pinning the ref target keeps its address fixed during the call even when the
                    // caller's variable is a field of a movable heap object.
                    fixed (uint* __lpdwSize_native = &lpdwSize)
                    {
                        Windows.Win32.Foundation.HANDLE __hDevice_local;
                        if (hDevice is not null)
                        {
                            // The reference is taken inside both fixed blocks and released by the
                            // outer finally, so the count is restored even if the native call
                            // throws.
                            hDevice.DangerousAddRef(ref hDeviceAddRef);
                            __hDevice_local = (Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                        }
                        else
                        {
                            throw new ArgumentNullException(nameof(hDevice));
                        }

                        // Both pins end when the fixed blocks exit, so native code must not keep
                        // either pointer past this call.
                        return GetTapeParameters(__hDevice_local, dwOperation, __lpdwSize_native, __lpTapeInformation_1);
                    }
                }
            }
            finally
            {
                if (hDeviceAddRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.SetTapeParameters(Foundation.HANDLE,Storage.FileSystem.TAPE_INFORMATION_TYPE,System.Void*)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint SetTapeParameters(SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.TAPE_INFORMATION_TYPE dwOperation, void* lpTapeInformation)
        {
            // lpTapeInformation is already a raw pointer and is passed through without pinning.
            // The caller owns that memory and must keep it fixed and shaped for the structure that
            // dwOperation selects.
            bool hDeviceAddRef = false;
            try
            {
                Windows.Win32.Foundation.HANDLE __hDevice_local;
                if (hDevice is not null)
                {
                    // The same pattern as the other wrappers applies here: the reference is held
                    // only across the native call below.
                    hDevice.DangerousAddRef(ref hDeviceAddRef);
                    __hDevice_local = (Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hDevice));
                }

                // The status code from the native call is returned as is; this wrapper adds no
                // checks of its own.
                return SetTapeParameters(__hDevice_local, dwOperation, lpTapeInformation);
            }
            finally
            {
                if (hDeviceAddRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.BackupRead(Foundation.HANDLE,System.Byte*,System.UInt32,System.UInt32*,Windows.Win32.Foundation.BOOL,Windows.Win32.Foundation.BOOL,System.Void**)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL BackupRead(SafeHandle hFile, Span<byte> lpBuffer, out uint lpNumberOfBytesRead, global::Windows.Win32.Foundation.BOOL bAbort, global::Windows.Win32.Foundation.BOOL bProcessSecurity, ref void* lpContext)
        {
            // lpContext is state that persists across calls. Under the Win32 backup contract it
            // starts as null, the system fills it on the first call, and the caller passes the
            // same value back on each later call for that handle. A final call with bAbort set
            // lets the system free it.
            bool hFileAddRef = false;
            try
            {
                // The context variable is pinned rather than copied, so the native side's update
                // to it lands directly in the caller's ref argument.
                fixed (void** __lpContext_native = &lpContext)
                {
                    // The number of bytes read is written in place through this pin; it can be
                    // smaller than the buffer length.
                    fixed (uint* __lpNumberOfBytesRead_native = &lpNumberOfBytesRead)
                    {
                        // An empty span becomes a null pointer together with a length of 0.
                        fixed (byte* __lpBuffer_1 = &lpBuffer.GetPinnableReference())
                        {
                            Foundation.HANDLE __hFile_local;
                            if (hFile is not null)
                            {
                                hFile.DangerousAddRef(ref hFileAddRef);
                                __hFile_local = (Foundation.HANDLE)hFile.DangerousGetHandle();
                            }
                            else
                            {
                                throw new ArgumentNullException(nameof(hFile));
                            }

                            // Span lengths are non-negative ints, so the cast to uint cannot wrap.
                            // For example, a 4096-byte span passes 4096, and the native side fills
                            // at most that many bytes.
                            return BackupRead(__hFile_local, __lpBuffer_1, (uint)lpBuffer.Length, __lpNumberOfBytesRead_native, bAbort, bProcessSecurity, __lpContext_native);
                        }
                    }
                }
            }
            finally
            {
                if (hFileAddRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.BackupSeek(Foundation.HANDLE,System.UInt32,System.UInt32,System.UInt32*,System.UInt32*,System.Void**)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL BackupSeek(SafeHandle hFile, uint dwLowBytesToSeek, uint dwHighBytesToSeek, out uint lpdwLowByteSeeked, out uint lpdwHighByteSeeked, ref void* lpContext)
        {
            // The 64-bit seek distance is split into two 32-bit halves. For example, seeking
            // 0x1_0000_0010 bytes passes low 0x10 and high 1. The distance actually moved comes
            // back split the same way through the two out arguments.
            bool hFileAddRef = false;
            try
            {
                // The context has to be the same value that an earlier BackupRead or BackupWrite
                // on this handle produced, so it is pinned and passed by address rather than by
                // value.
                fixed (void** __lpContext_native = &lpContext)
                {
                    fixed (uint* __lpdwHighByteSeeked_native = &lpdwHighByteSeeked)
                    {
                        // The low and high halves are pinned separately because the native
                        // signature takes two distinct uint pointers.
                        fixed (uint* __lpdwLowByteSeeked_native = &lpdwLowByteSeeked)
                        {
                            Foundation.HANDLE __hFile_local;
                            if (hFile is not null)
                            {
                                hFile.DangerousAddRef(ref hFileAddRef);
                                __hFile_local = (Foundation.HANDLE)hFile.DangerousGetHandle();
                            }
                            else
                            {
                                throw new ArgumentNullException(nameof(hFile));
                            }

                            // The native side writes both out halves in place; to rebuild the
                            // moved distance, the caller computes (high << 32) | low.
                            return BackupSeek(__hFile_local, dwLowBytesToSeek, dwHighBytesToSeek, __lpdwLowByteSeeked_native, __lpdwHighByteSeeked_native, __lpContext_native);
                        }
                    }
                }
            }
            finally
            {
                if (hFileAddRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.BackupWrite(Foundation.HANDLE,System.Byte*,System.UInt32,System.UInt32*,Windows.Win32.Foundation.BOOL,Windows.Win32.Foundation.BOOL,System.Void**)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL BackupWrite(SafeHandle hFile, ReadOnlySpan<byte> lpBuffer, out uint lpNumberOfBytesWritten, global::Windows.Win32.Foundation.BOOL bAbort, global::Windows.Win32.Foundation.BOOL bProcessSecurity, ref void* lpContext)
        {
            // The buffer is a ReadOnlySpan because native code only reads from it here.
            // lpNumberOfBytesWritten reports how much of it was consumed.
            bool hFileAddRef = false;
            try
            {
                fixed (void** __lpContext_native = &lpContext)
                {
                    fixed (uint* __lpNumberOfBytesWritten_native = &lpNumberOfBytesWritten)
                    {
                        // ReadOnlySpan.GetPinnableReference yields a read-only reference, which
                        // fixed can still pin. The resulting byte pointer is handed to native
                        // code, which reads from it.
                        fixed (byte* __lpBuffer_1 = &lpBuffer.GetPinnableReference())
                        {
                            Foundation.HANDLE __hFile_local;
                            if (hFile is not null)
                            {
                                hFile.DangerousAddRef(ref hFileAddRef);
                                __hFile_local = (Foundation.HANDLE)hFile.DangerousGetHandle();
                            }
                            else
                            {
                                throw new ArgumentNullException(nameof(hFile));
                            }

                            // The whole span length is offered to native code, for example 512 for
                            // a 512-byte span. The caller uses lpNumberOfBytesWritten to see
                            // whether any of it was left unwritten.
                            return BackupWrite(__hFile_local, __lpBuffer_1, (uint)lpBuffer.Length, __lpNumberOfBytesWritten_native, bAbort, bProcessSecurity, __lpContext_native);
                        }
                    }
                }
            }
            finally
            {
                if (hFileAddRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.RemoveDirectoryTransacted(Foundation.PCWSTR,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL RemoveDirectoryTransacted(string lpPathName, SafeHandle hTransaction)
        {
            // The path is pinned outside the try because pinning takes no reference that needs
            // undoing; the try/finally only guards the transaction handle's count.
            bool hTransactionAddRef = false;
            // Fixing a null string gives a null pointer, so a null lpPathName reaches native code
            // as a null PCWSTR and is not rejected here.
            fixed (char* __lpPathName_native = lpPathName)
            {
                try
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // The pinned chars are already null-terminated UTF-16, so the pointer can be
                    // cast directly to PCWSTR with no copy.
                    return RemoveDirectoryTransacted((Foundation.PCWSTR)__lpPathName_native, __hTransaction_local);
                }
                finally
                {
                    if (hTransactionAddRef)
                    {
                        hTransaction.DangerousRelease();
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetFullPathNameTransacted(Foundation.PCWSTR,System.UInt32,Foundation.PWSTR,Foundation.PWSTR*,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint GetFullPathNameTransacted(string lpFileName, [Optional] Span<char> lpBuffer, out global::Windows.Win32.Foundation.PWSTR lpFilePart, SafeHandle hTransaction)
        {
            // The span's length in chars is passed as the buffer size. Under the Win32 contract, a
            // result larger than that size is the required buffer size including the terminator,
            // not a written length.
            bool hTransactionAddRef = false;
            try
            {
                // lpFilePart receives a pointer into lpBuffer's memory, so it is meaningful only
                // while that memory stays where it is, for example stack memory or an already
                // pinned array.
                fixed (global::Windows.Win32.Foundation.PWSTR* __lpFilePart_native = &lpFilePart)
                {
                    fixed (char* __lpBuffer_1 = &lpBuffer.GetPinnableReference())
                    {
                        // Three pins are nested here, and all of them stay in effect across the
                        // single native call below.
                        fixed (char* __lpFileName_native = lpFileName)
                        {
                            Foundation.HANDLE __hTransaction_local;
                            if (hTransaction is not null)
                            {
                                hTransaction.DangerousAddRef(ref hTransactionAddRef);
                                __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                            }
                            else
                            {
                                throw new ArgumentNullException(nameof(hTransaction));
                            }

                            // For example, a 260-char span passes 260. An empty span passes a null
                            // pointer and 0, which asks native code only for the required size.
                            return GetFullPathNameTransacted((Foundation.PCWSTR)__lpFileName_native, (uint)lpBuffer.Length, (Foundation.PWSTR)__lpBuffer_1, __lpFilePart_native, __hTransaction_local);
                        }
                    }
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetFullPathNameTransacted(Foundation.PCWSTR,System.UInt32,Foundation.PWSTR,Foundation.PWSTR*,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint GetFullPathNameTransacted(string lpFileName, [Optional] Span<char> lpBuffer, SafeHandle hTransaction)
        {
            // This overload drops the file-part output and passes null for it, so only the full
            // path is written into lpBuffer.
            bool hTransactionAddRef = false;
            try
            {
                fixed (char* __lpBuffer_1 = &lpBuffer.GetPinnableReference())
                {
                    fixed (char* __lpFileName_native = lpFileName)
                    {
                        Foundation.HANDLE __hTransaction_local;
                        if (hTransaction is not null)
                        {
                            hTransaction.DangerousAddRef(ref hTransactionAddRef);
                            __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                        }
                        else
                        {
                            throw new ArgumentNullException(nameof(hTransaction));
                        }

                        // The null fourth argument is the omitted lpFilePart; everything else is
                        // forwarded as in the overload above.
                        return GetFullPathNameTransacted((Foundation.PCWSTR)__lpFileName_native, (uint)lpBuffer.Length, (Foundation.PWSTR)__lpBuffer_1, null, __hTransaction_local);
                    }
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.ReOpenFile(Foundation.HANDLE,System.UInt32,Storage.FileSystem.FILE_SHARE_MODE,Storage.FileSystem.FILE_FLAGS_AND_ATTRIBUTES)"/>
        /// <returns>
        /// A <see cref="SafeFileHandle"/> instance that wraps the original handle from the
        /// <see href="https://microsoft.github.io/windows-docs-rs/doc/windows/Win32/Storage/FileSystem/index.html">Windows Win32 APIs</see>
        /// and controls the lifetime of the handle (i.e. that will close the handle when <see cref="SafeHandle.Dispose()"/> is invoked).
        /// The handle should not be manually closed. Doing so could result in undefined behavior.
        /// </returns>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe SafeFileHandle ReOpenFile(SafeHandle hOriginalFile, uint dwDesiredAccess, global::Windows.Win32.Storage.FileSystem.FILE_SHARE_MODE dwShareMode, global::Windows.Win32.Storage.FileSystem.FILE_FLAGS_AND_ATTRIBUTES dwFlagsAndAttributes)
        {
            // The original handle stays referenced only while the native call runs. The returned
            // SafeFileHandle is a separate handle with its own lifetime, and disposing it does not
            // affect hOriginalFile.
            bool hOriginalFileAddRef = false;
            try
            {
                Foundation.HANDLE __hOriginalFile_local;
                if (hOriginalFile is not null)
                {
                    hOriginalFile.DangerousAddRef(ref hOriginalFileAddRef);
                    __hOriginalFile_local = (Foundation.HANDLE)hOriginalFile.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hOriginalFile));
                }

                // The wrapper is built before the native call, so no allocation, and no chance of
                // an allocation failure, lies between receiving the new OS handle and storing it.
                // A handle that arrived and then failed to be stored would never be closed.
                var __result = new SafeFileHandle((nint)0, true);
                // On failure the native call returns an invalid handle value instead of throwing.
                Foundation.HANDLE ____retVal = ReOpenFile(__hOriginalFile_local, dwDesiredAccess, dwShareMode, dwFlagsAndAttributes);

                // InitHandle stores the value as returned, failure values included. SafeFileHandle
                // treats 0 and -1 as invalid, so the caller checks IsInvalid and reads the last
                // Win32 error.
                Marshal.InitHandle(__result, (nint)____retVal);

                return __result;
            }
            finally
            {
                if (hOriginalFileAddRef)
                {
                    hOriginalFile.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.SetFileAttributesTransacted(Foundation.PCWSTR,System.UInt32,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetFileAttributesTransacted(string lpFileName, uint dwFileAttributes, SafeHandle hTransaction)
        {
            // dwFileAttributes is forwarded as a raw uint flag set; this wrapper does not validate
            // it.
            bool hTransactionAddRef = false;
            fixed (char* __lpFileName_native = lpFileName)
            {
                try
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // The native BOOL is returned unchanged; false means the caller should read
                    // the last Win32 error.
                    return SetFileAttributesTransacted((Foundation.PCWSTR)__lpFileName_native, dwFileAttributes, __hTransaction_local);
                }
                finally
                {
                    if (hTransactionAddRef)
                    {
                        hTransaction.DangerousRelease();
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetFileAttributesTransacted(Foundation.PCWSTR,Storage.FileSystem.GET_FILEEX_INFO_LEVELS,System.Void*,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetFileAttributesTransacted(string lpFileName, global::Windows.Win32.Storage.FileSystem.GET_FILEEX_INFO_LEVELS fInfoLevelId, void* lpFileInformation, SafeHandle hTransaction)
        {
            // lpFileInformation is passed through unpinned. The caller must supply memory large
            // enough for the structure that fInfoLevelId selects, and keep it fixed during the
            // call.
            bool hTransactionAddRef = false;
            fixed (char* __lpFileName_native = lpFileName)
            {
                try
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // Both the path pointer and the transaction handle stay valid for this call
                    // because the fixed block and the added reference enclose it.
                    return GetFileAttributesTransacted((Foundation.PCWSTR)__lpFileName_native, fInfoLevelId, lpFileInformation, __hTransaction_local);
                }
                finally
                {
                    if (hTransactionAddRef)
                    {
                        hTransaction.DangerousRelease();
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetCompressedFileSizeTransacted(Foundation.PCWSTR,System.UInt32*,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint GetCompressedFileSizeTransacted(string lpFileName, out uint lpFileSizeHigh, SafeHandle hTransaction)
        {
            // The return value holds the low 32 bits of the size, and lpFileSizeHigh receives the
            // high 32 bits. For example, high 1 and low 0x10 combine to (1 << 32) | 0x10 =
            // 4294967312 bytes.
            bool hTransactionAddRef = false;
            try
            {
                // The out variable is pinned so native code writes the high half straight into the
                // caller's storage.
                fixed (uint* __lpFileSizeHigh_native = &lpFileSizeHigh)
                {
                    fixed (char* __lpFileName_native = lpFileName)
                    {
                        Foundation.HANDLE __hTransaction_local;
                        if (hTransaction is not null)
                        {
                            hTransaction.DangerousAddRef(ref hTransactionAddRef);
                            __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                        }
                        else
                        {
                            throw new ArgumentNullException(nameof(hTransaction));
                        }

                        // Under the Win32 contract a failure returns INVALID_FILE_SIZE, so when
                        // the low part equals that value the caller checks the last error to tell
                        // a real size from a failure.
                        return GetCompressedFileSizeTransacted((Foundation.PCWSTR)__lpFileName_native, __lpFileSizeHigh_native, __hTransaction_local);
                    }
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.GetCompressedFileSizeTransacted(Foundation.PCWSTR,System.UInt32*,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint GetCompressedFileSizeTransacted(string lpFileName, SafeHandle hTransaction)
        {
            // The high half is discarded by passing null. For example, a 5 GiB file (0x1_4000_0000
            // bytes) reports only 0x4000_0000, which is 1 GiB, so this overload suits files known
            // to be under 4 GiB.
            bool hTransactionAddRef = false;
            fixed (char* __lpFileName_native = lpFileName)
            {
                try
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // The null second argument is the omitted lpFileSizeHigh pointer.
                    return GetCompressedFileSizeTransacted((Foundation.PCWSTR)__lpFileName_native, null, __hTransaction_local);
                }
                finally
                {
                    if (hTransactionAddRef)
                    {
                        hTransaction.DangerousRelease();
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.DeleteFileTransacted(Foundation.PCWSTR,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL DeleteFileTransacted(string lpFileName, SafeHandle hTransaction)
        {
            // This follows the same shape as RemoveDirectoryTransacted: the path is pinned outside
            // the try, and the transaction's reference is guarded inside it.
            bool hTransactionAddRef = false;
            fixed (char* __lpFileName_native = lpFileName)
            {
                try
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // The path reaches native code as a PCWSTR aimed directly at the string's
                    // characters, with no copy.
                    return DeleteFileTransacted((Foundation.PCWSTR)__lpFileName_native, __hTransaction_local);
                }
                finally
                {
                    if (hTransactionAddRef)
                    {
                        hTransaction.DangerousRelease();
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CheckNameLegalDOS8Dot3W(Foundation.PCWSTR,Foundation.PSTR,System.UInt32,Windows.Win32.Foundation.BOOL*,Windows.Win32.Foundation.BOOL*)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CheckNameLegalDOS8Dot3W(string lpName, [Optional] global::Windows.Win32.Foundation.PSTR lpOemName, uint OemNameSize, out global::Windows.Win32.Foundation.BOOL pbNameContainsSpaces, out global::Windows.Win32.Foundation.BOOL pbNameLegal)
        {
            // There is no SafeHandle argument, so no try/finally is needed. lpOemName is already a
            // native pointer and is forwarded unpinned, with OemNameSize as its size.
            fixed (global::Windows.Win32.Foundation.BOOL* __pbNameLegal_native = &pbNameLegal)
            {
                fixed (global::Windows.Win32.Foundation.BOOL* __pbNameContainsSpaces_native = &pbNameContainsSpaces)
                {
                    // The innermost pin is the name itself; the two BOOL outputs are pinned around
                    // it so native code can write both flags in place.
                    fixed (char* __lpName_native = lpName)
                    {
                        // Both flags are written through the pinned pointers, and the returned
                        // BOOL reports whether the check itself ran.
                        return CheckNameLegalDOS8Dot3W((Foundation.PCWSTR)__lpName_native, lpOemName, OemNameSize, __pbNameContainsSpaces_native, __pbNameLegal_native);
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CheckNameLegalDOS8Dot3W(Foundation.PCWSTR,Foundation.PSTR,System.UInt32,Windows.Win32.Foundation.BOOL*,Windows.Win32.Foundation.BOOL*)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CheckNameLegalDOS8Dot3W(string lpName, [Optional] global::Windows.Win32.Foundation.PSTR lpOemName, uint OemNameSize, out global::Windows.Win32.Foundation.BOOL pbNameLegal)
        {
            // This overload omits the contains-spaces output, so only the legality flag is
            // returned to the caller.
            fixed (global::Windows.Win32.Foundation.BOOL* __pbNameLegal_native = &pbNameLegal)
            {
                fixed (char* __lpName_native = lpName)
                {
                    // The null fourth argument tells native code not to report whether the name
                    // contains spaces.
                    return CheckNameLegalDOS8Dot3W((Foundation.PCWSTR)__lpName_native, lpOemName, OemNameSize, null, __pbNameLegal_native);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.FindFirstFileTransacted(Foundation.PCWSTR,Storage.FileSystem.FINDEX_INFO_LEVELS,System.Void*,Storage.FileSystem.FINDEX_SEARCH_OPS,System.Void*,System.UInt32,Foundation.HANDLE)"/>
        /// <returns>
        /// A <see cref="FindCloseSafeHandle"/> instance that wraps the original handle from the
        /// <see href="https://microsoft.github.io/windows-docs-rs/doc/windows/Win32/Storage/FileSystem/index.html">Windows Win32 APIs</see>
        /// and controls the lifetime of the handle (i.e. that will close the handle when <see cref="FindCloseSafeHandle.Dispose()"/> is invoked).
        /// The handle should not be manually closed. Doing so could result in undefined behavior.
        /// </returns>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe FindCloseSafeHandle FindFirstFileTransacted(string lpFileName, global::Windows.Win32.Storage.FileSystem.FINDEX_INFO_LEVELS fInfoLevelId, void* lpFindFileData, global::Windows.Win32.Storage.FileSystem.FINDEX_SEARCH_OPS fSearchOp, uint dwAdditionalFlags, SafeHandle hTransaction)
        {
            // The search filter is fixed to null here, and lpFindFileData is a caller-owned raw
            // pointer sized for fInfoLevelId. The returned FindCloseSafeHandle owns the search
            // handle.
            bool hTransactionAddRef = false;
            try
            {
                fixed (char* __lpFileName_native = lpFileName)
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // The owning wrapper is created before the handle exists, so wrapping the
                    // returned value needs no allocation after the native call.
                    var __result = new FindCloseSafeHandle((nint)0, true);
                    // The null fifth argument is the omitted search filter.
                    Foundation.HANDLE ____retVal = FindFirstFileTransacted((Foundation.PCWSTR)__lpFileName_native, fInfoLevelId, lpFindFileData, fSearchOp, null, dwAdditionalFlags, __hTransaction_local);

                    // A failed search returns an invalid value, and it is stored unchanged; the
                    // caller checks the wrapper's validity before enumerating.
                    Marshal.InitHandle(__result, (nint)____retVal);

                    return __result;
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CopyFile(Foundation.PCWSTR,Foundation.PCWSTR,Windows.Win32.Foundation.BOOL)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CopyFile(string lpExistingFileName, string lpNewFileName, global::Windows.Win32.Foundation.BOOL bFailIfExists)
        {
            // Both paths are pinned for the single call. Nesting order does not matter because
            // neither pin depends on the other.
            fixed (char* __lpNewFileName_native = lpNewFileName)
            {
                fixed (char* __lpExistingFileName_native = lpExistingFileName)
                {
                    // bFailIfExists is forwarded as a native BOOL; when it is true, native code
                    // refuses to overwrite an existing destination.
                    return CopyFile((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native, bFailIfExists);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CopyFileEx(Foundation.PCWSTR,Foundation.PCWSTR,Storage.FileSystem.LPPROGRESS_ROUTINE,System.Void*,Windows.Win32.Foundation.BOOL*,Storage.FileSystem.COPYFILE_FLAGS)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CopyFileEx(string lpExistingFileName, string lpNewFileName, [Optional] global::Windows.Win32.Storage.FileSystem.LPPROGRESS_ROUTINE lpProgressRoutine, [Optional] void* lpData, ref global::Windows.Win32.Foundation.BOOL pbCancel, global::Windows.Win32.Storage.FileSystem.COPYFILE_FLAGS dwCopyFlags)
        {
            // pbCancel stays pinned for the whole copy, so native code can keep reading the
            // caller's variable at a fixed address. A change to it from another thread during the
            // copy is visible to the running operation.
            fixed (global::Windows.Win32.Foundation.BOOL* __pbCancel_native = &pbCancel)
            {
                fixed (char* __lpNewFileName_native = lpNewFileName)
                {
                    fixed (char* __lpExistingFileName_native = lpExistingFileName)
                    {
                        // lpProgressRoutine and lpData are forwarded exactly as given. Any state
                        // that lpData points to must remain valid until this call returns.
                        return CopyFileEx((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native, lpProgressRoutine, lpData, __pbCancel_native, dwCopyFlags);
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CopyFileEx(Foundation.PCWSTR,Foundation.PCWSTR,Storage.FileSystem.LPPROGRESS_ROUTINE,System.Void*,Windows.Win32.Foundation.BOOL*,Storage.FileSystem.COPYFILE_FLAGS)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CopyFileEx(string lpExistingFileName, string lpNewFileName, [Optional] global::Windows.Win32.Storage.FileSystem.LPPROGRESS_ROUTINE lpProgressRoutine, [Optional] void* lpData, global::Windows.Win32.Storage.FileSystem.COPYFILE_FLAGS dwCopyFlags)
        {
            // This overload has no cancel flag and passes null, so the copy can only be stopped
            // through the progress routine, if one is given.
            fixed (char* __lpNewFileName_native = lpNewFileName)
            {
                fixed (char* __lpExistingFileName_native = lpExistingFileName)
                {
                    // The null fifth argument is the omitted pbCancel pointer.
                    return CopyFileEx((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native, lpProgressRoutine, lpData, null, dwCopyFlags);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.MoveFile(Foundation.PCWSTR,Foundation.PCWSTR)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL MoveFile(string lpExistingFileName, string lpNewFileName)
        {
            // Unlike the transacted variants, this wrapper has no handle and no try/finally; it
            // only pins the two paths.
            fixed (char* __lpNewFileName_native = lpNewFileName)
            {
                fixed (char* __lpExistingFileName_native = lpExistingFileName)
                {
                    return MoveFile((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.MoveFileEx(Foundation.PCWSTR,Foundation.PCWSTR,Storage.FileSystem.MOVE_FILE_FLAGS)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL MoveFileEx(string lpExistingFileName, [Optional] string lpNewFileName, global::Windows.Win32.Storage.FileSystem.MOVE_FILE_FLAGS dwFlags)
        {
            // lpNewFileName is optional, and a null string pins to a null pointer. Under the Win32
            // contract, a null destination combined with the delay-until-reboot flag marks the
            // source for deletion rather than a move.
            fixed (char* __lpNewFileName_native = lpNewFileName)
            {
                fixed (char* __lpExistingFileName_native = lpExistingFileName)
                {
                    return MoveFileEx((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native, dwFlags);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.MoveFileWithProgress(Foundation.PCWSTR,Foundation.PCWSTR,Storage.FileSystem.LPPROGRESS_ROUTINE,System.Void*,Storage.FileSystem.MOVE_FILE_FLAGS)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL MoveFileWithProgress(string lpExistingFileName, [Optional] string lpNewFileName, [Optional] global::Windows.Win32.Storage.FileSystem.LPPROGRESS_ROUTINE lpProgressRoutine, [Optional] void* lpData, global::Windows.Win32.Storage.FileSystem.MOVE_FILE_FLAGS dwFlags)
        {
            // Both the callback and lpData pass straight through; only the two paths need pinning.
            fixed (char* __lpNewFileName_native = lpNewFileName)
            {
                fixed (char* __lpExistingFileName_native = lpExistingFileName)
                {
                    return MoveFileWithProgress((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native, lpProgressRoutine, lpData, dwFlags);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.MoveFileTransacted(Foundation.PCWSTR,Foundation.PCWSTR,Storage.FileSystem.LPPROGRESS_ROUTINE,System.Void*,Storage.FileSystem.MOVE_FILE_FLAGS,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL MoveFileTransacted(string lpExistingFileName, [Optional] string lpNewFileName, [Optional] global::Windows.Win32.Storage.FileSystem.LPPROGRESS_ROUTINE lpProgressRoutine, [Optional] void* lpData, global::Windows.Win32.Storage.FileSystem.MOVE_FILE_FLAGS dwFlags, SafeHandle hTransaction)
        {
            // Both names are pinned inside the try, so the transaction reference taken below is
            // released on every exit path, including an exception from the native call.
            bool hTransactionAddRef = false;
            try
            {
                fixed (char* __lpNewFileName_native = lpNewFileName)
                {
                    fixed (char* __lpExistingFileName_native = lpExistingFileName)
                    {
                        Foundation.HANDLE __hTransaction_local;
                        if (hTransaction is not null)
                        {
                            hTransaction.DangerousAddRef(ref hTransactionAddRef);
                            __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                        }
                        else
                        {
                            throw new ArgumentNullException(nameof(hTransaction));
                        }

                        // The progress routine, lpData and dwFlags are forwarded unchanged,
                        // together with the borrowed raw transaction handle.
                        return MoveFileTransacted((Foundation.PCWSTR)__lpExistingFileName_native, (Foundation.PCWSTR)__lpNewFileName_native, lpProgressRoutine, lpData, dwFlags, __hTransaction_local);
                    }
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.ReplaceFile(Foundation.PCWSTR,Foundation.PCWSTR,Foundation.PCWSTR,Storage.FileSystem.REPLACE_FILE_FLAGS,System.Void*,System.Void*)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL ReplaceFile(string lpReplacedFileName, string lpReplacementFileName, [Optional] string lpBackupFileName, global::Windows.Win32.Storage.FileSystem.REPLACE_FILE_FLAGS dwReplaceFlags)
        {
            // A null lpBackupFileName becomes a null pointer, which under the Win32 contract means
            // no backup copy is kept. The last two native arguments are reserved and always passed
            // as null.
            fixed (char* __lpBackupFileName_native = lpBackupFileName)
            {
                fixed (char* __lpReplacementFileName_native = lpReplacementFileName)
                {
                    fixed (char* __lpReplacedFileName_native = lpReplacedFileName)
                    {
                        // The final two nulls are the reserved exclude and reserved pointers of
                        // the native signature.
                        return ReplaceFile((Foundation.PCWSTR)__lpReplacedFileName_native, (Foundation.PCWSTR)__lpReplacementFileName_native, (Foundation.PCWSTR)__lpBackupFileName_native, dwReplaceFlags, null, null);
                    }
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CreateHardLink(Foundation.PCWSTR,Foundation.PCWSTR,Windows.Win32.Security.SECURITY_ATTRIBUTES*)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CreateHardLink(string lpFileName, string lpExistingFileName)
        {
            // The new link name comes first and the existing file second, which matches the native
            // order. The security-attributes pointer is passed as null.
            fixed (char* __lpExistingFileName_native = lpExistingFileName)
            {
                fixed (char* __lpFileName_native = lpFileName)
                {
                    // The null third argument is the omitted SECURITY_ATTRIBUTES pointer.
                    return CreateHardLink((Foundation.PCWSTR)__lpFileName_native, (Foundation.PCWSTR)__lpExistingFileName_native, null);
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.CreateHardLinkTransacted(Foundation.PCWSTR,Foundation.PCWSTR,Windows.Win32.Security.SECURITY_ATTRIBUTES*,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CreateHardLinkTransacted(string lpFileName, string lpExistingFileName, SafeHandle hTransaction)
        {
            // This is the same as CreateHardLink, except that the transaction handle is
            // null-checked and reference-counted around the call.
            bool hTransactionAddRef = false;
            try
            {
                fixed (char* __lpExistingFileName_native = lpExistingFileName)
                {
                    fixed (char* __lpFileName_native = lpFileName)
                    {
                        Foundation.HANDLE __hTransaction_local;
                        if (hTransaction is not null)
                        {
                            hTransaction.DangerousAddRef(ref hTransactionAddRef);
                            __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                        }
                        else
                        {
                            throw new ArgumentNullException(nameof(hTransaction));
                        }

                        // Security attributes are fixed to null here as well; only the two names
                        // and the transaction are caller-controlled.
                        return CreateHardLinkTransacted((Foundation.PCWSTR)__lpFileName_native, (Foundation.PCWSTR)__lpExistingFileName_native, null, __hTransaction_local);
                    }
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.FindFirstStreamTransacted(Foundation.PCWSTR,Storage.FileSystem.STREAM_INFO_LEVELS,System.Void*,System.UInt32,Foundation.HANDLE)"/>
        /// <returns>
        /// A <see cref="FindCloseSafeHandle"/> instance that wraps the original handle from the
        /// <see href="https://microsoft.github.io/windows-docs-rs/doc/windows/Win32/Storage/FileSystem/index.html">Windows Win32 APIs</see>
        /// and controls the lifetime of the handle (i.e. that will close the handle when <see cref="FindCloseSafeHandle.Dispose()"/> is invoked).
        /// The handle should not be manually closed. Doing so could result in undefined behavior.
        /// </returns>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe FindCloseSafeHandle FindFirstStreamTransacted(string lpFileName, global::Windows.Win32.Storage.FileSystem.STREAM_INFO_LEVELS InfoLevel, void* lpFindStreamData, SafeHandle hTransaction)
        {
            // The native flags argument is passed as 0, and lpFindStreamData is a caller-owned raw
            // buffer sized for InfoLevel.
            bool hTransactionAddRef = false;
            try
            {
                fixed (char* __lpFileName_native = lpFileName)
                {
                    Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransactionAddRef);
                        __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hTransaction));
                    }

                    // The owning wrapper is created before the call, for the same reason as in
                    // FindFirstFileTransacted.
                    var __result = new FindCloseSafeHandle((nint)0, true);
                    // The literal 0 fills the native dwFlags parameter, which this overload does
                    // not expose.
                    Foundation.HANDLE ____retVal = FindFirstStreamTransacted((Foundation.PCWSTR)__lpFileName_native, InfoLevel, lpFindStreamData, 0, __hTransaction_local);

                    // An invalid result is stored without translation; the caller checks the
                    // wrapper's validity and then the last error.
                    Marshal.InitHandle(__result, (nint)____retVal);

                    return __result;
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.FindFirstFileNameTransacted(Foundation.PCWSTR,System.UInt32,System.UInt32*,Foundation.PWSTR,Foundation.HANDLE)"/>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe FindCloseSafeHandle FindFirstFileNameTransacted(string lpFileName, uint dwFlags, ref uint StringLength, Span<char> LinkName, [Optional] SafeHandle hTransaction)
        {
            // StringLength is the in/out length in chars for LinkName, and the span's own length
            // is not forwarded, so the two must agree. Here, unlike in the other transacted
            // wrappers, hTransaction is optional.
            bool hTransactionAddRef = false;
            try
            {
                fixed (char* __LinkName_1 = &LinkName.GetPinnableReference())
                {
                    fixed (uint* __StringLength_native = &StringLength)
                    {
                        fixed (char* __lpFileName_native = lpFileName)
                        {
                            Foundation.HANDLE __hTransaction_local;
                            // Only a non-null handle takes a reference. With a null handle the
                            // flag stays false and the finally block releases nothing.
                            if (hTransaction is not null)
                            {
                                hTransaction.DangerousAddRef(ref hTransactionAddRef);
                                __hTransaction_local = (Foundation.HANDLE)hTransaction.DangerousGetHandle();
                            }
                            else
                            {
                                // A null transaction becomes a zero HANDLE instead of throwing,
                                // which runs the lookup outside any transaction.
                                __hTransaction_local = (Foundation.HANDLE)new IntPtr(0L);
                            }

                            var __result = new FindCloseSafeHandle((nint)0, true);
                            // Native code writes the first link name into the pinned LinkName
                            // buffer and updates StringLength in place.
                            Foundation.HANDLE ____retVal = FindFirstFileNameTransacted((Foundation.PCWSTR)__lpFileName_native, dwFlags, __StringLength_native, (Foundation.PWSTR)__LinkName_1, __hTransaction_local);

                            // The find handle is adopted by the wrapper as returned, so disposing
                            // the wrapper closes it.
                            Marshal.InitHandle(__result, (nint)____retVal);

                            return __result;
                        }
                    }
                }
            }
            finally
            {
                if (hTransactionAddRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }


        /// <inheritdoc cref="global::Windows.Win32.PInvoke.SetVolumeLabel(Foundation.PCWSTR,Foundation.PCWSTR)"/>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetVolumeLabel([Optional] string lpRootPathName, [Optional] string lpVolumeName)
        {
            // Both strings are optional, and each null becomes a null pointer. Under the Win32
            // contract, a null root selects the current directory's volume and a null name removes
            // the label.
            fixed (char* __lpVolumeName_native = lpVolumeName)
            {
                fixed (char* __lpRootPathName_native = lpRootPathName)
                {
                    // The root and the new label are passed in native order. The BOOL result is
                    // returned unchanged for the caller to check.
                    return SetVolumeLabel((Foundation.PCWSTR)__lpRootPathName_native, (Foundation.PCWSTR)__lpVolumeName_native);
                }
            }
        }
    }
}
