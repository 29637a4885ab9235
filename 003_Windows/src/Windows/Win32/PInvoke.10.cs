/*
 * Adapts SafeHandle, span, string and by-reference arguments to pointer-and-handle overloads of
 * the same names in the partial PInvoke class, for CPU set selection, process shutdown parameters,
 * thread descriptions, timer queues and thread pools. Each wrapper follows the same steps: pin any
 * span, string or by-reference value with fixed; add a reference to each SafeHandle so it cannot
 * be closed mid-call; read its raw handle; call the pointer overload; release the reference in
 * finally. A required handle that is null raises ArgumentNullException, while an optional one
 * becomes a zero handle. The Create wrappers build the owning SafeHandle first and load the native
 * handle into it with Marshal.InitHandle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;
using static Windows.Win32.PInvoke;

namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// Sets the process's default CPU sets from a span of IDs. The span is pinned and sent as a
        /// pointer plus element count. An empty span pins to a null pointer with a count of 0.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL SetProcessDefaultCpuSets(global::System.Runtime.InteropServices.SafeHandle Process, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.ReadOnlySpan<uint> CpuSetIds)
        {
            // Turns true only after DangerousAddRef succeeds, so the finally block releases a
            // reference only if one was taken, including when an exception is thrown part way
            // through.
            bool @SafeHandleLockTaken = false;
            try
            {
                // The pin lasts only for this block, so the native call must not keep the pointer
                // after it returns. With an empty span GetPinnableReference gives a null
                // reference, and the pinned pointer is null.
                fixed (uint* @_CpuSetIds_inlineArray0 = &CpuSetIds.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Processôïø;
                    if (Process is object)
                    {
                        // The added reference stops another thread from closing and reusing the
                        // handle while its raw value is in use below. DangerousRelease in finally
                        // balances it.
                        Process.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Processôïø = (Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else
                    {
                        // This is thrown inside try with the flag still false, so the finally
                        // block skips the release.
                        throw new global::System.ArgumentNullException("Process");
                    }

                    // Span.Length is never negative, so the uint cast keeps its value. For
                    // example, 4 IDs are passed as (pointer, 4).
                    global::Windows.Win32.Foundation.BOOL __result = SetProcessDefaultCpuSets(@Processôïø, @_CpuSetIds_inlineArray0, (uint)CpuSetIds.Length);
                    return __result;
                }
            }
            finally
            {
                // Runs on both the normal return and the exception path, and releases only what
                // this call added.
                if ((bool)@SafeHandleLockTaken)
                {
                    Process.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reads the CPU set IDs picked for a thread into the caller's span and reports the count
        /// the native side needs in RequiredIdCount. An empty span sends a null pointer with length
        /// 0, so the only thing that can come back is the required count, which the caller can use
        /// to size a second call.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL GetThreadSelectedCpuSets(global::System.Runtime.InteropServices.SafeHandle Thread, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Span<uint> CpuSetIds, out uint RequiredIdCount)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                // Pins the out parameter so the native side can write to it through a pointer.
                // This matters when it refers to a field of a movable heap object.
                fixed (uint* RequiredIdCountlocal = &RequiredIdCount)
                fixed (uint* @_CpuSetIds_inlineArray0 = &CpuSetIds.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Threadôïø;
                    if (Thread is object)
                    {
                        Thread.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Threadôïø = (Windows.Win32.Foundation.HANDLE)Thread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("Thread");
                    }

                    // The buffer length comes from the span, so the native side cannot be told a
                    // capacity larger than the memory actually pinned.
                    global::Windows.Win32.Foundation.BOOL __result = GetThreadSelectedCpuSets(@Threadôïø, @_CpuSetIds_inlineArray0, (uint)CpuSetIds.Length, RequiredIdCountlocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    Thread.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Replaces a thread's selected CPU sets with the IDs in the span. The handle and pinning
        /// steps match SetProcessDefaultCpuSets.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL SetThreadSelectedCpuSets(global::System.Runtime.InteropServices.SafeHandle Thread, global::System.ReadOnlySpan<uint> CpuSetIds)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                fixed (uint* @_CpuSetIds_inlineArray0 = &CpuSetIds.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Threadôïø;
                    if (Thread is object)
                    {
                        Thread.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Threadôïø = (Windows.Win32.Foundation.HANDLE)Thread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("Thread");
                    }

                    // The native call reads CpuSetIds.Length IDs from the pinned pointer and no
                    // more.
                    global::Windows.Win32.Foundation.BOOL __result = SetThreadSelectedCpuSets(@Threadôïø, @_CpuSetIds_inlineArray0, (uint)CpuSetIds.Length);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    Thread.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Takes no handles, so it only pins the two out values and passes their addresses. No
        /// reference counting or try/finally is needed.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL GetProcessShutdownParameters(out uint lpdwLevel, out uint lpdwFlags)
        {
            // The two pins are nested but independent, so their order doesn't matter. The call
            // below passes level first, then flags.
            fixed (uint* lpdwFlagslocal = &lpdwFlags)
            fixed (uint* lpdwLevellocal = &lpdwLevel)
            {
                global::Windows.Win32.Foundation.BOOL __result = GetProcessShutdownParameters(lpdwLevellocal, lpdwFlagslocal);
                return __result;
            }
        }

        /// <summary>
        /// Reads the process's default CPU set masks into a span of GROUP_AFFINITY and returns the
        /// needed count through RequiredMaskCount. The pattern matches GetThreadSelectedCpuSets,
        /// but the counts are ushort.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL GetProcessDefaultCpuSetMasks(global::System.Runtime.InteropServices.SafeHandle Process, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Span<Windows.Win32.System.SystemInformation.GROUP_AFFINITY> CpuSetMasks, out ushort RequiredMaskCount)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                // The required count is pinned as a ushort to match the 16-bit count in the native
                // signature.
                fixed (ushort* RequiredMaskCountlocal = &RequiredMaskCount)
                fixed (global::Windows.Win32.System.SystemInformation.GROUP_AFFINITY* @_CpuSetMasks_inlineArray0 = &CpuSetMasks.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Processôïø;
                    if (Process is object)
                    {
                        Process.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Processôïø = (Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("Process");
                    }

                    // The span must hold at most 65535 elements. The ushort cast keeps only the
                    // low 16 bits, so a length of 65536 would be passed as 0 and 65537 as 1.
                    global::Windows.Win32.Foundation.BOOL __result = GetProcessDefaultCpuSetMasks(@Processôïø, @_CpuSetMasks_inlineArray0, (ushort)CpuSetMasks.Length, RequiredMaskCountlocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    Process.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Sets the process's default CPU set masks from a read-only span. An empty span is passed
        /// as a null pointer with a count of 0.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL SetProcessDefaultCpuSetMasks(global::System.Runtime.InteropServices.SafeHandle Process, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.ReadOnlySpan<Windows.Win32.System.SystemInformation.GROUP_AFFINITY> CpuSetMasks)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                fixed (global::Windows.Win32.System.SystemInformation.GROUP_AFFINITY* @_CpuSetMasks_inlineArray0 = &CpuSetMasks.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Processôïø;
                    if (Process is object)
                    {
                        Process.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Processôïø = (Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("Process");
                    }

                    // The same 16-bit limit on the span length applies here as in
                    // GetProcessDefaultCpuSetMasks.
                    global::Windows.Win32.Foundation.BOOL __result = SetProcessDefaultCpuSetMasks(@Processôïø, @_CpuSetMasks_inlineArray0, (ushort)CpuSetMasks.Length);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    Process.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Thread version of GetProcessDefaultCpuSetMasks: it fills the caller's span and reports
        /// the needed count through RequiredMaskCount, with the same ushort truncation of the span
        /// length.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL GetThreadSelectedCpuSetMasks(global::System.Runtime.InteropServices.SafeHandle Thread, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Span<Windows.Win32.System.SystemInformation.GROUP_AFFINITY> CpuSetMasks, out ushort RequiredMaskCount)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                fixed (ushort* RequiredMaskCountlocal = &RequiredMaskCount)
                fixed (global::Windows.Win32.System.SystemInformation.GROUP_AFFINITY* @_CpuSetMasks_inlineArray0 = &CpuSetMasks.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Threadôïø;
                    if (Thread is object)
                    {
                        Thread.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Threadôïø = (Windows.Win32.Foundation.HANDLE)Thread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("Thread");
                    }

                    // The native side writes at most the span's (ushort) length of GROUP_AFFINITY
                    // entries into the pinned buffer.
                    global::Windows.Win32.Foundation.BOOL __result = GetThreadSelectedCpuSetMasks(@Threadôïø, @_CpuSetMasks_inlineArray0, (ushort)CpuSetMasks.Length, RequiredMaskCountlocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    Thread.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Thread version of SetProcessDefaultCpuSetMasks. It pins the masks and protects the
        /// thread handle only for the length of the call.
        /// </summary>
        internal static unsafe Windows.Win32.Foundation.BOOL SetThreadSelectedCpuSetMasks(global::System.Runtime.InteropServices.SafeHandle Thread, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.ReadOnlySpan<Windows.Win32.System.SystemInformation.GROUP_AFFINITY> CpuSetMasks)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                fixed (global::Windows.Win32.System.SystemInformation.GROUP_AFFINITY* @_CpuSetMasks_inlineArray0 = &CpuSetMasks.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE @Threadôïø;
                    if (Thread is object)
                    {
                        Thread.DangerousAddRef(ref @SafeHandleLockTaken);
                        @Threadôïø = (Windows.Win32.Foundation.HANDLE)Thread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("Thread");
                    }

                    // Returns the native BOOL without checking it. Callers must test it
                    // themselves.
                    global::Windows.Win32.Foundation.BOOL __result = SetThreadSelectedCpuSetMasks(@Threadôïø, @_CpuSetMasks_inlineArray0, (ushort)CpuSetMasks.Length);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    Thread.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Pins the out MACHINE_ATTRIBUTES struct and passes its address along with the Machine
        /// value unchanged. The HRESULT is returned as is.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.HRESULT GetMachineTypeAttributes(ushort Machine, out Windows.Win32.System.Threading.MACHINE_ATTRIBUTES MachineTypeAttributes)
        {
            fixed (global::Windows.Win32.System.Threading.MACHINE_ATTRIBUTES* MachineTypeAttributeslocal = &MachineTypeAttributes)
            {
                global::Windows.Win32.Foundation.HRESULT __result = GetMachineTypeAttributes(Machine, MachineTypeAttributeslocal);
                return __result;
            }
        }

        /// <summary>
        /// Assigns a text description to a thread. The managed string is pinned and passed straight
        /// through as a PCWSTR, without copying.
        /// </summary>
        [SupportedOSPlatform("windows10.0.14393")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.HRESULT SetThreadDescription(global::System.Runtime.InteropServices.SafeHandle hThread, string lpThreadDescription)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                // Pinning a string yields a pointer to its first char. The .NET string buffer ends
                // in a null char, which is why the pointer can serve as a terminated wide string.
                // A null string pins to a null pointer.
                fixed (char* lpThreadDescriptionlocal = lpThreadDescription)
                {
                    Windows.Win32.Foundation.HANDLE @hThreadôïø;
                    if (hThread is object)
                    {
                        hThread.DangerousAddRef(ref @SafeHandleLockTaken);
                        @hThreadôïø = (Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("hThread");
                    }

                    global::Windows.Win32.Foundation.HRESULT __result = SetThreadDescription(@hThreadôïø, (global::Windows.Win32.Foundation.PCWSTR)lpThreadDescriptionlocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    hThread.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reads a thread's description. The result is a PWSTR that the native side produces, and
        /// this wrapper does not copy or free it; managing that memory is up to the caller.
        /// </summary>
        [SupportedOSPlatform("windows10.0.14393")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.HRESULT GetThreadDescription(global::System.Runtime.InteropServices.SafeHandle hThread, out global::Windows.Win32.Foundation.PWSTR ppszThreadDescription)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                fixed (global::Windows.Win32.Foundation.PWSTR* ppszThreadDescriptionlocal = &ppszThreadDescription)
                {
                    Windows.Win32.Foundation.HANDLE @hThreadôïø;
                    if (hThread is object)
                    {
                        hThread.DangerousAddRef(ref @SafeHandleLockTaken);
                        @hThreadôïø = (Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("hThread");
                    }

                    // The native side writes the string pointer into the pinned out PWSTR. When
                    // the returned HRESULT reports failure, the caller should not use it.
                    global::Windows.Win32.Foundation.HRESULT __result = GetThreadDescription(@hThreadôïø, ppszThreadDescriptionlocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    hThread.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Cancels a registered wait, optionally naming an event. Two independent flags track the
        /// two references so each can be released separately.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL UnregisterWaitEx(global::System.Runtime.InteropServices.SafeHandle WaitHandle, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Runtime.InteropServices.SafeHandle CompletionEvent)
        {
            bool @SafeHandleLockTaken = false;
            // Kept apart from the first flag. If WaitHandle's reference succeeds and
            // CompletionEvent's then fails, the finally block releases just the one that was
            // taken.
            bool @SafeHandleLockTaken1 = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @WaitHandleôïø;
                if (WaitHandle is object)
                {
                    WaitHandle.DangerousAddRef(ref @SafeHandleLockTaken);
                    @WaitHandleôïø = (Windows.Win32.Foundation.HANDLE)WaitHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("WaitHandle");
                }

                Windows.Win32.Foundation.HANDLE @CompletionEventôïø;
                // CompletionEvent is optional. A null argument is not an error here, unlike
                // WaitHandle.
                if (CompletionEvent is object)
                {
                    CompletionEvent.DangerousAddRef(ref @SafeHandleLockTaken1);
                    @CompletionEventôïø = (Windows.Win32.Foundation.HANDLE)CompletionEvent.DangerousGetHandle();
                }
                else
                {
                    // A missing CompletionEvent is passed as a zero handle, and no reference is
                    // taken, so its flag stays false.
                    @CompletionEventôïø = (Windows.Win32.Foundation.HANDLE)(nint)0;
                }

                global::Windows.Win32.Foundation.BOOL __result = UnregisterWaitEx(@WaitHandleôïø, @CompletionEventôïø);
                return __result;
            }
            finally
            {
                // Releases happen in the same order the references were taken, and each is guarded
                // by its own flag.
                if ((bool)@SafeHandleLockTaken)
                {
                    WaitHandle.DangerousRelease();
                }

                if ((bool)@SafeHandleLockTaken1)
                {
                    CompletionEvent.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Creates a timer queue and hands back a SafeFileHandle that owns it. When creation fails,
        /// the zero handle it receives makes IsInvalid true, since SafeFileHandle treats 0 and -1
        /// as invalid.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static SafeFileHandle CreateTimerQueue_SafeHandle()
        {
            // The owner object is allocated before the native call. Once a handle exists, nothing
            // that can fail, such as an allocation, stands between getting it and handing it to
            // its owner.
            var __result = new SafeFileHandle((nint)0, true);
            global::Windows.Win32.Foundation.HANDLE __handle = CreateTimerQueue();
            global::System.Runtime.InteropServices.SafeHandle __result_SetHandleAsInvalid = (SafeFileHandle)__result;
            // InitHandle stores the raw value in a SafeHandle that still holds 0. That is why the
            // wrapper starts out with (nint)0.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result_SetHandleAsInvalid, (nint)__handle);
            return __result;
        }

        /// <summary>
        /// Creates a timer in a timer queue. The new timer handle comes back wrapped in an owning
        /// SafeFileHandle, and Callback, Parameter, DueTime, Period and Flags are passed through
        /// unchanged.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL CreateTimerQueueTimer(out SafeFileHandle phNewTimer, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Runtime.InteropServices.SafeHandle TimerQueue, global::Windows.Win32.System.Threading.WAITORTIMERCALLBACK Callback, [global::System.Runtime.InteropServices.OptionalAttribute()] void* Parameter, uint DueTime, uint Period, global::Windows.Win32.System.Threading.WORKER_THREAD_FLAGS Flags)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                // phNewTimer is set first, before any step that can throw, so the out parameter
                // always refers to an object, even when TimerQueue's reference fails.
                phNewTimer = new SafeFileHandle((nint)0, true);
                global::Windows.Win32.Foundation.HANDLE __phNewTimerlocal;
                Windows.Win32.Foundation.HANDLE @TimerQueueôïø;
                // TimerQueue is optional. When it is null, a zero handle is passed and no
                // reference is taken.
                if (TimerQueue is object)
                {
                    TimerQueue.DangerousAddRef(ref @SafeHandleLockTaken);
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle();
                }
                else
                {
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)(nint)0;
                }

                // The native side writes the new timer handle into the stack local. Because the
                // local lives on the stack, it needs no fixed block.
                global::Windows.Win32.Foundation.BOOL __result = CreateTimerQueueTimer(&__phNewTimerlocal, @TimerQueueôïø, Callback, Parameter, DueTime, Period, Flags);
                global::System.Runtime.InteropServices.SafeHandle __phNewTimer_SetHandleAsInvalid = phNewTimer;
                // Loads the handle the native call wrote into the SafeFileHandle created above.
                // The BOOL result is then returned for the caller to check.
                global::System.Runtime.InteropServices.Marshal.InitHandle(__phNewTimer_SetHandleAsInvalid, (nint)__phNewTimerlocal);
                return __result;
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    TimerQueue.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Changes a timer's due time and period. Only the optional TimerQueue is a SafeHandle and
        /// gets reference counting; Timer is already a raw HANDLE and passes through unchanged.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL ChangeTimerQueueTimer([global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Runtime.InteropServices.SafeHandle TimerQueue, Windows.Win32.Foundation.HANDLE Timer, uint DueTime, uint Period)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @TimerQueueôïø;
                if (TimerQueue is object)
                {
                    TimerQueue.DangerousAddRef(ref @SafeHandleLockTaken);
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle();
                }
                else
                {
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)(nint)0;
                }

                // DueTime and Period pass through unchanged, in the units the native function
                // uses.
                global::Windows.Win32.Foundation.BOOL __result = ChangeTimerQueueTimer(@TimerQueueôïø, Timer, DueTime, Period);
                return __result;
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    TimerQueue.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Deletes a timer from a queue. It takes up to three references, one per SafeHandle, with
        /// Timer required and TimerQueue and CompletionEvent optional.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL DeleteTimerQueueTimer([global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Runtime.InteropServices.SafeHandle TimerQueue, global::System.Runtime.InteropServices.SafeHandle Timer, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Runtime.InteropServices.SafeHandle CompletionEvent)
        {
            bool @SafeHandleLockTaken = false;
            bool @SafeHandleLockTaken1 = false;
            bool @SafeHandleLockTaken2 = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @TimerQueueôïø;
                if (TimerQueue is object)
                {
                    TimerQueue.DangerousAddRef(ref @SafeHandleLockTaken);
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle();
                }
                else
                {
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)(nint)0;
                }

                Windows.Win32.Foundation.HANDLE @Timerôïø;
                // Timer is the only required handle here. If it is null, the exception is raised
                // after TimerQueue may already have been referenced, and the finally block still
                // releases that reference.
                if (Timer is object)
                {
                    Timer.DangerousAddRef(ref @SafeHandleLockTaken1);
                    @Timerôïø = (Windows.Win32.Foundation.HANDLE)Timer.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("Timer");
                }

                Windows.Win32.Foundation.HANDLE @CompletionEventôïø;
                if (CompletionEvent is object)
                {
                    CompletionEvent.DangerousAddRef(ref @SafeHandleLockTaken2);
                    @CompletionEventôïø = (Windows.Win32.Foundation.HANDLE)CompletionEvent.DangerousGetHandle();
                }
                else
                {
                    @CompletionEventôïø = (Windows.Win32.Foundation.HANDLE)(nint)0;
                }

                global::Windows.Win32.Foundation.BOOL __result = DeleteTimerQueueTimer(@TimerQueueôïø, @Timerôïø, @CompletionEventôïø);
                return __result;
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    TimerQueue.DangerousRelease();
                }

                // Each of the three flags is checked on its own, so any mix of taken and skipped
                // references is undone correctly.
                if ((bool)@SafeHandleLockTaken1)
                {
                    Timer.DangerousRelease();
                }

                if ((bool)@SafeHandleLockTaken2)
                {
                    CompletionEvent.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Deletes a timer queue. The queue handle is required, and a null argument throws before
        /// any native call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL DeleteTimerQueue(global::System.Runtime.InteropServices.SafeHandle TimerQueue)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @TimerQueueôïø;
                if (TimerQueue is object)
                {
                    TimerQueue.DangerousAddRef(ref @SafeHandleLockTaken);
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("TimerQueue");
                }

                global::Windows.Win32.Foundation.BOOL __result = DeleteTimerQueue(@TimerQueueôïø);
                return __result;
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    TimerQueue.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Deletes a timer queue and optionally names an event. It follows the same two-reference
        /// pattern as UnregisterWaitEx, with TimerQueue required and CompletionEvent optional.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL DeleteTimerQueueEx(global::System.Runtime.InteropServices.SafeHandle TimerQueue, [global::System.Runtime.InteropServices.OptionalAttribute()] global::System.Runtime.InteropServices.SafeHandle CompletionEvent)
        {
            bool @SafeHandleLockTaken = false;
            bool @SafeHandleLockTaken1 = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @TimerQueueôïø;
                if (TimerQueue is object)
                {
                    TimerQueue.DangerousAddRef(ref @SafeHandleLockTaken);
                    @TimerQueueôïø = (Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("TimerQueue");
                }

                Windows.Win32.Foundation.HANDLE @CompletionEventôïø;
                if (CompletionEvent is object)
                {
                    CompletionEvent.DangerousAddRef(ref @SafeHandleLockTaken1);
                    @CompletionEventôïø = (Windows.Win32.Foundation.HANDLE)CompletionEvent.DangerousGetHandle();
                }
                else
                {
                    @CompletionEventôïø = (Windows.Win32.Foundation.HANDLE)(nint)0;
                }

                global::Windows.Win32.Foundation.BOOL __result = DeleteTimerQueueEx(@TimerQueueôïø, @CompletionEventôïø);
                return __result;
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    TimerQueue.DangerousRelease();
                }

                if ((bool)@SafeHandleLockTaken1)
                {
                    CompletionEvent.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Creates a private thread pool and returns it in a CloseThreadpoolSafeHandle, using the
        /// same create-wrapper-then-InitHandle order as CreateTimerQueue_SafeHandle.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe CloseThreadpoolSafeHandle CreateThreadpool()
        {
            var __result = new CloseThreadpoolSafeHandle((nint)0, true);
            // The native call receives a null pointer as its only argument.
            global::Windows.Win32.System.Threading.PTP_POOL __handle = CreateThreadpool(null);
            global::System.Runtime.InteropServices.SafeHandle __result_SetHandleAsInvalid = (CloseThreadpoolSafeHandle)__result;
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result_SetHandleAsInvalid, (nint)__handle);
            return __result;
        }

        /// <summary>
        /// Sets the most threads a pool may use. The pool handle is reference-counted for the call,
        /// and the native function returns nothing, so this wrapper returns nothing either.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void SetThreadpoolThreadMaximum(global::System.Runtime.InteropServices.SafeHandle ptpp, uint cthrdMost)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.System.Threading.PTP_POOL @ptppôïø;
                if (ptpp is object)
                {
                    ptpp.DangerousAddRef(ref @SafeHandleLockTaken);
                    @ptppôïø = (Windows.Win32.System.Threading.PTP_POOL)ptpp.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("ptpp");
                }

                SetThreadpoolThreadMaximum(@ptppôïø, cthrdMost);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    ptpp.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Sets the fewest threads a pool keeps, and returns the native BOOL. Unlike the maximum
        /// setter, this one can report failure.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.Foundation.BOOL SetThreadpoolThreadMinimum(global::System.Runtime.InteropServices.SafeHandle ptpp, uint cthrdMic)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.System.Threading.PTP_POOL @ptppôïø;
                if (ptpp is object)
                {
                    ptpp.DangerousAddRef(ref @SafeHandleLockTaken);
                    @ptppôïø = (Windows.Win32.System.Threading.PTP_POOL)ptpp.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("ptpp");
                }

                global::Windows.Win32.Foundation.BOOL __result = SetThreadpoolThreadMinimum(@ptppôïø, cthrdMic);
                return __result;
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    ptpp.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Applies stack settings to a pool. The in struct is pinned so it can be passed by address
        /// without being copied.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL SetThreadpoolStackInformation(global::System.Runtime.InteropServices.SafeHandle ptpp, in global::Windows.Win32.System.Threading.TP_POOL_STACK_INFORMATION ptpsi)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                // The pinned address is valid only inside this block. The native call reads the
                // struct before the block ends.
                fixed (global::Windows.Win32.System.Threading.TP_POOL_STACK_INFORMATION* ptpsilocal = &ptpsi)
                {
                    Windows.Win32.System.Threading.PTP_POOL @ptppôïø;
                    if (ptpp is object)
                    {
                        ptpp.DangerousAddRef(ref @SafeHandleLockTaken);
                        @ptppôïø = (Windows.Win32.System.Threading.PTP_POOL)ptpp.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("ptpp");
                    }

                    global::Windows.Win32.Foundation.BOOL __result = SetThreadpoolStackInformation(@ptppôïø, ptpsilocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    ptpp.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Reads a pool's stack settings into the out struct by pinning it and passing its address.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe Windows.Win32.Foundation.BOOL QueryThreadpoolStackInformation(global::System.Runtime.InteropServices.SafeHandle ptpp, out global::Windows.Win32.System.Threading.TP_POOL_STACK_INFORMATION ptpsi)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                fixed (global::Windows.Win32.System.Threading.TP_POOL_STACK_INFORMATION* ptpsilocal = &ptpsi)
                {
                    Windows.Win32.System.Threading.PTP_POOL @ptppôïø;
                    if (ptpp is object)
                    {
                        ptpp.DangerousAddRef(ref @SafeHandleLockTaken);
                        @ptppôïø = (Windows.Win32.System.Threading.PTP_POOL)ptpp.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException("ptpp");
                    }

                    global::Windows.Win32.Foundation.BOOL __result = QueryThreadpoolStackInformation(@ptppôïø, ptpsilocal);
                    return __result;
                }
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    ptpp.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Creates a thread pool cleanup group owned by a CloseThreadpoolCleanupGroupSafeHandle,
        /// using the same create-then-InitHandle order as the other Create wrappers.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static CloseThreadpoolCleanupGroupSafeHandle CreateThreadpoolCleanupGroup_SafeHandle()
        {
            var __result = new CloseThreadpoolCleanupGroupSafeHandle((nint)0, true);
            global::Windows.Win32.System.Threading.PTP_CLEANUP_GROUP __handle = CreateThreadpoolCleanupGroup();
            global::System.Runtime.InteropServices.SafeHandle __result_SetHandleAsInvalid = (CloseThreadpoolCleanupGroupSafeHandle)__result;
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result_SetHandleAsInvalid, (nint)__handle);
            return __result;
        }

        /// <summary>
        /// Closes the members of a cleanup group. fCancelPendingCallbacks and the optional context
        /// pointer pass through unchanged, and only the group handle is reference-counted.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void CloseThreadpoolCleanupGroupMembers(global::System.Runtime.InteropServices.SafeHandle ptpcg, Windows.Win32.Foundation.BOOL fCancelPendingCallbacks, [global::System.Runtime.InteropServices.OptionalAttribute()] void* pvCleanupContext)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.System.Threading.PTP_CLEANUP_GROUP @ptpcgôïø;
                if (ptpcg is object)
                {
                    ptpcg.DangerousAddRef(ref @SafeHandleLockTaken);
                    @ptpcgôïø = (Windows.Win32.System.Threading.PTP_CLEANUP_GROUP)ptpcg.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("ptpcg");
                }

                CloseThreadpoolCleanupGroupMembers(@ptpcgôïø, fCancelPendingCallbacks, pvCleanupContext);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    ptpcg.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Overload without the context argument. It passes a null context pointer, so calling it
        /// is the same as passing null to the three-argument version.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe void CloseThreadpoolCleanupGroupMembers(global::System.Runtime.InteropServices.SafeHandle ptpcg, Windows.Win32.Foundation.BOOL fCancelPendingCallbacks)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.System.Threading.PTP_CLEANUP_GROUP @ptpcgôïø;
                if (ptpcg is object)
                {
                    ptpcg.DangerousAddRef(ref @SafeHandleLockTaken);
                    @ptpcgôïø = (Windows.Win32.System.Threading.PTP_CLEANUP_GROUP)ptpcg.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("ptpcg");
                }

                // (void*)(nint)0 is the null context sent in place of the missing argument.
                CloseThreadpoolCleanupGroupMembers(@ptpcgôïø, fCancelPendingCallbacks, (void*)(nint)0);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    ptpcg.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Asks the pool to signal evt after the callback instance pci ends. The reference on evt
        /// covers only this call and is dropped when the wrapper returns, so the event must stay
        /// open by other means until the pool uses it.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void SetEventWhenCallbackReturns(global::Windows.Win32.System.Threading.PTP_CALLBACK_INSTANCE pci, global::System.Runtime.InteropServices.SafeHandle evt)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @evtôïø;
                if (evt is object)
                {
                    evt.DangerousAddRef(ref @SafeHandleLockTaken);
                    @evtôïø = (Windows.Win32.Foundation.HANDLE)evt.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("evt");
                }

                // pci is a raw callback instance value and is passed unchanged, without reference
                // counting.
                SetEventWhenCallbackReturns(pci, @evtôïø);
            }
            finally
            {
                // Releases the reference on evt as soon as the registration call returns, not when
                // the callback later finishes.
                if ((bool)@SafeHandleLockTaken)
                {
                    evt.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Semaphore version of SetEventWhenCallbackReturns. crel is the release count passed
        /// through unchanged, and the handle is protected only during this call.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void ReleaseSemaphoreWhenCallbackReturns(global::Windows.Win32.System.Threading.PTP_CALLBACK_INSTANCE pci, global::System.Runtime.InteropServices.SafeHandle sem, uint crel)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @semôïø;
                if (sem is object)
                {
                    sem.DangerousAddRef(ref @SafeHandleLockTaken);
                    @semôïø = (Windows.Win32.Foundation.HANDLE)sem.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("sem");
                }

                ReleaseSemaphoreWhenCallbackReturns(pci, @semôïø, crel);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    sem.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Mutex version of the same when-callback-returns pattern. The mutex handle must stay open
        /// past this call, because its reference is dropped on return.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void ReleaseMutexWhenCallbackReturns(global::Windows.Win32.System.Threading.PTP_CALLBACK_INSTANCE pci, global::System.Runtime.InteropServices.SafeHandle mut)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.Foundation.HANDLE @mutôïø;
                if (mut is object)
                {
                    mut.DangerousAddRef(ref @SafeHandleLockTaken);
                    @mutôïø = (Windows.Win32.Foundation.HANDLE)mut.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("mut");
                }

                ReleaseMutexWhenCallbackReturns(pci, @mutôïø);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    mut.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Pins the caller's CRITICAL_SECTION for this call only and passes its address. There are
        /// no SafeHandles here, so no try/finally is needed.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void LeaveCriticalSectionWhenCallbackReturns(global::Windows.Win32.System.Threading.PTP_CALLBACK_INSTANCE pci, ref global::Windows.Win32.System.Threading.CRITICAL_SECTION pcs)
        {
            // Once this block ends the struct is no longer pinned, so a CRITICAL_SECTION stored
            // where the GC could move it will not stay at the address passed here.
            fixed (global::Windows.Win32.System.Threading.CRITICAL_SECTION* pcslocal = &pcs)
            {
                LeaveCriticalSectionWhenCallbackReturns(pci, pcslocal);
            }
        }

        /// <summary>
        /// Module version of the pattern. The SafeHandle's raw value is read as an HMODULE instead
        /// of a HANDLE, and its reference lasts only for this call.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void FreeLibraryWhenCallbackReturns(global::Windows.Win32.System.Threading.PTP_CALLBACK_INSTANCE pci, global::System.Runtime.InteropServices.SafeHandle mod)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.Foundation.HMODULE @modôïø;
                if (mod is object)
                {
                    mod.DangerousAddRef(ref @SafeHandleLockTaken);
                    @modôïø = (Windows.Win32.Foundation.HMODULE)mod.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("mod");
                }

                FreeLibraryWhenCallbackReturns(pci, @modôïø);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    mod.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Queues one run of a thread pool work object. The work handle is reference-counted only
        /// while it is being submitted.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void SubmitThreadpoolWork(global::System.Runtime.InteropServices.SafeHandle pwk)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.System.Threading.PTP_WORK @pwkôïø;
                if (pwk is object)
                {
                    pwk.DangerousAddRef(ref @SafeHandleLockTaken);
                    @pwkôïø = (Windows.Win32.System.Threading.PTP_WORK)pwk.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("pwk");
                }

                SubmitThreadpoolWork(@pwkôïø);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    pwk.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Waits for a work object's callbacks, optionally cancelling pending ones through
        /// fCancelPendingCallbacks. The reference on pwk is held for the whole wait, so the handle
        /// cannot be closed while the wrapper blocks.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static void WaitForThreadpoolWorkCallbacks(global::System.Runtime.InteropServices.SafeHandle pwk, Windows.Win32.Foundation.BOOL fCancelPendingCallbacks)
        {
            bool @SafeHandleLockTaken = false;
            try
            {
                Windows.Win32.System.Threading.PTP_WORK @pwkôïø;
                if (pwk is object)
                {
                    pwk.DangerousAddRef(ref @SafeHandleLockTaken);
                    @pwkôïø = (Windows.Win32.System.Threading.PTP_WORK)pwk.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException("pwk");
                }

                WaitForThreadpoolWorkCallbacks(@pwkôïø, fCancelPendingCallbacks);
            }
            finally
            {
                if ((bool)@SafeHandleLockTaken)
                {
                    pwk.DangerousRelease();
                }
            }
        }
    }
}
