/*
 * Wraps Win32 file, volume and path functions in overloads that take SafeHandle, string, Span and
 * out/ref/in arguments, and forwards each call to the same-named overload that takes a raw HANDLE
 * and pointers. Every SafeHandle overload follows one pattern. It throws ArgumentNullException for
 * a null handle, raises the handle's reference count with DangerousAddRef before reading the raw
 * value, and undoes that in finally, so the handle cannot be released while the native call runs.
 * Strings, spans and by-reference arguments are pinned with fixed only for the duration of the
 * call, and a span's Length becomes the native buffer size. Shorter overloads pass null for
 * outputs the caller does not ask for.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Windows.Win32.Foundation;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.IO;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace Windows.Win32;

internal static partial class PInvoke
{
    /// <summary>
    /// Returns the low 32 bits of the file size and writes the high 32 bits to lpFileSizeHigh. For
    /// a 5,000,000,000-byte file the result is 705,032,704 and lpFileSizeHigh is 1, because
    /// 5,000,000,000 − 4,294,967,296 = 705,032,704. A failure returns 0xFFFFFFFF, which is also a
    /// valid low half for a large file, so callers check the last error to tell the two apart.
    /// OverloadResolutionPriority(1) makes the compiler prefer this overload when a call could bind
    /// to more than one overload of the same name.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe uint GetFileSize(SafeHandle hFile, out uint lpFileSizeHigh)
    {
        // Stays false until DangerousAddRef succeeds, so the finally block releases only a
        // reference that was actually taken.
        bool hFileAddRefd = false;
        try
        {
            // Pins the out variable so the native code can write through a stable pointer; the pin
            // ends when this block exits.
            fixed (uint* lpFileSizeHighLocal = &lpFileSizeHigh)
            {
                // The null check runs inside try, but no reference was added on the throwing path,
                // so finally does nothing there.
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                // DangerousGetHandle is read only after AddRef, so the raw value cannot be closed
                // and reused by another thread while the native call uses it.
                return GetFileSize((HANDLE)hFile.DangerousGetHandle(), lpFileSizeHighLocal);
            }
        }
        finally
        {
            // Each successful DangerousAddRef must be paired with exactly one DangerousRelease;
            // missing it would leave the handle unreleasable, and doubling it could close the
            // handle early.
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes null for the high half, so only the low 32 bits are available and sizes of 4 GiB or
    /// more are truncated.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetFileSize(SafeHandle hFile)
    {
        // Uses the same add-ref and release pattern as the overload above.
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            // With a null high pointer, a return value of 0xFFFFFFFF always means failure.
            return GetFileSize((HANDLE)hFile.DangerousGetHandle(), null);
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Writes the whole size as one signed 64-bit value to lpFileSize, so no high and low parts
    /// need to be recombined; the result is nonzero on success.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetFileSizeEx(SafeHandle hFile, out long lpFileSize)
    {
        bool hFileAddRefd = false;
        try
        {
            // The pinned long receives the size directly; if the call fails, its contents should
            // not be relied on.
            fixed (long* lpFileSizeLocal = &lpFileSize)
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                return GetFileSizeEx((HANDLE)hFile.DangerousGetHandle(), lpFileSizeLocal);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Returns the kind of object behind the handle, such as a disk file, character device or pipe;
    /// it needs no pinning because nothing is written back through a pointer.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static FILE_TYPE GetFileType(SafeHandle hFile)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            return GetFileType((HANDLE)hFile.DangerousGetHandle());
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Fills lpszFilePath with the path of the opened file, in the form selected by dwFlags. On
    /// success the result is the length without the terminating null. If the buffer is too small,
    /// the result is the size needed including the null. For example, an empty span pins to a null
    /// pointer with size 0 and returns the needed size, so a caller can allocate that many chars
    /// and call again.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe uint GetFinalPathNameByHandle(SafeHandle hFile, Span<char> lpszFilePath, GETFINALPATHNAMEBYHANDLE_FLAGS dwFlags)
    {
        bool hFileAddRefd = false;
        try
        {
            // For an empty span, GetPinnableReference yields a null reference, so the pointer is
            // null and the size passed is 0.
            fixed (char* lpszFilePathLocal = &lpszFilePath.GetPinnableReference())
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                // Length is a non-negative int, so the cast to uint cannot wrap.
                return GetFinalPathNameByHandle((HANDLE)hFile.DangerousGetHandle(), (PWSTR)lpszFilePathLocal, (uint)lpszFilePath.Length, dwFlags);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Receives the creation, last-access and last-write times of the file as FILETIME values.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetFileTime(SafeHandle hFile, out FILETIME lpCreationTime, out FILETIME lpLastAccessTime, out FILETIME lpLastWriteTime)
    {
        bool hFileAddRefd = false;
        try
        {
            // The three fixed blocks pin each out argument for the call; their nesting order has
            // no effect on the result.
            fixed (FILETIME* lpLastWriteTimeLocal = &lpLastWriteTime)
            {
                fixed (FILETIME* lpLastAccessTimeLocal = &lpLastAccessTime)
                {
                    fixed (FILETIME* lpCreationTimeLocal = &lpCreationTime)
                    {
                        if (hFile is not null)
                            hFile.DangerousAddRef(ref hFileAddRefd);
                        else
                            throw new ArgumentNullException(nameof(hFile));

                        return GetFileTime((HANDLE)hFile.DangerousGetHandle(), lpCreationTimeLocal, lpLastAccessTimeLocal, lpLastWriteTimeLocal);
                    }
                }
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes null for all three time outputs, so the call only reports through its result whether
    /// the handle supports the query.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL GetFileTime(SafeHandle hFile)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            // hFile is already known to be non-null here because of the throw above, so the
            // default branch is never reached.
            return GetFileTime(
                (HANDLE)(hFile?.DangerousGetHandle() ?? default),
                null,
                null,
                null);
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Resolves lpFileName against the current directory into lpBuffer. lpFilePart receives an
    /// address inside lpBuffer where the final name component starts, so it is meaningful only
    /// while that buffer stays alive at the same address. For "C:\dir\a.txt", the file part points
    /// at 'a', at offset 7. The size-reporting rule matches GetFinalPathNameByHandle: the needed
    /// size includes the null, and the length returned on success excludes it.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetFullPathName(string lpFileName, [Optional] Span<char> lpBuffer, out PWSTR lpFilePart)
    {
        // Pins the out PWSTR slot itself, so the native call can store a pointer into it.
        fixed (PWSTR* lpFilePartLocal = &lpFilePart)
        {
            fixed (char* lpBufferLocal = &lpBuffer.GetPinnableReference())
            {
                // A null lpFileName pins to a null pointer rather than throwing.
                fixed (char* lpFileNameLocal = lpFileName)
                {
                    return GetFullPathName((PCWSTR)lpFileNameLocal, (uint)lpBuffer.Length, (PWSTR)lpBufferLocal, lpFilePartLocal);
                }
            }
        }
    }

    /// <summary>
    /// Does the same resolution without reporting where the file name part starts.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetFullPathName(string lpFileName, [Optional] Span<char> lpBuffer)
    {
        fixed (char* lpBufferLocal = &lpBuffer.GetPinnableReference())
        {
            fixed (char* lpFileNameLocal = lpFileName)
            {
                return GetFullPathName((PCWSTR)lpFileNameLocal, (uint)lpBuffer.Length, (PWSTR)lpBufferLocal, null);
            }
        }
    }

    /// <summary>
    /// Writes each drive root as a null-terminated string, followed by one extra null. With drives
    /// C and D the buffer holds "C:\", null, "D:\", null, null, and the result is 8, the chars
    /// written excluding the final null. If the buffer is too small, the result is the size needed
    /// instead.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetLogicalDriveStrings([Optional] Span<char> lpBuffer)
    {
        fixed (char* lpBufferLocal = &lpBuffer.GetPinnableReference())
        {
            return GetLogicalDriveStrings((uint)lpBuffer.Length, (PWSTR)lpBufferLocal);
        }
    }

    /// <summary>
    /// Expands 8.3 short components of lpszShortPath into their long names in lpszLongPath, with
    /// the same needed-size-versus-length return rule. The two spans are separate, but the pinning
    /// order puts the output first.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetLongPathName(string lpszShortPath, [Optional] Span<char> lpszLongPath)
    {
        fixed (char* lpszLongPathLocal = &lpszLongPath.GetPinnableReference())
        {
            fixed (char* lpszShortPathLocal = lpszShortPath)
            {
                return GetLongPathName((PCWSTR)lpszShortPathLocal, (PWSTR)lpszLongPathLocal, (uint)lpszLongPath.Length);
            }
        }
    }

    /// <summary>
    /// Writes to Enabled whether the volume behind Handle creates short 8.3 names; the return value
    /// only reports whether the query itself succeeded.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL AreShortNamesEnabled(SafeHandle Handle, out BOOL Enabled)
    {
        bool HandleAddRefd = false;
        try
        {
            // Pins the BOOL out argument for the native write.
            fixed (BOOL* EnabledLocal = &Enabled)
            {
                if (Handle is not null)
                    Handle.DangerousAddRef(ref HandleAddRefd);
                else
                    throw new ArgumentNullException(nameof(Handle));

                return AreShortNamesEnabled((HANDLE)Handle.DangerousGetHandle(), EnabledLocal);
            }
        }
        finally
        {
            if (HandleAddRefd)
                Handle!.DangerousRelease();
        }
    }

    /// <summary>
    /// Converts lpszLongPath to its short 8.3 form in lpszShortPath. The result is the length on
    /// success, or the needed size including the null when the buffer is too small.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetShortPathName(string lpszLongPath, [Optional] Span<char> lpszShortPath)
    {
        fixed (char* lpszShortPathLocal = &lpszShortPath.GetPinnableReference())
        {
            fixed (char* lpszLongPathLocal = lpszLongPath)
            {
                return GetShortPathName((PCWSTR)lpszLongPathLocal, (PWSTR)lpszShortPathLocal, (uint)lpszShortPath.Length);
            }
        }
    }

    /// <summary>
    /// Builds a temporary file name in the directory lpPathName from up to three prefix characters
    /// plus a hexadecimal number. When uUnique is 0, a unique number is chosen and the file is
    /// created. Any other value is used as given and no file is created. The result is the number
    /// used. No buffer length is passed, so lpTempFileName must be large enough for the full path
    /// the native call writes (MAX_PATH chars).
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe uint GetTempFileName(string lpPathName, string lpPrefixString, uint uUnique, Span<char> lpTempFileName)
    {
        fixed (char* lpTempFileNameLocal = &lpTempFileName.GetPinnableReference())
        {
            fixed (char* lpPrefixStringLocal = lpPrefixString)
            {
                fixed (char* lpPathNameLocal = lpPathName)
                {
                    return GetTempFileName((PCWSTR)lpPathNameLocal, (PCWSTR)lpPrefixStringLocal, uUnique, (PWSTR)lpTempFileNameLocal);
                }
            }
        }
    }

    /// <summary>
    /// Reads the volume label, serial number, maximum component length, file system flags and file
    /// system name for the volume that holds the file. Either name span may be empty; it then pins
    /// to a null pointer with size 0, and that string is not returned.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetVolumeInformationByHandle(SafeHandle hFile, [Optional] Span<char> lpVolumeNameBuffer, out uint lpVolumeSerialNumber, out uint lpMaximumComponentLength, out uint lpFileSystemFlags, [Optional] Span<char> lpFileSystemNameBuffer)
    {
        bool hFileAddRefd = false;
        try
        {
            // Five pins are taken before the handle is referenced, so an ArgumentNullException is
            // thrown only after the pinning has been set up.
            fixed (char* lpFileSystemNameBufferLocal = &lpFileSystemNameBuffer.GetPinnableReference())
            {
                fixed (uint* lpFileSystemFlagsLocal = &lpFileSystemFlags)
                {
                    fixed (uint* lpMaximumComponentLengthLocal = &lpMaximumComponentLength)
                    {
                        fixed (uint* lpVolumeSerialNumberLocal = &lpVolumeSerialNumber)
                        {
                            fixed (char* lpVolumeNameBufferLocal = &lpVolumeNameBuffer.GetPinnableReference())
                            {
                                if (hFile is not null)
                                    hFile.DangerousAddRef(ref hFileAddRefd);
                                else
                                    throw new ArgumentNullException(nameof(hFile));

                                return GetVolumeInformationByHandle(
                                    (HANDLE)hFile.DangerousGetHandle(),
                                    (PWSTR)lpVolumeNameBufferLocal,
                                    (uint)lpVolumeNameBuffer.Length,
                                    lpVolumeSerialNumberLocal,
                                    lpMaximumComponentLengthLocal,
                                    lpFileSystemFlagsLocal,
                                    (PWSTR)lpFileSystemNameBufferLocal,
                                    (uint)lpFileSystemNameBuffer.Length);
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes null for the serial number, component length and flags, returning only the two name
    /// strings.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetVolumeInformationByHandle(SafeHandle hFile, [Optional] Span<char> lpVolumeNameBuffer, [Optional] Span<char> lpFileSystemNameBuffer)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (char* lpFileSystemNameBufferLocal = &lpFileSystemNameBuffer.GetPinnableReference())
            {
                fixed (char* lpVolumeNameBufferLocal = &lpVolumeNameBuffer.GetPinnableReference())
                {
                    if (hFile is not null)
                        hFile.DangerousAddRef(ref hFileAddRefd);
                    else
                        throw new ArgumentNullException(nameof(hFile));

                    return GetVolumeInformationByHandle(
                        (HANDLE)hFile.DangerousGetHandle(),
                        (PWSTR)lpVolumeNameBufferLocal,
                        (uint)lpVolumeNameBuffer.Length,
                        null,
                        null,
                        null,
                        (PWSTR)lpFileSystemNameBufferLocal,
                        (uint)lpFileSystemNameBuffer.Length);
                }
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Reads the same volume data as GetVolumeInformationByHandle, but by root path. A null
    /// lpRootPathName pins to a null pointer, which the native call takes as the root of the
    /// current directory's volume. A given root needs a trailing backslash, as in "C:\".
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL GetVolumeInformation([Optional] string lpRootPathName, [Optional] Span<char> lpVolumeNameBuffer, out uint lpVolumeSerialNumber, out uint lpMaximumComponentLength, out uint lpFileSystemFlags, [Optional] Span<char> lpFileSystemNameBuffer)
    {
        fixed (char* lpFileSystemNameBufferLocal = &lpFileSystemNameBuffer.GetPinnableReference())
        {
            fixed (uint* lpFileSystemFlagsLocal = &lpFileSystemFlags)
            {
                fixed (uint* lpMaximumComponentLengthLocal = &lpMaximumComponentLength)
                {
                    fixed (uint* lpVolumeSerialNumberLocal = &lpVolumeSerialNumber)
                    {
                        fixed (char* lpVolumeNameBufferLocal = &lpVolumeNameBuffer.GetPinnableReference())
                        {
                            // Pinning a null string with fixed yields a null pointer, which is
                            // what lets the optional root be omitted.
                            fixed (char* lpRootPathNameLocal = lpRootPathName)
                            {
                                return GetVolumeInformation(
                                    (PCWSTR)lpRootPathNameLocal,
                                    (PWSTR)lpVolumeNameBufferLocal,
                                    (uint)lpVolumeNameBuffer.Length,
                                    lpVolumeSerialNumberLocal,
                                    lpMaximumComponentLengthLocal,
                                    lpFileSystemFlagsLocal,
                                    (PWSTR)lpFileSystemNameBufferLocal,
                                    (uint)lpFileSystemNameBuffer.Length);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Has the same root-path rules as above, with null for the serial number, component length and
    /// flags outputs.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL GetVolumeInformation([Optional] string lpRootPathName, [Optional] Span<char> lpVolumeNameBuffer, [Optional] Span<char> lpFileSystemNameBuffer)
    {
        fixed (char* lpFileSystemNameBufferLocal = &lpFileSystemNameBuffer.GetPinnableReference())
        {
            fixed (char* lpVolumeNameBufferLocal = &lpVolumeNameBuffer.GetPinnableReference())
            {
                fixed (char* lpRootPathNameLocal = lpRootPathName)
                {
                    return GetVolumeInformation(
                        (PCWSTR)lpRootPathNameLocal,
                        (PWSTR)lpVolumeNameBufferLocal,
                        (uint)lpVolumeNameBuffer.Length,
                        null,
                        null,
                        null,
                        (PWSTR)lpFileSystemNameBufferLocal,
                        (uint)lpFileSystemNameBuffer.Length);
                }
            }
        }
    }

    /// <summary>
    /// Writes to lpszVolumePathName the mount point that holds lpszFileName, for example "C:\" for
    /// "C:\dir\a.txt". The span must hold the whole result plus its terminating null, and the BOOL
    /// result reports success.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL GetVolumePathName(string lpszFileName, Span<char> lpszVolumePathName)
    {
        fixed (char* lpszVolumePathNameLocal = &lpszVolumePathName.GetPinnableReference())
        {
            fixed (char* lpszFileNameLocal = lpszFileName)
            {
                return GetVolumePathName((PCWSTR)lpszFileNameLocal, (PWSTR)lpszVolumePathNameLocal, (uint)lpszVolumePathName.Length);
            }
        }
    }

    /// <summary>
    /// Converts a FILETIME expressed in local time to UTC, using the current time zone settings.
    /// The input is passed with in and pinned by address, so no copy is handed to the native call.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL LocalFileTimeToFileTime(in FILETIME lpLocalFileTime, out FILETIME lpFileTime)
    {
        fixed (FILETIME* lpFileTimeLocal = &lpFileTime)
        {
            fixed (FILETIME* lpLocalFileTimeLocal = &lpLocalFileTime)
            {
                return LocalFileTimeToFileTime(lpLocalFileTimeLocal, lpFileTimeLocal);
            }
        }
    }

    /// <summary>
    /// Locks a byte range, with both its 64-bit offset and its 64-bit length split into high and
    /// low 32-bit halves. Locking 6 GiB starting at 4 GiB gives an offset high of 1 and low of 0,
    /// and a length high of 1 and low of 0x80000000. Each lock is later released with the same
    /// range.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static BOOL LockFile(SafeHandle hFile, uint dwFileOffsetLow, uint dwFileOffsetHigh, uint nNumberOfBytesToLockLow, uint nNumberOfBytesToLockHigh)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            return LockFile((HANDLE)hFile.DangerousGetHandle(), dwFileOffsetLow, dwFileOffsetHigh, nNumberOfBytesToLockLow, nNumberOfBytesToLockHigh);
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Takes the start offset from the OffsetLow and OffsetHigh fields of lpOverlapped, not from
    /// parameters. The flags select an exclusive or shared lock and whether the call fails at once
    /// instead of waiting. The fixed pin covers only this call, so if the lock completes
    /// asynchronously the caller keeps the structure at a stable address until completion.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL LockFileEx(SafeHandle hFile, LOCK_FILE_FLAGS dwFlags, uint nNumberOfBytesToLockLow, uint nNumberOfBytesToLockHigh, ref NativeOverlapped lpOverlapped)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (NativeOverlapped* lpOverlappedLocal = &lpOverlapped)
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                // The fixed third argument fills the reserved parameter, which must be zero.
                return LockFileEx((HANDLE)hFile.DangerousGetHandle(), dwFlags, 0u, nNumberOfBytesToLockLow, nNumberOfBytesToLockHigh, lpOverlappedLocal);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Writes to lpTargetPath the target of an MS-DOS device name as a list of null-terminated
    /// strings, ending with an extra null. A null lpDeviceName instead lists all device names. The
    /// result is the chars stored, or 0 on failure, including when the buffer is too small; it does
    /// not report a needed size.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint QueryDosDevice([Optional] string lpDeviceName, [Optional] Span<char> lpTargetPath)
    {
        fixed (char* lpTargetPathLocal = &lpTargetPath.GetPinnableReference())
        {
            fixed (char* lpDeviceNameLocal = lpDeviceName)
            {
                return QueryDosDevice((PCWSTR)lpDeviceNameLocal, (PWSTR)lpTargetPathLocal, (uint)lpTargetPath.Length);
            }
        }
    }

    /// <summary>
    /// Reads up to lpBuffer.Length bytes into lpBuffer, with lpNumberOfBytesRead receiving the
    /// count. For an overlapped handle, the file offset comes from lpOverlapped, and the count may
    /// stay unset while the read is still pending.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL ReadFile(SafeHandle hFile, [Optional] Span<byte> lpBuffer, out uint lpNumberOfBytesRead, ref NativeOverlapped lpOverlapped)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (NativeOverlapped* lpOverlappedLocal = &lpOverlapped)
            {
                fixed (uint* lpNumberOfBytesReadLocal = &lpNumberOfBytesRead)
                {
                    // An empty buffer pins to a null pointer with length 0, which asks for a
                    // zero-byte read.
                    fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
                    {
                        if (hFile is not null)
                            hFile.DangerousAddRef(ref hFileAddRefd);
                        else
                            throw new ArgumentNullException(nameof(hFile));

                        return ReadFile((HANDLE)hFile.DangerousGetHandle(), lpBufferLocal, (uint)lpBuffer.Length, lpNumberOfBytesReadLocal, lpOverlappedLocal);
                    }
                }
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes null for both the byte count and the overlapped structure, so it suits handles opened
    /// for synchronous I/O. The number of bytes read is not reported.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL ReadFile(SafeHandle hFile, [Optional] Span<byte> lpBuffer)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                return ReadFile((HANDLE)hFile.DangerousGetHandle(), lpBufferLocal, (uint)lpBuffer.Length, null, null);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Starts an asynchronous read whose completion routine runs on this thread once the thread
    /// enters an alertable wait. lpOverlapped is taken as a raw pointer rather than pinned here,
    /// because it must stay valid after this method returns until the routine has run.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL ReadFileEx(SafeHandle hFile, [Optional] Span<byte> lpBuffer, NativeOverlapped* lpOverlapped, LPOVERLAPPED_COMPLETION_ROUTINE lpCompletionRoutine)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                return ReadFileEx((HANDLE)hFile.DangerousGetHandle(), lpBufferLocal, (uint)lpBuffer.Length, lpOverlapped, lpCompletionRoutine);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Reads into the buffers described by an array of FILE_SEGMENT_ELEMENT values. aSegmentArray
    /// refers to the first element, and the array is terminated by a null element. Each segment is
    /// one system page. The handle is opened for unbuffered, overlapped I/O, and
    /// nNumberOfBytesToRead is a multiple of the sector size.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL ReadFileScatter(SafeHandle hFile, in FILE_SEGMENT_ELEMENT aSegmentArray, uint nNumberOfBytesToRead, ref NativeOverlapped lpOverlapped)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (NativeOverlapped* lpOverlappedLocal = &lpOverlapped)
            {
                fixed (FILE_SEGMENT_ELEMENT* aSegmentArrayLocal = &aSegmentArray)
                {
                    if (hFile is not null)
                        hFile.DangerousAddRef(ref hFileAddRefd);
                    else
                        throw new ArgumentNullException(nameof(hFile));

                    // The null fourth argument fills a reserved parameter.
                    return ReadFileScatter((HANDLE)hFile.DangerousGetHandle(), aSegmentArrayLocal, nNumberOfBytesToRead, null, lpOverlappedLocal);
                }
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Deletes the directory at lpPathName; the native call succeeds only for an empty directory.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL RemoveDirectory(string lpPathName)
    {
        fixed (char* lpPathNameLocal = lpPathName)
        {
            return RemoveDirectory((PCWSTR)lpPathNameLocal);
        }
    }

    /// <summary>
    /// Moves the end of the file to the current file pointer, truncating or extending it. It is
    /// typically preceded by SetFilePointerEx, so the pointer sits where the new end should be.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static BOOL SetEndOfFile(SafeHandle hFile)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            return SetEndOfFile((HANDLE)hFile.DangerousGetHandle());
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Replaces all attributes of the file with dwFileAttributes, so flags not included are
    /// cleared.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL SetFileAttributes(string lpFileName, FILE_FLAGS_AND_ATTRIBUTES dwFileAttributes)
    {
        fixed (char* lpFileNameLocal = lpFileName)
        {
            return SetFileAttributes((PCWSTR)lpFileNameLocal, dwFileAttributes);
        }
    }

    /// <summary>
    /// lpFileInformation holds the raw bytes of the structure that FileInformationClass names. Its
    /// Length is passed as the structure size, so the span must be exactly that structure's size,
    /// such as 8 bytes for an end-of-file structure holding one 64-bit value.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL SetFileInformationByHandle(SafeHandle hFile, FILE_INFO_BY_HANDLE_CLASS FileInformationClass, ReadOnlySpan<byte> lpFileInformation)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (byte* lpFileInformationLocal = &lpFileInformation.GetPinnableReference())
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                return SetFileInformationByHandle((HANDLE)hFile.DangerousGetHandle(), FileInformationClass, lpFileInformationLocal, (uint)lpFileInformation.Length);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Moves the file pointer by a 64-bit signed distance, with lDistanceToMove as the low half and
    /// lpDistanceToMoveHigh as the high half. On return, lpDistanceToMoveHigh holds the high half
    /// of the new position, and the result is the low half. Seeking from the start to byte
    /// 5,000,000,000 uses 705,032,704 and 1. A result of 0xFFFFFFFF can be either failure or a
    /// valid low half, so callers check the last error.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe uint SetFilePointer(SafeHandle hFile, int lDistanceToMove, ref int lpDistanceToMoveHigh, SET_FILE_POINTER_MOVE_METHOD dwMoveMethod)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (int* lpDistanceToMoveHighLocal = &lpDistanceToMoveHigh)
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                return SetFilePointer((HANDLE)hFile.DangerousGetHandle(), lDistanceToMove, lpDistanceToMoveHighLocal, dwMoveMethod);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// With no high part, lDistanceToMove is a signed 32-bit move of at most about ±2 GiB, and the
    /// call fails if the new position does not fit in 32 bits.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint SetFilePointer(SafeHandle hFile, int lDistanceToMove, SET_FILE_POINTER_MOVE_METHOD dwMoveMethod)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            return SetFilePointer((HANDLE)hFile.DangerousGetHandle(), lDistanceToMove, null, dwMoveMethod);
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Moves the file pointer by a signed 64-bit distance relative to the start, current position
    /// or end, as selected by dwMoveMethod. lpNewFilePointer receives the resulting absolute
    /// position. A distance of 0 from the current position therefore reports where the pointer is.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe BOOL SetFilePointerEx(SafeHandle hFile, long liDistanceToMove, out long lpNewFilePointer, SET_FILE_POINTER_MOVE_METHOD dwMoveMethod)
    {
        bool hFileAddRefd = false;
        try
        {
            fixed (long* lpNewFilePointerLocal = &lpNewFilePointer)
            {
                if (hFile is not null)
                    hFile.DangerousAddRef(ref hFileAddRefd);
                else
                    throw new ArgumentNullException(nameof(hFile));

                return SetFilePointerEx((HANDLE)hFile.DangerousGetHandle(), liDistanceToMove, lpNewFilePointerLocal, dwMoveMethod);
            }
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes null for the new position, for callers that only need the move; the BOOL result still
    /// reports failure.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL SetFilePointerEx(SafeHandle hFile, long liDistanceToMove, SET_FILE_POINTER_MOVE_METHOD dwMoveMethod)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            return SetFilePointerEx((HANDLE)hFile.DangerousGetHandle(), liDistanceToMove, null, dwMoveMethod);
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }

    /// <summary>
    /// Sets the valid data length of the file, so space between the old and new valid lengths is
    /// not zero-filled. The native call requires the caller to hold the volume-management
    /// privilege. ValidDataLength must be greater than the current valid data length and no greater
    /// than the file size.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static BOOL SetFileValidData(SafeHandle hFile, long ValidDataLength)
    {
        bool hFileAddRefd = false;
        try
        {
            if (hFile is not null)
                hFile.DangerousAddRef(ref hFileAddRefd);
            else
                throw new ArgumentNullException(nameof(hFile));

            // The long is passed by value, so nothing needs to be pinned.
            return SetFileValidData((HANDLE)hFile.DangerousGetHandle(), ValidDataLength);
        }
        finally
        {
            if (hFileAddRefd)
                hFile!.DangerousRelease();
        }
    }
}
