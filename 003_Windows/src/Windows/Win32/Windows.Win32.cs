/*
 * Wraps Windows process-snapshot, job-object, power-request, atom-table and error-reporting calls
 * in overloads that take managed types (SafeHandle, Span, string, in/out references) and forward
 * them to pointer-based overloads of the same name. For each SafeHandle argument, the wrapper
 * calls DangerousAddRef before reading the raw value and calls DangerousRelease in a finally
 * block, so the handle cannot be closed during the native call. A null required handle throws
 * ArgumentNullException, while a null optional handle becomes a zero handle. Spans, strings and
 * out values are pinned with fixed, and span lengths are passed as counts. The methods share no
 * state and can be called in any order.
 */
namespace Windows.Win32
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static partial class PInvoke
    {
        /// <summary>
        /// Frees a snapshot taken from the process behind ProcessHandle and returns the native
        /// result code as a uint. OverloadResolutionPriority(1) makes the compiler choose this
        /// SafeHandle overload over the raw-handle one when a call could bind to either. Only the
        /// process handle is reference-counted here, because HPSS is a plain struct value and is
        /// passed through unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint PssFreeSnapshot(global::System.Runtime.InteropServices.SafeHandle ProcessHandle, global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS SnapshotHandle)
        {
            // Starts false so that the finally block releases the handle only if DangerousAddRef
            // actually counted it. If the handle is already closed, DangerousAddRef throws, the
            // flag stays false, and nothing is released.
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __ProcessHandle;
                // The null check comes before any reference counting, so a null argument throws
                // while hasRefAdded is still false and the finally block does nothing.
                if (ProcessHandle is not null)
                {
                    // Raising the handle's reference count keeps a concurrent Dispose from closing
                    // the operating-system handle until the matching DangerousRelease.
                    ProcessHandle.DangerousAddRef(ref hasRefAdded);
                    // The raw value is read only after the add-ref succeeds, so it stays valid for
                    // the whole native call below.
                    __ProcessHandle = (global::Windows.Win32.Foundation.HANDLE)ProcessHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(ProcessHandle));
                }
                // Binds to the overload that takes a raw HANDLE. The return value passes through
                // unchanged, and the finally block runs after the native call returns.
                return PssFreeSnapshot(__ProcessHandle, SnapshotHandle);
            }
            finally
            {
                // Undoes the add-ref from above. This release must be skipped when the add-ref did
                // not happen, or the count would drop below the caller's own reference.
                if (hasRefAdded)
                    ProcessHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Pins the span and passes its start and its byte length to the pointer overload. For an
        /// empty span, GetPinnableReference returns a null reference, so the native side receives a
        /// null pointer with length 0.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        internal static unsafe uint PssQuerySnapshot(global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS SnapshotHandle, global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.PSS_QUERY_INFORMATION_CLASS InformationClass, global::System.Span<byte> Buffer)
        {
            // Example: a 64-byte span passes a pointer to its first byte and a length of 64. The
            // cast to uint is lossless because a span length is never negative.
            fixed (byte* pBuffer = &Buffer.GetPinnableReference())
                return PInvoke.PssQuerySnapshot(SnapshotHandle, InformationClass, pBuffer, (uint)Buffer.Length);
        }

        /// <summary>
        /// Walks a snapshot using a walk-marker SafeHandle and a caller-supplied raw buffer, which
        /// this method neither pins nor checks. BufferLength is forwarded as given and is not tied
        /// to the buffer, so the caller must keep the two consistent.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint PssWalkSnapshot(global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS SnapshotHandle, global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.PSS_WALK_INFORMATION_CLASS InformationClass, global::System.Runtime.InteropServices.SafeHandle WalkMarkerHandle, [global::System.Runtime.InteropServices.Optional] void* Buffer, uint BufferLength)
        {
            // Tracks whether the walk marker was reference-counted, so the finally block releases
            // only what was added.
            bool hasRefAdded = false;
            try
            {
                // Only the walk marker is converted. SnapshotHandle is a plain HPSS value and
                // takes no reference count.
                global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK __WalkMarkerHandle;
                if (WalkMarkerHandle is not null)
                {
                    WalkMarkerHandle.DangerousAddRef(ref hasRefAdded);
                    __WalkMarkerHandle = (global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK)WalkMarkerHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(WalkMarkerHandle));
                }
                // Forwards the caller's buffer pointer, which may be null because the parameter is
                // optional, together with the unchanged length.
                return PssWalkSnapshot(SnapshotHandle, InformationClass, __WalkMarkerHandle, Buffer, BufferLength);
            }
            finally
            {
                // Released after the native call finishes, whether it returns or throws.
                if (hasRefAdded)
                    WalkMarkerHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Same as the overload above but has no buffer parameter. It passes a null buffer pointer
        /// while still forwarding BufferLength as the caller gave it.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        internal static unsafe uint PssWalkSnapshot(global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS SnapshotHandle, global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.PSS_WALK_INFORMATION_CLASS InformationClass, global::System.Runtime.InteropServices.SafeHandle WalkMarkerHandle, uint BufferLength)
        {
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK __WalkMarkerHandle;
                if (WalkMarkerHandle is not null)
                {
                    WalkMarkerHandle.DangerousAddRef(ref hasRefAdded);
                    __WalkMarkerHandle = (global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK)WalkMarkerHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(WalkMarkerHandle));
                }
                // The null here is the buffer argument, so the native call receives no destination
                // memory.
                return PssWalkSnapshot(SnapshotHandle, InformationClass, __WalkMarkerHandle, null, BufferLength);
            }
            finally
            {
                if (hasRefAdded)
                    WalkMarkerHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Duplicates a snapshot from the source process into the target process and writes the new
        /// handle into TargetSnapshotHandle. Each process handle has its own add-ref flag, so the
        /// finally block can release each one independently. Flags is optional, so by default it is
        /// zero.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint PssDuplicateSnapshot(global::System.Runtime.InteropServices.SafeHandle SourceProcessHandle, global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS SnapshotHandle, global::System.Runtime.InteropServices.SafeHandle TargetProcessHandle, out global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS TargetSnapshotHandle, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.PSS_DUPLICATE_FLAGS Flags)
        {
            // Flag for SourceProcessHandle.
            bool hasRefAdded = false;
            // Flag for TargetProcessHandle. It is kept separate so that a failure on the target
            // still lets the source be released.
            bool hasRefAdded0 = false;
            try
            {
                // Pins the caller's out variable so the native call writes the duplicated HPSS
                // straight into it. No copy is made afterwards.
                fixed (global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS* pTargetSnapshotHandle = &TargetSnapshotHandle)
                {
                    global::Windows.Win32.Foundation.HANDLE __SourceProcessHandle;
                    if (SourceProcessHandle is not null)
                    {
                        SourceProcessHandle.DangerousAddRef(ref hasRefAdded);
                        __SourceProcessHandle = (global::Windows.Win32.Foundation.HANDLE)SourceProcessHandle.DangerousGetHandle();
                    }
                    else
                    {
                        // Throws before the target handle is touched. Neither flag is set, so the
                        // finally block releases nothing.
                        throw new global::System.ArgumentNullException(nameof(SourceProcessHandle));
                    }
                    global::Windows.Win32.Foundation.HANDLE __TargetProcessHandle;
                    if (TargetProcessHandle is not null)
                    {
                        TargetProcessHandle.DangerousAddRef(ref hasRefAdded0);
                        __TargetProcessHandle = (global::Windows.Win32.Foundation.HANDLE)TargetProcessHandle.DangerousGetHandle();
                    }
                    else
                    {
                        // By this point the source handle has been add-ref'd. The exception still
                        // reaches the finally block, which releases the source because hasRefAdded
                        // is true.
                        throw new global::System.ArgumentNullException(nameof(TargetProcessHandle));
                    }
                    // Both raw handles remain valid during this call because both add-refs are
                    // still held.
                    return PssDuplicateSnapshot(__SourceProcessHandle, SnapshotHandle, __TargetProcessHandle, pTargetSnapshotHandle, Flags);
                }
            }
            finally
            {
                // Each release is guarded by its own flag. If only the source add-ref succeeded,
                // only the source is released.
                if (hasRefAdded)
                    SourceProcessHandle.DangerousRelease();
                if (hasRefAdded0)
                    TargetProcessHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Reads the walk marker's current position into Position through a pinned pointer and
        /// returns the native result code.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint PssWalkMarkerGetPosition(global::System.Runtime.InteropServices.SafeHandle WalkMarkerHandle, out nuint Position)
        {
            bool hasRefAdded = false;
            try
            {
                // Pins the out variable so the native side can write the position into the
                // caller's storage. nuint matches the native pointer width.
                fixed (nuint* pPosition = &Position)
                {
                    global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK __WalkMarkerHandle;
                    if (WalkMarkerHandle is not null)
                    {
                        WalkMarkerHandle.DangerousAddRef(ref hasRefAdded);
                        __WalkMarkerHandle = (global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK)WalkMarkerHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(WalkMarkerHandle));
                    }
                    // The position written here can later be given to PssWalkMarkerSetPosition to
                    // return the marker to the same point.
                    return PssWalkMarkerGetPosition(__WalkMarkerHandle, pPosition);
                }
            }
            finally
            {
                if (hasRefAdded)
                    WalkMarkerHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Moves the walk marker to Position, passed by value. The walk marker handle is
        /// reference-counted for the duration of the call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint PssWalkMarkerSetPosition(global::System.Runtime.InteropServices.SafeHandle WalkMarkerHandle, nuint Position)
        {
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK __WalkMarkerHandle;
                if (WalkMarkerHandle is not null)
                {
                    WalkMarkerHandle.DangerousAddRef(ref hasRefAdded);
                    __WalkMarkerHandle = (global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK)WalkMarkerHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(WalkMarkerHandle));
                }
                // Position is forwarded unchanged. This wrapper does not check whether it lies
                // within the snapshot.
                return PssWalkMarkerSetPosition(__WalkMarkerHandle, Position);
            }
            finally
            {
                if (hasRefAdded)
                    WalkMarkerHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Moves the walk marker back to its starting position. It takes only the marker handle, so
        /// add-ref and release are its only work around the native call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint PssWalkMarkerSeekToBeginning(global::System.Runtime.InteropServices.SafeHandle WalkMarkerHandle)
        {
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK __WalkMarkerHandle;
                if (WalkMarkerHandle is not null)
                {
                    WalkMarkerHandle.DangerousAddRef(ref hasRefAdded);
                    __WalkMarkerHandle = (global::Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSSWALK)WalkMarkerHandle.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(WalkMarkerHandle));
                }
                // The marker's state changes on the native side. The SafeHandle object itself is
                // not modified.
                return PssWalkMarkerSeekToBeginning(__WalkMarkerHandle);
            }
            finally
            {
                if (hasRefAdded)
                    WalkMarkerHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Asks whether the process is in a job and writes the answer into Result. The returned
        /// BOOL reports whether the call succeeded, which is separate from the answer in Result.
        /// JobHandle is optional: null is sent as a zero handle and is not reference-counted.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL IsProcessInJob(global::System.Runtime.InteropServices.SafeHandle ProcessHandle, [global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle JobHandle, out global::Windows.Win32.Foundation.BOOL Result)
        {
            // Flag for ProcessHandle.
            bool hasRefAdded = false;
            // Flag for the optional JobHandle. It stays false when JobHandle is null, so the
            // finally block skips releasing it.
            bool hasRefAdded0 = false;
            try
            {
                // Pins Result so the native call can write its answer directly into the caller's
                // variable.
                fixed (global::Windows.Win32.Foundation.BOOL* pResult = &Result)
                {
                    global::Windows.Win32.Foundation.HANDLE __ProcessHandle;
                    if (ProcessHandle is not null)
                    {
                        ProcessHandle.DangerousAddRef(ref hasRefAdded);
                        __ProcessHandle = (global::Windows.Win32.Foundation.HANDLE)ProcessHandle.DangerousGetHandle();
                    }
                    else
                    {
                        // ProcessHandle is required. Unlike JobHandle, a null value here throws.
                        throw new global::System.ArgumentNullException(nameof(ProcessHandle));
                    }
                    global::Windows.Win32.Foundation.HANDLE __JobHandle;
                    if (JobHandle is not null)
                    {
                        JobHandle.DangerousAddRef(ref hasRefAdded0);
                        __JobHandle = (global::Windows.Win32.Foundation.HANDLE)JobHandle.DangerousGetHandle();
                    }
                    else
                    {
                        // A null JobHandle becomes a zero HANDLE rather than an exception. The
                        // native call then receives a zero job handle.
                        __JobHandle = (global::Windows.Win32.Foundation.HANDLE)(nint)(0);
                    }
                    // Both raw handles and the pinned result pointer are valid here. The returned
                    // BOOL is passed straight back to the caller.
                    return IsProcessInJob(__ProcessHandle, __JobHandle, pResult);
                }
            }
            finally
            {
                // Guarded separately from the job release, so a null JobHandle never leads to a
                // release on a null reference.
                if (hasRefAdded)
                    ProcessHandle.DangerousRelease();
                if (hasRefAdded0)
                    JobHandle.DangerousRelease();
            }
        }

        /// <summary>
        /// Opens a named job object and returns it as an owning SafeFileHandle. If the open fails,
        /// the wrapper still returns an object whose raw value is zero, so callers check IsInvalid
        /// rather than null. A null lpName pins to a null pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Microsoft.Win32.SafeHandles.SafeFileHandle OpenJobObject(uint dwDesiredAccess, global::Windows.Win32.Foundation.BOOL bInheritHandle, string lpName)
        {
            fixed (char* pName = lpName)
            {
                // The wrapper is allocated before the native call, so no allocation can fail
                // between receiving the raw handle and taking ownership of it. ownsHandle true
                // means disposing the wrapper closes the job handle.
                global::Microsoft.Win32.SafeHandles.SafeFileHandle __result = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((global::System.IntPtr)0, true);
                global::Windows.Win32.Foundation.HANDLE __retVal = OpenJobObject(dwDesiredAccess, bInheritHandle, pName);
                // Stores the returned raw handle in the wrapper created above, which then owns it.
                // A zero result leaves the wrapper invalid, so disposing it does not try to close
                // anything.
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        /// <summary>
        /// Assigns a process to a job. Both handles are required and are reference-counted
        /// separately, so if the second null check throws, the first handle is still released.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL AssignProcessToJobObject(global::System.Runtime.InteropServices.SafeHandle hJob, global::System.Runtime.InteropServices.SafeHandle hProcess)
        {
            bool hasRefAdded = false;
            bool hasRefAdded0 = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hJob;
                if (hJob is not null)
                {
                    hJob.DangerousAddRef(ref hasRefAdded);
                    __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                }
                else
                {
                    // Throws before any add-ref, so both flags are false and nothing is released.
                    throw new global::System.ArgumentNullException(nameof(hJob));
                }
                global::Windows.Win32.Foundation.HANDLE __hProcess;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hasRefAdded0);
                    __hProcess = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    // hJob is already add-ref'd here. The finally block still releases it when
                    // this throws.
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }
                return AssignProcessToJobObject(__hJob, __hProcess);
            }
            finally
            {
                // The job and process releases are independent, matching the two flags.
                if (hasRefAdded)
                    hJob.DangerousRelease();
                if (hasRefAdded0)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Ends the job with the given exit code. Only the job handle is reference-counted.
        /// uExitCode is passed through as is.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL TerminateJobObject(global::System.Runtime.InteropServices.SafeHandle hJob, uint uExitCode)
        {
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hJob;
                if (hJob is not null)
                {
                    hJob.DangerousAddRef(ref hasRefAdded);
                    __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hJob));
                }
                return TerminateJobObject(__hJob, uExitCode);
            }
            finally
            {
                if (hasRefAdded)
                    hJob.DangerousRelease();
            }
        }

        /// <summary>
        /// Sets a class of job information from a byte span whose layout must match
        /// JobObjectInformationClass. The wrapper sends the span's byte length and does not check
        /// that the size is right for the class.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetInformationJobObject(global::System.Runtime.InteropServices.SafeHandle hJob, global::Windows.Win32.System.JobObjects.JOBOBJECTINFOCLASS JobObjectInformationClass, global::System.ReadOnlySpan<byte> lpJobObjectInformation)
        {
            bool hasRefAdded = false;
            try
            {
                // Pins the read-only bytes for the duration of the call. An empty span yields a
                // null pointer, which goes to the native side with length 0.
                fixed (byte* plpJobObjectInformation = &lpJobObjectInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hJob;
                    if (hJob is not null)
                    {
                        hJob.DangerousAddRef(ref hasRefAdded);
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hJob));
                    }
                    // Example: a span over a 16-byte struct passes a pointer to its first byte and
                    // a length of 16.
                    return SetInformationJobObject(__hJob, JobObjectInformationClass, plpJobObjectInformation, (uint)lpJobObjectInformation.Length);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hJob.DangerousRelease();
            }
        }

        /// <summary>
        /// Applies I/O rate-control settings from a struct passed by in-reference. The scoped
        /// modifier keeps the reference from escaping the method, which allows its address to be
        /// taken and pinned for the call. Returns the native result code as a uint.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows10.0.10240")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint SetIoRateControlInformationJobObject(global::System.Runtime.InteropServices.SafeHandle hJob, scoped in global::Windows.Win32.System.JobObjects.JOBOBJECT_IO_RATE_CONTROL_INFORMATION IoRateControlInfo)
        {
            bool hasRefAdded = false;
            try
            {
                // Passes the caller's struct by address without copying it into a local first.
                fixed (global::Windows.Win32.System.JobObjects.JOBOBJECT_IO_RATE_CONTROL_INFORMATION* pIoRateControlInfo = &IoRateControlInfo)
                {
                    global::Windows.Win32.Foundation.HANDLE __hJob;
                    if (hJob is not null)
                    {
                        hJob.DangerousAddRef(ref hasRefAdded);
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hJob));
                    }
                    // Only the job handle is reference-counted. The struct pointer stays pinned
                    // until the fixed block ends.
                    return SetIoRateControlInformationJobObject(__hJob, pIoRateControlInfo);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hJob.DangerousRelease();
            }
        }

        /// <summary>
        /// Reads a class of job information into the span and reports the number of bytes written
        /// in lpReturnLength. hJob is optional: null becomes a zero handle and is not
        /// reference-counted.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryInformationJobObject([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hJob, global::Windows.Win32.System.JobObjects.JOBOBJECTINFOCLASS JobObjectInformationClass, global::System.Span<byte> lpJobObjectInformation, out uint lpReturnLength)
        {
            bool hasRefAdded = false;
            try
            {
                // Two fixed statements pin the out length and the destination span together for
                // the native call.
                fixed (uint* plpReturnLength = &lpReturnLength)
                fixed (byte* plpJobObjectInformation = &lpJobObjectInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hJob;
                    if (hJob is not null)
                    {
                        hJob.DangerousAddRef(ref hasRefAdded);
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                    }
                    else
                    {
                        // With a null hJob no reference is taken, so hasRefAdded stays false and
                        // the finally block skips the release.
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)(nint)(0);
                    }
                    // The span's length is passed as the buffer size in bytes. Example: a 48-byte
                    // span passes 48, and the native side reports how many of those bytes it
                    // filled.
                    return QueryInformationJobObject(__hJob, JobObjectInformationClass, plpJobObjectInformation, (uint)lpJobObjectInformation.Length, plpReturnLength);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hJob.DangerousRelease();
            }
        }

        /// <summary>
        /// Same as the overload above but without a return-length output. It passes null for that
        /// pointer, so the caller cannot learn how many bytes were written.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryInformationJobObject([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hJob, global::Windows.Win32.System.JobObjects.JOBOBJECTINFOCLASS JobObjectInformationClass, global::System.Span<byte> lpJobObjectInformation)
        {
            bool hasRefAdded = false;
            try
            {
                fixed (byte* plpJobObjectInformation = &lpJobObjectInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hJob;
                    if (hJob is not null)
                    {
                        hJob.DangerousAddRef(ref hasRefAdded);
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                    }
                    else
                    {
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)(nint)(0);
                    }
                    // The trailing null is the return-length pointer, which this overload omits.
                    return QueryInformationJobObject(__hJob, JobObjectInformationClass, plpJobObjectInformation, (uint)lpJobObjectInformation.Length, null);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hJob.DangerousRelease();
            }
        }

        /// <summary>
        /// Queries I/O rate-control entries, optionally for one volume, and receives a pointer to
        /// an array of entries plus its count. The array is allocated by the native side, and this
        /// wrapper does not free it. Null hJob and null VolumeName both become zero or null
        /// pointers.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows10.0.10240")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe uint QueryIoRateControlInformationJobObject([global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hJob, [global::System.Runtime.InteropServices.Optional] string VolumeName, out global::Windows.Win32.System.JobObjects.JOBOBJECT_IO_RATE_CONTROL_INFORMATION* InfoBlocks, out uint InfoBlockCount)
        {
            bool hasRefAdded = false;
            try
            {
                // Pins the count, the pointer variable and the volume string. InfoBlocks is pinned
                // as a pointer-to-pointer so that the native side can set the caller's pointer.
                fixed (uint* pInfoBlockCount = &InfoBlockCount)
                fixed (global::Windows.Win32.System.JobObjects.JOBOBJECT_IO_RATE_CONTROL_INFORMATION** pInfoBlocks = &InfoBlocks)
                fixed (char* pVolumeName = VolumeName)
                {
                    global::Windows.Win32.Foundation.HANDLE __hJob;
                    if (hJob is not null)
                    {
                        hJob.DangerousAddRef(ref hasRefAdded);
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)hJob.DangerousGetHandle();
                    }
                    else
                    {
                        // A null hJob is sent as a zero handle with no reference count.
                        __hJob = (global::Windows.Win32.Foundation.HANDLE)(nint)(0);
                    }
                    // After this call, InfoBlocks points at InfoBlockCount entries. Example: a
                    // count of 2 means InfoBlocks[0] and InfoBlocks[1] are the valid entries.
                    return QueryIoRateControlInformationJobObject(__hJob, pVolumeName, pInfoBlocks, pInfoBlockCount);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hJob.DangerousRelease();
            }
        }

        /// <summary>
        /// Passes a span of job entries to the pointer overload. The first argument is an element
        /// count, not a byte size: a 3-entry span passes 3. This method holds no handles, so it
        /// needs no try/finally.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL CreateJobSet(global::System.ReadOnlySpan<global::Windows.Win32.System.JobObjects.JOB_SET_ARRAY> UserJobSet, uint Flags)
        {
            fixed (global::Windows.Win32.System.JobObjects.JOB_SET_ARRAY* pUserJobSet = &UserJobSet.GetPinnableReference())
                return PInvoke.CreateJobSet((uint)UserJobSet.Length, pUserJobSet, Flags);
        }

        /// <summary>
        /// Creates a power request from a reason context passed by in-reference. The result is
        /// wrapped in an owning SafeFileHandle in the same way as OpenJobObject, so a failed create
        /// returns an invalid wrapper rather than null.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Microsoft.Win32.SafeHandles.SafeFileHandle PowerCreateRequest(scoped in global::Windows.Win32.System.Threading.REASON_CONTEXT Context)
        {
            fixed (global::Windows.Win32.System.Threading.REASON_CONTEXT* pContext = &Context)
            {
                // Allocated before the native call so that the returned raw handle can be owned at
                // once, with no allocation in between.
                global::Microsoft.Win32.SafeHandles.SafeFileHandle __result = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((global::System.IntPtr)0, true);
                global::Windows.Win32.Foundation.HANDLE __retVal = PowerCreateRequest(pContext);
                // The wrapper takes the raw handle. Disposing it later closes the power request.
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        /// <summary>
        /// Activates one request type on a power request handle. The handle is reference-counted,
        /// and a null handle throws.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL PowerSetRequest(global::System.Runtime.InteropServices.SafeHandle PowerRequest, global::Windows.Win32.System.Power.POWER_REQUEST_TYPE RequestType)
        {
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __PowerRequest;
                if (PowerRequest is not null)
                {
                    PowerRequest.DangerousAddRef(ref hasRefAdded);
                    __PowerRequest = (global::Windows.Win32.Foundation.HANDLE)PowerRequest.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(PowerRequest));
                }
                return PowerSetRequest(__PowerRequest, RequestType);
            }
            finally
            {
                if (hasRefAdded)
                    PowerRequest.DangerousRelease();
            }
        }

        /// <summary>
        /// Clears one request type on a power request handle. Each clear is made per request type,
        /// independently of the other types set through PowerSetRequest.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL PowerClearRequest(global::System.Runtime.InteropServices.SafeHandle PowerRequest, global::Windows.Win32.System.Power.POWER_REQUEST_TYPE RequestType)
        {
            bool hasRefAdded = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __PowerRequest;
                if (PowerRequest is not null)
                {
                    PowerRequest.DangerousAddRef(ref hasRefAdded);
                    __PowerRequest = (global::Windows.Win32.Foundation.HANDLE)PowerRequest.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(PowerRequest));
                }
                return PowerClearRequest(__PowerRequest, RequestType);
            }
            finally
            {
                if (hasRefAdded)
                    PowerRequest.DangerousRelease();
            }
        }

        /// <summary>
        /// Asks whether the device behind hDevice is on and writes the answer into pfOn. The
        /// returned BOOL reports whether the call succeeded, separately from that answer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetDevicePowerState(global::System.Runtime.InteropServices.SafeHandle hDevice, out global::Windows.Win32.Foundation.BOOL pfOn)
        {
            bool hasRefAdded = false;
            try
            {
                // Pins pfOn so the native call writes straight into the caller's variable.
                fixed (global::Windows.Win32.Foundation.BOOL* ppfOn = &pfOn)
                {
                    global::Windows.Win32.Foundation.HANDLE __hDevice;
                    if (hDevice is not null)
                    {
                        hDevice.DangerousAddRef(ref hasRefAdded);
                        __hDevice = (global::Windows.Win32.Foundation.HANDLE)hDevice.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hDevice));
                    }
                    return GetDevicePowerState(__hDevice, ppfOn);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hDevice.DangerousRelease();
            }
        }

        /// <summary>
        /// Fills the caller's SYSTEM_POWER_STATUS through a pinned pointer. No handle is involved.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetSystemPowerStatus(out global::Windows.Win32.System.Power.SYSTEM_POWER_STATUS lpSystemPowerStatus)
        {
            fixed (global::Windows.Win32.System.Power.SYSTEM_POWER_STATUS* plpSystemPowerStatus = &lpSystemPowerStatus)
                return GetSystemPowerStatus(plpSystemPowerStatus);
        }

        /// <summary>
        /// Looks up the session of a process by its numeric id and writes it into pSessionId. It
        /// takes no handle, only the id value.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL ProcessIdToSessionId(uint dwProcessId, out uint pSessionId)
        {
            fixed (uint* ppSessionId = &pSessionId)
                return ProcessIdToSessionId(dwProcessId, ppSessionId);
        }

        /// <summary>
        /// Adds a string to the global atom table and returns the 16-bit atom. A null string pins
        /// to a null pointer, which is forwarded unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe ushort GlobalAddAtom([global::System.Runtime.InteropServices.Optional] string lpString)
        {
            fixed (char* plpString = lpString)
                return GlobalAddAtom(plpString);
        }

        /// <summary>
        /// Like GlobalAddAtom but forwards Flags as well. The string is pinned for the call in the
        /// same way.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe ushort GlobalAddAtomEx([global::System.Runtime.InteropServices.Optional] string lpString, uint Flags)
        {
            fixed (char* plpString = lpString)
                return GlobalAddAtomEx(plpString, Flags);
        }

        /// <summary>
        /// Looks up an existing string in the global atom table and returns its atom. The string is
        /// pinned only for the duration of the call.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe ushort GlobalFindAtom([global::System.Runtime.InteropServices.Optional] string lpString)
        {
            fixed (char* plpString = lpString)
                return GlobalFindAtom(plpString);
        }

        /// <summary>
        /// Copies the name of a global atom into the char span and returns the native result as a
        /// uint. The span length is passed as an int count of chars: a 32-char span passes 32.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe uint GlobalGetAtomName(ushort nAtom, global::System.Span<char> lpBuffer)
        {
            fixed (char* plpBuffer = &lpBuffer.GetPinnableReference())
                return PInvoke.GlobalGetAtomName(nAtom, plpBuffer, lpBuffer.Length);
        }

        /// <summary>
        /// Adds a string to the local atom table. The pinning and null handling are the same as for
        /// GlobalAddAtom.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe ushort AddAtom([global::System.Runtime.InteropServices.Optional] string lpString)
        {
            fixed (char* plpString = lpString)
                return AddAtom(plpString);
        }

        /// <summary>
        /// Looks up a string in the local atom table. A null string is passed through as a null
        /// pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe ushort FindAtom([global::System.Runtime.InteropServices.Optional] string lpString)
        {
            fixed (char* plpString = lpString)
                return FindAtom(plpString);
        }

        /// <summary>
        /// Copies a local atom's name into the char span and passes the span length in chars. An
        /// empty span yields a null pointer with length 0.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
        internal static unsafe uint GetAtomName(ushort nAtom, global::System.Span<char> lpBuffer)
        {
            fixed (char* plpBuffer = &lpBuffer.GetPinnableReference())
                return PInvoke.GetAtomName(nAtom, plpBuffer, lpBuffer.Length);
        }

        /// <summary>
        /// Pins the file path and forwards the file type and flags to the error-reporting
        /// registration call. The HRESULT is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerRegisterFile(string pwzFile, global::Windows.Win32.System.ErrorReporting.WER_REGISTER_FILE_TYPE regFileType, global::Windows.Win32.System.ErrorReporting.WER_FILE dwFlags)
        {
            fixed (char* pwzFile2 = pwzFile)
                return WerRegisterFile(pwzFile2, regFileType, dwFlags);
        }

        /// <summary>
        /// Pins the path and forwards it so the file can be removed from error reporting. The
        /// HRESULT is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerUnregisterFile(string pwzFilePath)
        {
            fixed (char* pwzFilePath2 = pwzFilePath)
                return WerUnregisterFile(pwzFilePath2);
        }

        /// <summary>
        /// Pins both strings for the same native call. The order of the two fixed statements only
        /// decides which one is pinned first.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows10.0.15063")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerRegisterCustomMetadata(string key, string value)
        {
            fixed (char* pvalue = value)
            fixed (char* pkey = key)
                return WerRegisterCustomMetadata(pkey, pvalue);
        }

        /// <summary>
        /// Pins the key and forwards it to remove that metadata entry. The HRESULT is returned
        /// unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows10.0.15063")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerUnregisterCustomMetadata(string key)
        {
            fixed (char* pkey = key)
                return WerUnregisterCustomMetadata(pkey);
        }

        /// <summary>
        /// Pins the relative path and forwards it, returning the HRESULT unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows10.0.16299")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerRegisterAppLocalDump(string localAppDataRelativePath)
        {
            fixed (char* plocalAppDataRelativePath = localAppDataRelativePath)
                return WerRegisterAppLocalDump(plocalAppDataRelativePath);
        }

        /// <summary>
        /// Reads the error-reporting flags for the process into pdwFlags. The process handle is
        /// reference-counted and required, and a null handle throws.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerGetFlags(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.System.ErrorReporting.WER_FAULT_REPORTING pdwFlags)
        {
            bool hasRefAdded = false;
            try
            {
                // Pins the out flags so the native call writes them directly into the caller's
                // variable.
                fixed (global::Windows.Win32.System.ErrorReporting.WER_FAULT_REPORTING* ppdwFlags = &pdwFlags)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hasRefAdded);
                        __hProcess = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }
                    return WerGetFlags(__hProcess, ppdwFlags);
                }
            }
            finally
            {
                if (hasRefAdded)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// Pins the DLL path string. pContext is a raw pointer passed through as is: this method
        /// does not pin, copy or own the memory it points to.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerRegisterRuntimeExceptionModule(string pwszOutOfProcessCallbackDll, void* pContext)
        {
            fixed (char* ppwszOutOfProcessCallbackDll = pwszOutOfProcessCallbackDll)
                return WerRegisterRuntimeExceptionModule(ppwszOutOfProcessCallbackDll, pContext);
        }

        /// <summary>
        /// Same pinning as the register call above. The same path and context pointer are forwarded
        /// to remove the module registration.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.HRESULT WerUnregisterRuntimeExceptionModule(string pwszOutOfProcessCallbackDll, void* pContext)
        {
            fixed (char* ppwszOutOfProcessCallbackDll = pwszOutOfProcessCallbackDll)
                return WerUnregisterRuntimeExceptionModule(ppwszOutOfProcessCallbackDll, pContext);
        }
    }
}
