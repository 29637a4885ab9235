/*
 * Wraps native library-loader, resource and heap functions so callers can pass SafeHandle objects,
 * strings and spans instead of raw handles and pointers. Each wrapper converts its arguments and
 * forwards them to the same-named PInvoke overload that takes native types. Every SafeHandle
 * argument follows one pattern: add a reference, read the raw value, make the native call, then,
 * in a finally block, release the reference only if the add succeeded. Strings and spans are
 * pinned with fixed for exactly the span of the call, and spans supply their own lengths.
 * Functions that return a handle construct the SafeHandle wrapper first and then store the native
 * result into it with Marshal.InitHandle, where ownsHandle records whether the wrapper is
 * responsible for releasing it.
 */
namespace Windows.Win32
{
    /// <summary>Defines the functions, constants, enumerations, structs, and struct fields that comprise the core of P/Invoke or ECall as a whole.</summary>
    internal static partial class PInvoke
    {
        /// <summary>
        /// Keeps the module handle alive across the native DisableThreadLibraryCalls call and
        /// returns its BOOL unchanged. A null hLibModule throws ArgumentNullException before any
        /// native call. In that case the addref flag is still false, so the finally block releases
        /// nothing.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL DisableThreadLibraryCalls(global::System.Runtime.InteropServices.SafeHandle hLibModule)
        {
            // Set to true by DangerousAddRef only once it has actually incremented the handle's
            // reference count. The finally block tests it so that a release is never issued for an
            // add that did not happen, for example when the handle was already closed and
            // DangerousAddRef threw.
            bool hLibModule_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HMODULE __hLibModule_local;
                if (hLibModule is not null)
                {
                    // While this reference is held, the SafeHandle cannot release its native
                    // handle, even if another thread disposes it, so the raw value read next stays
                    // valid for the whole native call.
                    hLibModule.DangerousAddRef(ref hLibModule_addref);
                    // DangerousGetHandle returns the raw pointer-sized value, which is
                    // reinterpreted as HMODULE. It is usable only while the reference added above
                    // is held.
                    __hLibModule_local = (global::Windows.Win32.Foundation.HMODULE)hLibModule.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hLibModule));
                }

