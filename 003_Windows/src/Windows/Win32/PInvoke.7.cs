/*
 * Forwards Win32 process-status, named-pipe, application restart and recovery, and system time and
 * information calls through overloads that take SafeHandle, Span, string and out/ref/in arguments.
 * Each overload turns these into raw handles, pointers and lengths, then calls the overload of the
 * same name that takes those native types. Every SafeHandle is held with DangerousAddRef for the
 * whole native call and released in a finally block. A required handle that is null throws
 * ArgumentNullException; an optional one becomes a zero handle. Spans and by-reference structs are
 * pinned with fixed. The methods share no state and need no call order.
 */
namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// Puts the client session id of the pipe into ClientSessionId. The native BOOL comes back
        /// unchanged, so a native failure shows only in the return value; the one exception thrown
        /// here is for a null Pipe. OverloadResolutionPriority(1) makes the compiler prefer this
        /// overload when another one fits the same call equally well.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeClientSessionId(global::System.Runtime.InteropServices.SafeHandle Pipe, out uint ClientSessionId)
        {
            // DangerousAddRef sets this flag to true only after it has raised the handle's
            // reference count. A null Pipe throws before that happens, so the flag stays false and
            // the finally block skips the release.
            bool addRef = false;

            try
            {
                // Pinning the out parameter gives the native call a uint* that stays valid for the
                // whole call, even when ClientSessionId is a field of a heap object that the
                // garbage collector could otherwise move.
                fixed (uint* pClientSessionId = &ClientSessionId)
                {
                    global::Windows.Win32.Foundation.HANDLE __Pipe_local;
                    if (Pipe is not null)
                    {
                        // Raising the count stops the SafeHandle from closing its OS handle while
                        // native code holds the raw value, even if another thread disposes it
                        // during the call.
                        Pipe.DangerousAddRef(ref addRef);
                        // The raw value is read only after the AddRef, so it cannot refer to a
                        // handle that has already been closed and reused.
                        __Pipe_local = (global::Windows.Win32.Foundation.HANDLE)Pipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(Pipe));
                    }

                    // The native call writes the session id straight into ClientSessionId through
                    // the pinned pointer, so nothing is copied back afterward.
                    var __result = GetNamedPipeClientSessionId(
                        __Pipe_local,
                        pClientSessionId);

                    return __result;
                }
            }
            finally
            {
                // This runs whether the native call returns or throws, so every successful AddRef
                // has exactly one matching release.
                if (addRef)
                    Pipe.DangerousRelease();
            }
        }

        /// <summary>
        /// Same pattern as the client session id wrapper. The id of the pipe's server process goes
        /// into ServerProcessId, and the native BOOL is passed back as is.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeServerProcessId(global::System.Runtime.InteropServices.SafeHandle Pipe, out uint ServerProcessId)
        {
            bool addRef = false;

            try
            {
                fixed (uint* pServerProcessId = &ServerProcessId)
                {
                    global::Windows.Win32.Foundation.HANDLE __Pipe_local;
                    if (Pipe is not null)
                    {
                        // Holds the pipe handle open until the finally block releases it.
                        Pipe.DangerousAddRef(ref addRef);
                        __Pipe_local = (global::Windows.Win32.Foundation.HANDLE)Pipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(Pipe));
                    }

                    // ServerProcessId is filled through the pinned pointer.
                    var __result = GetNamedPipeServerProcessId(
                        __Pipe_local,
                        pServerProcessId);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    Pipe.DangerousRelease();
            }
        }

        /// <summary>
        /// Same pattern again, here reading the server's session id into ServerSessionId.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeServerSessionId(global::System.Runtime.InteropServices.SafeHandle Pipe, out uint ServerSessionId)
        {
            bool addRef = false;

            try
            {
                fixed (uint* pServerSessionId = &ServerSessionId)
                {
                    global::Windows.Win32.Foundation.HANDLE __Pipe_local;
                    if (Pipe is not null)
                    {
                        // The reference count is released in the finally block below, after the
                        // native call has returned.
                        Pipe.DangerousAddRef(ref addRef);
                        __Pipe_local = (global::Windows.Win32.Foundation.HANDLE)Pipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(Pipe));
                    }

                    var __result = GetNamedPipeServerSessionId(
                        __Pipe_local,
                        pServerSessionId);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    Pipe.DangerousRelease();
            }
        }

        /// <summary>
        /// Takes a byte span, so the length passed is a byte count, not a count of process ids. For
        /// example, a 4096-byte span passes 4096 and has room for 1024 four-byte ids. An empty span
        /// pins to a null pointer with length 0. There is no SafeHandle here, so no try/finally is
        /// needed.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32EnumProcesses(global::System.Span<byte> lpidProcess, out uint lpcbNeeded)
        {
            // Both fixed statements pin before the call, and both pointers stay valid until the
            // block ends.
            fixed (uint* __lpcbNeeded_local = &lpcbNeeded)
            fixed (byte* __lpidProcess_local = &lpidProcess.GetPinnableReference())
            {
                // The byte pointer is reinterpreted as uint*, so only whole four-byte entries of
                // the span hold meaningful ids. lpcbNeeded receives its byte count through its own
                // pinned pointer.
                var __result = K32EnumProcesses(
                    (uint*)__lpidProcess_local,
                    (uint)lpidProcess.Length,
                    __lpcbNeeded_local);

                return __result;
            }
        }

        /// <summary>
        /// Enumerates modules of hProcess into a byte span seen as an HMODULE array. The length
        /// argument is the span's byte count, not a number of module entries.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32EnumProcessModules(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<byte> lphModule, out uint lpcbNeeded)
        {
            bool addRef = false;

            try
            {
                fixed (uint* __lpcbNeeded_local = &lpcbNeeded)
                fixed (byte* __lphModule_local = &lphModule.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    // The byte pointer is cast to HMODULE*, and the byte length is passed
                    // alongside it as the size of the buffer.
                    var __result = K32EnumProcessModules(
                        __hProcess_local,
                        (global::Windows.Win32.Foundation.HMODULE*)__lphModule_local,
                        (uint)lphModule.Length,
                        __lpcbNeeded_local);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Single-module form. It wraps lphModule in a one-element span and views it as bytes, so
        /// the native call sees a buffer exactly the size of one HMODULE. Comparing lpcbNeeded with
        /// that size shows whether the process has more modules than fit.
        /// </summary>
        internal static global::Windows.Win32.Foundation.BOOL K32EnumProcessModules(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.Foundation.HMODULE lphModule, out uint lpcbNeeded)
        {
            // C# does not allow a ref to an out parameter before it is assigned. Setting it to
            // default makes new Span(ref lphModule) legal and leaves a zero handle if the call
            // writes nothing.
            lphModule = default;

            return K32EnumProcessModules(
                hProcess    /* PInvoke parameter: HANDLE::hProcess */,
                global::System.Runtime.InteropServices.MemoryMarshal.AsBytes(new global::System.Span<global::Windows.Win32.Foundation.HMODULE>(ref lphModule))    /* PInvoke parameter: HMODULE*::lphModule */,
                out lpcbNeeded    /* PInvoke parameter: uint*::lpcbNeeded */);
        }

        /// <summary>
        /// Same as K32EnumProcessModules with one more argument: dwFilterFlag is passed through
        /// unchanged.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32EnumProcessModulesEx(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<byte> lphModule, out uint lpcbNeeded, uint dwFilterFlag)
        {
            bool addRef = false;

            try
            {
                fixed (uint* __lpcbNeeded_local = &lpcbNeeded)
                fixed (byte* __lphModule_local = &lphModule.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    // The byte span becomes an HMODULE* with its byte length, the same way as in
                    // the plain enumeration.
                    var __result = K32EnumProcessModulesEx(
                        __hProcess_local,
                        (global::Windows.Win32.Foundation.HMODULE*)__lphModule_local,
                        (uint)lphModule.Length,
                        __lpcbNeeded_local,
                        dwFilterFlag);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// One-entry Ex form. It builds the byte view of lphModule the same way as the plain
        /// single-module overload.
        /// </summary>
        internal static global::Windows.Win32.Foundation.BOOL K32EnumProcessModulesEx(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.Foundation.HMODULE lphModule, out uint lpcbNeeded, uint dwFilterFlag)
        {
            lphModule = default;

            return K32EnumProcessModulesEx(
                hProcess    /* PInvoke parameter: HANDLE::hProcess */,
                global::System.Runtime.InteropServices.MemoryMarshal.AsBytes(new global::System.Span<global::Windows.Win32.Foundation.HMODULE>(ref lphModule))    /* PInvoke parameter: HMODULE*::lphModule */,
                out lpcbNeeded    /* PInvoke parameter: uint*::lpcbNeeded */,
                dwFilterFlag    /* PInvoke parameter: uint::dwFilterFlag */);
        }

        /// <summary>
        /// Takes two SafeHandles, each with its own AddRef flag. hModule is optional and becomes a
        /// zero HMODULE when null. The length passed is in chars: a 260-char span passes 260. The
        /// native uint result is returned as is.
        /// </summary>
        internal static unsafe uint K32GetModuleBaseName(global::System.Runtime.InteropServices.SafeHandle hProcess, [global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::System.Span<char> lpBaseName)
        {
            bool addRef = false;
            // With a separate flag per handle, each handle is released only if its own AddRef
            // succeeded.
            bool addRef_1 = false;

            try
            {
                fixed (char* __lpBaseName_local = &lpBaseName.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref addRef_1);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        // A null hModule takes no reference, so addRef_1 stays false and the
                        // finally block does not touch hModule.
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)((nint)0);
                    }

                    var __result = K32GetModuleBaseName(
                        __hProcess_local,
                        __hModule_local,
                        (global::Windows.Win32.Foundation.PWSTR)__lpBaseName_local,
                        (uint)lpBaseName.Length);

                    return __result;
                }
            }
            finally
            {
                // The two releases are independent. If hProcess is null, the throw happens before
                // either AddRef, and neither handle is released.
                if (addRef)
                    hProcess.DangerousRelease();

                if (addRef_1)
                    hModule.DangerousRelease();
            }
        }

        /// <summary>
        /// Unlike K32GetModuleBaseName, both handles are optional: a null hProcess becomes a zero
        /// HANDLE instead of throwing.
        /// </summary>
        internal static unsafe uint K32GetModuleFileNameEx([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hProcess, [global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::System.Span<char> lpFilename)
        {
            bool addRef = false;
            bool addRef_1 = false;

            try
            {
                fixed (char* __lpFilename_local = &lpFilename.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        // No AddRef is made on this path, so addRef stays false and hProcess is
                        // never released.
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)((nint)0);
                    }

                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref addRef_1);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)((nint)0);
                    }

                    // The filename span is passed as a PWSTR with its length in chars; an empty
                    // span gives a null pointer and 0.
                    var __result = K32GetModuleFileNameEx(
                        __hProcess_local,
                        __hModule_local,
                        (global::Windows.Win32.Foundation.PWSTR)__lpFilename_local,
                        (uint)lpFilename.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();

                if (addRef_1)
                    hModule.DangerousRelease();
            }
        }

        /// <summary>
        /// Both handles are required. cb is passed on unchanged and is not derived from lpmodinfo,
        /// so the caller supplies the size of MODULEINFO.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32GetModuleInformation(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Runtime.InteropServices.SafeHandle hModule, out global::Windows.Win32.System.ProcessStatus.MODULEINFO lpmodinfo, uint cb)
        {
            bool addRef = false;
            bool addRef_1 = false;

            try
            {
                fixed (global::Windows.Win32.System.ProcessStatus.MODULEINFO* plpmodinfo = &lpmodinfo)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref addRef_1);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        // If hProcess was non-null, its AddRef has already succeeded when this
                        // throws. The finally block then releases hProcess only, because addRef_1
                        // is still false.
                        throw new global::System.ArgumentNullException(nameof(hModule));
                    }

                    // The MODULEINFO is written straight into lpmodinfo through the pinned
                    // pointer.
                    var __result = K32GetModuleInformation(
                        __hProcess_local,
                        __hModule_local,
                        plpmodinfo,
                        cb);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();

                if (addRef_1)
                    hModule.DangerousRelease();
            }
        }

        /// <summary>
        /// There is no buffer to pin, so the try block holds only the handle handling and the
        /// native call.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL K32EmptyWorkingSet(global::System.Runtime.InteropServices.SafeHandle hProcess)
        {
            bool addRef = false;

            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                // The native BOOL is returned unchanged; the handle is released after this line,
                // in the finally block.
                var __result = K32EmptyWorkingSet(
                    __hProcess_local);

                return __result;
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Same shape as K32EmptyWorkingSet: one required handle, no buffers.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL K32InitializeProcessForWsWatch(global::System.Runtime.InteropServices.SafeHandle hProcess)
        {
            bool addRef = false;

            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                var __result = K32InitializeProcessForWsWatch(
                    __hProcess_local);

                return __result;
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// The byte span is reinterpreted as a PSAPI_WS_WATCH_INFORMATION array, and its byte count
        /// is passed as the buffer size.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32GetWsChanges(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<byte> lpWatchInfo)
        {
            bool addRef = false;

            try
            {
                fixed (byte* __lpWatchInfo_local = &lpWatchInfo.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    var __result = K32GetWsChanges(
                        __hProcess_local,
                        (global::Windows.Win32.System.ProcessStatus.PSAPI_WS_WATCH_INFORMATION*)__lpWatchInfo_local,
                        (uint)lpWatchInfo.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Single-entry form. The byte view of lpWatchInfo spans exactly one
        /// PSAPI_WS_WATCH_INFORMATION, so that struct's size is the size passed.
        /// </summary>
        internal static global::Windows.Win32.Foundation.BOOL K32GetWsChanges(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.System.ProcessStatus.PSAPI_WS_WATCH_INFORMATION lpWatchInfo)
        {
            // Assigned before the ref is taken, because C# forbids referring to an unassigned out
            // parameter.
            lpWatchInfo = default;

            return K32GetWsChanges(
                hProcess    /* PInvoke parameter: HANDLE::hProcess */,
                global::System.Runtime.InteropServices.MemoryMarshal.AsBytes(new global::System.Span<global::Windows.Win32.System.ProcessStatus.PSAPI_WS_WATCH_INFORMATION>(ref lpWatchInfo))    /* PInvoke parameter: PSAPI_WS_WATCH_INFORMATION*::lpWatchInfo */);
        }

        /// <summary>
        /// The span's Length is never passed on; the native side sees only the pointer and cb. cb
        /// is passed by ref, so it must hold the buffer's byte size on entry, and the value the
        /// native call leaves in it comes back to the caller.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32GetWsChangesEx(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<global::Windows.Win32.System.ProcessStatus.PSAPI_WS_WATCH_INFORMATION_EX> lpWatchInfoEx, ref uint cb)
        {
            bool addRef = false;

            try
            {
                fixed (uint* __cb_local = &cb)
                fixed (global::Windows.Win32.System.ProcessStatus.PSAPI_WS_WATCH_INFORMATION_EX* __lpWatchInfoEx_local = &lpWatchInfoEx.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    // Because the span is typed, its pointer is passed with no cast.
                    var __result = K32GetWsChangesEx(
                        __hProcess_local,
                        __lpWatchInfoEx_local,
                        __cb_local);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// lpv is passed on without being dereferenced here; only the filename span is pinned, and
        /// its length counts chars.
        /// </summary>
        internal static unsafe uint K32GetMappedFileName(global::System.Runtime.InteropServices.SafeHandle hProcess, void* lpv, global::System.Span<char> lpFilename)
        {
            bool addRef = false;

            try
            {
                fixed (char* __lpFilename_local = &lpFilename.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    var __result = K32GetMappedFileName(
                        __hProcess_local,
                        lpv,
                        (global::Windows.Win32.Foundation.PWSTR)__lpFilename_local,
                        (uint)lpFilename.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// The byte span is cast to void**, so each entry is one pointer-sized image base. The
        /// length passed is in bytes. No handle is involved, so there is no try/finally.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32EnumDeviceDrivers(global::System.Span<byte> lpImageBase, out uint lpcbNeeded)
        {
            fixed (uint* __lpcbNeeded_local = &lpcbNeeded)
            fixed (byte* __lpImageBase_local = &lpImageBase.GetPinnableReference())
            {
                var __result = K32EnumDeviceDrivers(
                    (void**)__lpImageBase_local,
                    (uint)lpImageBase.Length,
                    __lpcbNeeded_local);

                return __result;
            }
        }

        /// <summary>
        /// ImageBase is passed on as is. The name buffer's length counts chars, and an empty span
        /// sends a null pointer with length 0.
        /// </summary>
        internal static unsafe uint K32GetDeviceDriverBaseName(void* ImageBase, global::System.Span<char> lpBaseName)
        {
            fixed (char* __lpBaseName_local = &lpBaseName.GetPinnableReference())
            {
                var __result = K32GetDeviceDriverBaseName(
                    ImageBase,
                    (global::Windows.Win32.Foundation.PWSTR)__lpBaseName_local,
                    (uint)lpBaseName.Length);

                return __result;
            }
        }

        /// <summary>
        /// Same as K32GetDeviceDriverBaseName, but fills the driver's file name instead.
        /// </summary>
        internal static unsafe uint K32GetDeviceDriverFileName(void* ImageBase, global::System.Span<char> lpFilename)
        {
            fixed (char* __lpFilename_local = &lpFilename.GetPinnableReference())
            {
                var __result = K32GetDeviceDriverFileName(
                    ImageBase,
                    (global::Windows.Win32.Foundation.PWSTR)__lpFilename_local,
                    (uint)lpFilename.Length);

                return __result;
            }
        }

        /// <summary>
        /// pv is passed as a raw byte pointer with its byte length. How the buffer is laid out is
        /// left to the caller.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32QueryWorkingSet(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<byte> pv)
        {
            bool addRef = false;

            try
            {
                fixed (byte* __pv_local = &pv.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    var __result = K32QueryWorkingSet(
                        __hProcess_local,
                        __pv_local,
                        (uint)pv.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Same as K32QueryWorkingSet. With the Ex call, pv also carries input the caller places in
        /// it before the call.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32QueryWorkingSetEx(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<byte> pv)
        {
            bool addRef = false;

            try
            {
                fixed (byte* __pv_local = &pv.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    var __result = K32QueryWorkingSetEx(
                        __hProcess_local,
                        __pv_local,
                        (uint)pv.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// The byte span is reinterpreted as PROCESS_MEMORY_COUNTERS*, and the size argument is the
        /// span's byte count.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32GetProcessMemoryInfo(global::System.Runtime.InteropServices.SafeHandle Process, global::System.Span<byte> ppsmemCounters)
        {
            bool addRef = false;

            try
            {
                fixed (byte* __ppsmemCounters_local = &ppsmemCounters.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __Process_local;
                    if (Process is not null)
                    {
                        Process.DangerousAddRef(ref addRef);
                        __Process_local = (global::Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(Process));
                    }

                    var __result = K32GetProcessMemoryInfo(
                        __Process_local,
                        (global::Windows.Win32.System.ProcessStatus.PROCESS_MEMORY_COUNTERS*)__ppsmemCounters_local,
                        (uint)ppsmemCounters.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    Process.DangerousRelease();
            }
        }

        /// <summary>
        /// The one-struct byte view is exactly sizeof(PROCESS_MEMORY_COUNTERS) long, so the size
        /// the native call gets matches the struct being filled.
        /// </summary>
        internal static global::Windows.Win32.Foundation.BOOL K32GetProcessMemoryInfo(global::System.Runtime.InteropServices.SafeHandle Process, out global::Windows.Win32.System.ProcessStatus.PROCESS_MEMORY_COUNTERS ppsmemCounters)
        {
            // Needed so that new Span(ref ppsmemCounters) compiles; the native call then
            // overwrites it.
            ppsmemCounters = default;

            return K32GetProcessMemoryInfo(
                Process    /* PInvoke parameter: HANDLE::Process */,
                global::System.Runtime.InteropServices.MemoryMarshal.AsBytes(new global::System.Span<global::Windows.Win32.System.ProcessStatus.PROCESS_MEMORY_COUNTERS>(ref ppsmemCounters))    /* PInvoke parameter: PROCESS_MEMORY_COUNTERS*::ppsmemCounters */);
        }

        /// <summary>
        /// pPerformanceInformation is taken by ref, so whatever the caller already put in it
        /// reaches the native call. cb is passed on unchanged and should equal the struct's size.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL K32GetPerformanceInfo(ref global::Windows.Win32.System.ProcessStatus.PERFORMANCE_INFORMATION pPerformanceInformation, uint cb)
        {
            fixed (global::Windows.Win32.System.ProcessStatus.PERFORMANCE_INFORMATION* __pPerformanceInformation_local = &pPerformanceInformation)
            {
                var __result = K32GetPerformanceInfo(
                    __pPerformanceInformation_local,
                    cb);

                return __result;
            }
        }

        /// <summary>
        /// The image file name buffer's length counts chars. The native uint result is returned
        /// unchanged.
        /// </summary>
        internal static unsafe uint K32GetProcessImageFileName(global::System.Runtime.InteropServices.SafeHandle hProcess, global::System.Span<char> lpImageFileName)
        {
            bool addRef = false;

            try
            {
                fixed (char* __lpImageFileName_local = &lpImageFileName.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    var __result = K32GetProcessImageFileName(
                        __hProcess_local,
                        (global::Windows.Win32.Foundation.PWSTR)__lpImageFileName_local,
                        (uint)lpImageFileName.Length);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// fixed on a null string gives a null pointer, so omitting pwzCommandline sends a null
        /// PCWSTR. A non-null string is pinned in place and is followed in memory by a terminating
        /// null char.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT RegisterApplicationRestart([global::System.Runtime.InteropServices.Optional] string pwzCommandline, global::Windows.Win32.System.Recovery.REGISTER_APPLICATION_RESTART_FLAGS dwFlags)
        {
            fixed (char* __pwzCommandline_local = pwzCommandline)
            {
                var __result = RegisterApplicationRestart(
                    (global::Windows.Win32.Foundation.PCWSTR)__pwzCommandline_local,
                    dwFlags);

                return __result;
            }
        }

        /// <summary>
        /// The three pointer outs are pinned and passed as pointers. pRecoveryCallback is passed
        /// straight through as out, without pinning. The HRESULT is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT GetApplicationRecoveryCallback(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.System.WindowsProgramming.APPLICATION_RECOVERY_CALLBACK pRecoveryCallback, out void* ppvParameter, out uint pdwPingInterval, out uint pdwFlags)
        {
            bool addRef = false;

            try
            {
                // All three outs are pinned before the call, so the order of these fixed
                // statements makes no difference.
                fixed (uint* __pdwFlags_local = &pdwFlags)
                fixed (uint* __pdwPingInterval_local = &pdwPingInterval)
                fixed (void** __ppvParameter_local = &ppvParameter)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    var __result = GetApplicationRecoveryCallback(
                        __hProcess_local,
                        out pRecoveryCallback,
                        __ppvParameter_local,
                        __pdwPingInterval_local,
                        __pdwFlags_local);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Shorter form. It passes null for the parameter, ping-interval and flags pointers, so
        /// only the callback is returned.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT GetApplicationRecoveryCallback(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.System.WindowsProgramming.APPLICATION_RECOVERY_CALLBACK pRecoveryCallback)
        {
            bool addRef = false;

            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                var __result = GetApplicationRecoveryCallback(
                    __hProcess_local,
                    out pRecoveryCallback,
                    null,
                    null,
                    null);

                return __result;
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// pwzCommandline is optional; an empty span pins to a null pointer. Its Length is never
        /// passed, so pcchSize is the only size the native side sees, and it must match the span on
        /// entry.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT GetApplicationRestartSettings(global::System.Runtime.InteropServices.SafeHandle hProcess, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> pwzCommandline, ref uint pcchSize, out uint pdwFlags)
        {
            bool addRef = false;

            try
            {
                fixed (uint* __pdwFlags_local = &pdwFlags)
                fixed (uint* __pcchSize_local = &pcchSize)
                fixed (char* __pwzCommandline_local = &pwzCommandline.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    // pcchSize is pinned by ref, so the value the native call writes there reaches
                    // the caller.
                    var __result = GetApplicationRestartSettings(
                        __hProcess_local,
                        (global::Windows.Win32.Foundation.PWSTR)__pwzCommandline_local,
                        __pcchSize_local,
                        __pdwFlags_local);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Same call as above without pdwFlags; a null pointer is sent in its place.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT GetApplicationRestartSettings(global::System.Runtime.InteropServices.SafeHandle hProcess, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> pwzCommandline, ref uint pcchSize)
        {
            bool addRef = false;

            try
            {
                fixed (uint* __pcchSize_local = &pcchSize)
                fixed (char* __pwzCommandline_local = &pwzCommandline.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }

                    // The null last argument is the flags pointer that this overload leaves out.
                    var __result = GetApplicationRestartSettings(
                        __hProcess_local,
                        (global::Windows.Win32.Foundation.PWSTR)__pwzCommandline_local,
                        __pcchSize_local,
                        null);

                    return __result;
                }
            }
            finally
            {
                if (addRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// The native call writes pbCancelled through the pinned BOOL pointer; the HRESULT is
        /// returned as is.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT ApplicationRecoveryInProgress(out global::Windows.Win32.Foundation.BOOL pbCancelled)
        {
            fixed (global::Windows.Win32.Foundation.BOOL* __pbCancelled_local = &pbCancelled)
            {
                var __result = ApplicationRecoveryInProgress(
                    __pbCancelled_local);

                return __result;
            }
        }

        /// <summary>
        /// lpBuffer is taken by ref, not out, so fields the caller sets beforehand, such as
        /// dwLength, reach the native call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GlobalMemoryStatusEx(ref global::Windows.Win32.System.SystemInformation.MEMORYSTATUSEX lpBuffer)
        {
            fixed (global::Windows.Win32.System.SystemInformation.MEMORYSTATUSEX* __lpBuffer_local = &lpBuffer)
            {
                var __result = GlobalMemoryStatusEx(
                    __lpBuffer_local);

                return __result;
            }
        }

        /// <summary>
        /// The native call returns nothing, so this wrapper has no result; lpSystemInfo is filled
        /// in place.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetSystemInfo(out global::Windows.Win32.System.SystemInformation.SYSTEM_INFO lpSystemInfo)
        {
            fixed (global::Windows.Win32.System.SystemInformation.SYSTEM_INFO* __lpSystemInfo_local = &lpSystemInfo)
            {
                GetSystemInfo(
                    __lpSystemInfo_local);
            }
        }

        /// <summary>
        /// Fills lpSystemTime in place through the pinned pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetSystemTime(out global::Windows.Win32.Foundation.SYSTEMTIME lpSystemTime)
        {
            fixed (global::Windows.Win32.Foundation.SYSTEMTIME* __lpSystemTime_local = &lpSystemTime)
            {
                GetSystemTime(
                    __lpSystemTime_local);
            }
        }

        /// <summary>
        /// Uses the ComTypes FILETIME, and the native call writes it through the pinned pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetSystemTimeAsFileTime(out global::System.Runtime.InteropServices.ComTypes.FILETIME lpSystemTimeAsFileTime)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* __lpSystemTimeAsFileTime_local = &lpSystemTimeAsFileTime)
            {
                GetSystemTimeAsFileTime(
                    __lpSystemTimeAsFileTime_local);
            }
        }

        /// <summary>
        /// Same as GetSystemTime, but fills the local time.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetLocalTime(out global::Windows.Win32.Foundation.SYSTEMTIME lpSystemTime)
        {
            fixed (global::Windows.Win32.Foundation.SYSTEMTIME* __lpSystemTime_local = &lpSystemTime)
            {
                GetLocalTime(
                    __lpSystemTime_local);
            }
        }

        /// <summary>
        /// Both outs are pinned together. Enabled comes back as a BOOL and Flags as a uint.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetSystemLeapSecondInformation(out global::Windows.Win32.Foundation.BOOL Enabled, out uint Flags)
        {
            fixed (uint* __Flags_local = &Flags)
            fixed (global::Windows.Win32.Foundation.BOOL* __Enabled_local = &Enabled)
            {
                var __result = GetSystemLeapSecondInformation(
                    __Enabled_local,
                    __Flags_local);

                return __result;
            }
        }

        /// <summary>
        /// The in parameter is a read-only reference, so fixed takes the caller's struct address
        /// without copying it, and this wrapper never writes to it.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetLocalTime(in global::Windows.Win32.Foundation.SYSTEMTIME lpSystemTime)
        {
            fixed (global::Windows.Win32.Foundation.SYSTEMTIME* __lpSystemTime_local = &lpSystemTime)
            {
                var __result = SetLocalTime(
                    __lpSystemTime_local);

                return __result;
            }
        }

        /// <summary>
        /// All three outs are pinned before the single native call fills them.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetSystemTimeAdjustment(out uint lpTimeAdjustment, out uint lpTimeIncrement, out global::Windows.Win32.Foundation.BOOL lpTimeAdjustmentDisabled)
        {
            fixed (global::Windows.Win32.Foundation.BOOL* __lpTimeAdjustmentDisabled_local = &lpTimeAdjustmentDisabled)
            fixed (uint* __lpTimeIncrement_local = &lpTimeIncrement)
            fixed (uint* __lpTimeAdjustment_local = &lpTimeAdjustment)
            {
                var __result = GetSystemTimeAdjustment(
                    __lpTimeAdjustment_local,
                    __lpTimeIncrement_local,
                    __lpTimeAdjustmentDisabled_local);

                return __result;
            }
        }

        /// <summary>
        /// lpBuffer is optional; an empty span sends a null pointer with length 0. The length
        /// passed counts chars, and the native uint result is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe uint GetSystemDirectory([global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpBuffer)
        {
            fixed (char* __lpBuffer_local = &lpBuffer.GetPinnableReference())
            {
                var __result = GetSystemDirectory(
                    (global::Windows.Win32.Foundation.PWSTR)__lpBuffer_local,
                    (uint)lpBuffer.Length);

                return __result;
            }
        }

        /// <summary>
        /// Same buffer handling as GetSystemDirectory, for the Windows directory.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe uint GetWindowsDirectory([global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpBuffer)
        {
            fixed (char* __lpBuffer_local = &lpBuffer.GetPinnableReference())
            {
                var __result = GetWindowsDirectory(
                    (global::Windows.Win32.Foundation.PWSTR)__lpBuffer_local,
                    (uint)lpBuffer.Length);

                return __result;
            }
        }

        /// <summary>
        /// Same buffer handling again, for the system Windows directory.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe uint GetSystemWindowsDirectory([global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpBuffer)
        {
            fixed (char* __lpBuffer_local = &lpBuffer.GetPinnableReference())
            {
                var __result = GetSystemWindowsDirectory(
                    (global::Windows.Win32.Foundation.PWSTR)__lpBuffer_local,
                    (uint)lpBuffer.Length);

                return __result;
            }
        }
    }
}
