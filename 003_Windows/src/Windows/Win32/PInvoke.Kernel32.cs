/*
 * Adapters that let managed callers pass SafeHandle objects, spans, strings and ref, in or out
 * variables to Kernel32 file, volume, stream, tape and I/O ring functions whose core overloads
 * take raw handles and pointers. Each adapter pins whatever managed memory it must hand over with
 * fixed, converts any SafeHandle argument to a raw HANDLE or HIORING while holding a reference
 * count on it, and forwards to the pointer-based overload of the same name. Results come back
 * unchanged, except that FindFirstStream and FindFirstFileName wrap the returned raw handle in a
 * FindCloseSafeHandle. The methods share no state; the one ordering rule lives inside each method,
 * where a reference taken by DangerousAddRef must be matched by DangerousRelease in a finally
 * block. A null SafeHandle argument raises ArgumentNullException before the forwarded call is
 * made.
 */
namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <inheritdoc cref="UnlockFile(HANDLE, uint, uint, uint, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/UnlockFile/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL UnlockFile(global::System.Runtime.InteropServices.SafeHandle hFile, uint dwFileOffsetLow, uint dwFileOffsetHigh, uint nNumberOfBytesToUnlockLow, uint nNumberOfBytesToUnlockHigh)
        {
            // The flag records whether DangerousAddRef really incremented the handle's reference
            // count. It starts false so the finally block releases only a reference that was
            // actually taken. For example, when hFile is null the exception below is thrown with
            // the flag still false, and nothing is released. OverloadResolutionPriority(1) makes
            // the compiler prefer this SafeHandle overload when another overload is equally
            // applicable.
            global::System.Boolean hFile_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hFile_local;
                if (hFile is not null)
                {
                    // DangerousAddRef keeps the handle from being closed and released by another
                    // thread or by finalization while its raw value is in use. If the handle is
                    // already closed it throws ObjectDisposedException and leaves the flag false,
                    // so the finally block skips the release.
                    hFile.DangerousAddRef(ref hFile_addRef);
                    // The raw value stays valid only while the reference taken above is held, so
                    // it must not be stored or returned beyond this call.
                    __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                }
                else
                {
                    // This is thrown inside the try block, so finally still runs, but it releases
                    // nothing because no reference was added.
                    throw new global::System.ArgumentNullException(nameof(hFile));
                }

                // The four 32-bit offset and length parts are forwarded exactly as received.
                // Nothing here combines, checks or reorders them.
                return UnlockFile(__hFile_local, dwFileOffsetLow, dwFileOffsetHigh, nNumberOfBytesToUnlockLow, nNumberOfBytesToUnlockHigh);
            }
            finally
            {
                // This runs on every exit path, including an exception from the forwarded call, so
                // each successful DangerousAddRef is matched by exactly one DangerousRelease.
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="UnlockFileEx(HANDLE, uint, uint, uint, NativeOverlapped*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/UnlockFileEx/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL UnlockFileEx(global::System.Runtime.InteropServices.SafeHandle hFile, uint nNumberOfBytesToUnlockLow, uint nNumberOfBytesToUnlockHigh, ref global::System.Threading.NativeOverlapped lpOverlapped)
        {
            // This follows the same reference-count guard as UnlockFile, with the caller's
            // NativeOverlapped taken by ref so it can be pinned instead of copied.
            global::System.Boolean hFile_addRef = default;
            try
            {
                // The fixed statement gives the forwarded call a stable address for the caller's
                // own NativeOverlapped, so any change made through that pointer is seen directly
                // by the caller. The pin ends when this block exits.
                fixed (global::System.Threading.NativeOverlapped* lpOverlapped_local = &lpOverlapped)
                {
                    global::Windows.Win32.Foundation.HANDLE __hFile_local;
                    if (hFile is not null)
                    {
                        hFile.DangerousAddRef(ref hFile_addRef);
                        __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hFile));
                    }

                    // The first numeric slot of the pointer overload is always filled with 0u, and
                    // callers of this overload cannot set it. The two count parts follow in the
                    // order they were received, and the pinned overlapped address goes last.
                    return UnlockFileEx(__hFile_local, 0u, nNumberOfBytesToUnlockLow, nNumberOfBytesToUnlockHigh, lpOverlapped_local);
                }
            }
            finally
            {
                // Even though the fixed block sits inside try, the release here runs after the pin
                // has ended, and it does not depend on the pin.
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="WriteFile(HANDLE, void*, uint, uint*, NativeOverlapped*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/WriteFile/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL WriteFile(global::System.Runtime.InteropServices.SafeHandle hFile, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpBuffer, out uint lpNumberOfBytesWritten, ref global::System.Threading.NativeOverlapped lpOverlapped)
        {
            // This four-argument WriteFile pins the NativeOverlapped, the out byte count and the
            // buffer with nested fixed statements, and only then takes the handle reference. All
            // three pins end when the forwarded call returns or throws.
            global::System.Boolean hFile_addRef = default;
            try
            {
                fixed (global::System.Threading.NativeOverlapped* lpOverlapped_local = &lpOverlapped)
                {
                    // Pinning the out variable lets the forwarded call write the byte count
                    // straight into the caller's variable, with no copy-back step.
                    fixed (uint* lpNumberOfBytesWritten_local = &lpNumberOfBytesWritten)
                    {
                        // For an empty span, GetPinnableReference returns a null reference, so
                        // lpBuffer_local is null and the length passed below is 0.
                        fixed (byte* lpBuffer_local = &lpBuffer.GetPinnableReference())
                        {
                            global::Windows.Win32.Foundation.HANDLE __hFile_local;
                            if (hFile is not null)
                            {
                                hFile.DangerousAddRef(ref hFile_addRef);
                                __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                            }
                            else
                            {
                                throw new global::System.ArgumentNullException(nameof(hFile));
                            }

                            // The byte count comes from the span itself, so it always matches the
                            // pinned memory. For example, a 512-byte span passes 512. Span lengths
                            // are never negative, so the cast to uint is exact.
                            return WriteFile(__hFile_local, lpBuffer_local, (uint)lpBuffer.Length, lpNumberOfBytesWritten_local, lpOverlapped_local);
                        }
                    }
                }
            }
            finally
            {
                // The release waits until all three fixed blocks have ended, and it happens
                // whether the forwarded call returned or threw.
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="WriteFile(HANDLE, void*, uint, uint*, NativeOverlapped*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/WriteFile/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL WriteFile(global::System.Runtime.InteropServices.SafeHandle hFile, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpBuffer)
        {
            // This two-argument WriteFile pins only the buffer and sends null for both the
            // byte-count pointer and the overlapped pointer.
            global::System.Boolean hFile_addRef = default;
            try
            {
                fixed (byte* lpBuffer_local = &lpBuffer.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hFile_local;
                    if (hFile is not null)
                    {
                        hFile.DangerousAddRef(ref hFile_addRef);
                        __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hFile));
                    }

                    // Both trailing pointers are null, so this overload gives the caller only the
                    // BOOL result and no count of bytes written.
                    return WriteFile(__hFile_local, lpBuffer_local, (uint)lpBuffer.Length, null, null);
                }
            }
            finally
            {
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="WriteFileEx(HANDLE, void*, uint, NativeOverlapped*, LPOVERLAPPED_COMPLETION_ROUTINE)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/WriteFileEx/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL WriteFileEx(global::System.Runtime.InteropServices.SafeHandle hFile, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpBuffer, global::System.Threading.NativeOverlapped* lpOverlapped, global::Windows.Win32.System.IO.LPOVERLAPPED_COMPLETION_ROUTINE lpCompletionRoutine)
        {
            // The buffer is pinned only for the length of this call. lpOverlapped is already a raw
            // pointer and is not pinned here, so keeping the memory it points to in place is the
            // caller's responsibility. lpCompletionRoutine is passed through as given.
            global::System.Boolean hFile_addRef = default;
            try
            {
                fixed (byte* lpBuffer_local = &lpBuffer.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hFile_local;
                    if (hFile is not null)
                    {
                        hFile.DangerousAddRef(ref hFile_addRef);
                        __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hFile));
                    }

                    // The byte count again comes from lpBuffer.Length, so an empty span sends a
                    // null pointer with a count of 0.
                    return WriteFileEx(__hFile_local, lpBuffer_local, (uint)lpBuffer.Length, lpOverlapped, lpCompletionRoutine);
                }
            }
            finally
            {
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="WriteFileGather(HANDLE, FILE_SEGMENT_ELEMENT*, uint, uint*, NativeOverlapped*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/WriteFileGather/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL WriteFileGather(global::System.Runtime.InteropServices.SafeHandle hFile, in global::Windows.Win32.Storage.FileSystem.FILE_SEGMENT_ELEMENT aSegmentArray, uint nNumberOfBytesToWrite, ref global::System.Threading.NativeOverlapped lpOverlapped)
        {
            // aSegmentArray is an in reference to one FILE_SEGMENT_ELEMENT. Fixing an interior
            // reference pins the whole object that contains it, which means the entire array when
            // the reference is an array element. The address of that element is what the pointer
            // overload receives.
            global::System.Boolean hFile_addRef = default;
            try
            {
                fixed (global::System.Threading.NativeOverlapped* lpOverlapped_local = &lpOverlapped)
                {
                    // The segment pin is taken inside the overlapped pin, and both end before the
                    // finally block releases the handle.
                    fixed (global::Windows.Win32.Storage.FileSystem.FILE_SEGMENT_ELEMENT* aSegmentArray_local = &aSegmentArray)
                    {
                        global::Windows.Win32.Foundation.HANDLE __hFile_local;
                        if (hFile is not null)
                        {
                            hFile.DangerousAddRef(ref hFile_addRef);
                            __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                        }
                        else
                        {
                            throw new global::System.ArgumentNullException(nameof(hFile));
                        }

                        // nNumberOfBytesToWrite is forwarded unchanged and is not derived from the
                        // segments. The fourth slot of the pointer overload is always null and
                        // cannot be set through this overload.
                        return WriteFileGather(__hFile_local, aSegmentArray_local, nNumberOfBytesToWrite, null, lpOverlapped_local);
                    }
                }
            }
            finally
            {
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="GetTempPath(uint, PWSTR)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetTempPath/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint GetTempPath([global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpBuffer)
        {
            // No SafeHandle is involved here, so there is no reference counting, only a pin of the
            // caller's char span. An empty span yields a null pointer with a size of 0.
            fixed (char* lpBuffer_local = &lpBuffer.GetPinnableReference())
            {
                // The size argument is the span length in chars. For example, a stackalloc of 261
                // chars passes 261. The uint result of the pointer overload is returned without
                // interpretation.
                return GetTempPath((uint)lpBuffer.Length, (global::Windows.Win32.Foundation.PWSTR)lpBuffer_local);
            }
        }

        /// <inheritdoc cref="GetVolumeNameForVolumeMountPoint(PCWSTR, PWSTR, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetVolumeNameForVolumeMountPoint/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, global::System.Span<char> lpszVolumeName)
        {
            // Two fixed declarations pin the output span and the input string for the same scope.
            // Pinning a string gives a pointer to its first char, and that data is followed by a
            // null terminator in .NET's string layout. A null string gives a null pointer, which
            // is forwarded as is.
            fixed (char* lpszVolumeName_local = &lpszVolumeName.GetPinnableReference())
            fixed (char* lpszVolumeMountPoint_local = lpszVolumeMountPoint)
            {
                // Only the output span's length is passed. The input string travels as a PCWSTR
                // with no length of its own.
                return GetVolumeNameForVolumeMountPoint((global::Windows.Win32.Foundation.PCWSTR)lpszVolumeMountPoint_local, (global::Windows.Win32.Foundation.PWSTR)lpszVolumeName_local, (uint)lpszVolumeName.Length);
            }
        }

        /// <inheritdoc cref="GetVolumePathNamesForVolumeName(PCWSTR, PZZWSTR, uint, uint*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetVolumePathNamesForVolumeName/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetVolumePathNamesForVolumeName(string lpszVolumeName, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Foundation.PZZWSTR lpszVolumePathNames, uint cchBufferLength, out uint lpcchReturnLength)
        {
            // The output buffer arrives as a raw PZZWSTR, and its size comes separately in
            // cchBufferLength. Unlike the span-based adapters, nothing here ties the two together,
            // so the caller must pass a length that matches the buffer it allocated. Only the out
            // length variable and the name string are pinned.
            fixed (uint* lpcchReturnLength_local = &lpcchReturnLength)
            fixed (char* lpszVolumeName_local = lpszVolumeName)
            {
                // lpcchReturnLength is written through its pinned address directly into the
                // caller's out variable, whatever the BOOL result turns out to be.
                return GetVolumePathNamesForVolumeName((global::Windows.Win32.Foundation.PCWSTR)lpszVolumeName_local, lpszVolumePathNames, cchBufferLength, lpcchReturnLength_local);
            }
        }

        /// <inheritdoc cref="SetFileIoOverlappedRange(HANDLE, byte*, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/SetFileIoOverlappedRange/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetFileIoOverlappedRange(global::System.Runtime.InteropServices.SafeHandle FileHandle, global::System.Span<byte> OverlappedRangeStart, uint Length)
        {
            // This uses the same reference-count guard as the file adapters, applied to
            // FileHandle, plus a pin of the caller's byte span.
            global::System.Boolean FileHandle_addRef = default;
            try
            {
                // The span is pinned only until this block exits, which is after the forwarded
                // call returns.
                fixed (byte* OverlappedRangeStart_local = &OverlappedRangeStart.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __FileHandle_local;
                    if (FileHandle is not null)
                    {
                        FileHandle.DangerousAddRef(ref FileHandle_addRef);
                        __FileHandle_local = (global::Windows.Win32.Foundation.HANDLE)FileHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(FileHandle));
                    }

                    // The count sent is the separate Length argument, not
                    // OverlappedRangeStart.Length. The span's length is never read, so the caller
                    // has to keep the two consistent.
                    return SetFileIoOverlappedRange(__FileHandle_local, OverlappedRangeStart_local, Length);
                }
            }
            finally
            {
                // This release is paired with the DangerousAddRef on FileHandle above, and it is
                // skipped when FileHandle was null.
                if (FileHandle_addRef)
                {
                    FileHandle.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="GetCompressedFileSize(PCWSTR, uint*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetCompressedFileSize/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint GetCompressedFileSize(string lpFileName, out uint lpFileSizeHigh)
        {
            // The out variable is pinned and written directly by the forwarded call. No SafeHandle
            // is involved, so there is no try/finally.
            fixed (uint* lpFileSizeHigh_local = &lpFileSizeHigh)
            fixed (char* lpFileName_local = lpFileName)
            {
                // The uint return is passed through as is. This adapter never combines it with the
                // value written to lpFileSizeHigh.
                return GetCompressedFileSize((global::Windows.Win32.Foundation.PCWSTR)lpFileName_local, lpFileSizeHigh_local);
            }
        }

        /// <inheritdoc cref="GetCompressedFileSize(PCWSTR, uint*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetCompressedFileSize/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint GetCompressedFileSize(string lpFileName)
        {
            // This overload sends null as the second pointer, so the only thing the caller gets
            // back is the returned uint.
            fixed (char* lpFileName_local = lpFileName)
            {
                return GetCompressedFileSize((global::Windows.Win32.Foundation.PCWSTR)lpFileName_local, null);
            }
        }

        /// <inheritdoc cref="FindFirstStream(PCWSTR, STREAM_INFO_LEVELS, void*, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/FindFirstStreamW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe FindCloseSafeHandle FindFirstStream(string lpFileName, global::Windows.Win32.Storage.FileSystem.STREAM_INFO_LEVELS InfoLevel, void* lpFindStreamData)
        {
            // The result is a FindCloseSafeHandle rather than a raw HANDLE, so the find handle
            // gets the lifetime handling of that type. lpFindStreamData is already a raw pointer
            // and is forwarded without pinning.
            fixed (char* lpFileName_local = lpFileName)
            {
                // The handle object is created before the native call. That way, if this
                // allocation fails, no native handle has yet been obtained that would be left with
                // no owner.
                FindCloseSafeHandle __result_local = new(0, true);
                // The last argument is always 0 and cannot be set through this overload.
                global::Windows.Win32.Foundation.HANDLE __result_local_lpSafeHandle = FindFirstStream((global::Windows.Win32.Foundation.PCWSTR)lpFileName_local, InfoLevel, lpFindStreamData, 0);
                // Marshal.InitHandle stores the raw value into the object built above. No failure
                // value is checked here, so callers must test the returned handle themselves.
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result_local, __result_local_lpSafeHandle);
                return __result_local;
            }
        }

        /// <inheritdoc cref="FindNextStream(HANDLE, void*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/FindNextStreamW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL FindNextStream(global::System.Runtime.InteropServices.SafeHandle hFindStream, void* lpFindStreamData)
        {
            // The reference-count guard keeps a find handle, such as the one FindFirstStream
            // returns, from being closed by another thread during the call. The parameter is typed
            // as plain SafeHandle, so any SafeHandle subclass is accepted.
            global::System.Boolean hFindStream_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hFindStream_local;
                if (hFindStream is not null)
                {
                    hFindStream.DangerousAddRef(ref hFindStream_addRef);
                    __hFindStream_local = (global::Windows.Win32.Foundation.HANDLE)hFindStream.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFindStream));
                }

                // lpFindStreamData is forwarded as a raw pointer, so whatever it points to must
                // already be fixed or unmanaged.
                return FindNextStream(__hFindStream_local, lpFindStreamData);
            }
            finally
            {
                // The release is skipped when hFindStream was null or when DangerousAddRef threw.
                if (hFindStream_addRef)
                {
                    hFindStream.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="FindFirstFileName(PCWSTR, uint, uint*, PWSTR)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/FindFirstFileNameW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe FindCloseSafeHandle FindFirstFileName(string lpFileName, uint dwFlags, ref uint StringLength, global::System.Span<char> LinkName)
        {
            // Three pins cover the output span, the ref length and the input string. Unlike the
            // other span adapters, the span's length is not passed. The pointer overload instead
            // gets StringLength by address, so the caller must set StringLength consistently with
            // LinkName.Length. Because StringLength is passed by ref, any value written back is
            // visible to the caller.
            fixed (char* LinkName_local = &LinkName.GetPinnableReference())
            fixed (uint* StringLength_local = &StringLength)
            fixed (char* lpFileName_local = lpFileName)
            {
                // This uses the same create-first order as FindFirstStream, so the object exists
                // before any native handle does.
                FindCloseSafeHandle __result_local = new(0, true);
                global::Windows.Win32.Foundation.HANDLE __result_local_lpSafeHandle = FindFirstFileName((global::Windows.Win32.Foundation.PCWSTR)lpFileName_local, dwFlags, StringLength_local, (global::Windows.Win32.Foundation.PWSTR)LinkName_local);
                // The raw result is stored without any check, just as in FindFirstStream, so an
                // invalid value reaches the caller inside the wrapper.
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result_local, __result_local_lpSafeHandle);
                return __result_local;
            }
        }

        /// <inheritdoc cref="FindNextFileName(HANDLE, uint*, PWSTR)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/FindNextFileNameW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL FindNextFileName(global::System.Runtime.InteropServices.SafeHandle hFindStream, ref uint StringLength, global::System.Span<char> LinkName)
        {
            // This pairs the FindFirstFileName pinning with the reference-count guard on the find
            // handle.
            global::System.Boolean hFindStream_addRef = default;
            try
            {
                fixed (char* LinkName_local = &LinkName.GetPinnableReference())
                {
                    // StringLength is pinned in place. The caller's value goes in, and any value
                    // the forwarded call writes is left in the caller's variable.
                    fixed (uint* StringLength_local = &StringLength)
                    {
                        global::Windows.Win32.Foundation.HANDLE __hFindStream_local;
                        if (hFindStream is not null)
                        {
                            hFindStream.DangerousAddRef(ref hFindStream_addRef);
                            __hFindStream_local = (global::Windows.Win32.Foundation.HANDLE)hFindStream.DangerousGetHandle();
                        }
                        else
                        {
                            throw new global::System.ArgumentNullException(nameof(hFindStream));
                        }

                        // The span length is again not forwarded; only the pinned StringLength
                        // address tells the pointer overload how large LinkName is.
                        return FindNextFileName(__hFindStream_local, StringLength_local, (global::Windows.Win32.Foundation.PWSTR)LinkName_local);
                    }
                }
            }
            finally
            {
                // This runs after both pins have ended, and it balances the DangerousAddRef on
                // hFindStream.
                if (hFindStream_addRef)
                {
                    hFindStream.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="GetTempPath2W(uint, PWSTR)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetTempPath2W/*' />
        internal static unsafe uint GetTempPath2W([global::System.Runtime.InteropServices.Optional] global::System.Span<char> Buffer)
        {
            // This has the same shape as GetTempPath: the span is pinned and its length in chars
            // becomes the size. Unlike most adapters here, it carries no SupportedOSPlatform
            // attribute.
            fixed (char* Buffer_local = &Buffer.GetPinnableReference())
            {
                // An empty span forwards a null pointer with a size of 0, and the uint result is
                // returned unchanged.
                return GetTempPath2W((uint)Buffer.Length, (global::Windows.Win32.Foundation.PWSTR)Buffer_local);
            }
        }

        /// <inheritdoc cref="RemoveDirectory2W(PCWSTR, DIRECTORY_FLAGS)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/RemoveDirectory2W/*' />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL RemoveDirectory2W(string lpPathName, global::Windows.Win32.Storage.FileSystem.DIRECTORY_FLAGS DirectoryFlags)
        {
            // The path string is pinned and passed as PCWSTR. DirectoryFlags is forwarded
            // untouched, and a null string becomes a null pointer.
            fixed (char* lpPathName_local = lpPathName)
            {
                return RemoveDirectory2W((global::Windows.Win32.Foundation.PCWSTR)lpPathName_local, DirectoryFlags);
            }
        }

        /// <inheritdoc cref="DeleteFile2W(PCWSTR, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/DeleteFile2W/*' />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL DeleteFile2W(string lpFileName, uint Flags)
        {
            // The file name string is pinned as in RemoveDirectory2W, and Flags is a plain uint
            // forwarded without validation.
            fixed (char* lpFileName_local = lpFileName)
            {
                return DeleteFile2W((global::Windows.Win32.Foundation.PCWSTR)lpFileName_local, Flags);
            }
        }

        /// <inheritdoc cref="VerLanguageName(uint, PWSTR, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/VerLanguageNameW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe uint VerLanguageName(uint wLang, global::System.Span<char> szLang)
        {
            // The size argument is szLang.Length. For example, a 64-char span passes 64. wLang is
            // forwarded unchanged.
            fixed (char* szLang_local = &szLang.GetPinnableReference())
            {
                return VerLanguageName(wLang, (global::Windows.Win32.Foundation.PWSTR)szLang_local, (uint)szLang.Length);
            }
        }

        /// <inheritdoc cref="GetExpandedName(PWSTR, PWSTR)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetExpandedNameW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe int GetExpandedName(global::Windows.Win32.Foundation.PWSTR lpszSource, global::System.Span<char> lpszBuffer)
        {
            // Only the output buffer is pinned, because lpszSource is already a PWSTR. The span's
            // length is not forwarded, so this adapter places no bound on the buffer, and sizing
            // it is the caller's responsibility.
            fixed (char* lpszBuffer_local = &lpszBuffer.GetPinnableReference())
            {
                return GetExpandedName(lpszSource, (global::Windows.Win32.Foundation.PWSTR)lpszBuffer_local);
            }
        }

        /// <inheritdoc cref="LZOpenFile(PWSTR, OFSTRUCT*, LZOPENFILE_STYLE)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/LZOpenFileW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe int LZOpenFile(global::Windows.Win32.Foundation.PWSTR lpFileName, ref global::Windows.Win32.Storage.FileSystem.OFSTRUCT lpReOpenBuf, global::Windows.Win32.Storage.FileSystem.LZOPENFILE_STYLE wStyle)
        {
            // The ref OFSTRUCT is pinned so the forwarded call reads and writes the caller's
            // struct in place. lpFileName is already a PWSTR and is passed through.
            fixed (global::Windows.Win32.Storage.FileSystem.OFSTRUCT* lpReOpenBuf_local = &lpReOpenBuf)
            {
                return LZOpenFile(lpFileName, lpReOpenBuf_local, wStyle);
            }
        }

        /// <inheritdoc cref="BuildIoRingWriteFile(HIORING, IORING_HANDLE_REF, IORING_BUFFER_REF, uint, ulong, FILE_WRITE_FLAGS, nuint, IORING_SQE_FLAGS)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/BuildIoRingWriteFile/*' />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.HRESULT BuildIoRingWriteFile(global::System.Runtime.InteropServices.SafeHandle ioRing, global::Windows.Win32.Storage.FileSystem.IORING_HANDLE_REF fileRef, global::Windows.Win32.Storage.FileSystem.IORING_BUFFER_REF bufferRef, uint numberOfBytesToWrite, ulong fileOffset, global::Windows.Win32.Storage.FileSystem.FILE_WRITE_FLAGS writeFlags, [global::System.Runtime.InteropServices.Optional] nuint userData, global::Windows.Win32.Storage.FileSystem.IORING_SQE_FLAGS sqeFlags)
        {
            // ioRing is converted to HIORING instead of HANDLE, with the same reference-count
            // guard as the file adapters. fileRef and bufferRef are structs passed by value, so
            // nothing needs pinning.
            global::System.Boolean ioRing_addRef = default;
            try
            {
                global::Windows.Win32.Storage.FileSystem.HIORING __ioRing_local;
                if (ioRing is not null)
                {
                    ioRing.DangerousAddRef(ref ioRing_addRef);
                    __ioRing_local = (global::Windows.Win32.Storage.FileSystem.HIORING)ioRing.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(ioRing));
                }

                // userData, sqeFlags and the other values are forwarded unchanged. The HRESULT is
                // returned as is, so a failure code never turns into an exception here.
                return BuildIoRingWriteFile(__ioRing_local, fileRef, bufferRef, numberOfBytesToWrite, fileOffset, writeFlags, userData, sqeFlags);
            }
            finally
            {
                // This release keeps the ring handle's reference count balanced even when the
                // forwarded call throws.
                if (ioRing_addRef)
                {
                    ioRing.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="BuildIoRingFlushFile(HIORING, IORING_HANDLE_REF, FILE_FLUSH_MODE, nuint, IORING_SQE_FLAGS)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/BuildIoRingFlushFile/*' />
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.HRESULT BuildIoRingFlushFile(global::System.Runtime.InteropServices.SafeHandle ioRing, global::Windows.Win32.Storage.FileSystem.IORING_HANDLE_REF fileRef, global::Windows.Win32.Storage.FileSystem.FILE_FLUSH_MODE flushMode, [global::System.Runtime.InteropServices.Optional] nuint userData, global::Windows.Win32.Storage.FileSystem.IORING_SQE_FLAGS sqeFlags)
        {
            // This has the same shape as BuildIoRingWriteFile but carries no buffer reference, so
            // only the ring handle needs guarding.
            global::System.Boolean ioRing_addRef = default;
            try
            {
                global::Windows.Win32.Storage.FileSystem.HIORING __ioRing_local;
                if (ioRing is not null)
                {
                    ioRing.DangerousAddRef(ref ioRing_addRef);
                    __ioRing_local = (global::Windows.Win32.Storage.FileSystem.HIORING)ioRing.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(ioRing));
                }

                // flushMode is forwarded unchanged, and the HRESULT comes back without
                // interpretation.
                return BuildIoRingFlushFile(__ioRing_local, fileRef, flushMode, userData, sqeFlags);
            }
            finally
            {
                if (ioRing_addRef)
                {
                    ioRing.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="BuildIoRingReadFileScatter(HIORING, IORING_HANDLE_REF, uint, FILE_SEGMENT_ELEMENT*, uint, ulong, nuint, IORING_SQE_FLAGS)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/BuildIoRingReadFileScatter/*' />
        internal static unsafe global::Windows.Win32.Foundation.HRESULT BuildIoRingReadFileScatter(global::System.Runtime.InteropServices.SafeHandle ioRing, global::Windows.Win32.Storage.FileSystem.IORING_HANDLE_REF fileRef, global::System.ReadOnlySpan<global::Windows.Win32.Storage.FileSystem.FILE_SEGMENT_ELEMENT> segmentArray, uint numberOfBytesToRead, ulong fileOffset, [global::System.Runtime.InteropServices.Optional] nuint userData, global::Windows.Win32.Storage.FileSystem.IORING_SQE_FLAGS sqeFlags)
        {
            // The segment array arrives as a ReadOnlySpan and is pinned for the call. The span
            // supplies both the address of its first element and the count of elements.
            global::System.Boolean ioRing_addRef = default;
            try
            {
                fixed (global::Windows.Win32.Storage.FileSystem.FILE_SEGMENT_ELEMENT* segmentArray_local = &segmentArray.GetPinnableReference())
                {
                    global::Windows.Win32.Storage.FileSystem.HIORING __ioRing_local;
                    if (ioRing is not null)
                    {
                        ioRing.DangerousAddRef(ref ioRing_addRef);
                        __ioRing_local = (global::Windows.Win32.Storage.FileSystem.HIORING)ioRing.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(ioRing));
                    }

                    // The count is placed before the pointer. For example, a span of 3 segments
                    // passes 3 and then the address of the first element. numberOfBytesToRead is a
                    // separate argument and is not derived from the segments.
                    return BuildIoRingReadFileScatter(__ioRing_local, fileRef, (uint)segmentArray.Length, segmentArray_local, numberOfBytesToRead, fileOffset, userData, sqeFlags);
                }
            }
            finally
            {
                // The release happens after the segment pin has ended, and only if DangerousAddRef
                // succeeded.
                if (ioRing_addRef)
                {
                    ioRing.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="BuildIoRingWriteFileGather(HIORING, IORING_HANDLE_REF, uint, FILE_SEGMENT_ELEMENT*, uint, ulong, FILE_WRITE_FLAGS, nuint, IORING_SQE_FLAGS)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/BuildIoRingWriteFileGather/*' />
        internal static unsafe global::Windows.Win32.Foundation.HRESULT BuildIoRingWriteFileGather(global::System.Runtime.InteropServices.SafeHandle ioRing, global::Windows.Win32.Storage.FileSystem.IORING_HANDLE_REF fileRef, global::System.ReadOnlySpan<global::Windows.Win32.Storage.FileSystem.FILE_SEGMENT_ELEMENT> segmentArray, uint numberOfBytesToWrite, ulong fileOffset, global::Windows.Win32.Storage.FileSystem.FILE_WRITE_FLAGS writeFlags, [global::System.Runtime.InteropServices.Optional] nuint userData, global::Windows.Win32.Storage.FileSystem.IORING_SQE_FLAGS sqeFlags)
        {
            // This mirrors BuildIoRingReadFileScatter for writes, adding writeFlags, with the same
            // span pinning and ring-handle guard.
            global::System.Boolean ioRing_addRef = default;
            try
            {
                fixed (global::Windows.Win32.Storage.FileSystem.FILE_SEGMENT_ELEMENT* segmentArray_local = &segmentArray.GetPinnableReference())
                {
                    global::Windows.Win32.Storage.FileSystem.HIORING __ioRing_local;
                    if (ioRing is not null)
                    {
                        ioRing.DangerousAddRef(ref ioRing_addRef);
                        __ioRing_local = (global::Windows.Win32.Storage.FileSystem.HIORING)ioRing.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(ioRing));
                    }

                    // Again the segment count comes from segmentArray.Length and goes ahead of the
                    // pointer. writeFlags, userData and sqeFlags follow unchanged.
                    return BuildIoRingWriteFileGather(__ioRing_local, fileRef, (uint)segmentArray.Length, segmentArray_local, numberOfBytesToWrite, fileOffset, writeFlags, userData, sqeFlags);
                }
            }
            finally
            {
                // This balances the ring-handle reference on every exit path.
                if (ioRing_addRef)
                {
                    ioRing.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="Wow64DisableWow64FsRedirection(void**)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/Wow64DisableWow64FsRedirection/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Wow64DisableWow64FsRedirection(out void* OldValue)
        {
            // The caller's out void* is pinned so the forwarded call, which takes void**, writes
            // the previous value straight into it.
            fixed (void** OldValue_local = &OldValue)
            {
                return Wow64DisableWow64FsRedirection(OldValue_local);
            }
        }

        /// <inheritdoc cref="GetBinaryType(PCWSTR, uint*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetBinaryTypeW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetBinaryType(string lpApplicationName, out uint lpBinaryType)
        {
            // Both the out uint and the application name string are pinned, and the result is
            // written directly into lpBinaryType.
            fixed (uint* lpBinaryType_local = &lpBinaryType)
            fixed (char* lpApplicationName_local = lpApplicationName)
            {
                return GetBinaryType((global::Windows.Win32.Foundation.PCWSTR)lpApplicationName_local, lpBinaryType_local);
            }
        }

        /// <inheritdoc cref="GetLongPathNameTransacted(PCWSTR, PWSTR, uint, HANDLE)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetLongPathNameTransactedW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint GetLongPathNameTransacted(string lpszShortPath, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpszLongPath, global::System.Runtime.InteropServices.SafeHandle hTransaction)
        {
            // This combines a pinned input string, a pinned output span and a guarded SafeHandle.
            // A null hTransaction throws ArgumentNullException rather than being forwarded as an
            // empty handle.
            global::System.Boolean hTransaction_addRef = default;
            try
            {
                fixed (char* lpszLongPath_local = &lpszLongPath.GetPinnableReference())
                fixed (char* lpszShortPath_local = lpszShortPath)
                {
                    global::Windows.Win32.Foundation.HANDLE __hTransaction_local;
                    if (hTransaction is not null)
                    {
                        hTransaction.DangerousAddRef(ref hTransaction_addRef);
                        __hTransaction_local = (global::Windows.Win32.Foundation.HANDLE)hTransaction.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hTransaction));
                    }

                    // The buffer size is lpszLongPath.Length in chars. An empty span sends a null
                    // pointer and a size of 0.
                    return GetLongPathNameTransacted((global::Windows.Win32.Foundation.PCWSTR)lpszShortPath_local, (global::Windows.Win32.Foundation.PWSTR)lpszLongPath_local, (uint)lpszLongPath.Length, __hTransaction_local);
                }
            }
            finally
            {
                // This release is paired with the DangerousAddRef on hTransaction and is skipped
                // if that call never succeeded.
                if (hTransaction_addRef)
                {
                    hTransaction.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="SetFileCompletionNotificationModes(HANDLE, byte)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/SetFileCompletionNotificationModes/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL SetFileCompletionNotificationModes(global::System.Runtime.InteropServices.SafeHandle FileHandle, byte Flags)
        {
            // The Flags byte is forwarded unchanged, and the only managed work is the
            // reference-count guard on FileHandle.
            global::System.Boolean FileHandle_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __FileHandle_local;
                if (FileHandle is not null)
                {
                    FileHandle.DangerousAddRef(ref FileHandle_addRef);
                    __FileHandle_local = (global::Windows.Win32.Foundation.HANDLE)FileHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(FileHandle));
                }

                // The raw handle is used only inside this call, while the reference is held.
                return SetFileCompletionNotificationModes(__FileHandle_local, Flags);
            }
            finally
            {
                if (FileHandle_addRef)
                {
                    FileHandle.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="SetFileShortName(HANDLE, PCWSTR)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/SetFileShortNameW/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetFileShortName(global::System.Runtime.InteropServices.SafeHandle hFile, string lpShortName)
        {
            // The short-name string is pinned before the handle reference is taken. A null string
            // forwards a null pointer.
            global::System.Boolean hFile_addRef = default;
            try
            {
                fixed (char* lpShortName_local = lpShortName)
                {
                    global::Windows.Win32.Foundation.HANDLE __hFile_local;
                    if (hFile is not null)
                    {
                        hFile.DangerousAddRef(ref hFile_addRef);
                        __hFile_local = (global::Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hFile));
                    }

                    // The pinned string is passed as PCWSTR, alongside the raw handle taken under
                    // the reference count.
                    return SetFileShortName(__hFile_local, (global::Windows.Win32.Foundation.PCWSTR)lpShortName_local);
                }
            }
            finally
            {
                if (hFile_addRef)
                {
                    hFile.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="SetTapePosition(HANDLE, TAPE_POSITION_METHOD, uint, uint, uint, BOOL)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/SetTapePosition/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint SetTapePosition(global::System.Runtime.InteropServices.SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.TAPE_POSITION_METHOD dwPositionMethod, uint dwPartition, uint dwOffsetLow, uint dwOffsetHigh, global::Windows.Win32.Foundation.BOOL bImmediate)
        {
            // The tape device handle is guarded like the file handles. The position method,
            // partition, both offset parts and bImmediate are forwarded as given.
            global::System.Boolean hDevice_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hDevice_local;
                if (hDevice is not null)
                {
                    hDevice.DangerousAddRef(ref hDevice_addRef);
                    __hDevice_local = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hDevice));
                }

                // The uint result is returned without interpretation.
                return SetTapePosition(__hDevice_local, dwPositionMethod, dwPartition, dwOffsetLow, dwOffsetHigh, bImmediate);
            }
            finally
            {
                if (hDevice_addRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="GetTapePosition(HANDLE, TAPE_POSITION_TYPE, uint*, uint*, uint*)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/GetTapePosition/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint GetTapePosition(global::System.Runtime.InteropServices.SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.TAPE_POSITION_TYPE dwPositionType, out uint lpdwPartition, out uint lpdwOffsetLow, out uint lpdwOffsetHigh)
        {
            // Three out variables are pinned with stacked fixed declarations, so the forwarded
            // call writes the partition and both offset parts directly into the caller's
            // variables.
            global::System.Boolean hDevice_addRef = default;
            try
            {
                fixed (uint* lpdwOffsetHigh_local = &lpdwOffsetHigh)
                fixed (uint* lpdwOffsetLow_local = &lpdwOffsetLow)
                fixed (uint* lpdwPartition_local = &lpdwPartition)
                {
                    global::Windows.Win32.Foundation.HANDLE __hDevice_local;
                    if (hDevice is not null)
                    {
                        hDevice.DangerousAddRef(ref hDevice_addRef);
                        __hDevice_local = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hDevice));
                    }

                    // The argument order follows the pointer overload: partition, then the low
                    // offset, then the high offset.
                    return GetTapePosition(__hDevice_local, dwPositionType, lpdwPartition_local, lpdwOffsetLow_local, lpdwOffsetHigh_local);
                }
            }
            finally
            {
                if (hDevice_addRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="PrepareTape(HANDLE, PREPARE_TAPE_OPERATION, BOOL)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/PrepareTape/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint PrepareTape(global::System.Runtime.InteropServices.SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.PREPARE_TAPE_OPERATION dwOperation, global::Windows.Win32.Foundation.BOOL bImmediate)
        {
            // This is the reference-count guard around the tape device handle, with dwOperation
            // and bImmediate forwarded unchanged.
            global::System.Boolean hDevice_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hDevice_local;
                if (hDevice is not null)
                {
                    hDevice.DangerousAddRef(ref hDevice_addRef);
                    __hDevice_local = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hDevice));
                }

                return PrepareTape(__hDevice_local, dwOperation, bImmediate);
            }
            finally
            {
                if (hDevice_addRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="EraseTape(HANDLE, ERASE_TAPE_TYPE, BOOL)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/EraseTape/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint EraseTape(global::System.Runtime.InteropServices.SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.ERASE_TAPE_TYPE dwEraseType, global::Windows.Win32.Foundation.BOOL bImmediate)
        {
            // This uses the same guard, with dwEraseType and bImmediate forwarded unchanged.
            global::System.Boolean hDevice_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hDevice_local;
                if (hDevice is not null)
                {
                    hDevice.DangerousAddRef(ref hDevice_addRef);
                    __hDevice_local = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hDevice));
                }

                return EraseTape(__hDevice_local, dwEraseType, bImmediate);
            }
            finally
            {
                if (hDevice_addRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="CreateTapePartition(HANDLE, CREATE_TAPE_PARTITION_METHOD, uint, uint)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/CreateTapePartition/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint CreateTapePartition(global::System.Runtime.InteropServices.SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.CREATE_TAPE_PARTITION_METHOD dwPartitionMethod, uint dwCount, uint dwSize)
        {
            // dwCount and dwSize are forwarded as received, and nothing here validates them.
            global::System.Boolean hDevice_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hDevice_local;
                if (hDevice is not null)
                {
                    hDevice.DangerousAddRef(ref hDevice_addRef);
                    __hDevice_local = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hDevice));
                }

                return CreateTapePartition(__hDevice_local, dwPartitionMethod, dwCount, dwSize);
            }
            finally
            {
                if (hDevice_addRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }

        /// <inheritdoc cref="WriteTapemark(HANDLE, TAPEMARK_TYPE, uint, BOOL)" path="/summary"/>
        /// <include file='PInvoke.Kernel32.cs.xml' path='PInvoke.Kernel32/WriteTapemark/*' />
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint WriteTapemark(global::System.Runtime.InteropServices.SafeHandle hDevice, global::Windows.Win32.Storage.FileSystem.TAPEMARK_TYPE dwTapemarkType, uint dwTapemarkCount, global::Windows.Win32.Foundation.BOOL bImmediate)
        {
            // dwTapemarkType, dwTapemarkCount and bImmediate pass through unchanged under the
            // device handle guard.
            global::System.Boolean hDevice_addRef = default;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hDevice_local;
                if (hDevice is not null)
                {
                    hDevice.DangerousAddRef(ref hDevice_addRef);
                    __hDevice_local = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hDevice));
                }

                return WriteTapemark(__hDevice_local, dwTapemarkType, dwTapemarkCount, bImmediate);
            }
            finally
            {
                // This final release balances the DangerousAddRef on hDevice on every exit path.
                if (hDevice_addRef)
                {
                    hDevice.DangerousRelease();
                }
            }
        }
    }
}
