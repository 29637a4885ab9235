/*
 * Wraps Win32 memory, file-mapping, timing, thread-profiling and named-pipe calls in overloads
 * that take managed types, and forwards them to same-named overloads that take raw handles and
 * pointers. A SafeHandle argument is only borrowed for the call. Its reference count is raised
 * before its raw value is read and lowered in a finally block, so a Dispose on another thread
 * cannot release the handle mid-call. Strings, spans and out or ref arguments are pinned with
 * fixed statements, and span lengths are passed beside their pointers. Raw handles returned by
 * native code are placed into new owning SafeHandle objects through Marshal.InitHandle.
 */
namespace Windows.Win32
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static partial class PInvoke
    {
        /// <summary>
        /// Unlocks the global memory block behind hMem and returns the BOOL from the HGLOBAL
        /// overload unchanged. A null hMem throws ArgumentNullException before any native code
        /// runs. A non-null handle stays referenced until the native call has returned.
        /// OverloadResolutionPriority(1) makes the compiler prefer this form over a same-named
        /// overload of lower priority when a call fits both. The raw value is cast to HGLOBAL
        /// without checking what kind of handle the SafeHandle wraps.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL GlobalUnlock(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            // Records whether DangerousAddRef actually took a reference. The finally block
            // releases only when this is true, so a throw before or during AddRef never causes an
            // unmatched release.
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HGLOBAL __hMem_local;
                if (hMem is not null)
                {
                    // DangerousAddRef sets the flag through the ref argument and throws
                    // ObjectDisposedException if the handle is already closed. In that case the
                    // flag stays false and nothing is released.
                    hMem.DangerousAddRef(ref hMem_addRef);
                    // The raw value is read only after the reference is held, so the handle cannot
                    // be released and its value reused between this read and the native call.
                    __hMem_local = (global::Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle();
                }
                else
                {
                    // This throw is inside the try, so the finally still runs, but it does nothing
                    // because no reference was taken.
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return GlobalUnlock(__hMem_local);
            }
            finally
            {
                // Releasing in finally keeps the reference count balanced even when the native
                // call or the wrapper throws.
                if (hMem_addRef)
                {
                    hMem.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Locks the global block behind hMem and returns the pointer produced by the HGLOBAL
        /// overload. The reference taken here is dropped as soon as the method returns, while the
        /// pointer stays in the caller's hands. Keeping hMem open for as long as the pointer is
        /// used, up to the matching GlobalUnlock, is therefore up to the caller.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void* GlobalLock(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HGLOBAL __hMem_local;
                if (hMem is not null)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle();
                }
                else
                {
                    // Null is rejected here rather than mapped to a zero handle, unlike the
                    // optional hMem of LocalReAlloc.
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return GlobalLock(__hMem_local);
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
        /// Uses the same borrow, forward and release sequence as GlobalUnlock. It returns the uint
        /// flags word from the HGLOBAL overload without decoding it, so callers interpret the bits
        /// themselves.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint GlobalFlags(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HGLOBAL __hMem_local;
                if (hMem is not null)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return GlobalFlags(__hMem_local);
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
        /// Looks up the global memory handle for pMem and returns it in a new GlobalFreeSafeHandle
        /// created with ownsHandle set to true. pMem is forwarded unchecked. The native result is
        /// not checked either: a zero return is stored as is, so callers must test the returned
        /// object before use.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe GlobalFreeSafeHandle GlobalHandle_SafeHandle(void* pMem)
        {
            // The wrapper is constructed with value zero before the native call. Any allocation
            // failure therefore happens before a handle exists, and no managed allocation sits
            // between receiving the raw value and giving it an owner.
            GlobalFreeSafeHandle __result = new GlobalFreeSafeHandle((nint)0, true);
            global::Windows.Win32.Foundation.HGLOBAL __retVal = GlobalHandle(pMem);
            // Marshal.InitHandle stores the returned value in the handle field of the
            // already-constructed object, which owns it from here on.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__retVal);
            return __result;
        }

        /// <summary>
        /// Calls LocalFree on a raw HLOCAL and wraps whatever HLOCAL it returns in a new owning
        /// LocalFreeSafeHandle. hMem is optional, so a default (zero) HLOCAL is passed through
        /// unchanged. The argument is a plain struct, not a SafeHandle, so no reference counting
        /// happens. The caller must make sure hMem is not closed elsewhere during the call.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static LocalFreeSafeHandle LocalFree_SafeHandle([global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Foundation.HLOCAL hMem)
        {
            // Builds the result wrapper before the native call and fills it afterwards, in the
            // same order as GlobalHandle_SafeHandle.
            LocalFreeSafeHandle __result = new LocalFreeSafeHandle((nint)0, true);
            global::Windows.Win32.Foundation.HLOCAL __retVal = LocalFree(hMem);
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__retVal);
            return __result;
        }

        /// <summary>
        /// Allocates uBytes bytes of local memory with the given LOCAL_ALLOC_FLAGS and returns the
        /// HLOCAL inside a new owning LocalFreeSafeHandle. uBytes is nuint, so it is 32 bits wide
        /// in a 32-bit process and 64 bits wide in a 64-bit one; a size above 4294967295 can only
        /// be expressed in the latter. A failed allocation does not become an exception. The native
        /// zero is stored, and the caller must test the handle.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static LocalFreeSafeHandle LocalAlloc_SafeHandle(global::Windows.Win32.System.Memory.LOCAL_ALLOC_FLAGS uFlags, nuint uBytes)
        {
            // The wrapper exists before LocalAlloc runs, so a new allocation gets an owner with no
            // managed step in between that could throw.
            LocalFreeSafeHandle __result = new LocalFreeSafeHandle((nint)0, true);
            global::Windows.Win32.Foundation.HLOCAL __retVal = LocalAlloc(uFlags, uBytes);
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__retVal);
            return __result;
        }

        /// <summary>
        /// Resizes the local block behind hMem and returns the resulting HLOCAL in a new owning
        /// LocalFreeSafeHandle. hMem is optional here: null becomes a zero HLOCAL instead of
        /// throwing. The input SafeHandle is neither closed nor updated, whatever the native call
        /// returns, and its reference is held only across the call. uFlags is a plain uint, not the
        /// flag enum that LocalAlloc_SafeHandle takes.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static LocalFreeSafeHandle LocalReAlloc([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hMem, nuint uBytes, uint uFlags)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HLOCAL __hMem_local;
                if (hMem is not null)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HLOCAL)hMem.DangerousGetHandle();
                }
                else
                {
                    // A null SafeHandle maps to a zero HLOCAL, and the addRef flag stays false, so
                    // the finally block skips the release.
                    __hMem_local = (global::Windows.Win32.Foundation.HLOCAL)(nint)(0);
                }

                // The output wrapper is created inside the try, while the input reference is held.
                // Afterwards the old and the new handle objects exist side by side as separate
                // objects.
                LocalFreeSafeHandle __result = new LocalFreeSafeHandle((nint)0, true);
                global::Windows.Win32.Foundation.HLOCAL __retVal = LocalReAlloc(__hMem_local, uBytes, uFlags);
                // The value returned by LocalReAlloc goes into the new object as is; a zero result
                // is not turned into an exception.
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__retVal);
                return __result;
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
        /// Locks the local block behind hMem and returns the pointer from the HLOCAL overload. As
        /// with GlobalLock, the reference is dropped on return. The pointer stays valid only while
        /// the caller keeps hMem open, up to the matching LocalUnlock.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void* LocalLock(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HLOCAL __hMem_local;
                if (hMem is not null)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HLOCAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return LocalLock(__hMem_local);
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
        /// Maps pMem back to its HLOCAL and wraps the result in a new owning LocalFreeSafeHandle,
        /// in the same way GlobalHandle_SafeHandle handles global memory. A null or foreign pointer
        /// is not checked here, and a zero result is stored unchanged.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe LocalFreeSafeHandle LocalHandle_SafeHandle(void* pMem)
        {
            // Creating the wrapper before the native call keeps any managed allocation failure
            // ahead of the lookup.
            LocalFreeSafeHandle __result = new LocalFreeSafeHandle((nint)0, true);
            global::Windows.Win32.Foundation.HLOCAL __retVal = LocalHandle(pMem);
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__retVal);
            return __result;
        }

        /// <summary>
        /// Unlocks the local block behind hMem and returns the BOOL from the HLOCAL overload as is.
        /// A null hMem throws before native code runs, and a closed one throws from
        /// DangerousAddRef.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL LocalUnlock(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HLOCAL __hMem_local;
                if (hMem is not null)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HLOCAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return LocalUnlock(__hMem_local);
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
        /// Returns the nuint size that the HLOCAL overload reports for the block behind hMem. The
        /// reference is held for the whole query, so another thread cannot close the handle between
        /// the read of its value and the size lookup.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static nuint LocalSize(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HLOCAL __hMem_local;
                if (hMem is not null)
                {
                    // If the handle was already disposed, this throws and the size query never
                    // runs.
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HLOCAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return LocalSize(__hMem_local);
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
        /// Returns the raw uint flags word for the local block behind hMem unchanged. It follows
        /// the same null check and reference handling as LocalSize.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint LocalFlags(global::System.Runtime.InteropServices.SafeHandle hMem)
        {
            bool hMem_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HLOCAL __hMem_local;
                if (hMem is not null)
                {
                    hMem.DangerousAddRef(ref hMem_addRef);
                    __hMem_local = (global::Windows.Win32.Foundation.HLOCAL)hMem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hMem));
                }

                return LocalFlags(__hMem_local);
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
        /// Maps a view of the file mapping behind hFileMappingObject and returns the
        /// MEMORY_MAPPED_VIEW_ADDRESS from the HANDLE overload. The 64-bit file offset arrives
        /// split into two uint halves: offset 0x100002000 is passed as dwFileOffsetHigh = 1 and
        /// dwFileOffsetLow = 0x2000. lpBaseAddress is optional and may be null, and nndPreferred is
        /// forwarded unchecked. Only the mapping handle is reference-counted, and the returned view
        /// is not tied to that SafeHandle after the call.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.System.Memory.MEMORY_MAPPED_VIEW_ADDRESS MapViewOfFileExNuma(global::System.Runtime.InteropServices.SafeHandle hFileMappingObject, global::Windows.Win32.System.Memory.FILE_MAP dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, nuint dwNumberOfBytesToMap, [global::System.Runtime.InteropServices.Optional] void* lpBaseAddress, uint nndPreferred)
        {
            bool hFileMappingObject_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hFileMappingObject_local;
                if (hFileMappingObject is not null)
                {
                    hFileMappingObject.DangerousAddRef(ref hFileMappingObject_addRef);
                    __hFileMappingObject_local = (global::Windows.Win32.Foundation.HANDLE)hFileMappingObject.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFileMappingObject));
                }

                // All arguments other than the mapping handle reach the native overload exactly as
                // given.
                return MapViewOfFileExNuma(__hFileMappingObject_local, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap, lpBaseAddress, nndPreferred);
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
        /// Pins lpsz and passes a pointer to its first character, together with the character limit
        /// ucchMax, to the pointer overload. lpsz is optional: a null string pins to a null
        /// pointer, which is forwarded rather than rejected. The pin lasts only until the call
        /// returns.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL IsBadStringPtr([global::System.Runtime.InteropServices.Optional] string? lpsz, nuint ucchMax)
        {
            // Fixing a string gives a pointer to its characters. The runtime keeps a null char
            // after them, so native code sees a terminated string.
            fixed (char* __lpsz_local = lpsz)
            {
                return IsBadStringPtr(__lpsz_local, ucchMax);
            }
        }

        /// <summary>
        /// Pins PageArray and the single pointer passed as VirtualAddresses. It then forwards the
        /// address of that pointer, with PageArray.Length as the count and a pointer to the first
        /// page entry. For example, a span of 3 entries passes count 3. An empty PageArray pins to
        /// a null pointer with count 0.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL MapUserPhysicalPagesScatter(in void* VirtualAddresses, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<nuint> PageArray)
        {
            // GetPinnableReference returns a null reference for an empty span, so fixed yields a
            // null pointer instead of throwing.
            fixed (nuint* __PageArray_local = &PageArray.GetPinnableReference())
                fixed (void** __VirtualAddresses_local = &VirtualAddresses)
                {
                    // Length is a non-negative int, so casting it to nuint leaves the value
                    // unchanged.
                    return MapUserPhysicalPagesScatter(__VirtualAddresses_local, (nuint)PageArray.Length, __PageArray_local);
                }
        }

        /// <summary>
        /// Pins the caller's out long so the pointer overload can write the current counter value
        /// into it, and returns the BOOL unchanged. With QueryPerformanceFrequency, elapsed seconds
        /// are (end - start) / frequency. For example, two readings 30000000 apart at 10000000
        /// ticks per second are 3 seconds apart.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryPerformanceCounter(out long lpPerformanceCount)
        {
            // The out variable may live inside a heap object such as a field, so it is pinned
            // while native code writes to it.
            fixed (long* __lpPerformanceCount_local = &lpPerformanceCount)
            {
                return QueryPerformanceCounter(__lpPerformanceCount_local);
            }
        }

        /// <summary>
        /// Pins lpFrequency so native code can write the counter's ticks per second into it. That
        /// value is the divisor for differences between QueryPerformanceCounter readings.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryPerformanceFrequency(out long lpFrequency)
        {
            // Pinning is needed for the same reason as in QueryPerformanceCounter: the target may
            // be on the managed heap.
            fixed (long* __lpFrequency_local = &lpFrequency)
            {
                return QueryPerformanceFrequency(__lpFrequency_local);
            }
        }

        /// <summary>
        /// Starts profiling on the thread behind ThreadHandle and returns a second handle as an out
        /// SafeFileHandle. ReadThreadProfilingData and DisableThreadProfiling take a handle
        /// parameter with that same name. The out object is filled with whatever native code wrote,
        /// whatever the returned uint reports, so callers check that value before using the handle.
        /// A null ThreadHandle throws before PerformanceDataHandle is assigned.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint EnableThreadProfiling(global::System.Runtime.InteropServices.SafeHandle ThreadHandle, uint Flags, ulong HardwareCounters, out global::Microsoft.Win32.SafeHandles.SafeFileHandle PerformanceDataHandle)
        {
            bool ThreadHandle_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __ThreadHandle_local;
                if (ThreadHandle is not null)
                {
                    ThreadHandle.DangerousAddRef(ref ThreadHandle_addRef);
                    __ThreadHandle_local = (global::Windows.Win32.Foundation.HANDLE)ThreadHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(ThreadHandle));
                }

                // The owning wrapper exists before native code runs, so no allocation separates
                // the native write from InitHandle.
                PerformanceDataHandle = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((nint)0, true);
                // Native code writes the new handle into this stack local through its address. It
                // needs no pinning because it is not on the managed heap.
                global::Windows.Win32.Foundation.HANDLE pPerformanceDataHandle_local;
                uint __retVal = EnableThreadProfiling(__ThreadHandle_local, Flags, HardwareCounters, &pPerformanceDataHandle_local);
                // InitHandle gives the raw value to the SafeFileHandle, which owns it from here on
                // because it was built with ownsHandle set to true.
                global::System.Runtime.InteropServices.Marshal.InitHandle(PerformanceDataHandle, (nint)pPerformanceDataHandle_local);
                return __retVal;
            }
            finally
            {
                if (ThreadHandle_addRef)
                {
                    ThreadHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Forwards the raw value of PerformanceDataHandle to the HANDLE overload and returns its
        /// uint result unchanged. The SafeHandle is only borrowed and is not disposed here, so
        /// closing it remains the caller's job after this call.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint DisableThreadProfiling(global::System.Runtime.InteropServices.SafeHandle PerformanceDataHandle)
        {
            bool PerformanceDataHandle_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __PerformanceDataHandle_local;
                if (PerformanceDataHandle is not null)
                {
                    PerformanceDataHandle.DangerousAddRef(ref PerformanceDataHandle_addRef);
                    __PerformanceDataHandle_local = (global::Windows.Win32.Foundation.HANDLE)PerformanceDataHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(PerformanceDataHandle));
                }

                return DisableThreadProfiling(__PerformanceDataHandle_local);
            }
            finally
            {
                if (PerformanceDataHandle_addRef)
                {
                    PerformanceDataHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reports through the out BOOLEAN Enabled whether profiling is on for the thread behind
        /// ThreadHandle, and returns the native uint result. Enabled is pinned before the null
        /// check. A null ThreadHandle therefore throws while the pin is active; the pin ends as the
        /// exception leaves the block, and the finally finds no reference to release.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint QueryThreadProfiling(global::System.Runtime.InteropServices.SafeHandle ThreadHandle, out global::Windows.Win32.Foundation.BOOLEAN Enabled)
        {
            bool ThreadHandle_addRef = false;
            try
            {
                fixed (global::Windows.Win32.Foundation.BOOLEAN* __Enabled_local = &Enabled)
                {
                    global::Windows.Win32.Foundation.HANDLE __ThreadHandle_local;
                    if (ThreadHandle is not null)
                    {
                        ThreadHandle.DangerousAddRef(ref ThreadHandle_addRef);
                        __ThreadHandle_local = (global::Windows.Win32.Foundation.HANDLE)ThreadHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(ThreadHandle));
                    }

                    // The BOOLEAN pointer stays pinned until this call returns, which is all the
                    // time native code has to write it.
                    return QueryThreadProfiling(__ThreadHandle_local, __Enabled_local);
                }
            }
            finally
            {
                if (ThreadHandle_addRef)
                {
                    ThreadHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reads profiling data for PerformanceDataHandle into the caller's out PERFORMANCE_DATA,
        /// which is pinned so native code can fill it in place. Flags is forwarded as is, and
        /// nothing in the struct is set here before the call. The uint result is returned unchanged
        /// and is the only sign of whether the struct was written.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint ReadThreadProfilingData(global::System.Runtime.InteropServices.SafeHandle PerformanceDataHandle, uint Flags, out global::Windows.Win32.System.Performance.HardwareCounterProfiling.PERFORMANCE_DATA PerformanceData)
        {
            bool PerformanceDataHandle_addRef = false;
            try
            {
                // The struct is pinned outside the handle check, so both pin and reference are
                // active during the native call.
                fixed (global::Windows.Win32.System.Performance.HardwareCounterProfiling.PERFORMANCE_DATA* __PerformanceData_local = &PerformanceData)
                {
                    global::Windows.Win32.Foundation.HANDLE __PerformanceDataHandle_local;
                    if (PerformanceDataHandle is not null)
                    {
                        PerformanceDataHandle.DangerousAddRef(ref PerformanceDataHandle_addRef);
                        __PerformanceDataHandle_local = (global::Windows.Win32.Foundation.HANDLE)PerformanceDataHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(PerformanceDataHandle));
                    }

                    return ReadThreadProfilingData(__PerformanceDataHandle_local, Flags, __PerformanceData_local);
                }
            }
            finally
            {
                if (PerformanceDataHandle_addRef)
                {
                    PerformanceDataHandle.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Waits for a client on the pipe behind hNamedPipe, passing a pinned NativeOverlapped, and
        /// returns the BOOL unchanged. The pin lasts only until this method returns. If the
        /// operation is still pending then, native code keeps using the structure's address, so the
        /// structure must already live where the garbage collector will not move it, such as
        /// unmanaged memory.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL ConnectNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, ref global::System.Threading.NativeOverlapped lpOverlapped)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                // Pinning comes before the null check. On a null pipe the pin is undone as the
                // exception leaves the block.
                fixed (global::System.Threading.NativeOverlapped* __lpOverlapped_local = &lpOverlapped)
                {
                    global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                    if (hNamedPipe is not null)
                    {
                        hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                        __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                    }

                    return ConnectNamedPipe(__hNamedPipe_local, __lpOverlapped_local);
                }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// This overload has no overlapped argument and passes null in place of the overlapped
        /// pointer. Otherwise it borrows, forwards and releases the pipe handle like the overload
        /// above.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL ConnectNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                if (hNamedPipe is not null)
                {
                    hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                    __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                }

                // Null is written as a literal pointer, so nothing needs pinning besides the
                // reference on the handle.
                return ConnectNamedPipe(__hNamedPipe_local, null);
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Disconnects the pipe behind hNamedPipe from its client and returns the BOOL as is. It
        /// uses the same borrow, forward and release sequence as ConnectNamedPipe. The SafeHandle
        /// itself stays open afterwards.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL DisconnectNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                if (hNamedPipe is not null)
                {
                    hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                    __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                }

                return DisconnectNamedPipe(__hNamedPipe_local);
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Copies pipe data into lpBuffer without removing it. It reports the bytes read, the total
        /// bytes available and the bytes left in the current message through three pinned out
        /// uints. lpBuffer is optional: an empty span pins to a null pointer with size 0, so only
        /// the counters are filled. All four pins are taken before the handle check.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL PeekNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> lpBuffer, out uint lpBytesRead, out uint lpTotalBytesAvail, out uint lpBytesLeftThisMessage)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (uint* __lpBytesLeftThisMessage_local = &lpBytesLeftThisMessage)
                    fixed (uint* __lpTotalBytesAvail_local = &lpTotalBytesAvail)
                        fixed (uint* __lpBytesRead_local = &lpBytesRead)
                            fixed (byte* __lpBuffer_local = &lpBuffer.GetPinnableReference())
                            {
                                global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                                if (hNamedPipe is not null)
                                {
                                    hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                                    __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                                }
                                else
                                {
                                    throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                                }

                                // The int length is cast to uint unchanged, so a 512-byte span
                                // passes 512 as the buffer size.
                                return PeekNamedPipe(__hNamedPipe_local, __lpBuffer_local, (uint)lpBuffer.Length, __lpBytesRead_local, __lpTotalBytesAvail_local, __lpBytesLeftThisMessage_local);
                            }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Peeks into lpBuffer only and passes null for all three counters. With no bytes-read
        /// output, this overload cannot tell the caller how much of lpBuffer was filled.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL PeekNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> lpBuffer)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (byte* __lpBuffer_local = &lpBuffer.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                    if (hNamedPipe is not null)
                    {
                        hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                        __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                    }

                    // The three nulls take the place of the counter pointers that the fuller
                    // overload pins.
                    return PeekNamedPipe(__hNamedPipe_local, __lpBuffer_local, (uint)lpBuffer.Length, null, null, null);
                }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Writes lpInBuffer to the pipe and reads the reply into lpOutBuffer in one call. It
        /// reports the bytes read through lpBytesRead and uses a pinned NativeOverlapped. Both span
        /// lengths are passed as uint sizes, and an empty span becomes a null pointer with size 0.
        /// The overlapped structure, both buffers and the counter are pinned only until return, so
        /// a still-pending operation needs them at stable addresses by other means.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL TransactNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpInBuffer, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> lpOutBuffer, out uint lpBytesRead, ref global::System.Threading.NativeOverlapped lpOverlapped)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (global::System.Threading.NativeOverlapped* __lpOverlapped_local = &lpOverlapped)
                {
                    fixed (uint* __lpBytesRead_local = &lpBytesRead)
                    {
                        fixed (byte* __lpOutBuffer_local = &lpOutBuffer.GetPinnableReference())
                        {
                            fixed (byte* __lpInBuffer_local = &lpInBuffer.GetPinnableReference())
                            {
                                global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                                if (hNamedPipe is not null)
                                {
                                    hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                                    __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                                }
                                else
                                {
                                    throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                                }

                                // Each buffer pointer is paired with its own span's length, so
                                // sizes always match the pinned memory.
                                return TransactNamedPipe(__hNamedPipe_local, __lpInBuffer_local, (uint)lpInBuffer.Length, __lpOutBuffer_local, (uint)lpOutBuffer.Length, __lpBytesRead_local, __lpOverlapped_local);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Same as the overlapped overload, but passes null for the overlapped pointer. lpBytesRead
        /// is still pinned and filled, and both spans keep the empty-means-null rule.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL TransactNamedPipe(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpInBuffer, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> lpOutBuffer, out uint lpBytesRead)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (uint* __lpBytesRead_local = &lpBytesRead)
                {
                    fixed (byte* __lpOutBuffer_local = &lpOutBuffer.GetPinnableReference())
                    {
                        fixed (byte* __lpInBuffer_local = &lpInBuffer.GetPinnableReference())
                        {
                            global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                            if (hNamedPipe is not null)
                            {
                                hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                                __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                            }
                            else
                            {
                                throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                            }

                            // The trailing null replaces the overlapped pointer; all other
                            // arguments match the overlapped form.
                            return TransactNamedPipe(__hNamedPipe_local, __lpInBuffer_local, (uint)lpInBuffer.Length, __lpOutBuffer_local, (uint)lpOutBuffer.Length, __lpBytesRead_local, null);
                        }
                    }
                }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Pins the pipe name and forwards it with nTimeOut unchanged. The name is nullable, and a
        /// null string becomes a null pointer passed to native code rather than an
        /// ArgumentNullException. No SafeHandle is involved, so there is no reference counting.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL WaitNamedPipe(string? lpNamedPipeName, uint nTimeOut)
        {
            fixed (char* __lpNamedPipeName_local = lpNamedPipeName)
            {
                return WaitNamedPipe(__lpNamedPipeName_local, nTimeOut);
            }
        }

        /// <summary>
        /// Fills ClientComputerName for the pipe behind Pipe and passes the span's Length as the
        /// size argument. The span is pinned before the handle check, and only for the call. An
        /// empty span gives a null pointer and size 0. No count of written chars comes back, so the
        /// caller finds the end of the name in the span.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeClientComputerName(global::System.Runtime.InteropServices.SafeHandle Pipe, global::System.Span<char> ClientComputerName)
        {
            bool Pipe_addRef = false;
            try
            {
                fixed (char* __ClientComputerName_local = &ClientComputerName.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __Pipe_local;
                    if (Pipe is not null)
                    {
                        Pipe.DangerousAddRef(ref Pipe_addRef);
                        __Pipe_local = (global::Windows.Win32.Foundation.HANDLE)Pipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(Pipe));
                    }

                    // Length is cast from int to uint unchanged; a 16-char span passes 16.
                    return GetNamedPipeClientComputerName(__Pipe_local, __ClientComputerName_local, (uint)ClientComputerName.Length);
                }
            }
            finally
            {
                if (Pipe_addRef)
                {
                    Pipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reads the pipe's mode flags, output and input buffer sizes and maximum instance count
        /// into four pinned out parameters, and returns the BOOL unchanged. The out values are not
        /// set by this method itself, so they are meaningful only when that BOOL is nonzero.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeInfo(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, out global::Windows.Win32.System.Pipes.NAMED_PIPE_MODE lpFlags, out uint lpOutBufferSize, out uint lpInBufferSize, out uint lpMaxInstances)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (uint* __lpMaxInstances_local = &lpMaxInstances)
                    fixed (uint* __lpInBufferSize_local = &lpInBufferSize)
                        fixed (uint* __lpOutBufferSize_local = &lpOutBufferSize)
                            fixed (global::Windows.Win32.System.Pipes.NAMED_PIPE_MODE* __lpFlags_local = &lpFlags)
                            {
                                global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                                if (hNamedPipe is not null)
                                {
                                    hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                                    __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                                }
                                else
                                {
                                    throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                                }

                                // The pointers are passed in the native parameter order, which
                                // differs from the order in which the fixed statements pin them.
                                return GetNamedPipeInfo(__hNamedPipe_local, __lpFlags_local, __lpOutBufferSize_local, __lpInBufferSize_local, __lpMaxInstances_local);
                            }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Calls with all four outputs null, so the returned BOOL is the only result. The handle is
        /// still borrowed and released as in the fuller overload.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeInfo(global::System.Runtime.InteropServices.SafeHandle hNamedPipe)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                if (hNamedPipe is not null)
                {
                    hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                    __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                }

                return GetNamedPipeInfo(__hNamedPipe_local, null, null, null, null);
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reads the pipe's state flags, current instance count, collection count and collection
        /// timeout, and optionally the user name, into pinned outputs. lpUserName is optional. An
        /// empty span passes a null pointer and size 0, so the name is skipped, while a non-empty
        /// span passes its Length as the char count. Five pins are taken before the handle check
        /// and are released in reverse order as the nested blocks exit.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeHandleState(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, out global::Windows.Win32.System.Pipes.NAMED_PIPE_MODE lpState, out uint lpCurInstances, out uint lpMaxCollectionCount, out uint lpCollectDataTimeout, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpUserName)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (char* __lpUserName_local = &lpUserName.GetPinnableReference())
                    fixed (uint* __lpCollectDataTimeout_local = &lpCollectDataTimeout)
                        fixed (uint* __lpMaxCollectionCount_local = &lpMaxCollectionCount)
                            fixed (uint* __lpCurInstances_local = &lpCurInstances)
                                fixed (global::Windows.Win32.System.Pipes.NAMED_PIPE_MODE* __lpState_local = &lpState)
                                {
                                    global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                                    if (hNamedPipe is not null)
                                    {
                                        hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                                        __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                                    }
                                    else
                                    {
                                        throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                                    }

                                    return GetNamedPipeHandleState(__hNamedPipe_local, __lpState_local, __lpCurInstances_local, __lpMaxCollectionCount_local, __lpCollectDataTimeout_local, __lpUserName_local, (uint)lpUserName.Length);
                                }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Requests only the user name and passes null for the four numeric outputs. With an empty
        /// lpUserName both pointer and size are zero, and the BOOL is the only result.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeHandleState(global::System.Runtime.InteropServices.SafeHandle hNamedPipe, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpUserName)
        {
            bool hNamedPipe_addRef = false;
            try
            {
                fixed (char* __lpUserName_local = &lpUserName.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hNamedPipe_local;
                    if (hNamedPipe is not null)
                    {
                        hNamedPipe.DangerousAddRef(ref hNamedPipe_addRef);
                        __hNamedPipe_local = (global::Windows.Win32.Foundation.HANDLE)hNamedPipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hNamedPipe));
                    }

                    return GetNamedPipeHandleState(__hNamedPipe_local, null, null, null, null, __lpUserName_local, (uint)lpUserName.Length);
                }
            }
            finally
            {
                if (hNamedPipe_addRef)
                {
                    hNamedPipe.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Sends lpInBuffer to the pipe named lpNamedPipeName and reads the reply into lpOutBuffer
        /// in one call. It reports the byte count through lpBytesRead and forwards nTimeOut
        /// unchanged. No SafeHandle is involved because the pipe is identified by name. A null name
        /// pins to a null pointer, and empty spans pin to null with size 0.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CallNamedPipe(string? lpNamedPipeName, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> lpInBuffer, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> lpOutBuffer, out uint lpBytesRead, uint nTimeOut)
        {
            fixed (uint* __lpBytesRead_local = &lpBytesRead)
                fixed (byte* __lpOutBuffer_local = &lpOutBuffer.GetPinnableReference())
                    fixed (byte* __lpInBuffer_local = &lpInBuffer.GetPinnableReference())
                        fixed (char* __lpNamedPipeName_local = lpNamedPipeName)
                        {
                            // Each buffer is passed with its own span length cast to uint, so the
                            // native side never sees a size larger than the pinned memory.
                            return CallNamedPipe(__lpNamedPipeName_local, __lpInBuffer_local, (uint)lpInBuffer.Length, __lpOutBuffer_local, (uint)lpOutBuffer.Length, __lpBytesRead_local, nTimeOut);
                        }
        }

        /// <summary>
        /// Writes the client process id for the pipe behind Pipe into the pinned ClientProcessId
        /// and returns the BOOL unchanged. The id is meaningful only when that BOOL is nonzero. The
        /// SafeHandle is borrowed for the call and stays open afterwards.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "Matches Win32 signature")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Matches Win32 signature")]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetNamedPipeClientProcessId(global::System.Runtime.InteropServices.SafeHandle Pipe, out uint ClientProcessId)
        {
            bool Pipe_addRef = false;
            try
            {
                // The out uint is pinned first, so native code writes straight into the caller's
                // variable.
                fixed (uint* __ClientProcessId_local = &ClientProcessId)
                {
                    global::Windows.Win32.Foundation.HANDLE __Pipe_local;
                    if (Pipe is not null)
                    {
                        Pipe.DangerousAddRef(ref Pipe_addRef);
                        __Pipe_local = (global::Windows.Win32.Foundation.HANDLE)Pipe.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(Pipe));
                    }

                    return GetNamedPipeClientProcessId(__Pipe_local, __ClientProcessId_local);
                }
            }
            finally
            {
                if (Pipe_addRef)
                {
                    Pipe.DangerousRelease();
                }
            }
        }
    }
}
