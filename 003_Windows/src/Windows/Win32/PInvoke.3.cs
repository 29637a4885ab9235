/*
 * Most methods here are convenience overloads for Win32 debugging, exception, thread-context, Tool
 * Help and process-snapshot calls. They turn managed arguments into raw pointers and forward to
 * the pointer-based overload of the same name. ref, in and out parameters, spans and strings are
 * pinned with fixed for the length of the call, and an empty span or null string pins to a null
 * pointer. SafeHandle arguments all follow one pattern: DangerousAddRef before the raw handle is
 * read, DangerousRelease in finally, and ArgumentNullException on null.
 * OverloadResolutionPriority(1) makes the compiler prefer these overloads when a pointer overload
 * would also apply. No state is shared, and the only required order is the First-then-Next
 * sequence of the enumeration pairs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.System.Diagnostics.Debug;
using Windows.Win32.System.Diagnostics.ToolHelp;

namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// Pins the four by-reference arguments in nested blocks and forwards their addresses. The
        /// trailing null fills the pointer overload's last parameter, so this overload never
        /// requests the context-pointers output of RtlVirtualUnwind. ContextRecord is ref because
        /// the unwind rewrites it in place with the state of the calling frame.
        /// </summary>
        internal static unsafe Windows.Win32.System.Kernel.EXCEPTION_ROUTINE RtlVirtualUnwind(Windows.Win32.System.Diagnostics.Debug.RTL_VIRTUAL_UNWIND_HANDLER_TYPE HandlerType, ulong ImageBase, ulong ControlPc, in Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY FunctionEntry, ref Windows.Win32.System.Diagnostics.Debug.CONTEXT ContextRecord, out void* HandlerData, out ulong EstablisherFrame)
        {
            // fixed is needed even for out and ref parameters, because the caller's variable may
            // be a field of a heap object the GC could move. Pinning keeps the address handed to
            // native code valid until the block ends.
            fixed (ulong* pEstablisherFrame = &EstablisherFrame)
            {
                fixed (void** pHandlerData = &HandlerData)
                {
                    fixed (CONTEXT* pContextRecord = &ContextRecord)
                    {
                        fixed (IMAGE_RUNTIME_FUNCTION_ENTRY* pFunctionEntry = &FunctionEntry)
                        {
                            return RtlVirtualUnwind(HandlerType, ImageBase, ControlPc, pFunctionEntry, pContextRecord, pHandlerData, pEstablisherFrame, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The returned ushort is the number of frames written, so here it can only be 0 or 1. For
        /// example, FramesToCapture = 10 is clamped to 1, and BackTrace receives at most one return
        /// address. BackTraceHash receives a hash computed over the captured frames.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe ushort RtlCaptureStackBackTrace(uint FramesToSkip, uint FramesToCapture, out void* BackTrace, out uint BackTraceHash)
        {
            fixed (uint* pBackTraceHash = &BackTraceHash)
            {
                fixed (void** pBackTrace = &BackTrace)
                {
                    // BackTrace is a single pointer-sized slot here, so at most one frame address
                    // is written into it.
                    return RtlCaptureStackBackTrace(FramesToSkip, global::System.Math.Min(FramesToCapture, 1u), pBackTrace, pBackTraceHash);
                }
            }
        }

        /// <summary>
        /// Uses the same one-frame clamp as the overload above, but passes null for the hash
        /// pointer, so no hash is reported to the caller.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe ushort RtlCaptureStackBackTrace(uint FramesToSkip, uint FramesToCapture, out void* BackTrace)
        {
            fixed (void** pBackTrace = &BackTrace)
            {
                return RtlCaptureStackBackTrace(FramesToSkip, global::System.Math.Min(FramesToCapture, 1u), pBackTrace, null);
            }
        }

        /// <summary>
        /// out lets the caller pass an uninitialized CONTEXT. The whole structure is pinned so the
        /// native call can write the register state of the current thread directly into the
        /// caller's variable.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void RtlCaptureContext(out Windows.Win32.System.Diagnostics.Debug.CONTEXT ContextRecord)
        {
            fixed (CONTEXT* pContextRecord = &ContextRecord)
            {
                RtlCaptureContext(pContextRecord);
            }
        }

        /// <summary>
        /// in passes the record by reference without copying it and stops this method from changing
        /// it. Pinning gives the native raise a stable address from which to read the exception
        /// code, flags and parameters.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe void RtlRaiseException(in Windows.Win32.System.Diagnostics.Debug.EXCEPTION_RECORD ExceptionRecord)
        {
            fixed (EXCEPTION_RECORD* pExceptionRecord = &ExceptionRecord)
            {
                RtlRaiseException(pExceptionRecord);
            }
        }

        /// <summary>
        /// Both the return value and BaseOfImage give the base address of the loaded image that
        /// contains PcValue, or null when no loaded image covers that address.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe void* RtlPcToFileHeader(void* PcValue, out void* BaseOfImage)
        {
            fixed (void** pBaseOfImage = &BaseOfImage)
            {
                return RtlPcToFileHeader(PcValue, pBaseOfImage);
            }
        }

        /// <summary>
        /// A null lpOutputString pins to a null pointer, so the cast produces a null PCWSTR instead
        /// of throwing. A non-null string is passed through its own null-terminated character
        /// buffer without copying.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void OutputDebugString([Optional] string lpOutputString)
        {
            fixed (char* pszOutputString = lpOutputString)
            {
                OutputDebugString((global::Windows.Win32.Foundation.PCWSTR)pszOutputString);
            }
        }

        /// <summary>
        /// pbDebuggerPresent receives whether a debugger is attached to the process behind
        /// hProcess. The returned BOOL reports only whether the query itself succeeded, so read the
        /// out value only when the result is TRUE.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CheckRemoteDebuggerPresent(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.Foundation.BOOL pbDebuggerPresent)
        {
            // Records whether DangerousAddRef actually raised the handle's reference count. The
            // finally block releases only when this flag is true, so an exception thrown before or
            // inside AddRef never causes an unbalanced release.
            bool hProcess_gen_addRef = false;
            try
            {
                fixed (global::Windows.Win32.Foundation.BOOL* ppbDebuggerPresent = &pbDebuggerPresent)
                {
                    global::Windows.Win32.Foundation.HANDLE hProcessHandle;
                    if (hProcess is not null)
                    {
                        // Holding this reference stops the SafeHandle from closing the OS handle
                        // while native code uses the raw value, even if another thread disposes it
                        // concurrently. On an already closed handle DangerousAddRef throws, and
                        // the flag stays false.
                        hProcess.DangerousAddRef(ref hProcess_gen_addRef);
                        hProcessHandle = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        // This is thrown inside the try block before any reference was taken, so
                        // finally sees the flag as false and releases nothing.
                        throw new global::System.ArgumentNullException(nameof(hProcess));
                    }
                    return CheckRemoteDebuggerPresent(hProcessHandle, ppbDebuggerPresent);
                }
            }
            finally
            {
                if (hProcess_gen_addRef) hProcess?.DangerousRelease();
            }
        }

        /// <summary>
        /// An empty or default lpArguments pins to a null pointer and sends a count of 0. A span of
        /// three values sends 3 and the address of the first value.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe void RaiseException(uint dwExceptionCode, uint dwExceptionFlags, [Optional] global::System.ReadOnlySpan<nuint> lpArguments)
        {
            // GetPinnableReference on an empty span returns a null reference, which is why
            // pArguments can be null here without throwing.
            fixed (nuint* pArguments = &lpArguments.GetPinnableReference())
            {
                // Length is never negative, so the cast to uint keeps its value; the count and the
                // pointer always describe the same span.
                RaiseException(dwExceptionCode, dwExceptionFlags, (uint)lpArguments.Length, pArguments);
            }
        }

        /// <summary>
        /// The int result is the filter's verdict on the exception described by ExceptionInfo. in
        /// pins the caller's EXCEPTION_POINTERS without copying it.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe int UnhandledExceptionFilter(in Windows.Win32.System.Diagnostics.Debug.EXCEPTION_POINTERS ExceptionInfo)
        {
            fixed (EXCEPTION_POINTERS* pExceptionInfo = &ExceptionInfo)
            {
                return UnhandledExceptionFilter(pExceptionInfo);
            }
        }

        /// <summary>
        /// lpMessageText is pinned in place, and a null string becomes a null PCWSTR. The native
        /// call ends the process, so code after it is not expected to run.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void FatalAppExit(uint uAction, string lpMessageText)
        {
            fixed (char* lpMessageText2 = lpMessageText)
            {
                FatalAppExit(uAction, (global::Windows.Win32.Foundation.PCWSTR)lpMessageText2);
            }
        }

        /// <summary>
        /// lpOldMode receives the mode that was in effect before dwNewMode was applied. A caller
        /// can pass that value back later to restore the previous behaviour.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetThreadErrorMode(Windows.Win32.System.Diagnostics.Debug.THREAD_ERROR_MODE dwNewMode, out Windows.Win32.System.Diagnostics.Debug.THREAD_ERROR_MODE lpOldMode)
        {
            fixed (Windows.Win32.System.Diagnostics.Debug.THREAD_ERROR_MODE* __lpOldMode = &lpOldMode)
            {
                return SetThreadErrorMode(dwNewMode, __lpOldMode);
            }
        }

        /// <summary>
        /// Passes a null pointer, written as a cast of 0, for the old mode, so the previous mode is
        /// not reported. Use the overload above when the old mode must be restored.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetThreadErrorMode(Windows.Win32.System.Diagnostics.Debug.THREAD_ERROR_MODE dwNewMode)
        {
            return SetThreadErrorMode(dwNewMode, (Windows.Win32.System.Diagnostics.Debug.THREAD_ERROR_MODE*)0);
        }

        /// <summary>
        /// Uses the same reference-counting wrapper as CheckRemoteDebuggerPresent. The descriptor
        /// that matches dwSelector for the thread behind hThread is written into the pinned
        /// lpSelectorEntry, and the BOOL reports success.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetThreadSelectorEntry(global::System.Runtime.InteropServices.SafeHandle hThread, uint dwSelector, out Windows.Win32.System.Diagnostics.Debug.LDT_ENTRY lpSelectorEntry)
        {
            bool hThread_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.Debug.LDT_ENTRY* __lpSelectorEntry = &lpSelectorEntry)
                {
                    global::Windows.Win32.Foundation.HANDLE hThreadHandle;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_gen_addRef);
                        hThreadHandle = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hThread));
                    }
                    return GetThreadSelectorEntry(hThreadHandle, dwSelector, __lpSelectorEntry);
                }
            }
            finally
            {
                if (hThread_gen_addRef) hThread?.DangerousRelease();
            }
        }

        /// <summary>
        /// Counterpart of GetThreadSelectorEntry that fills the WOW64_LDT_ENTRY layout for a thread
        /// running under WOW64. Its AddRef, call and release sequence matches the other handle
        /// wrappers.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Wow64GetThreadSelectorEntry(global::System.Runtime.InteropServices.SafeHandle hThread, uint dwSelector, out Windows.Win32.System.Diagnostics.Debug.WOW64_LDT_ENTRY lpSelectorEntry)
        {
            bool hThread_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.Debug.WOW64_LDT_ENTRY* __lpSelectorEntry = &lpSelectorEntry)
                {
                    global::Windows.Win32.Foundation.HANDLE hThreadHandle;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_gen_addRef);
                        hThreadHandle = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hThread));
                    }
                    return Wow64GetThreadSelectorEntry(hThreadHandle, dwSelector, __lpSelectorEntry);
                }
            }
            finally
            {
                if (hThread_gen_addRef) hThread?.DangerousRelease();
            }
        }

        /// <summary>
        /// Only the handle crosses into native code, so there is no fixed block and the method is
        /// not marked unsafe. The AddRef/Release pairing still keeps the handle open for the whole
        /// call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL DebugBreakProcess(global::System.Runtime.InteropServices.SafeHandle Process)
        {
            bool Process_gen_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE processHandle;
                if (Process is not null)
                {
                    Process.DangerousAddRef(ref Process_gen_addRef);
                    processHandle = (global::Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(Process));
                }
                return DebugBreakProcess(processHandle);
            }
            finally
            {
                if (Process_gen_addRef) Process?.DangerousRelease();
            }
        }

        /// <summary>
        /// Arguments is taken by in so its address, a pointer to the caller's argument pointer, can
        /// be pinned and passed as sbyte**. nSize is passed unchanged and is not taken from
        /// lpBuffer.Length, so the caller keeps the two consistent: for a 256-char span, nSize must
        /// not exceed 256. The uint result is the number of characters written, and 0 means
        /// failure.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint FormatMessage(Windows.Win32.System.Diagnostics.Debug.FORMAT_MESSAGE_OPTIONS dwFlags, [Optional] void* lpSource, uint dwMessageId, uint dwLanguageId, global::System.Span<char> lpBuffer, uint nSize, in sbyte* Arguments)
        {
            fixed (sbyte** pArguments = &Arguments)
            {
                // Pins the first character of lpBuffer. An empty span gives a null buffer pointer
                // instead of an exception.
                fixed (char* lpBuffer2 = &lpBuffer.GetPinnableReference())
                {
                    return FormatMessage(dwFlags, lpSource, dwMessageId, dwLanguageId, (global::Windows.Win32.Foundation.PWSTR)lpBuffer2, nSize, pArguments);
                }
            }
        }

        /// <summary>
        /// Copies the parts of Source selected by ContextFlags into Destination. Source is in
        /// because it is only read. Destination is ref rather than out, so a destination that has
        /// already been set up reaches the native call with its contents intact.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL CopyContext(ref Windows.Win32.System.Diagnostics.Debug.CONTEXT Destination, Windows.Win32.System.Diagnostics.Debug.CONTEXT_FLAGS ContextFlags, in Windows.Win32.System.Diagnostics.Debug.CONTEXT Source)
        {
            fixed (CONTEXT* pSource = &Source)
            {
                fixed (CONTEXT* pDestination = &Destination)
                {
                    return CopyContext(pDestination, ContextFlags, pSource);
                }
            }
        }

        /// <summary>
        /// Buffer supplies the memory the CONTEXT is laid out in, and Context comes back pointing
        /// inside that memory. An empty or default span pins to null, which supports the two-call
        /// sizing pattern. The first call reports the required byte count through ContextLength,
        /// and the second passes a span at least that large.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL InitializeContext([Optional] global::System.Span<byte> Buffer, Windows.Win32.System.Diagnostics.Debug.CONTEXT_FLAGS ContextFlags, out Windows.Win32.System.Diagnostics.Debug.CONTEXT* Context, ref uint ContextLength)
        {
            fixed (uint* pContextLength = &ContextLength)
            {
                fixed (CONTEXT** ppContext = &Context)
                {
                    // The pinned Buffer is released when the call returns, but the pointer written
                    // to Context still refers to the same bytes.
                    fixed (byte* Buffer2 = &Buffer.GetPinnableReference())
                    {
                        return InitializeContext(Buffer2, ContextFlags, ppContext, pContextLength);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same pinning and sizing behaviour as InitializeContext. XStateCompactionMask is
        /// passed by value and selects which extended-state features the compacted layout makes
        /// room for.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL InitializeContext2([Optional] global::System.Span<byte> Buffer, Windows.Win32.System.Diagnostics.Debug.CONTEXT_FLAGS ContextFlags, out Windows.Win32.System.Diagnostics.Debug.CONTEXT* Context, ref uint ContextLength, ulong XStateCompactionMask)
        {
            fixed (uint* pContextLength = &ContextLength)
            {
                fixed (CONTEXT** ppContext = &Context)
                {
                    fixed (byte* Buffer2 = &Buffer.GetPinnableReference())
                    {
                        return InitializeContext2(Buffer2, ContextFlags, ppContext, pContextLength, XStateCompactionMask);
                    }
                }
            }
        }

        /// <summary>
        /// FeatureMask receives a bit for each extended-state feature present in Context. Context
        /// is only read, so it is passed as in.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetXStateFeaturesMask(in Windows.Win32.System.Diagnostics.Debug.CONTEXT Context, out ulong FeatureMask)
        {
            fixed (ulong* pFeatureMask = &FeatureMask)
            {
                fixed (CONTEXT* pContext = &Context)
                {
                    return GetXStateFeaturesMask(pContext, pFeatureMask);
                }
            }
        }

        /// <summary>
        /// Returns the address of the feature's data inside Context, or null when that feature is
        /// not present. Length receives the size of that data in bytes.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void* LocateXStateFeature(in Windows.Win32.System.Diagnostics.Debug.CONTEXT Context, uint FeatureId, out uint Length)
        {
            fixed (uint* pLength = &Length)
            {
                fixed (CONTEXT* pContext = &Context)
                {
                    return LocateXStateFeature(pContext, FeatureId, pLength);
                }
            }
        }

        /// <summary>
        /// Passes null for the length pointer, for callers that need only the address of the
        /// feature.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        internal static unsafe void* LocateXStateFeature(in Windows.Win32.System.Diagnostics.Debug.CONTEXT Context, uint FeatureId)
        {
            fixed (CONTEXT* pContext = &Context)
            {
                return LocateXStateFeature(pContext, FeatureId, null);
            }
        }

        /// <summary>
        /// Context is ref because the native call writes the new feature mask into the structure
        /// itself rather than returning it.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetXStateFeaturesMask(ref Windows.Win32.System.Diagnostics.Debug.CONTEXT Context, ulong FeatureMask)
        {
            fixed (CONTEXT* pContext = &Context)
            {
                return SetXStateFeaturesMask(pContext, FeatureMask);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static global::Microsoft.Win32.SafeHandles.SafeFileHandle CreateToolhelp32Snapshot_SafeHandle(Windows.Win32.System.Diagnostics.ToolHelp.CREATE_TOOLHELP_SNAPSHOT_FLAGS dwFlags, uint th32ProcessID)
        {
            // The wrapper is allocated before the native call, so once the snapshot handle exists
            // no allocation can fail before the handle has an owner. ownsHandle: true makes
            // disposing or finalizing the wrapper close the handle.
            var __result = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((nint)0, ownsHandle: true);
            var __armResult = CreateToolhelp32Snapshot(dwFlags, th32ProcessID);
            // On failure the native call returns INVALID_HANDLE_VALUE (-1). SafeFileHandle treats
            // both 0 and -1 as invalid, so callers should test IsInvalid rather than compare the
            // handle with zero.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__armResult);
            return __result;
        }

        /// <summary>
        /// Starts a walk over the heap lists recorded in the snapshot and fills lphl with the first
        /// one. Heap32ListNext is then called with the same snapshot and the same variable. ref
        /// lets the caller's prepared structure reach native code and the result come back in
        /// place.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Heap32ListFirst(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.HEAPLIST32 lphl)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.HEAPLIST32* __lphl = &lphl)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Heap32ListFirst(hSnapshotHandle, __lphl);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Returns FALSE when no heap list is left, which ends the loop. The SafeHandle reference
        /// is taken and dropped on each call, so the snapshot cannot close during a call but may be
        /// disposed between calls.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Heap32ListNext(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.HEAPLIST32 lphl)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.HEAPLIST32* __lphl = &lphl)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Heap32ListNext(hSnapshotHandle, __lphl);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Takes no snapshot handle. The process identifier and heap identifier select the heap,
        /// and lphe receives that heap's first block.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Heap32First(ref Windows.Win32.System.Diagnostics.ToolHelp.HEAPENTRY32 lphe, uint th32ProcessID, nuint th32HeapID)
        {
            fixed (HEAPENTRY32* __lphe = &lphe)
            {
                return Heap32First(__lphe, th32ProcessID, th32HeapID);
            }
        }

        /// <summary>
        /// Takes only the entry, so the position of the walk travels in lphe itself. The same
        /// variable that Heap32First filled must be passed back on every call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Heap32Next(ref Windows.Win32.System.Diagnostics.ToolHelp.HEAPENTRY32 lphe)
        {
            fixed (HEAPENTRY32* __lphe = &lphe)
            {
                return Heap32Next(__lphe);
            }
        }

        /// <summary>
        /// lpBuffer is a raw pointer and is not pinned here, so it must already address at least
        /// cbRead writable bytes that will not move. lpNumberOfBytesRead is pinned and receives how
        /// many bytes were copied from lpBaseAddress in the process identified by th32ProcessID.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Toolhelp32ReadProcessMemory(uint th32ProcessID, void* lpBaseAddress, void* lpBuffer, nuint cbRead, ref nuint lpNumberOfBytesRead)
        {
            fixed (nuint* __lpNumberOfBytesRead = &lpNumberOfBytesRead)
            {
                return Toolhelp32ReadProcessMemory(th32ProcessID, lpBaseAddress, lpBuffer, cbRead, __lpNumberOfBytesRead);
            }
        }

        /// <summary>
        /// Wide-character variant: PROCESSENTRY32W holds the executable name as UTF-16, while
        /// Process32First below fills the ANSI PROCESSENTRY32. Within each variant, First and Next
        /// take the same structure type, so one variable carries through the whole walk.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Process32FirstW(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32W lppe)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32W* __lppe = &lppe)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Process32FirstW(hSnapshotHandle, __lppe);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Advances to the next process in the snapshot and overwrites lppe. FALSE marks the end of
        /// the list, and the SafeHandle reference is released after every call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Process32NextW(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32W lppe)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32W* __lppe = &lppe)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Process32NextW(hSnapshotHandle, __lppe);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// ANSI variant of Process32FirstW. It uses the same null check and AddRef/Release pairing,
        /// with PROCESSENTRY32 in place of the wide structure.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Process32First(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32 lppe)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32* __lppe = &lppe)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Process32First(hSnapshotHandle, __lppe);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// ANSI counterpart of Process32NextW, continuing a walk that Process32First started on the
        /// same snapshot.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Process32Next(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32 lppe)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.PROCESSENTRY32* __lppe = &lppe)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Process32Next(hSnapshotHandle, __lppe);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Fills lpte with the first thread recorded in the snapshot. A thread snapshot lists the
        /// threads of every process, so callers filter the entries by owning process themselves.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Thread32First(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.THREADENTRY32 lpte)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.THREADENTRY32* __lpte = &lpte)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Thread32First(hSnapshotHandle, __lpte);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Advances to the next thread entry and returns FALSE when the snapshot has no more
        /// threads.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Thread32Next(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.THREADENTRY32 lpte)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.THREADENTRY32* __lpte = &lpte)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Thread32Next(hSnapshotHandle, __lpte);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Fills lpme with the first module of the process the snapshot was taken for. The W
        /// variant carries module and path names as UTF-16.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Module32FirstW(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32W lpme)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32W* __lpme = &lpme)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Module32FirstW(hSnapshotHandle, __lpme);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Continues the module walk that Module32FirstW started, reusing the same MODULEENTRY32W
        /// variable.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Module32NextW(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32W lpme)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32W* __lpme = &lpme)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Module32NextW(hSnapshotHandle, __lpme);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// ANSI variant of Module32FirstW, using the MODULEENTRY32 layout with single-byte strings.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Module32First(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32 lpme)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32* __lpme = &lpme)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Module32First(hSnapshotHandle, __lpme);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// ANSI counterpart of Module32NextW. It returns FALSE once every module in the snapshot
        /// has been returned.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL Module32Next(global::System.Runtime.InteropServices.SafeHandle hSnapshot, ref Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32 lpme)
        {
            bool hSnapshot_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ToolHelp.MODULEENTRY32* __lpme = &lpme)
                {
                    global::Windows.Win32.Foundation.HANDLE hSnapshotHandle;
                    if (hSnapshot is not null)
                    {
                        hSnapshot.DangerousAddRef(ref hSnapshot_gen_addRef);
                        hSnapshotHandle = (global::Windows.Win32.Foundation.HANDLE)hSnapshot.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(hSnapshot));
                    }
                    return Module32Next(hSnapshotHandle, __lpme);
                }
            }
            finally
            {
                if (hSnapshot_gen_addRef) hSnapshot?.DangerousRelease();
            }
        }

        /// <summary>
        /// Returns a Win32 error code rather than a BOOL: 0 means success, and only then is
        /// SnapshotHandle set. The HPSS is a plain value with no SafeHandle wrapper, so freeing it
        /// with PssFreeSnapshot is up to the caller. ThreadContextFlags is used only when thread
        /// contexts are captured.
        /// </summary>
        [SupportedOSPlatform("windows8.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint PssCaptureSnapshot(global::System.Runtime.InteropServices.SafeHandle ProcessHandle, Windows.Win32.System.Diagnostics.ProcessSnapshotting.PSS_CAPTURE_FLAGS CaptureFlags, [Optional] uint ThreadContextFlags, out Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS SnapshotHandle)
        {
            bool ProcessHandle_gen_addRef = false;
            try
            {
                fixed (Windows.Win32.System.Diagnostics.ProcessSnapshotting.HPSS* pSnapshotHandle = &SnapshotHandle)
                {
                    global::Windows.Win32.Foundation.HANDLE processHandleValue;
                    if (ProcessHandle is not null)
                    {
                        ProcessHandle.DangerousAddRef(ref ProcessHandle_gen_addRef);
                        processHandleValue = (global::Windows.Win32.Foundation.HANDLE)ProcessHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new global::System.ArgumentNullException(nameof(ProcessHandle));
                    }
                    return PssCaptureSnapshot(processHandleValue, CaptureFlags, ThreadContextFlags, pSnapshotHandle);
                }
            }
            finally
            {
                if (ProcessHandle_gen_addRef) ProcessHandle?.DangerousRelease();
            }
        }
    }
}