                // The argument is a raw HMODULE, not a SafeHandle, so overload resolution picks
                // the native declaration rather than recursing into this wrapper.
                return PInvoke.DisableThreadLibraryCalls(__hLibModule_local);
            }
            finally
            {
                // Runs whether the native call returns or throws, balancing the earlier add
                // exactly once.
                if (hLibModule_addref)
                    hLibModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Pins both strings and forwards them with an optional module handle, returning the raw
        /// HRSRC unwrapped, so no ownership is attached to the result. A null hModule is sent as
        /// the zero handle instead of throwing.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRSRC FindResourceEx([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, string lpType, string lpName, ushort wLanguage)
        {
            bool hModule_addref = false;
            try
            {
                // A pinned string yields a pointer to its first char that stays valid only inside
                // this block, which is why the native call is made here. A null string yields a
                // null pointer, and an empty string yields a pointer to its terminating null char.
                fixed (char* __lpName_local = lpName)
                fixed (char* __lpType_local = lpType)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        // A null SafeHandle becomes the zero handle rather than an error, matching
                        // the Optional attribute on hModule. No reference was added, so the
                        // finally block skips the release.
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    // Type comes before name in this call, the reverse of FindResource further
                    // down. Each wrapper mirrors the argument list of its own native overload, so
                    // the two must not be swapped.
                    return PInvoke.FindResourceEx(__hModule_local, __lpType_local, __lpName_local, wLanguage);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Forwards dwExitCode unchanged together with the referenced module handle. A null
        /// hLibModule throws before the native function is reached, and this wrapper returns
        /// nothing.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void FreeLibraryAndExitThread(global::System.Runtime.InteropServices.SafeHandle hLibModule, uint dwExitCode)
        {
            bool hLibModule_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HMODULE __hLibModule_local;
                if (hLibModule is not null)
                {
                    hLibModule.DangerousAddRef(ref hLibModule_addref);
                    __hLibModule_local = (global::Windows.Win32.Foundation.HMODULE)hLibModule.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hLibModule));
                }

                PInvoke.FreeLibraryAndExitThread(__hLibModule_local, dwExitCode);
            }
            finally
            {
                if (hLibModule_addref)
                    hLibModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Takes a raw HGLOBAL rather than a SafeHandle, so no reference counting is involved. The
        /// wrapper is allocated before the native call. That way, no managed allocation can fail
        /// between the native return and the capture of its value, which would otherwise leave the
        /// returned value with no owner.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe GlobalFreeSafeHandle GlobalFree_SafeHandle([global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Foundation.HGLOBAL hMem)
        {
            // The wrapper starts with a zero handle and ownsHandle set to true. It holds a real
            // value only after InitHandle below.
            GlobalFreeSafeHandle __result = new GlobalFreeSafeHandle(0, ownsHandle: true);
            global::Windows.Win32.Foundation.HGLOBAL __retVal = PInvoke.GlobalFree(hMem);
            // InitHandle stores whatever GlobalFree returned into the wrapper that already exists,
            // without creating a new object.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
            return __result;
        }

        /// <summary>
        /// The resource-data handle is required: null throws ArgumentNullException before any
        /// native call, and the BOOL result is returned as is.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL FreeResource(global::System.Runtime.InteropServices.SafeHandle hResData)
        {
            bool hResData_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HGLOBAL __hResData_local;
                if (hResData is not null)
                {
                    hResData.DangerousAddRef(ref hResData_addref);
                    __hResData_local = (global::Windows.Win32.Foundation.HGLOBAL)hResData.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hResData));
                }

                return PInvoke.FreeResource(__hResData_local);
            }
            finally
            {
                if (hResData_addref)
                    hResData.DangerousRelease();

            }

        }

        /// <summary>
        /// Fills a caller-supplied char buffer with the module path and returns the native uint
        /// result. A null hModule is sent as the zero handle. The buffer's capacity comes from the
        /// span itself, so the caller never passes a size that could disagree with the memory.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint GetModuleFileName([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::System.Span<char> lpFilename)
        {
            bool hModule_addref = false;
            try
            {
                // Pinning a span pins its first element. For an empty span the pointer is null,
                // and the capacity passed below is 0.
                fixed (char* __lpFilename_local = lpFilename)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    // The capacity is counted in chars, not bytes. For example, a span from
                    // stackalloc char[260] passes 260 here.
                    return PInvoke.GetModuleFileName(__hModule_local, (global::Windows.Win32.Foundation.PWSTR)__lpFilename_local, (uint)lpFilename.Length);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Wraps the returned module in a non-owning FreeLibrarySafeHandle, so disposing the result
        /// never releases the module. A null lpModuleName is pinned as a null pointer and
        /// forwarded.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe FreeLibrarySafeHandle GetModuleHandle([global::System.Runtime.InteropServices.Optional] string lpModuleName)
        {
            fixed (char* __lpModuleName_local = lpModuleName)
            {
                // ownsHandle false marks the wrapper as not responsible for the handle, in
                // contrast to LoadLibrary and LoadLibraryEx, whose wrappers own theirs.
                FreeLibrarySafeHandle __result = new FreeLibrarySafeHandle(0, ownsHandle: false);
                global::Windows.Win32.Foundation.HMODULE __retVal = PInvoke.GetModuleHandle(__lpModuleName_local);
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        /// <summary>
        /// The out parameter is assigned a fresh owning wrapper before the native call, so the
        /// caller always receives an object. InitHandle stores the native output whatever the
        /// returned BOOL says, so callers must check that result before trusting phModule's value.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetModuleHandleEx(uint dwFlags, [global::System.Runtime.InteropServices.Optional] string lpModuleName, out FreeLibrarySafeHandle phModule)
        {
            fixed (char* __lpModuleName_local = lpModuleName)
            {
                phModule = new FreeLibrarySafeHandle(0, ownsHandle: true);
                global::Windows.Win32.Foundation.HMODULE __phModule_native;
                // The native call writes the module handle into a stack local through its address.
                // A stack local does not move, so no extra pinning is needed.
                global::Windows.Win32.Foundation.BOOL __retVal = PInvoke.GetModuleHandleEx(dwFlags, __lpModuleName_local, &__phModule_native);
                global::System.Runtime.InteropServices.Marshal.InitHandle(phModule, __phModule_native);
                return __retVal;
            }
        }

        /// <summary>
        /// Loads a library by file name and returns an owning wrapper. Callers cannot supply the
        /// middle native parameter; only the name and the LOAD_LIBRARY_FLAGS are forwarded.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe FreeLibrarySafeHandle LoadLibraryEx(string lpLibFileName, global::Windows.Win32.System.LibraryLoader.LOAD_LIBRARY_FLAGS dwFlags)
        {
            fixed (char* __lpLibFileName_local = lpLibFileName)
            {
                FreeLibrarySafeHandle __result = new FreeLibrarySafeHandle(0, ownsHandle: true);
                // The second native argument is always the zero HANDLE, written as
                // default(HANDLE).
                global::Windows.Win32.Foundation.HMODULE __retVal = PInvoke.LoadLibraryEx(__lpLibFileName_local, default(global::Windows.Win32.Foundation.HANDLE), dwFlags);
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        /// <summary>
        /// Takes an optional module and a raw HRSRC, typically from FindResource or FindResourceEx,
        /// and wraps the returned HGLOBAL in a non-owning GlobalFreeSafeHandle. The module
        /// reference is released in finally only after InitHandle has captured the result.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe GlobalFreeSafeHandle LoadResource([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::Windows.Win32.Foundation.HRSRC hResInfo)
        {
            bool hModule_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HMODULE __hModule_local;
                if (hModule is not null)
                {
                    hModule.DangerousAddRef(ref hModule_addref);
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                }
                else
                {
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                }

                // Created inside the try, after the module reference is taken. ownsHandle false
                // means disposing this wrapper does not release the resource data.
                GlobalFreeSafeHandle __result = new GlobalFreeSafeHandle(0, ownsHandle: false);

                global::Windows.Win32.Foundation.HGLOBAL __retVal = PInvoke.LoadResource(__hModule_local, hResInfo);
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Returns the raw void* from the native call. The added reference covers only the call
        /// itself and is released before the caller receives the pointer, so how long the pointer
        /// stays usable depends on hResData remaining open, not on this method.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void* LockResource(global::System.Runtime.InteropServices.SafeHandle hResData)
        {
            bool hResData_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HGLOBAL __hResData_local;
                if (hResData is not null)
                {
                    hResData.DangerousAddRef(ref hResData_addref);
                    __hResData_local = (global::Windows.Win32.Foundation.HGLOBAL)hResData.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hResData));
                }

                return PInvoke.LockResource(__hResData_local);
            }
            finally
            {
                if (hResData_addref)
                    hResData.DangerousRelease();

            }

        }

        /// <summary>
        /// Returns the native uint size for the resource described by hResInfo. A null hModule is
        /// sent as the zero handle, with no reference taken or released.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint SizeofResource([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::Windows.Win32.Foundation.HRSRC hResInfo)
        {
            bool hModule_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HMODULE __hModule_local;
                if (hModule is not null)
                {
                    hModule.DangerousAddRef(ref hModule_addref);
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                }
                else
                {
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                }

                return PInvoke.SizeofResource(__hModule_local, hResInfo);
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Pins the directory string for the duration of the call and returns the native result as
        /// an untyped pointer. A null string reaches the native function as a null pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void* AddDllDirectory(string NewDirectory)
        {
            fixed (char* __NewDirectory_local = NewDirectory)
            {
                // The cast only changes the static type of the returned value and does not alter
                // its bits.
                return (void*)PInvoke.AddDllDirectory(__NewDirectory_local);
            }
        }

        /// <summary>
        /// Enumerates resource languages through lpEnumFunc. The callback runs during the native
        /// call, while both strings are still pinned and the module reference is still held. lParam
        /// defaults to zero when omitted.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EnumResourceLanguagesEx([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, string lpType, string lpName, global::Windows.Win32.System.LibraryLoader.ENUMRESLANGPROCW lpEnumFunc, [global::System.Runtime.InteropServices.Optional] global::System.IntPtr lParam, uint dwFlags, ushort LangId)
        {
            bool hModule_addref = false;
            try
            {
                fixed (char* __lpName_local = lpName)
                fixed (char* __lpType_local = lpType)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    // lParam, dwFlags and LangId are forwarded without inspection. Only the module
                    // handle and the two strings are converted.
                    return PInvoke.EnumResourceLanguagesEx(__hModule_local, __lpType_local, __lpName_local, lpEnumFunc, lParam, dwFlags, LangId);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Same pattern as the language enumerator, but only the type string is pinned. lParam is a
        /// plain nint with no default, so it must be supplied.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EnumResourceNamesEx([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, string lpType, global::Windows.Win32.System.LibraryLoader.ENUMRESNAMEPROCW lpEnumFunc, nint lParam, uint dwFlags, ushort LangId)
        {
            bool hModule_addref = false;
            try
            {
                fixed (char* __lpType_local = lpType)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    return PInvoke.EnumResourceNamesEx(__hModule_local, __lpType_local, lpEnumFunc, lParam, dwFlags, LangId);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Takes no strings, so there is no fixed block. Only the optional module handle is
        /// converted before the callback-driven native call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EnumResourceTypesEx([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::Windows.Win32.System.LibraryLoader.ENUMRESTYPEPROCW lpEnumFunc, nint lParam, uint dwFlags, ushort LangId)
        {
            bool hModule_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HMODULE __hModule_local;
                if (hModule is not null)
                {
                    hModule.DangerousAddRef(ref hModule_addref);
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                }
                else
                {
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                }

                return PInvoke.EnumResourceTypesEx(__hModule_local, lpEnumFunc, lParam, dwFlags, LangId);
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Same shape as FindResourceEx but without a language argument. The pinning order, type
        /// before name, has no effect on the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRSRC FindResource([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, string lpName, string lpType)
        {
            bool hModule_addref = false;
            try
            {
                fixed (char* __lpType_local = lpType)
                fixed (char* __lpName_local = lpName)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    // Name comes before type here, matching this native overload. FindResourceEx
                    // above passes them in the opposite order.
                    return PInvoke.FindResource(__hModule_local, __lpName_local, __lpType_local);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Returns an owning wrapper, so disposing it is meant to release the loaded library. The
        /// wrapper exists before the native call, so the returned HMODULE is captured immediately.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe FreeLibrarySafeHandle LoadLibrary(string lpLibFileName)
        {
            fixed (char* __lpLibFileName_local = lpLibFileName)
            {
                FreeLibrarySafeHandle __result = new FreeLibrarySafeHandle(0, ownsHandle: true);
                global::Windows.Win32.Foundation.HMODULE __retVal = PInvoke.LoadLibrary(__lpLibFileName_local);
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        /// <summary>
        /// Enumerates resource names of lpType for an optional module, invoking lpEnumFunc during
        /// the call while the type string and the module reference are held.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EnumResourceNames([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, string lpType, global::Windows.Win32.System.LibraryLoader.ENUMRESNAMEPROCW lpEnumFunc, nint lParam)
        {
            bool hModule_addref = false;
            try
            {
                fixed (char* __lpType_local = lpType)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    return PInvoke.EnumResourceNames(__hModule_local, __lpType_local, lpEnumFunc, lParam);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Owning wrapper around the loaded library. The second native argument is always 0 and
        /// cannot be set by callers.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe FreeLibrarySafeHandle LoadPackagedLibrary(string lpwLibFileName)
        {
            fixed (char* __lpwLibFileName_local = lpwLibFileName)
            {
                FreeLibrarySafeHandle __result = new FreeLibrarySafeHandle(0, ownsHandle: true);
                global::Windows.Win32.Foundation.HMODULE __retVal = PInvoke.LoadPackagedLibrary(__lpwLibFileName_local, 0);
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        /// <summary>
        /// Enumerates resource types with no string arguments. A null hModule is sent as the zero
        /// handle.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EnumResourceTypes([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, global::Windows.Win32.System.LibraryLoader.ENUMRESTYPEPROCW lpEnumFunc, nint lParam)
        {
            bool hModule_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HMODULE __hModule_local;
                if (hModule is not null)
                {
                    hModule.DangerousAddRef(ref hModule_addref);
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                }
                else
                {
                    __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                }

                return PInvoke.EnumResourceTypes(__hModule_local, lpEnumFunc, lParam);
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Pins name and type for the whole enumeration so the callback runs while both pointers
        /// are still valid. The module reference is released only after the native call returns or
        /// throws.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EnumResourceLanguages([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hModule, string lpType, string lpName, global::Windows.Win32.System.LibraryLoader.ENUMRESLANGPROCW lpEnumFunc, nint lParam)
        {
            bool hModule_addref = false;
            try
            {
                fixed (char* __lpName_local = lpName)
                fixed (char* __lpType_local = lpType)
                {
                    global::Windows.Win32.Foundation.HMODULE __hModule_local;
                    if (hModule is not null)
                    {
                        hModule.DangerousAddRef(ref hModule_addref);
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)hModule.DangerousGetHandle();
                    }
                    else
                    {
                        __hModule_local = (global::Windows.Win32.Foundation.HMODULE)new global::System.IntPtr();
                    }

                    return PInvoke.EnumResourceLanguages(__hModule_local, __lpType_local, __lpName_local, lpEnumFunc, lParam);
                }
            }
            finally
            {
                if (hModule_addref)
                    hModule.DangerousRelease();

            }

        }

        /// <summary>
        /// Returns the raw update HANDLE unwrapped. To use it with UpdateResource and
        /// EndUpdateResource, the caller must wrap it in a SafeHandle, because both of those
        /// wrappers reject null. The expected sequence is Begin, any number of Update calls, then
        /// End.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HANDLE BeginUpdateResource(string pFileName, global::Windows.Win32.Foundation.BOOL bDeleteExistingResources)
        {
            fixed (char* __pFileName_local = pFileName)
            {
                return PInvoke.BeginUpdateResource(__pFileName_local, bDeleteExistingResources);
            }
        }

        /// <summary>
        /// Pins the data bytes and both strings, and derives the byte count from the span. An empty
        /// or omitted lpData becomes a null pointer with size 0. A null hUpdate throws inside the
        /// fixed block before the native call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL UpdateResource(global::System.Runtime.InteropServices.SafeHandle hUpdate, string lpType, string lpName, ushort wLanguage, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpData)
        {
            bool hUpdate_addref = false;
            try
            {
                fixed (byte* __lpData_local = lpData)
                fixed (char* __lpName_local = lpName)
                fixed (char* __lpType_local = lpType)
                {
                    global::Windows.Win32.Foundation.HANDLE __hUpdate_local;
                    if (hUpdate is not null)
                    {
                        hUpdate.DangerousAddRef(ref hUpdate_addref);
                        __hUpdate_local = (global::Windows.Win32.Foundation.HANDLE)hUpdate.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hUpdate));
                    }

                    // The byte count is the span length. For example, a 16-byte span passes 16,
                    // and the int-to-uint cast is exact because span lengths are never negative.
                    return PInvoke.UpdateResource(__hUpdate_local, __lpType_local, __lpName_local, wLanguage, __lpData_local, (uint)lpData.Length);
                }
            }
            finally
            {
                if (hUpdate_addref)
                    hUpdate.DangerousRelease();

            }

        }

        /// <summary>
        /// Ends the update sequence started by BeginUpdateResource, forwarding fDiscard unchanged.
        /// hUpdate is required.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL EndUpdateResource(global::System.Runtime.InteropServices.SafeHandle hUpdate, global::Windows.Win32.Foundation.BOOL fDiscard)
        {
            bool hUpdate_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hUpdate_local;
                if (hUpdate is not null)
                {
                    hUpdate.DangerousAddRef(ref hUpdate_addref);
                    __hUpdate_local = (global::Windows.Win32.Foundation.HANDLE)hUpdate.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hUpdate));
                }

                return PInvoke.EndUpdateResource(__hUpdate_local, fDiscard);
            }
            finally
            {
                if (hUpdate_addref)
                    hUpdate.DangerousRelease();

            }

        }

        /// <summary>
        /// A null lpPathName is pinned as a null pointer and forwarded as such. An empty string
        /// instead passes a pointer to a lone null char.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetDllDirectory([global::System.Runtime.InteropServices.Optional] string lpPathName)
        {
            fixed (char* __lpPathName_local = lpPathName)
            {
                return PInvoke.SetDllDirectory(__lpPathName_local);
            }
        }

        /// <summary>
        /// Capacity comes first and the buffer second, the reverse of GetModuleFileName. Both come
        /// from the one span, so an empty span sends 0 and a null pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint GetDllDirectory([global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpBuffer)
        {
            fixed (char* __lpBuffer_local = lpBuffer)
            {
                return PInvoke.GetDllDirectory((uint)lpBuffer.Length, (global::Windows.Win32.Foundation.PWSTR)__lpBuffer_local);
            }
        }

        /// <summary>
        /// The heap handle is required. The reference is held only for the native HeapDestroy call
        /// and released in finally.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL HeapDestroy(global::System.Runtime.InteropServices.SafeHandle hHeap)
        {
            bool hHeap_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is not null)
                {
                    hHeap.DangerousAddRef(ref hHeap_addref);
                    __hHeap_local = (global::Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                return PInvoke.HeapDestroy(__hHeap_local);
            }
            finally
            {
                if (hHeap_addref)
                    hHeap.DangerousRelease();

            }

        }

        /// <summary>
        /// Creates a heap from the forwarded flags and sizes and wraps it in an owning
        /// HeapDestroySafeHandle, built before the call so the returned HANDLE is captured at once.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe HeapDestroySafeHandle HeapCreate_SafeHandle(global::Windows.Win32.System.Memory.HEAP_FLAGS flOptions, nuint dwInitialSize, nuint dwMaximumSize)
        {
            HeapDestroySafeHandle __result = new HeapDestroySafeHandle(0, ownsHandle: true);
            global::Windows.Win32.Foundation.HANDLE __retVal = PInvoke.HeapCreate(flOptions, dwInitialSize, dwMaximumSize);
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
            return __result;
        }

        /// <summary>
        /// Returns the raw allocation pointer. The added heap reference lasts only for this call,
        /// so the pointer is not tied to the SafeHandle's lifetime afterwards.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void* HeapAlloc(global::System.Runtime.InteropServices.SafeHandle hHeap, global::Windows.Win32.System.Memory.HEAP_FLAGS dwFlags, nuint dwBytes)
        {
            bool hHeap_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is not null)
                {
                    hHeap.DangerousAddRef(ref hHeap_addref);
                    __hHeap_local = (global::Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                return PInvoke.HeapAlloc(__hHeap_local, dwFlags, dwBytes);
            }
            finally
            {
                if (hHeap_addref)
                    hHeap.DangerousRelease();

            }

        }

        /// <summary>
        /// Forwards lpMem as a raw pointer with no pinning, since it already refers to native
        /// memory. The heap handle is required.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe nuint HeapSize(global::System.Runtime.InteropServices.SafeHandle hHeap, global::Windows.Win32.System.Memory.HEAP_FLAGS dwFlags, void* lpMem)
        {
            bool hHeap_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is not null)
                {
                    hHeap.DangerousAddRef(ref hHeap_addref);
                    __hHeap_local = (global::Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                return PInvoke.HeapSize(__hHeap_local, dwFlags, lpMem);
            }
            finally
            {
                if (hHeap_addref)
                    hHeap.DangerousRelease();

            }

        }

        /// <summary>
        /// Wraps the process heap HANDLE in a SafeFileHandle with ownsHandle false, so disposing
        /// the wrapper does not release the handle. There are no arguments to convert.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe Microsoft.Win32.SafeHandles.SafeFileHandle GetProcessHeap_SafeHandle()
        {
            Microsoft.Win32.SafeHandles.SafeFileHandle __result = new Microsoft.Win32.SafeHandles.SafeFileHandle(0, ownsHandle: false);
            global::Windows.Win32.Foundation.HANDLE __retVal = PInvoke.GetProcessHeap();
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
            return __result;
        }

        /// <summary>
        /// Returns the native nuint result of compacting the referenced heap. A null hHeap throws
        /// before the native call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe nuint HeapCompact(global::System.Runtime.InteropServices.SafeHandle hHeap, global::Windows.Win32.System.Memory.HEAP_FLAGS dwFlags)
        {
            bool hHeap_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is not null)
                {
                    hHeap.DangerousAddRef(ref hHeap_addref);
                    __hHeap_local = (global::Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                return PInvoke.HeapCompact(__hHeap_local, dwFlags);
            }
            finally
            {
                if (hHeap_addref)
                    hHeap.DangerousRelease();

            }

        }

        /// <summary>
        /// Both arguments are optional: a null HeapHandle becomes the zero handle, and an empty
        /// HeapInformation becomes a null pointer with length 0. Otherwise the byte length of the
        /// span is passed as the information size.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL HeapSetInformation([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle HeapHandle, global::Windows.Win32.System.Memory.HEAP_INFORMATION_CLASS HeapInformationClass, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> HeapInformation)
        {
            bool HeapHandle_addref = false;
            try
            {
                fixed (byte* __HeapInformation_local = HeapInformation)
                {
                    global::Windows.Win32.Foundation.HANDLE __HeapHandle_local;
                    if (HeapHandle is not null)
                    {
                        HeapHandle.DangerousAddRef(ref HeapHandle_addref);
                        __HeapHandle_local = (global::Windows.Win32.Foundation.HANDLE)HeapHandle.DangerousGetHandle();
                    }
                    else
                    {
                        __HeapHandle_local = (global::Windows.Win32.Foundation.HANDLE)new global::System.IntPtr();
                    }

                    return PInvoke.HeapSetInformation(__HeapHandle_local, HeapInformationClass, __HeapInformation_local, (uint)HeapInformation.Length);
                }
            }
            finally
            {
                if (HeapHandle_addref)
                    HeapHandle.DangerousRelease();

            }

        }

        /// <summary>
        /// lpMem may be null and is forwarded as is. Only hHeap is converted, and it must not be
        /// null.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL HeapValidate(global::System.Runtime.InteropServices.SafeHandle hHeap, global::Windows.Win32.System.Memory.HEAP_FLAGS dwFlags, [global::System.Runtime.InteropServices.Optional] void* lpMem)
        {
            bool hHeap_addref = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hHeap_local;
                if (hHeap is not null)
                {
                    hHeap.DangerousAddRef(ref hHeap_addref);
                    __hHeap_local = (global::Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hHeap));
                }

                return PInvoke.HeapValidate(__hHeap_local, dwFlags, lpMem);
            }
            finally
            {
                if (hHeap_addref)
                    hHeap.DangerousRelease();

            }

        }

        /// <summary>
        /// Fills the caller's HEAP_SUMMARY directly through a pointer to the out variable,
        /// returning the native BOOL. A null hHeap throws before anything is written.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL HeapSummary(global::System.Runtime.InteropServices.SafeHandle hHeap, uint dwFlags, out global::Windows.Win32.System.Memory.HEAP_SUMMARY lpSummary)
        {
            bool hHeap_addref = false;
            try
            {
                // Pins the caller's out variable, so the native call writes straight into it with
                // no intermediate copy.
                fixed (global::Windows.Win32.System.Memory.HEAP_SUMMARY* __lpSummary_local = &lpSummary)
                {
                    global::Windows.Win32.Foundation.HANDLE __hHeap_local;
                    if (hHeap is not null)
                    {
                        hHeap.DangerousAddRef(ref hHeap_addref);
                        __hHeap_local = (global::Windows.Win32.Foundation.HANDLE)hHeap.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hHeap));
                    }

                    return PInvoke.HeapSummary(__hHeap_local, dwFlags, __lpSummary_local);
                }
            }
            finally
            {
                if (hHeap_addref)
                    hHeap.DangerousRelease();

            }

        }

        /// <summary>
        /// Fills a span of HANDLE values and returns the native uint result. The span supplies both
        /// the pointer and the element count.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint GetProcessHeaps(global::System.Span<global::Windows.Win32.Foundation.HANDLE> ProcessHeaps)
        {
            fixed (global::Windows.Win32.Foundation.HANDLE* __ProcessHeaps_local = ProcessHeaps)
            {
                // The length counts HANDLE elements, not bytes. For example, a span of 8 handles
                // passes 8.
                return PInvoke.GetProcessHeaps((uint)ProcessHeaps.Length, __ProcessHeaps_local);
            }
        }

    }
}
