#pragma warning disable 1591

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    /// <summary>
    /// Wraps the new wait object in an owning SafeFileHandle and passes hObject to the native call
    /// through its raw value. The out handle is created empty before the native call, so nothing
    /// needs allocating between receiving the raw handle and giving it to an owner.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL RegisterWaitForSingleObject(out global::Microsoft.Win32.SafeHandles.SafeFileHandle phNewWaitObject, global::System.Runtime.InteropServices.SafeHandle hObject, Windows.Win32.System.Threading.WAITORTIMERCALLBACK Callback, [global::System.Runtime.InteropServices.Optional] void* Context, uint dwMilliseconds, Windows.Win32.System.Threading.WORKER_THREAD_FLAGS dwFlags)
    {
        // Set to true by DangerousAddRef only once the reference count has gone up. The finally
        // block uses it so that DangerousRelease runs only to balance a successful AddRef.
        bool hobjectAddRefed = false;
        try
        {
            // An empty owning handle made now is filled in after the call by Marshal.InitHandle,
            // so the out parameter is assigned on every path that returns.
            phNewWaitObject = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((global::System.IntPtr)0, true);
            Windows.Win32.Foundation.HANDLE phNewWaitObjectLocal;
            Windows.Win32.Foundation.HANDLE hObjectLocal2;
            if (hObject is not null)
            {
                // Holding a reference stops another thread from closing hObject while the raw
                // value is in native use. If the handle is already closed, this throws and the
                // flag stays false.
                hObject.DangerousAddRef(ref hobjectAddRefed);
                hObjectLocal2 = ((Windows.Win32.Foundation.HANDLE)hObject.DangerousGetHandle());
            }
            else
            {
                // Throwing here leaves hobjectAddRefed false, so the finally block releases
                // nothing.
                throw new global::System.ArgumentNullException(nameof(hObject));
            }
            // The native call writes the new wait handle into the stack local, which is already
            // fixed, so the & operator needs no pinning.
            Windows.Win32.Foundation.BOOL __result = Windows.Win32.PInvoke.RegisterWaitForSingleObject(&phNewWaitObjectLocal, hObjectLocal2, Callback, Context, dwMilliseconds, dwFlags);
            // The raw value is stored whatever the BOOL says. The caller reads __result to know
            // whether the handle is meaningful.
            global::System.Runtime.InteropServices.Marshal.InitHandle(phNewWaitObject, (global::System.IntPtr)phNewWaitObjectLocal);
            return __result;
        }
        finally
        {
            // Runs on success and on any exception after the AddRef, which keeps the reference
            // count balanced.
            if (hobjectAddRefed)
                hObject.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes the raw value of WaitHandle to the native unregister call while holding a reference
    /// to it. The SafeHandle itself is not closed or disposed here.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL UnregisterWait(global::System.Runtime.InteropServices.SafeHandle WaitHandle)
    {
        // Tracks whether DangerousAddRef succeeded, so the finally block releases only what was
        // acquired.
        bool WaitHandleLocked = false;
        try
        {
            Windows.Win32.Foundation.HANDLE WaitHandleLocal;
            if (WaitHandle is not null)
            {
                WaitHandle.DangerousAddRef(ref WaitHandleLocked);
                WaitHandleLocal = ((Windows.Win32.Foundation.HANDLE)WaitHandle.DangerousGetHandle());
            }
            else
            {
                // A null handle is rejected before any reference is taken.
                throw new global::System.ArgumentNullException(nameof(WaitHandle));
            }
            return Windows.Win32.PInvoke.UnregisterWait(WaitHandleLocal);
        }
        finally
        {
            // Undoes the AddRef once the native call has returned or thrown.
            if (WaitHandleLocked)
                WaitHandle.DangerousRelease();
        }
    }

    /// <summary>
    /// Unlike the wait-handle methods, TimerQueue is optional, and the new timer handle comes back
    /// as the return value rather than an out parameter. The handle is wrapped in an owning
    /// SafeFileHandle.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static global::Microsoft.Win32.SafeHandles.SafeFileHandle SetTimerQueueTimer([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle TimerQueue, Windows.Win32.System.Threading.WAITORTIMERCALLBACK Callback, [global::System.Runtime.InteropServices.Optional] void* Parameter, uint DueTime, uint Period, Windows.Win32.Foundation.BOOL PreferIo)
    {
        // Stays false when TimerQueue is null, because no reference is taken in that case.
        bool TimerQueueLocked = false;
        try
        {
            Windows.Win32.Foundation.HANDLE TimerQueueLocal;
            if (TimerQueue is not null)
            {
                // Keeps the queue handle open for the length of the native call.
                TimerQueue.DangerousAddRef(ref TimerQueueLocked);
                TimerQueueLocal = ((Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle());
            }
            else
            {
                // A null TimerQueue passes a zero handle. This is the only path with no AddRef to
                // undo.
                TimerQueueLocal = (Windows.Win32.Foundation.HANDLE)new global::System.IntPtr(0);
            }
            // The owner is allocated before the native call, so the returned raw handle can go
            // straight into it with nothing left that could fail.
            global::Microsoft.Win32.SafeHandles.SafeFileHandle __result = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((global::System.IntPtr)0, true);
            Windows.Win32.Foundation.HANDLE __retVal = Windows.Win32.PInvoke.SetTimerQueueTimer(TimerQueueLocal, Callback, Parameter, DueTime, Period, PreferIo);
            // InitHandle puts the raw return value into the owning handle, which then releases it
            // when disposed or finalized.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (global::System.IntPtr)__retVal);
            return __result;
        }
        finally
        {
            // Releases only if the queue was really ref-counted. With a null TimerQueue the flag
            // is false.
            if (TimerQueueLocked)
                TimerQueue.DangerousRelease();
        }
    }

    /// <summary>
    /// Holds references on two handles at once, and each has its own flag. TimerQueue may be null
    /// and is then passed as zero, but Timer is required.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL CancelTimerQueueTimer([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle TimerQueue, global::System.Runtime.InteropServices.SafeHandle Timer)
    {
        // Separate flags let the finally block undo exactly the references that were taken.
        // Example: a non-null TimerQueue with a null Timer sets only TimerQueueLocked before the
        // throw.
        bool TimerQueueLocked = false, TimerLocked = false;
        try
        {
            Windows.Win32.Foundation.HANDLE TimerQueueLocal;
            if (TimerQueue is not null)
            {
                TimerQueue.DangerousAddRef(ref TimerQueueLocked);
                TimerQueueLocal = ((Windows.Win32.Foundation.HANDLE)TimerQueue.DangerousGetHandle());
            }
            else
            {
                // A null queue becomes a zero handle, and TimerQueueLocked stays false.
                TimerQueueLocal = (Windows.Win32.Foundation.HANDLE)new global::System.IntPtr(0);
            }
            Windows.Win32.Foundation.HANDLE TimerLocal;
            if (Timer is not null)
            {
                // TimerQueue is ref-counted first, so a later failure here still leaves its
                // reference to be released.
                Timer.DangerousAddRef(ref TimerLocked);
                TimerLocal = ((Windows.Win32.Foundation.HANDLE)Timer.DangerousGetHandle());
            }
            else
            {
                // Example: TimerQueue is non-null and Timer is null. TimerQueueLocked is already
                // true, so the finally block still releases the queue.
                throw new global::System.ArgumentNullException(nameof(Timer));
            }
            return Windows.Win32.PInvoke.CancelTimerQueueTimer(TimerQueueLocal, TimerLocal);
        }
        finally
        {
            // The two releases are independent, so a queue reference taken before a failure on
            // Timer is still given back.
            if (TimerQueueLocked)
                TimerQueue.DangerousRelease();
            if (TimerLocked)
                Timer.DangerousRelease();
        }
    }

    /// <summary>
    /// Pins the caller's handle variable so the native call can read it and replace it in place.
    /// Any new handle value shows up in BoundaryDescriptor after the call.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL AddIntegrityLabelToBoundaryDescriptor(ref Windows.Win32.Foundation.HANDLE BoundaryDescriptor, Windows.Win32.Security.PSID IntegrityLabel)
    {
        // BoundaryDescriptor may live in a heap object, so fixed is needed to hold its address
        // steady during the call.
        fixed (Windows.Win32.Foundation.HANDLE* BoundaryDescriptorLocal = &BoundaryDescriptor)
        {
            return Windows.Win32.PInvoke.AddIntegrityLabelToBoundaryDescriptor(BoundaryDescriptorLocal, IntegrityLabel);
        }
    }

    /// <summary>
    /// Pins the first byte of NodeNumber and passes only that pointer, with no length. The span
    /// therefore needs room for what the native call writes. An empty span yields a null pointer,
    /// because GetPinnableReference returns a null reference for it.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaProcessorNode(byte Processor, global::System.Span<byte> NodeNumber)
    {
        // GetPinnableReference gives the address of element 0, or null when the span is empty.
        fixed (byte* NodeNumberLocal = &NodeNumber.GetPinnableReference())
        {
            return Windows.Win32.PInvoke.GetNumaProcessorNode(Processor, NodeNumberLocal);
        }
    }

    /// <summary>
    /// Pins the out parameter first and only then ref-counts hFile. A null hFile throws inside the
    /// fixed block before any reference is taken.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaNodeNumberFromHandle(global::System.Runtime.InteropServices.SafeHandle hFile, out ushort NodeNumber)
    {
        bool hFileLocked = false;
        try
        {
            // An out argument may be a field of a heap object, so it is pinned for the native
            // write.
            fixed (ushort* NodeNumberLocal = &NodeNumber)
            {
                Windows.Win32.Foundation.HANDLE hFileLocal;
                if (hFile is not null)
                {
                    hFile.DangerousAddRef(ref hFileLocked);
                    hFileLocal = ((Windows.Win32.Foundation.HANDLE)hFile.DangerousGetHandle());
                }
                else
                {
                    // The flag is still false here, so the finally block skips the release.
                    throw new global::System.ArgumentNullException(nameof(hFile));
                }
                return Windows.Win32.PInvoke.GetNumaNodeNumberFromHandle(hFileLocal, NodeNumberLocal);
            }
        }
        finally
        {
            // Balances the AddRef after the native call returns or throws.
            if (hFileLocked)
                hFile.DangerousRelease();
        }
    }

    /// <summary>
    /// Pins both the read-only PROCESSOR_NUMBER, passed by in, and the out node number. The native
    /// call reads the first and writes the second through raw pointers.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaProcessorNodeEx(in Windows.Win32.System.Kernel.PROCESSOR_NUMBER Processor, out ushort NodeNumber)
    {
        fixed (ushort* NodeNumberLocal = &NodeNumber)
        fixed (Windows.Win32.System.Kernel.PROCESSOR_NUMBER* ProcessorLocal = &Processor)
        {
            return Windows.Win32.PInvoke.GetNumaProcessorNodeEx(ProcessorLocal, NodeNumberLocal);
        }
    }

    /// <summary>
    /// Pins the out mask so the native call can write the 64-bit processor mask straight into the
    /// caller's variable.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaNodeProcessorMask(byte Node, out ulong ProcessorMask)
    {
        fixed (ulong* ProcessorMaskLocal = &ProcessorMask)
        {
            return Windows.Win32.PInvoke.GetNumaNodeProcessorMask(Node, ProcessorMaskLocal);
        }
    }

    /// <summary>
    /// Pins AvailableBytes for the native write. The byte count lands directly in the caller's
    /// variable.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaAvailableMemoryNode(byte Node, out ulong AvailableBytes)
    {
        fixed (ulong* AvailableBytesLocal = &AvailableBytes)
        {
            return Windows.Win32.PInvoke.GetNumaAvailableMemoryNode(Node, AvailableBytesLocal);
        }
    }

    /// <summary>
    /// Same as the byte-node overload, except the node number is a ushort and is passed through
    /// unchanged.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaAvailableMemoryNodeEx(ushort Node, out ulong AvailableBytes)
    {
        fixed (ulong* AvailableBytesLocal = &AvailableBytes)
        {
            return Windows.Win32.PInvoke.GetNumaAvailableMemoryNodeEx(Node, AvailableBytesLocal);
        }
    }

    /// <summary>
    /// Like GetNumaProcessorNode, this passes only a pointer to the first byte of NodeNumber and no
    /// length. An empty span becomes a null pointer.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetNumaProximityNode(uint ProximityId, global::System.Span<byte> NodeNumber)
    {
        fixed (byte* NodeNumberLocal = &NodeNumber.GetPinnableReference())
        {
            return Windows.Win32.PInvoke.GetNumaProximityNode(ProximityId, NodeNumberLocal);
        }
    }

    /// <summary>
    /// String1 and String2 are references to the first UTF-16 unit of each string. The native
    /// compare reads on from there until a terminating zero, so each reference must start a
    /// zero-terminated buffer.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static int uaw_lstrcmp(in ushort String1, in ushort String2)
    {
        // Both arguments are pinned for the call, because an in reference can point into a movable
        // array.
        fixed (ushort* String2Local = &String2)
        fixed (ushort* String1Local = &String1)
        {
            return Windows.Win32.PInvoke.uaw_lstrcmp(String1Local, String2Local);
        }
    }

    /// <summary>
    /// Same pinning as uaw_lstrcmp. Only the native function differs.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static int uaw_lstrcmpi(in ushort String1, in ushort String2)
    {
        fixed (ushort* String2Local = &String2)
        fixed (ushort* String1Local = &String1)
        {
            return Windows.Win32.PInvoke.uaw_lstrcmpi(String1Local, String2Local);
        }
    }

    /// <summary>
    /// Pins the first code unit and returns the int length the native call counts up to the
    /// terminator.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static int uaw_lstrlen(in ushort String)
    {
        fixed (ushort* StringLocal = &String)
        {
            return Windows.Win32.PInvoke.uaw_lstrlen(StringLocal);
        }
    }

    /// <summary>
    /// The returned pointer points into the memory behind String, which is pinned only for the
    /// length of this call. It can be used afterwards only while that memory is kept from moving by
    /// other means.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static ushort* uaw_wcschr(in ushort String, char Character)
    {
        fixed (ushort* StringLocal = &String)
        {
            return Windows.Win32.PInvoke.uaw_wcschr(StringLocal, Character);
        }
    }

    /// <summary>
    /// Destination is pinned as the start of the target buffer, and the native copy writes past
    /// this single element. The buffer must hold all of Source plus its terminator. The returned
    /// pointer refers to Destination's memory, which is unpinned once the method returns.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static ushort* uaw_wcscpy(out ushort Destination, in ushort Source)
    {
        fixed (ushort* SourceLocal = &Source)
        fixed (ushort* DestinationLocal = &Destination)
        {
            return Windows.Win32.PInvoke.uaw_wcscpy(DestinationLocal, SourceLocal);
        }
    }

    /// <summary>
    /// Same pattern as uaw_lstrcmpi: both string starts are pinned and passed to the native
    /// comparison.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static int uaw_wcsicmp(in ushort String1, in ushort String2)
    {
        fixed (ushort* String2Local = &String2)
        fixed (ushort* String1Local = &String1)
        {
            return Windows.Win32.PInvoke.uaw_wcsicmp(String1Local, String2Local);
        }
    }

    /// <summary>
    /// Returns the length as nuint, unlike uaw_lstrlen, which returns int.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static nuint uaw_wcslen(in ushort String)
    {
        fixed (ushort* StringLocal = &String)
        {
            return Windows.Win32.PInvoke.uaw_wcslen(StringLocal);
        }
    }

    /// <summary>
    /// As with uaw_wcschr, the result points into String's memory, which stays pinned only during
    /// the native call.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static ushort* uaw_wcsrchr(in ushort String, char Character)
    {
        fixed (ushort* StringLocal = &String)
        {
            return Windows.Win32.PInvoke.uaw_wcsrchr(StringLocal, Character);
        }
    }

    /// <summary>
    /// Pins CycleTime first, then ref-counts ThreadHandle inside the try so the finally block can
    /// always release it. A null handle throws before any reference exists.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL QueryThreadCycleTime(global::System.Runtime.InteropServices.SafeHandle ThreadHandle, out ulong CycleTime)
    {
        bool ThreadHandleLocked = false;
        try
        {
            // The out value may sit in a heap object, so it is pinned for the native write.
            fixed (ulong* CycleTimeLocal = &CycleTime)
            {
                Windows.Win32.Foundation.HANDLE ThreadHandleLocal;
                if (ThreadHandle is not null)
                {
                    ThreadHandle.DangerousAddRef(ref ThreadHandleLocked);
                    ThreadHandleLocal = ((Windows.Win32.Foundation.HANDLE)ThreadHandle.DangerousGetHandle());
                }
                else
                {
                    // Nothing has been AddRef'd yet, so the finally block has nothing to release.
                    throw new global::System.ArgumentNullException(nameof(ThreadHandle));
                }
                return Windows.Win32.PInvoke.QueryThreadCycleTime(ThreadHandleLocal, CycleTimeLocal);
            }
        }
        finally
        {
            if (ThreadHandleLocked)
                ThreadHandle.DangerousRelease();
        }
    }

    /// <summary>
    /// Mirrors QueryThreadCycleTime, but with a process handle.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL QueryProcessCycleTime(global::System.Runtime.InteropServices.SafeHandle ProcessHandle, out ulong CycleTime)
    {
        // Guards the release in finally, so a failed or skipped AddRef is never released.
        bool ProcessHandleLocked = false;
        try
        {
            fixed (ulong* CycleTimeLocal = &CycleTime)
            {
                Windows.Win32.Foundation.HANDLE ProcessHandleLocal;
                if (ProcessHandle is not null)
                {
                    ProcessHandle.DangerousAddRef(ref ProcessHandleLocked);
                    ProcessHandleLocal = ((Windows.Win32.Foundation.HANDLE)ProcessHandle.DangerousGetHandle());
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(ProcessHandle));
                }
                return Windows.Win32.PInvoke.QueryProcessCycleTime(ProcessHandleLocal, CycleTimeLocal);
            }
        }
        finally
        {
            if (ProcessHandleLocked)
                ProcessHandle.DangerousRelease();
        }
    }

    /// <summary>
    /// BufferLength is a separate ref argument that is not derived from the span's length. The
    /// wrapper does not check the two against each other. An empty span passes a null pointer, and
    /// any value the native side writes to BufferLength comes back through the ref.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL QueryIdleProcessorCycleTime(ref uint BufferLength, [global::System.Runtime.InteropServices.Optional] global::System.Span<ulong> ProcessorIdleCycleTime)
    {
        // An empty span pins to a null pointer here, and the Optional attribute allows that.
        fixed (ulong* ProcessorIdleCycleTimeLocal = &ProcessorIdleCycleTime.GetPinnableReference())
        fixed (uint* BufferLengthLocal = &BufferLength)
        {
            return Windows.Win32.PInvoke.QueryIdleProcessorCycleTime(BufferLengthLocal, ProcessorIdleCycleTimeLocal);
        }
    }

    /// <summary>
    /// Same as QueryIdleProcessorCycleTime, with a processor group number passed through first.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL QueryIdleProcessorCycleTimeEx(ushort Group, ref uint BufferLength, [global::System.Runtime.InteropServices.Optional] global::System.Span<ulong> ProcessorIdleCycleTime)
    {
        fixed (ulong* ProcessorIdleCycleTimeLocal = &ProcessorIdleCycleTime.GetPinnableReference())
        fixed (uint* BufferLengthLocal = &BufferLength)
        {
            return Windows.Win32.PInvoke.QueryIdleProcessorCycleTimeEx(Group, BufferLengthLocal, ProcessorIdleCycleTimeLocal);
        }
    }

    /// <summary>
    /// Pins the out ulong so the native call writes the time straight into it.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL QueryUnbiasedInterruptTime(out ulong UnbiasedTime)
    {
        fixed (ulong* UnbiasedTimeLocal = &UnbiasedTime)
        {
            return Windows.Win32.PInvoke.QueryUnbiasedInterruptTime(UnbiasedTimeLocal);
        }
    }

    /// <summary>
    /// Converts the SafeHandle's raw value to HGLOBAL, the typed handle the native overload
    /// expects, and holds a reference for the length of the call. The method returns nothing, so
    /// there is no result to check.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static void GlobalFix(global::System.Runtime.InteropServices.SafeHandle hMem)
    {
        bool hMemLocked = false;
        try
        {
            Windows.Win32.Foundation.HGLOBAL hMemLocal;
            if (hMem is not null)
            {
                hMem.DangerousAddRef(ref hMemLocked);
                // The cast only retypes the pointer-sized value. It does not validate that the
                // handle is a global memory handle.
                hMemLocal = ((Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle());
            }
            else
            {
                // A null hMem is rejected before the reference count is touched.
                throw new global::System.ArgumentNullException(nameof(hMem));
            }
            Windows.Win32.PInvoke.GlobalFix(hMemLocal);
        }
        finally
        {
            // Releases only after a successful AddRef.
            if (hMemLocked)
                hMem.DangerousRelease();
        }
    }

    /// <summary>
    /// Same shape as GlobalFix: AddRef, cast to HGLOBAL, void native call, release in finally.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static void GlobalUnfix(global::System.Runtime.InteropServices.SafeHandle hMem)
    {
        bool hMemLocked = false;
        try
        {
            Windows.Win32.Foundation.HGLOBAL hMemLocal;
            if (hMem is not null)
            {
                hMem.DangerousAddRef(ref hMemLocked);
                hMemLocal = ((Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle());
            }
            else
            {
                // Throws with hMemLocked still false, so the finally block does not release.
                throw new global::System.ArgumentNullException(nameof(hMem));
            }
            Windows.Win32.PInvoke.GlobalUnfix(hMemLocal);
        }
        finally
        {
            if (hMemLocked)
                hMem.DangerousRelease();
        }
    }

    /// <summary>
    /// Returns the native void* unchanged. The reference on hMem is released before the caller
    /// receives that pointer.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static void* GlobalWire(global::System.Runtime.InteropServices.SafeHandle hMem)
    {
        bool hMemLocked = false;
        try
        {
            Windows.Win32.Foundation.HGLOBAL hMemLocal;
            if (hMem is not null)
            {
                hMem.DangerousAddRef(ref hMemLocked);
                hMemLocal = ((Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle());
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hMem));
            }
            // The return value is taken before the finally block runs, so the release cannot
            // change what the caller gets.
            return Windows.Win32.PInvoke.GlobalWire(hMemLocal);
        }
        finally
        {
            if (hMemLocked)
                hMem.DangerousRelease();
        }
    }

    /// <summary>
    /// Passes the HGLOBAL value through with the reference held and returns the native BOOL.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GlobalUnWire(global::System.Runtime.InteropServices.SafeHandle hMem)
    {
        bool hMemLocked = false;
        try
        {
            Windows.Win32.Foundation.HGLOBAL hMemLocal;
            if (hMem is not null)
            {
                hMem.DangerousAddRef(ref hMemLocked);
                hMemLocal = ((Windows.Win32.Foundation.HGLOBAL)hMem.DangerousGetHandle());
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hMem));
            }
            return Windows.Win32.PInvoke.GlobalUnWire(hMemLocal);
        }
        finally
        {
            if (hMemLocked)
                hMem.DangerousRelease();
        }
    }

    /// <summary>
    /// Same reference pattern as the global-memory wrappers, but casts to HLOCAL. Returns the
    /// native nuint result unchanged.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static nuint LocalShrink(global::System.Runtime.InteropServices.SafeHandle hMem, uint cbNewSize)
    {
        bool hMemLocked = false;
        try
        {
            Windows.Win32.Foundation.HLOCAL hMemLocal;
            if (hMem is not null)
            {
                hMem.DangerousAddRef(ref hMemLocked);
                hMemLocal = ((Windows.Win32.Foundation.HLOCAL)hMem.DangerousGetHandle());
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hMem));
            }
            // cbNewSize passes straight through with no check against the block's current size.
            return Windows.Win32.PInvoke.LocalShrink(hMemLocal, cbNewSize);
        }
        finally
        {
            if (hMemLocked)
                hMem.DangerousRelease();
        }
    }

    /// <summary>
    /// Ref-counts hDevice for the call and returns the native BOOL unchanged.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL RequestDeviceWakeup(global::System.Runtime.InteropServices.SafeHandle hDevice)
    {
        bool hDeviceLocked = false;
        try
        {
            Windows.Win32.Foundation.HANDLE hDeviceLocal;
            if (hDevice is not null)
            {
                hDevice.DangerousAddRef(ref hDeviceLocked);
                hDeviceLocal = ((Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle());
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hDevice));
            }
            return Windows.Win32.PInvoke.RequestDeviceWakeup(hDeviceLocal);
        }
        finally
        {
            if (hDeviceLocked)
                hDevice.DangerousRelease();
        }
    }

    /// <summary>
    /// Same shape as RequestDeviceWakeup. Only the native function differs.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL CancelDeviceWakeupRequest(global::System.Runtime.InteropServices.SafeHandle hDevice)
    {
        bool hDeviceLocked = false;
        try
        {
            Windows.Win32.Foundation.HANDLE hDeviceLocal;
            if (hDevice is not null)
            {
                hDevice.DangerousAddRef(ref hDeviceLocked);
                hDeviceLocal = ((Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle());
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hDevice));
            }
            return Windows.Win32.PInvoke.CancelDeviceWakeupRequest(hDeviceLocal);
        }
        finally
        {
            if (hDeviceLocked)
                hDevice.DangerousRelease();
        }
    }

    /// <summary>
    /// Holds a reference on the indicator handle while passing ulMsgCount through unchanged.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL SetMessageWaitingIndicator(global::System.Runtime.InteropServices.SafeHandle hMsgIndicator, uint ulMsgCount)
    {
        bool hMsgIndicatorLocked = false;
        try
        {
            Windows.Win32.Foundation.HANDLE hMsgIndicatorLocal;
            if (hMsgIndicator is not null)
            {
                hMsgIndicator.DangerousAddRef(ref hMsgIndicatorLocked);
                hMsgIndicatorLocal = ((Windows.Win32.Foundation.HANDLE)hMsgIndicator.DangerousGetHandle());
            }
            else
            {
                // Rejects a null handle before any reference is taken.
                throw new global::System.ArgumentNullException(nameof(hMsgIndicator));
            }
            return Windows.Win32.PInvoke.SetMessageWaitingIndicator(hMsgIndicatorLocal, ulMsgCount);
        }
        finally
        {
            if (hMsgIndicatorLocked)
                hMsgIndicator.DangerousRelease();
        }
    }

    /// <summary>
    /// Pins both out counters, and the native call fills them in one pass.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL GetSystemRegistryQuota(out uint pdwQuotaAllowed, out uint pdwQuotaUsed)
    {
        // Two stacked fixed statements pin the two out variables independently.
        fixed (uint* pdwQuotaAllowedLocal = &pdwQuotaAllowed)
        fixed (uint* pdwQuotaUsedLocal = &pdwQuotaUsed)
        {
            return Windows.Win32.PInvoke.GetSystemRegistryQuota(pdwQuotaAllowedLocal, pdwQuotaUsedLocal);
        }
    }

    /// <summary>
    /// Passes null for both counters, so only the BOOL result comes back. With no parameters, it
    /// cannot clash with the two-out overload.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static Windows.Win32.Foundation.BOOL GetSystemRegistryQuota()
    {
        return Windows.Win32.PInvoke.GetSystemRegistryQuota((uint*)0, (uint*)0);
    }

    /// <summary>
    /// Pins the input FILETIME and both out words, then hands all three pointers to the native
    /// conversion. The FAT date and time each come back as a 16-bit value.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL FileTimeToDosDateTime(in global::System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime, out ushort lpFatDate, out ushort lpFatTime)
    {
        // lpFatTime and lpFatDate are pinned here in the reverse of their argument order. The
        // order of fixed statements has no effect on the call.
        fixed (ushort* lpFatTimeLocal = &lpFatTime)
        fixed (ushort* lpFatDateLocal = &lpFatDate)
        fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* lpFileTimeLocal = &lpFileTime)
        {
            return Windows.Win32.PInvoke.FileTimeToDosDateTime(lpFileTimeLocal, lpFatDateLocal, lpFatTimeLocal);
        }
    }

    /// <summary>
    /// The reverse conversion: two 16-bit FAT values in, a FILETIME written through the pinned out
    /// argument.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL DosDateTimeToFileTime(ushort wFatDate, ushort wFatTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpFileTime)
    {
        fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* lpFileTimeLocal = &lpFileTime)
        {
            return Windows.Win32.PInvoke.DosDateTimeToFileTime(wFatDate, wFatTime, lpFileTimeLocal);
        }
    }

    /// <summary>
    /// Passes the span's length as the byte count, so the native read cannot be told to go past the
    /// span. Example: a 512-byte span passes 512. An empty span passes a null pointer and 0.
    /// </summary>
    internal static uint _lread(int hFile, global::System.Span<byte> lpBuffer)
    {
        fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
        {
            // The int length is cast to uint. Span lengths are never negative, so the value is
            // unchanged.
            return Windows.Win32.PInvoke._lread(hFile, lpBufferLocal, (uint)lpBuffer.Length);
        }
    }

    /// <summary>
    /// Same as _lread, except the length stays an int and the result is an int.
    /// </summary>
    internal static int _hread(int hFile, global::System.Span<byte> lpBuffer)
    {
        fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
        {
            return Windows.Win32.PInvoke._hread(hFile, lpBufferLocal, lpBuffer.Length);
        }
    }

    /// <summary>
    /// fixed on a string pins its characters and yields a pointer to the first one, or null for a
    /// null string. The buffer size passed is pBuffer.Length in bytes, so an empty span sends a
    /// null pointer with size 0.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static uint GetFirmwareEnvironmentVariable(string lpName, string lpGuid, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pBuffer)
    {
        fixed (byte* pBufferLocal = &pBuffer.GetPinnableReference())
        fixed (char* lpGuidLocal = lpGuid)
        fixed (char* lpNameLocal = lpName)
        {
            return Windows.Win32.PInvoke.GetFirmwareEnvironmentVariable(lpNameLocal, lpGuidLocal, pBufferLocal, (uint)pBuffer.Length);
        }
    }

    /// <summary>
    /// Pins pdwAttribubutes as well, so the native call can report attributes alongside the bytes
    /// it places in pBuffer.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
    internal static uint GetFirmwareEnvironmentVariableEx(string lpName, string lpGuid, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pBuffer, out uint pdwAttribubutes)
    {
        fixed (uint* pdwAttribubutesLocal = &pdwAttribubutes)
        fixed (byte* pBufferLocal = &pBuffer.GetPinnableReference())
        fixed (char* lpGuidLocal = lpGuid)
        fixed (char* lpNameLocal = lpName)
        {
            return Windows.Win32.PInvoke.GetFirmwareEnvironmentVariableEx(lpNameLocal, lpGuidLocal, pBufferLocal, (uint)pBuffer.Length, pdwAttribubutesLocal);
        }
    }

    /// <summary>
    /// Same as the overload above, but passes null for the attributes pointer so the caller need
    /// not supply one.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
    internal static uint GetFirmwareEnvironmentVariableEx(string lpName, string lpGuid, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pBuffer)
    {
        fixed (byte* pBufferLocal = &pBuffer.GetPinnableReference())
        fixed (char* lpGuidLocal = lpGuid)
        fixed (char* lpNameLocal = lpName)
        {
            return Windows.Win32.PInvoke.GetFirmwareEnvironmentVariableEx(lpNameLocal, lpGuidLocal, pBufferLocal, (uint)pBuffer.Length, null);
        }
    }

    /// <summary>
    /// Sends pValue as a pointer plus its length in bytes. An empty ReadOnlySpan pins to null and
    /// passes size 0.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal static Windows.Win32.Foundation.BOOL SetFirmwareEnvironmentVariable(string lpName, string lpGuid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pValue)
    {
        fixed (byte* pValueLocal = &pValue.GetPinnableReference())
        fixed (char* lpGuidLocal = lpGuid)
        fixed (char* lpNameLocal = lpName)
        {
            return Windows.Win32.PInvoke.SetFirmwareEnvironmentVariable(lpNameLocal, lpGuidLocal, pValueLocal, (uint)pValue.Length);
        }
    }

    /// <summary>
    /// Like SetFirmwareEnvironmentVariable, with dwAttributes passed through unchanged after the
    /// size.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
    internal static Windows.Win32.Foundation.BOOL SetFirmwareEnvironmentVariableEx(string lpName, string lpGuid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pValue, uint dwAttributes)
    {
        fixed (byte* pValueLocal = &pValue.GetPinnableReference())
        fixed (char* lpGuidLocal = lpGuid)
        fixed (char* lpNameLocal = lpName)
        {
            return Windows.Win32.PInvoke.SetFirmwareEnvironmentVariableEx(lpNameLocal, lpGuidLocal, pValueLocal, (uint)pValue.Length, dwAttributes);
        }
    }

    /// <summary>
    /// Pins the out BOOL, so two BOOLs come back: the call's own result and the written
    /// NativeVhdBoot value.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL IsNativeVhdBoot(out Windows.Win32.Foundation.BOOL NativeVhdBoot)
    {
        fixed (Windows.Win32.Foundation.BOOL* NativeVhdBootLocal = &NativeVhdBoot)
        {
            return Windows.Win32.PInvoke.IsNativeVhdBoot(NativeVhdBootLocal);
        }
    }

    /// <summary>
    /// Both names are pinned as zero-terminated character pointers. nDefault is an int, but the
    /// result comes back as a uint, exactly as the native overload returns it.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static uint GetProfileInt(string lpAppName, string lpKeyName, int nDefault)
    {
        fixed (char* lpKeyNameLocal = lpKeyName)
        fixed (char* lpAppNameLocal = lpAppName)
        {
            return Windows.Win32.PInvoke.GetProfileInt(lpAppNameLocal, lpKeyNameLocal, nDefault);
        }
    }

    /// <summary>
    /// All three strings may be null, and each then becomes a null pointer. The buffer size is
    /// lpReturnedString.Length in chars, so a 256-char span passes 256.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static uint GetProfileString([global::System.Runtime.InteropServices.Optional] string lpAppName, [global::System.Runtime.InteropServices.Optional] string lpKeyName, [global::System.Runtime.InteropServices.Optional] string lpDefault, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpReturnedString)
    {
        fixed (char* lpReturnedStringLocal = &lpReturnedString.GetPinnableReference())
        fixed (char* lpDefaultLocal = lpDefault)
        fixed (char* lpKeyNameLocal = lpKeyName)
        fixed (char* lpAppNameLocal = lpAppName)
        {
            return Windows.Win32.PInvoke.GetProfileString(lpAppNameLocal, lpKeyNameLocal, lpDefaultLocal, lpReturnedStringLocal, (uint)lpReturnedString.Length);
        }
    }

    /// <summary>
    /// Each of the three optional strings is pinned, or passed as null when it is null, and
    /// forwarded in argument order.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL WriteProfileString([global::System.Runtime.InteropServices.Optional] string lpAppName, [global::System.Runtime.InteropServices.Optional] string lpKeyName, [global::System.Runtime.InteropServices.Optional] string lpString)
    {
        fixed (char* lpStringLocal = lpString)
        fixed (char* lpKeyNameLocal = lpKeyName)
        fixed (char* lpAppNameLocal = lpAppName)
        {
            return Windows.Win32.PInvoke.WriteProfileString(lpAppNameLocal, lpKeyNameLocal, lpStringLocal);
        }
    }

    /// <summary>
    /// The section buffer's length in chars is passed as the size. An empty span passes a null
    /// pointer and 0.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal static uint GetProfileSection(string lpAppName, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> lpReturnedString)
    {
        fixed (char* lpReturnedStringLocal = &lpReturnedString.GetPinnableReference())
        fixed (char* lpAppNameLocal = lpAppName)
        {
            return Windows.Win32.PInvoke.GetProfileSection(lpAppNameLocal, lpReturnedStringLocal, (uint)lpReturnedString.Length);
        }
    }

    /// <summary>
    /// Pins both strings and forwards them unchanged. Their format is left to the native call.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL WriteProfileSection(string lpAppName, string lpString)
    {
        fixed (char* lpStringLocal = lpString)
        fixed (char* lpAppNameLocal = lpAppName)
        {
            return Windows.Win32.PInvoke.WriteProfileSection(lpAppNameLocal, lpStringLocal);
        }
    }

    /// <summary>
    /// Unlike GetProfileInt, this returns an int. lpFileName may be null and is then passed as a
    /// null pointer.
    /// </summary>
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, [global::System.Runtime.InteropServices.Optional] string lpFileName)
    {
        fixed (char* lpFileNameLocal = lpFileName)
        fixed (char* lpKeyNameLocal = lpKeyName)
        fixed (char* lpAppNameLocal = lpAppName)
        {
            return Windows.Win32.PInvoke.GetPrivateProfileInt(lpAppNameLocal, lpKeyNameLocal, nDefault, lpFileNameLocal);
        }
    }
}
