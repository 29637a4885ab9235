/*
 * Lets managed callers use strings, spans, ref/out variables and SafeHandle objects with native
 * Windows calls for packaging, app policy, path search, volumes and the file system, instead of
 * raw pointers. Each wrapper pins its managed arguments with fixed and forwards them to the
 * pointer-based overload of the same name. It returns that call's result unchanged and does no
 * error translation. Wrappers that take a SafeHandle raise its reference count before the native
 * call and drop it in a finally block. Wrappers that return a SafeHandle create the empty handle
 * object first, make the native call, and then store the result in that object with
 * Marshal.InitHandle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Storage.FileSystem;

namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// Pins the package reference, the length and the buffer, then calls the pointer overload
        /// with null for its final pointer argument. bufferLength is read and written through its
        /// pinned pointer, so any value the native call writes back reaches the caller's variable.
        /// The span's own length is neither passed nor compared here: the native side sees only
        /// bufferLength, so callers should keep it no larger than buffer.Length.
        /// </summary>
        [SupportedOSPlatform("windows8.1")]
        internal static unsafe WIN32_ERROR GetPackageApplicationIds(in Windows.Win32.Storage.Packaging.Appx._PACKAGE_INFO_REFERENCE packageInfoReference, ref uint bufferLength, [Optional] Span<byte> buffer)
        {
            // Span.GetPinnableReference returns a null reference for an empty span, so fixed gives
            // a null pointer instead of throwing. For example, default(Span<byte>) gives
            // bufferLocal == null, which lets a caller pass no buffer with a length of 0.
            fixed (byte* bufferLocal = &buffer.GetPinnableReference())
            fixed (uint* bufferLengthLocal = &bufferLength)
            fixed (Windows.Win32.Storage.Packaging.Appx._PACKAGE_INFO_REFERENCE* packageInfoReferenceLocal = &packageInfoReference)
                return GetPackageApplicationIds(packageInfoReferenceLocal, bufferLengthLocal, bufferLocal, null);
        }

        /// <summary>
        /// OverloadResolutionPriority(1) makes the compiler choose this string/out form over the
        /// pointer form when both could bind. The out BOOL is pinned, so the native call writes
        /// directly into the caller's variable. The HRESULT is returned as is and is not checked
        /// here.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT CheckIsMSIXPackage(string packageFullName, out Windows.Win32.Foundation.BOOL isMSIXPackage)
        {
            fixed (Windows.Win32.Foundation.BOOL* isMSIXPackageLocal = &isMSIXPackage)
            fixed (char* packageFullNameLocal = packageFullName)
                return CheckIsMSIXPackage(packageFullNameLocal, isMSIXPackageLocal);
        }

        /// <summary>
        /// Reads one app-policy value for a process token. The SafeHandle is borrowed, not taken
        /// over. Its reference count is raised for the length of the native call, so another thread
        /// closing it cannot free the underlying token mid-call. The count is dropped again in
        /// finally.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetLifecycleManagement(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyLifecycleManagement policy)
        {
            // DangerousAddRef sets this to true only once the count has really been raised. The
            // finally block relies on it, so a null handle or a failed AddRef never leads to an
            // unmatched DangerousRelease.
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyLifecycleManagement* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    // The null check is inside the try. A null processToken therefore throws
                    // ArgumentNullException with the flag still false, and finally does nothing.
                    if (processToken is not null)
                    {
                        // DangerousAddRef throws ObjectDisposedException if the handle is already
                        // closed; the flag then stays false and no release follows.
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    // policyLocal points at the caller's out variable, so the enum value is
                    // written in place. The WIN32_ERROR is passed back without inspection.
                    return AppPolicyGetLifecycleManagement(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                // Releases only the reference this method added, leaving the caller's own hold on
                // processToken as it was.
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Uses the same borrow, call and release sequence as AppPolicyGetLifecycleManagement. The
        /// only difference is the enum type written through the pinned out pointer.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetWindowingModel(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyWindowingModel policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyWindowingModel* policyLocal = &policy)
                {
                    // Declared without a value; both branches below either assign it or throw, so
                    // the compiler accepts its use in the call.
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetWindowingModel(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Follows the same borrow-and-release steps, writing an
        /// AppPolicyMediaFoundationCodecLoading value into the caller's variable.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetMediaFoundationCodecLoading(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyMediaFoundationCodecLoading policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyMediaFoundationCodecLoading* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetMediaFoundationCodecLoading(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Same token-borrowing wrapper, for the AppPolicyClrCompat value. The pinned out pointer
        /// is taken before the null check, which is harmless because an exception simply leaves the
        /// out value unused.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetClrCompat(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyClrCompat policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyClrCompat* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetClrCompat(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Same token-borrowing wrapper, returning an AppPolicyThreadInitializationType through the
        /// pinned out argument.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetThreadInitializationType(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyThreadInitializationType policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyThreadInitializationType* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetThreadInitializationType(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Same token-borrowing wrapper, returning an AppPolicyShowDeveloperDiagnostic through the
        /// pinned out argument.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetShowDeveloperDiagnostic(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyShowDeveloperDiagnostic policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyShowDeveloperDiagnostic* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetShowDeveloperDiagnostic(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Same token-borrowing wrapper, returning an AppPolicyProcessTerminationMethod through the
        /// pinned out argument.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetProcessTerminationMethod(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyProcessTerminationMethod policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyProcessTerminationMethod* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetProcessTerminationMethod(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// Same token-borrowing wrapper, for AppPolicyCreateFileAccess. As in each wrapper of this
        /// group, a null token is rejected before any native call instead of being passed on as a
        /// zero handle.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe WIN32_ERROR AppPolicyGetCreateFileAccess(SafeHandle processToken, out Windows.Win32.Storage.Packaging.Appx.AppPolicyCreateFileAccess policy)
        {
            bool processTokenLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.Packaging.Appx.AppPolicyCreateFileAccess* policyLocal = &policy)
                {
                    HANDLE processTokenLocal;
                    if (processToken is not null)
                    {
                        processToken.DangerousAddRef(ref processTokenLocal_addRef);
                        processTokenLocal = (HANDLE)processToken.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(processToken));

                    return AppPolicyGetCreateFileAccess(processTokenLocal, policyLocal);
                }
            }
            finally
            {
                if (processTokenLocal_addRef)
                    processToken.DangerousRelease();
            }
        }

        /// <summary>
        /// packageFamilyName is optional; a null string pins to a null pointer and is passed on as
        /// such. The new context is written into the caller's out variable as a plain struct, not a
        /// SafeHandle, so nothing here ever releases it.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT CreatePackageVirtualizationContext([Optional] string packageFamilyName, out Windows.Win32.Storage.Packaging.Appx.PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE context)
        {
            fixed (Windows.Win32.Storage.Packaging.Appx.PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE* contextLocal = &context)
            fixed (char* packageFamilyNameLocal = packageFamilyName)
                return CreatePackageVirtualizationContext(packageFamilyNameLocal, contextLocal);
        }

        /// <summary>
        /// Takes the context by value and pins only the cookie, which the native call writes into
        /// the caller's nuint. The cookie comes back as a plain number that this wrapper does not
        /// track.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT ActivatePackageVirtualizationContext(Windows.Win32.Storage.Packaging.Appx.PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE context, out nuint cookie)
        {
            fixed (nuint* cookieLocal = &cookie)
                return ActivatePackageVirtualizationContext(context, cookieLocal);
        }

        /// <summary>
        /// The source context is passed by value. The duplicate is written through the pinned out
        /// pointer and, like the source, is a plain struct that this wrapper never releases.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT DuplicatePackageVirtualizationContext(Windows.Win32.Storage.Packaging.Appx.PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE sourceContext, out Windows.Win32.Storage.Packaging.Appx.PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE destContext)
        {
            fixed (Windows.Win32.Storage.Packaging.Appx.PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE* destContextLocal = &destContext)
                return DuplicatePackageVirtualizationContext(sourceContext, destContextLocal);
        }

        /// <summary>
        /// Pinning &amp;processes gives a HANDLE**, so the native call can store the address of an
        /// array it supplies. The caller gets that raw pointer and the count exactly as written,
        /// with no copy into managed memory and no freeing here.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT GetProcessesInVirtualizationContext(string packageFamilyName, out uint count, out HANDLE* processes)
        {
            fixed (HANDLE** processesLocal = &processes)
            fixed (uint* countLocal = &count)
            fixed (char* packageFamilyNameLocal = packageFamilyName)
                return GetProcessesInVirtualizationContext(packageFamilyNameLocal, countLocal, processesLocal);
        }

        /// <summary>
        /// Like GetPackageApplicationIds, bufferLength is updated in place. The count is also
        /// pinned, so both values reach the caller after the call.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT GetCurrentPackageInfo3(uint flags, Windows.Win32.Storage.Packaging.Appx.PackageInfo3Type packageInfoType, ref uint bufferLength, [Optional] Span<byte> buffer, out uint count)
        {
            fixed (uint* countLocal = &count)
            fixed (byte* bufferLocal = &buffer.GetPinnableReference())
            fixed (uint* bufferLengthLocal = &bufferLength)
                return GetCurrentPackageInfo3(flags, packageInfoType, bufferLengthLocal, bufferLocal, countLocal);
        }

        /// <summary>
        /// Same as the overload above but passes null for the count pointer. Calling without an out
        /// count argument selects this form, since only it matches four arguments.
        /// </summary>
        internal static unsafe HRESULT GetCurrentPackageInfo3(uint flags, Windows.Win32.Storage.Packaging.Appx.PackageInfo3Type packageInfoType, ref uint bufferLength, [Optional] Span<byte> buffer)
        {
            fixed (byte* bufferLocal = &buffer.GetPinnableReference())
            fixed (uint* bufferLengthLocal = &bufferLength)
                return GetCurrentPackageInfo3(flags, packageInfoType, bufferLengthLocal, bufferLocal, null);
        }

        /// <summary>
        /// Passes the buffer size as lpBuffer.Length in characters, taken from the span; for
        /// example, a 260-char span passes 260. lpFilePart is pinned and receives a raw PWSTR that
        /// is not converted to a string. The uint result is returned unchanged.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint SearchPath([Optional] string lpPath, string lpFileName, [Optional] string lpExtension, [Optional] Span<char> lpBuffer, out PWSTR lpFilePart)
        {
            // An empty or default span pins to a null pointer and passes a length of 0, so the
            // call can be made without any buffer. Optional strings left null likewise become null
            // pointers.
            fixed (PWSTR* lpFilePartLocal = &lpFilePart)
            fixed (char* lpBufferLocal = &lpBuffer.GetPinnableReference())
            fixed (char* lpExtensionLocal = lpExtension)
            fixed (char* lpFileNameLocal = lpFileName)
            fixed (char* lpPathLocal = lpPath)
                return SearchPath(lpPathLocal, lpFileNameLocal, lpExtensionLocal, (uint)lpBuffer.Length, lpBufferLocal, lpFilePartLocal);
        }

        /// <summary>
        /// Identical to the overload above except that null is passed for the file-part pointer, so
        /// no PWSTR is produced.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint SearchPath([Optional] string lpPath, string lpFileName, [Optional] string lpExtension, [Optional] Span<char> lpBuffer)
        {
            fixed (char* lpBufferLocal = &lpBuffer.GetPinnableReference())
            fixed (char* lpExtensionLocal = lpExtension)
            fixed (char* lpFileNameLocal = lpFileName)
            fixed (char* lpPathLocal = lpPath)
                return SearchPath(lpPathLocal, lpFileNameLocal, lpExtensionLocal, (uint)lpBuffer.Length, lpBufferLocal, null);
        }

        /// <summary>
        /// Both FILETIME arguments are taken by in reference and pinned, so neither struct is
        /// copied. The int from the native comparison is returned as is.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe int CompareFileTime(in global::System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime1, in global::System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime2)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* lpFileTime2Local = &lpFileTime2)
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* lpFileTime1Local = &lpFileTime1)
                return CompareFileTime(lpFileTime1Local, lpFileTime2Local);
        }

        /// <summary>
        /// lpTargetPath may be null and is then passed as a null pointer. lpDeviceName is not
        /// checked here, so a null string would also reach the native call as a null pointer.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL DefineDosDevice(Windows.Win32.Storage.FileSystem.DEFINE_DOS_DEVICE_FLAGS dwFlags, string lpDeviceName, [Optional] string lpTargetPath)
        {
            fixed (char* lpTargetPathLocal = lpTargetPath)
            fixed (char* lpDeviceNameLocal = lpDeviceName)
                return DefineDosDevice(dwFlags, lpDeviceNameLocal, lpTargetPathLocal);
        }

        /// <summary>
        /// Pins the path and forwards it. Only the BOOL comes back; any error code must be fetched
        /// by the caller.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL DeleteFile(string lpFileName)
        {
            fixed (char* lpFileNameLocal = lpFileName)
                return DeleteFile(lpFileNameLocal);
        }

        /// <summary>
        /// Pins the mount-point path and forwards it, returning the native BOOL unchanged.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL DeleteVolumeMountPoint(string lpszVolumeMountPoint)
        {
            fixed (char* lpszVolumeMountPointLocal = lpszVolumeMountPoint)
                return DeleteVolumeMountPoint(lpszVolumeMountPointLocal);
        }

        /// <summary>
        /// The input time is pinned by in reference and the converted value is written straight
        /// into the caller's out FILETIME.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL FileTimeToLocalFileTime(in global::System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpLocalFileTime)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* lpLocalFileTimeLocal = &lpLocalFileTime)
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* lpFileTimeLocal = &lpFileTime)
                return FileTimeToLocalFileTime(lpFileTimeLocal, lpLocalFileTimeLocal);
        }

        /// <summary>
        /// Borrows the SafeHandle for the call with the same flag-and-finally steps as the
        /// AppPolicy wrappers. No unsafe modifier is needed because the only argument is a handle
        /// passed by value.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL FindCloseChangeNotification(SafeHandle hChangeHandle)
        {
            bool hChangeHandleLocal_addRef = false;
            try
            {
                HANDLE hChangeHandleLocal;
                if (hChangeHandle is not null)
                {
                    hChangeHandle.DangerousAddRef(ref hChangeHandleLocal_addRef);
                    hChangeHandleLocal = (HANDLE)hChangeHandle.DangerousGetHandle();
                }
                else
                    throw new ArgumentNullException(nameof(hChangeHandle));

                return FindCloseChangeNotification(hChangeHandleLocal);
            }
            finally
            {
                if (hChangeHandleLocal_addRef)
                    hChangeHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// The SafeHandle object is built before the native call. If allocating it fails, nothing
        /// native has been opened yet. Once the call returns, the value is stored with no further
        /// step that could throw and lose it.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe FindCloseChangeNotificationSafeHandle FindFirstChangeNotification(string lpPathName, Windows.Win32.Foundation.BOOL bWatchSubtree, Windows.Win32.Storage.FileSystem.FILE_NOTIFY_CHANGE dwNotifyFilter)
        {
            fixed (char* lpPathNameLocal = lpPathName)
            {
                // Starts as handle 0 with ownsHandle true, so the object will release whatever
                // value InitHandle later puts in it.
                var __result = new FindCloseChangeNotificationSafeHandle((nint)0, true);
                HANDLE __invokeResult = FindFirstChangeNotification(lpPathNameLocal, bWatchSubtree, dwNotifyFilter);
                // Stores whatever the native call returned, including a failure value, so callers
                // must check the returned object before using it.
                Marshal.InitHandle(__result, (nint)__invokeResult);
                return __result;
            }
        }

        /// <summary>
        /// Uses the same create, call and InitHandle order as FindFirstChangeNotification. The
        /// first match's data goes straight into the caller's out WIN32_FIND_DATAW through the
        /// pinned pointer.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe FindCloseSafeHandle FindFirstFile(string lpFileName, out Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW lpFindFileData)
        {
            fixed (Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW* lpFindFileDataLocal = &lpFindFileData)
            fixed (char* lpFileNameLocal = lpFileName)
            {
                var __result = new FindCloseSafeHandle((nint)0, true);
                HANDLE __invokeResult = FindFirstFile(lpFileNameLocal, lpFindFileDataLocal);
                Marshal.InitHandle(__result, (nint)__invokeResult);
                return __result;
            }
        }

        /// <summary>
        /// lpFindFileData is a raw pointer that the caller supplies and the wrapper passes through
        /// unchecked. Null is passed for the native argument between fSearchOp and
        /// dwAdditionalFlags. The handle is built in the same create-then-InitHandle order.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe FindCloseSafeHandle FindFirstFileEx(string lpFileName, Windows.Win32.Storage.FileSystem.FINDEX_INFO_LEVELS fInfoLevelId, void* lpFindFileData, Windows.Win32.Storage.FileSystem.FINDEX_SEARCH_OPS fSearchOp, Windows.Win32.Storage.FileSystem.FIND_FIRST_EX_FLAGS dwAdditionalFlags)
        {
            fixed (char* lpFileNameLocal = lpFileName)
            {
                var __result = new FindCloseSafeHandle((nint)0, true);
                HANDLE __invokeResult = FindFirstFileEx(lpFileNameLocal, fInfoLevelId, lpFindFileData, fSearchOp, null, dwAdditionalFlags);
                Marshal.InitHandle(__result, (nint)__invokeResult);
                return __result;
            }
        }

        /// <summary>
        /// Borrows the volume-search SafeHandle only for the length of the call, with the usual
        /// flag-and-finally release.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL FindVolumeClose(SafeHandle hFindVolume)
        {
            bool hFindVolumeLocal_addRef = false;
            try
            {
                HANDLE hFindVolumeLocal;
                if (hFindVolume is not null)
                {
                    hFindVolume.DangerousAddRef(ref hFindVolumeLocal_addRef);
                    hFindVolumeLocal = (HANDLE)hFindVolume.DangerousGetHandle();
                }
                else
                    throw new ArgumentNullException(nameof(hFindVolume));

                return FindVolumeClose(hFindVolumeLocal);
            }
            finally
            {
                if (hFindVolumeLocal_addRef)
                    hFindVolume.DangerousRelease();
            }
        }

        /// <summary>
        /// The name buffer's capacity is the span length in characters; for example, a 50-char span
        /// passes 50. The handle is built in the same create-then-InitHandle order used above.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe FindVolumeCloseSafeHandle FindFirstVolume(Span<char> lpszVolumeName)
        {
            fixed (char* lpszVolumeNameLocal = &lpszVolumeName.GetPinnableReference())
            {
                var __result = new FindVolumeCloseSafeHandle((nint)0, true);
                HANDLE __invokeResult = FindFirstVolume(lpszVolumeNameLocal, (uint)lpszVolumeName.Length);
                Marshal.InitHandle(__result, (nint)__invokeResult);
                return __result;
            }
        }

        /// <summary>
        /// Same borrow-and-release pattern, forwarding the change-notification handle by value.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL FindNextChangeNotification(SafeHandle hChangeHandle)
        {
            bool hChangeHandleLocal_addRef = false;
            try
            {
                HANDLE hChangeHandleLocal;
                if (hChangeHandle is not null)
                {
                    hChangeHandle.DangerousAddRef(ref hChangeHandleLocal_addRef);
                    hChangeHandleLocal = (HANDLE)hChangeHandle.DangerousGetHandle();
                }
                else
                    throw new ArgumentNullException(nameof(hChangeHandle));

                return FindNextChangeNotification(hChangeHandleLocal);
            }
            finally
            {
                if (hChangeHandleLocal_addRef)
                    hChangeHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Combines both patterns: it borrows the search SafeHandle and pins the out
        /// WIN32_FIND_DATAW, so the next entry is written in place.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL FindNextFile(SafeHandle hFindFile, out Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW lpFindFileData)
        {
            bool hFindFileLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.FileSystem.WIN32_FIND_DATAW* lpFindFileDataLocal = &lpFindFileData)
                {
                    HANDLE hFindFileLocal;
                    if (hFindFile is not null)
                    {
                        hFindFile.DangerousAddRef(ref hFindFileLocal_addRef);
                        hFindFileLocal = (HANDLE)hFindFile.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(hFindFile));

                    return FindNextFile(hFindFileLocal, lpFindFileDataLocal);
                }
            }
            finally
            {
                if (hFindFileLocal_addRef)
                    hFindFile.DangerousRelease();
            }
        }

        /// <summary>
        /// Unlike the other handle wrappers, this takes a raw HANDLE, not a SafeHandle, so no
        /// reference counting happens. A caller holding the FindVolumeCloseSafeHandle from
        /// FindFirstVolume must keep it open across this call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe Windows.Win32.Foundation.BOOL FindNextVolume(Windows.Win32.Foundation.HANDLE hFindVolume, Span<char> lpszVolumeName)
        {
            fixed (char* lpszVolumeNameLocal = &lpszVolumeName.GetPinnableReference())
                return FindNextVolume(hFindVolume, lpszVolumeNameLocal, (uint)lpszVolumeName.Length);
        }

        /// <summary>
        /// Borrows the file SafeHandle for the call and releases it in finally; no pointers are
        /// pinned.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL FlushFileBuffers(SafeHandle hFile)
        {
            bool hFileLocal_addRef = false;
            try
            {
                HANDLE hFileLocal;
                if (hFile is not null)
                {
                    hFile.DangerousAddRef(ref hFileLocal_addRef);
                    hFileLocal = (HANDLE)hFile.DangerousGetHandle();
                }
                else
                    throw new ArgumentNullException(nameof(hFile));

                return FlushFileBuffers(hFileLocal);
            }
            finally
            {
                if (hFileLocal_addRef)
                    hFile.DangerousRelease();
            }
        }

        /// <summary>
        /// Pins the four out uints so the native call fills the caller's variables directly. A null
        /// lpRootPathName is passed as a null pointer.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL GetDiskFreeSpace([Optional] string lpRootPathName, out uint lpSectorsPerCluster, out uint lpBytesPerSector, out uint lpNumberOfFreeClusters, out uint lpTotalNumberOfClusters)
        {
            fixed (uint* lpTotalNumberOfClustersLocal = &lpTotalNumberOfClusters)
            fixed (uint* lpNumberOfFreeClustersLocal = &lpNumberOfFreeClusters)
            fixed (uint* lpBytesPerSectorLocal = &lpBytesPerSector)
            fixed (uint* lpSectorsPerClusterLocal = &lpSectorsPerCluster)
            fixed (char* lpRootPathNameLocal = lpRootPathName)
                return GetDiskFreeSpace(lpRootPathNameLocal, lpSectorsPerClusterLocal, lpBytesPerSectorLocal, lpNumberOfFreeClustersLocal, lpTotalNumberOfClustersLocal);
        }

        /// <summary>
        /// Passes null for all four output pointers, so the caller learns only the BOOL result.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe Windows.Win32.Foundation.BOOL GetDiskFreeSpace([Optional] string lpRootPathName)
        {
            fixed (char* lpRootPathNameLocal = lpRootPathName)
                return GetDiskFreeSpace(lpRootPathNameLocal, null, null, null, null);
        }

        /// <summary>
        /// The three 64-bit byte counts are pinned and written in place. A null lpDirectoryName
        /// becomes a null pointer.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL GetDiskFreeSpaceEx([Optional] string lpDirectoryName, out ulong lpFreeBytesAvailableToCaller, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes)
        {
            fixed (ulong* lpTotalNumberOfFreeBytesLocal = &lpTotalNumberOfFreeBytes)
            fixed (ulong* lpTotalNumberOfBytesLocal = &lpTotalNumberOfBytes)
            fixed (ulong* lpFreeBytesAvailableToCallerLocal = &lpFreeBytesAvailableToCaller)
            fixed (char* lpDirectoryNameLocal = lpDirectoryName)
                return GetDiskFreeSpaceEx(lpDirectoryNameLocal, lpFreeBytesAvailableToCallerLocal, lpTotalNumberOfBytesLocal, lpTotalNumberOfFreeBytesLocal);
        }

        /// <summary>
        /// Passes null for all three output pointers, so only the BOOL result comes back.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe Windows.Win32.Foundation.BOOL GetDiskFreeSpaceEx([Optional] string lpDirectoryName)
        {
            fixed (char* lpDirectoryNameLocal = lpDirectoryName)
                return GetDiskFreeSpaceEx(lpDirectoryNameLocal, null, null, null);
        }

        /// <summary>
        /// Writes the DISK_SPACE_INFORMATION struct into the caller's out variable and returns the
        /// HRESULT unchanged. Unlike its neighbours, it carries no SupportedOSPlatform attribute.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT GetDiskSpaceInformation([Optional] string rootPath, out Windows.Win32.Storage.FileSystem.DISK_SPACE_INFORMATION diskSpaceInfo)
        {
            fixed (Windows.Win32.Storage.FileSystem.DISK_SPACE_INFORMATION* diskSpaceInfoLocal = &diskSpaceInfo)
            fixed (char* rootPathLocal = rootPath)
                return GetDiskSpaceInformation(rootPathLocal, diskSpaceInfoLocal);
        }

        /// <summary>
        /// Returns the native uint as is, not converted to any enum. A null path is passed as a
        /// null pointer.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint GetDriveType([Optional] string lpRootPathName)
        {
            fixed (char* lpRootPathNameLocal = lpRootPathName)
                return GetDriveType(lpRootPathNameLocal);
        }

        /// <summary>
        /// Returns the attribute bits as a raw uint, not converted to a flags enum, so callers test
        /// the bits themselves.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint GetFileAttributes(string lpFileName)
        {
            fixed (char* lpFileNameLocal = lpFileName)
                return GetFileAttributes(lpFileNameLocal);
        }

        /// <summary>
        /// Only the file name is pinned. lpFileInformation is passed through as a raw pointer that
        /// the caller must size for fInfoLevelId.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL GetFileAttributesEx(string lpFileName, Windows.Win32.Storage.FileSystem.GET_FILEEX_INFO_LEVELS fInfoLevelId, void* lpFileInformation)
        {
            fixed (char* lpFileNameLocal = lpFileName)
                return GetFileAttributesEx(lpFileNameLocal, fInfoLevelId, lpFileInformation);
        }

        /// <summary>
        /// Borrows the file SafeHandle and pins the out BY_HANDLE_FILE_INFORMATION, so the native
        /// call fills the caller's struct directly.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL GetFileInformationByHandle(SafeHandle hFile, out Windows.Win32.Storage.FileSystem.BY_HANDLE_FILE_INFORMATION lpFileInformation)
        {
            bool hFileLocal_addRef = false;
            try
            {
                fixed (Windows.Win32.Storage.FileSystem.BY_HANDLE_FILE_INFORMATION* lpFileInformationLocal = &lpFileInformation)
                {
                    HANDLE hFileLocal;
                    if (hFile is not null)
                    {
                        hFile.DangerousAddRef(ref hFileLocal_addRef);
                        hFileLocal = (HANDLE)hFile.DangerousGetHandle();
                    }
                    else
                        throw new ArgumentNullException(nameof(hFile));

                    return GetFileInformationByHandle(hFileLocal, lpFileInformationLocal);
                }
            }
            finally
            {
                if (hFileLocal_addRef)
                    hFile.DangerousRelease();
            }
        }
    }
}
