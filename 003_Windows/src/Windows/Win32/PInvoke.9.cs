/*
 * Wraps native process and thread functions in overloads that take ordinary managed arguments.
 * Each overload pins its ref, out, in and span arguments with fixed, turns any SafeHandle argument
 * into a raw HANDLE, and forwards to a lower-level PInvoke overload of the same name;
 * OpenProcess_SafeHandle is the exception and calls OpenProcess. Every SafeHandle wrapper follows
 * one sequence: throw ArgumentNullException on null, DangerousAddRef so no other thread can close
 * the handle mid-call, read the raw value, call, then DangerousRelease in finally only if the
 * add-ref succeeded. Span wrappers pass the span length as the count or size, and overloads
 * without an out argument pass null in its place. The methods share no state.
 */
namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// Pins the caller's out variable and hands its address to the pointer overload, which
        /// fills the STARTUPINFOW in place. OverloadResolutionPriority(1), used on most methods
        /// here, makes the compiler prefer this form over equally applicable overloads with lower
        /// priority. SupportedOSPlatform lets the platform analyzer flag calls that are not guarded
        /// for that Windows version.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetStartupInfo(out global::Windows.Win32.System.Threading.STARTUPINFOW lpStartupInfo)
        {
            // An out parameter may refer to a field of a heap object, so fixed is needed to keep
            // its address stable while native code writes through the pointer. The pointer is
            // valid only inside this block.
            fixed (global::Windows.Win32.System.Threading.STARTUPINFOW* local_lpStartupInfo = &lpStartupInfo)
            {
                PInvoke.GetStartupInfo(local_lpStartupInfo);
            }
        }
        
        /// <summary>
        /// Borrows the SafeHandle's raw value only for the length of the native call and returns
        /// the native BOOL unchanged. dwPriorityClass is passed through with no checks. The caller
        /// still owns the SafeHandle afterwards, because nothing here disposes it.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL SetPriorityClass(global::System.Runtime.InteropServices.SafeHandle hProcess, global::Windows.Win32.System.Threading.PROCESS_CREATION_FLAGS dwPriorityClass)
        {
            // DangerousAddRef sets this flag to true only once it has actually raised the handle's
            // reference count. That lets finally tell whether there is a reference to give back.
            bool hProcess_addRef = false;
            // The try begins before the add-ref, so any later exception still reaches the release
            // in finally, including one thrown by the native call.
            try
            {
                // Declared without a value; each path below either assigns it or throws.
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                // On null input, ArgumentNullException is thrown before any reference is taken, so
                // finally sees hProcess_addRef still false and does nothing.
                if (hProcess is not null)
                {
                    // Raising the count keeps the underlying handle open even if another thread
                    // disposes the SafeHandle during the call. On a handle that is already closed,
                    // this throws ObjectDisposedException and the flag stays false.
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    // The raw value is read only after the add-ref succeeds, so a concurrent
                    // Dispose cannot have released it at this point.
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(hProcess));
                // The HANDLE overload receives only the raw value; the SafeHandle object does not
                // cross into native code.
                return PInvoke.SetPriorityClass(__hProcess_local, dwPriorityClass);
            }
            finally
            {
                // This is the counterpart of the add-ref. Releasing without a successful add-ref
                // would unbalance the count and could close the handle while someone else still
                // uses it.
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Uses the same borrow, call and release sequence as SetPriorityClass, but returns the
        /// native uint as it comes back; this wrapper maps it to no enum.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint GetPriorityClass(global::System.Runtime.InteropServices.SafeHandle hProcess)
        {
            // Stays false on every path that throws before the add-ref completes.
            bool hProcess_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                // A null handle never reaches native code; the method throws instead of returning
                // a value.
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(hProcess));
                // The result is returned from inside try, so the release in finally runs after the
                // value is computed and before control reaches the caller.
                return PInvoke.GetPriorityClass(__hProcess_local);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    // Drops the single reference taken above; the SafeHandle stays open unless it
                    // was disposed meanwhile and this was its last reference.
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// StackSizeInBytes is ref rather than out, so the caller's current value goes in. Native
        /// code gets a pointer to the caller's variable, so anything it writes there is visible to
        /// the caller after return.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetThreadStackGuarantee(ref uint StackSizeInBytes)
        {
            // Pins the caller's uint for exactly the span of the native call.
            fixed (uint* local_StackSizeInBytes = &StackSizeInBytes)
            {
                return PInvoke.SetThreadStackGuarantee(local_StackSizeInBytes);
            }
        }
        
        /// <summary>
        /// Borrows the process handle and returns the uint from the native call unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint GetProcessId(global::System.Runtime.InteropServices.SafeHandle Process)
        {
            bool Process_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __Process_local;
                // The null check sits inside try, so the null case leaves Process_addRef false and
                // the finally block skips the release.
                if (Process is not null)
                {
                    Process.DangerousAddRef(ref Process_addRef);
                    __Process_local = (global::Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(Process));
                // Returning from within try still runs finally before the caller sees the id.
                return PInvoke.GetProcessId(__Process_local);
            }
            finally
            {
                if (Process_addRef)
                {
                    Process.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Thread here is the SafeHandle parameter, not System.Threading.Thread, and it shadows
        /// that type's name inside this method. The usual add-ref, call and release sequence
        /// applies, and the native uint is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint GetThreadId(global::System.Runtime.InteropServices.SafeHandle Thread)
        {
            bool Thread_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __Thread_local;
                // A null Thread throws before anything is pinned or referenced.
                if (Thread is not null)
                {
                    Thread.DangerousAddRef(ref Thread_addRef);
                    __Thread_local = (global::Windows.Win32.Foundation.HANDLE)Thread.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(Thread));
                return PInvoke.GetThreadId(__Thread_local);
            }
            finally
            {
                if (Thread_addRef)
                {
                    Thread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Takes a thread handle but, like GetProcessId, returns the uint from the native call with
        /// no further checks.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint GetProcessIdOfThread(global::System.Runtime.InteropServices.SafeHandle Thread)
        {
            bool Thread_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __Thread_local;
                if (Thread is not null)
                {
                    Thread.DangerousAddRef(ref Thread_addRef);
                    __Thread_local = (global::Windows.Win32.Foundation.HANDLE)Thread.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(Thread));
                // As in the other handle wrappers, finally releases the reference only after this
                // call has returned.
                return PInvoke.GetProcessIdOfThread(__Thread_local);
            }
            finally
            {
                if (Thread_addRef)
                {
                    Thread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Carries no OverloadResolutionPriority attribute. lpAttributeList is passed by value and
        /// marked Optional, so callers may omit it. lpSize is pinned so the native call can both
        /// read and write the caller's size variable.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL InitializeProcThreadAttributeList([global::System.Runtime.InteropServices.Optional] global::Windows.Win32.System.Threading.LPPROC_THREAD_ATTRIBUTE_LIST lpAttributeList, uint dwAttributeCount, ref nuint lpSize)
        {
            // Pinning the ref nuint gives native code the caller's storage directly, so a size it
            // writes back is visible after return.
            fixed (nuint* local_lpSize = &lpSize)
            {
                // The native flags argument is always 0u; this overload offers no way to pass any
                // other value.
                return PInvoke.InitializeProcThreadAttributeList(lpAttributeList, dwAttributeCount, 0u, local_lpSize);
            }
        }
        /// <summary>
        /// Pins the span of continuation targets and passes its address together with an element
        /// count. An empty span pins to a null pointer with a count of 0. There is no
        /// OverloadResolutionPriority or SupportedOSPlatform attribute on this method.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetProcessDynamicEHContinuationTargets(global::System.Runtime.InteropServices.SafeHandle Process, global::System.ReadOnlySpan<global::Windows.Win32.System.Threading.PROCESS_DYNAMIC_EH_CONTINUATION_TARGET> Targets)
        {
            bool Process_addRef = false;
            try
            {
                // The span is pinned before the handle is checked, so a null Process throws while
                // the pin is active. Leaving the block, normally or by exception, drops the pin.
                fixed (global::Windows.Win32.System.Threading.PROCESS_DYNAMIC_EH_CONTINUATION_TARGET* pTargets = &Targets.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __Process_local;
                    if (Process is not null)
                    {
                        Process.DangerousAddRef(ref Process_addRef);
                        __Process_local = (global::Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(Process));
                    // The length is cast to ushort, so only its low 16 bits reach native code:
                    // 65,537 elements are reported as 1, and 65,536 as 0.
                    return PInvoke.SetProcessDynamicEHContinuationTargets(__Process_local, (ushort)Targets.Length, pTargets);
                }
            }
            finally
            {
                if (Process_addRef)
                {
                    Process.DangerousRelease();
                }
            }
        }
        /// <summary>
        /// Has the same shape as SetProcessDynamicEHContinuationTargets, with address ranges
        /// instead of continuation targets. ReadOnlySpan blocks writes through the span on the
        /// managed side, but native code receives a plain pointer.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetProcessDynamicEnforcedCetCompatibleRanges(global::System.Runtime.InteropServices.SafeHandle Process, global::System.ReadOnlySpan<global::Windows.Win32.System.Threading.PROCESS_DYNAMIC_ENFORCED_ADDRESS_RANGE> Ranges)
        {
            bool Process_addRef = false;
            try
            {
                // An empty Ranges span yields a null pointer here.
                fixed (global::Windows.Win32.System.Threading.PROCESS_DYNAMIC_ENFORCED_ADDRESS_RANGE* pRanges = &Ranges.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __Process_local;
                    if (Process is not null)
                    {
                        Process.DangerousAddRef(ref Process_addRef);
                        __Process_local = (global::Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(Process));
                    // The ushort cast narrows the length the same way: 70,000 ranges are reported
                    // as 4,464, which is 70,000 minus 65,536.
                    return PInvoke.SetProcessDynamicEnforcedCetCompatibleRanges(__Process_local, (ushort)Ranges.Length, pRanges);
                }
            }
            finally
            {
                if (Process_addRef)
                {
                    Process.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// dwFlags is passed through unchanged after the handle is borrowed, and the native BOOL is
        /// returned as is.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL SetProcessAffinityUpdateMode(global::System.Runtime.InteropServices.SafeHandle hProcess, global::Windows.Win32.System.Threading.PROCESS_AFFINITY_AUTO_UPDATE_FLAGS dwFlags)
        {
            bool hProcess_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(hProcess));
                return PInvoke.SetProcessAffinityUpdateMode(__hProcess_local, dwFlags);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Native code writes the affinity update mode through a pointer to the caller's out
        /// variable.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryProcessAffinityUpdateMode(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.System.Threading.PROCESS_AFFINITY_AUTO_UPDATE_FLAGS lpdwFlags)
        {
            bool hProcess_addRef = false;
            try
            {
                // The pin is taken inside try, before the null check, so a null hProcess throws
                // after pinning but before any add-ref.
                fixed (global::Windows.Win32.System.Threading.PROCESS_AFFINITY_AUTO_UPDATE_FLAGS* local_lpdwFlags = &lpdwFlags)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    // The pointer is valid until the fixed block ends; the out variable keeps
                    // whatever native code wrote there.
                    return PInvoke.QueryProcessAffinityUpdateMode(__hProcess_local, local_lpdwFlags);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Lacks the OverloadResolutionPriority attribute and has no out parameter, so only the
        /// BOOL result comes back.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryProcessAffinityUpdateMode(global::System.Runtime.InteropServices.SafeHandle hProcess)
        {
            bool hProcess_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(hProcess));
                // null is passed as the flags pointer, so native code gets no place to store the
                // mode.
                return PInvoke.QueryProcessAffinityUpdateMode(__hProcess_local, null);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Pins both out variables and lets the native call fill them; the method returns nothing,
        /// so the two limits are its only result.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetCurrentThreadStackLimits(out nuint LowLimit, out nuint HighLimit)
        {
            // HighLimit is pinned first. The order has no effect, because both pins last for the
            // whole call and each pointer goes to the matching parameter.
            fixed (nuint* local_HighLimit = &HighLimit)
            fixed (nuint* local_LowLimit = &LowLimit)
            {
                PInvoke.GetCurrentThreadStackLimits(local_LowLimit, local_HighLimit);
            }
        }
        
        /// <summary>
        /// The caller supplies the output buffer as a byte span, and its byte length is passed as
        /// the size: a 12-byte span passes 12. The policy value selects the native behaviour and is
        /// not checked here.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetProcessMitigationPolicy(global::System.Runtime.InteropServices.SafeHandle hProcess, global::Windows.Win32.System.Threading.PROCESS_MITIGATION_POLICY MitigationPolicy, global::System.Span<byte> lpBuffer)
        {
            bool hProcess_addRef = false;
            try
            {
                // Pinning an empty span yields a null pointer, which native code receives together
                // with a size of 0.
                fixed (byte* plpBuffer = &lpBuffer.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    // Widening the non-negative int length to nuint keeps its value exactly.
                    return PInvoke.GetProcessMitigationPolicy(__hProcess_local, MitigationPolicy, plpBuffer, (nuint)lpBuffer.Length);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Takes no handle, so there is no add-ref and no try/finally; only the read-only span is
        /// pinned, and its byte length is forwarded as a nuint.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetProcessMitigationPolicy(global::Windows.Win32.System.Threading.PROCESS_MITIGATION_POLICY MitigationPolicy, global::System.ReadOnlySpan<byte> lpBuffer)
        {
            // An empty lpBuffer pins to a null pointer with a length of 0.
            fixed (byte* plpBuffer = &lpBuffer.GetPinnableReference())
            {
                return PInvoke.SetProcessMitigationPolicy(MitigationPolicy, plpBuffer, (nuint)lpBuffer.Length);
            }
        }
        
        /// <summary>
        /// Pins four FILETIME out variables at once. Native code fills each one through its own
        /// pointer, and the method returns the native BOOL unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetThreadTimes(global::System.Runtime.InteropServices.SafeHandle hThread, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpCreationTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpExitTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpKernelTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpUserTime)
        {
            bool hThread_addRef = false;
            try
            {
                // The fixed statements pin the times in reverse order, but each pointer is passed
                // to the parameter of the same name below, so the order does not affect results.
                fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpUserTime = &lpUserTime)
                fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpKernelTime = &lpKernelTime)
                fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpExitTime = &lpExitTime)
                fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpCreationTime = &lpCreationTime)
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    // All four pins and the handle reference are held for the whole native call
                    // and dropped only afterwards.
                    return PInvoke.GetThreadTimes(__hThread_local, local_lpCreationTime, local_lpExitTime, local_lpKernelTime, local_lpUserTime);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Wraps the handle returned by OpenProcess in a SafeFileHandle created with ownsHandle
        /// true, so disposing the wrapper closes the handle. The wrapper is returned even when the
        /// native call fails; a zero handle makes it report IsInvalid, which callers need to check.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Microsoft.Win32.SafeHandles.SafeFileHandle OpenProcess_SafeHandle(global::Windows.Win32.System.Threading.PROCESS_ACCESS_RIGHTS dwDesiredAccess, global::Windows.Win32.Foundation.BOOL bInheritHandle, uint dwProcessId)
        {
            // The wrapper is built around a zero handle before the native call, so no allocation
            // can fail once a real handle exists and leave that handle without an owner.
            var __result_SafeHandle = new global::Microsoft.Win32.SafeHandles.SafeFileHandle((global::System.IntPtr)0, true);
            var __result = PInvoke.OpenProcess(dwDesiredAccess, bInheritHandle, dwProcessId);
            // Marshal.InitHandle stores the raw value in the already allocated SafeHandle. From
            // here on the handle is closed when the wrapper is disposed or finalized.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result_SafeHandle, (global::System.IntPtr)__result);
            return __result_SafeHandle;
        }
        
        /// <summary>
        /// The handle count goes to the caller's out variable through a pinned pointer, and the
        /// native BOOL is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetProcessHandleCount(global::System.Runtime.InteropServices.SafeHandle hProcess, out uint pdwHandleCount)
        {
            bool hProcess_addRef = false;
            try
            {
                // The out uint is pinned inside try, so its pin is released even when the null
                // check throws.
                fixed (uint* local_pdwHandleCount = &pdwHandleCount)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    return PInvoke.GetProcessHandleCount(__hProcess_local, local_pdwHandleCount);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// lpIdealProcessor is an in parameter, pinned so its address can be passed as a pointer.
        /// The previous ideal processor comes back through the pinned out variable.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetThreadIdealProcessorEx(global::System.Runtime.InteropServices.SafeHandle hThread, in global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER lpIdealProcessor, out global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER lpPreviousIdealProcessor)
        {
            bool hThread_addRef = false;
            try
            {
                // Pins the output struct before the input struct; the two are independent, so the
                // order does not matter.
                fixed (global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER* local_lpPreviousIdealProcessor = &lpPreviousIdealProcessor)
                fixed (global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER* local_lpIdealProcessor = &lpIdealProcessor)
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    return PInvoke.SetThreadIdealProcessorEx(__hThread_local, local_lpIdealProcessor, local_lpPreviousIdealProcessor);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Works like the three-argument form but has no OverloadResolutionPriority attribute. It
        /// passes null for the previous-processor pointer, for callers that do not need the old
        /// value.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetThreadIdealProcessorEx(global::System.Runtime.InteropServices.SafeHandle hThread, in global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER lpIdealProcessor)
        {
            bool hThread_addRef = false;
            try
            {
                fixed (global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER* local_lpIdealProcessor = &lpIdealProcessor)
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    // The null third argument means native code has nowhere to write the previous
                    // setting.
                    return PInvoke.SetThreadIdealProcessorEx(__hThread_local, local_lpIdealProcessor, null);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// The ideal processor comes back through a pinned out PROCESSOR_NUMBER, and the native
        /// BOOL is returned unchanged.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetThreadIdealProcessorEx(global::System.Runtime.InteropServices.SafeHandle hThread, out global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER lpIdealProcessor)
        {
            bool hThread_addRef = false;
            try
            {
                fixed (global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER* local_lpIdealProcessor = &lpIdealProcessor)
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    // The borrowed handle and the pinned struct both stay valid for the whole
                    // call.
                    return PInvoke.GetThreadIdealProcessorEx(__hThread_local, local_lpIdealProcessor);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Takes no handle: it pins the out struct and lets the native call fill it, with no return
        /// value to report failure.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void GetCurrentProcessorNumberEx(out global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER ProcNumber)
        {
            fixed (global::Windows.Win32.System.Kernel.PROCESSOR_NUMBER* local_ProcNumber = &ProcNumber)
            {
                PInvoke.GetCurrentProcessorNumberEx(local_ProcNumber);
            }
        }
        
        /// <summary>
        /// The priority boost setting comes back through a pinned BOOL out variable. That value is
        /// separate from the BOOL the method itself returns.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetProcessPriorityBoost(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.Foundation.BOOL pDisablePriorityBoost)
        {
            bool hProcess_addRef = false;
            try
            {
                // The output BOOL is pinned before the handle is referenced, so a null hProcess
                // throws with the pin already taken, and the pin is then dropped.
                fixed (global::Windows.Win32.Foundation.BOOL* local_pDisablePriorityBoost = &pDisablePriorityBoost)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    return PInvoke.GetProcessPriorityBoost(__hProcess_local, local_pDisablePriorityBoost);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// bDisablePriorityBoost is passed by value after the handle is borrowed, and the native
        /// result is returned as is.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static global::Windows.Win32.Foundation.BOOL SetProcessPriorityBoost(global::System.Runtime.InteropServices.SafeHandle hProcess, global::Windows.Win32.Foundation.BOOL bDisablePriorityBoost)
        {
            bool hProcess_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_addRef);
                    __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(hProcess));
                // Both arguments reach native code unchanged; this wrapper does no validation
                // beyond the null check.
                return PInvoke.SetProcessPriorityBoost(__hProcess_local, bDisablePriorityBoost);
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// The pending flag comes back through a pinned BOOL out variable, and the method's own
        /// BOOL is the native return value.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetThreadIOPendingFlag(global::System.Runtime.InteropServices.SafeHandle hThread, out global::Windows.Win32.Foundation.BOOL lpIOIsPending)
        {
            bool hThread_addRef = false;
            try
            {
                fixed (global::Windows.Win32.Foundation.BOOL* local_lpIOIsPending = &lpIOIsPending)
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    // The handle reference is given back in finally only after the flag has been
                    // written.
                    return PInvoke.GetThreadIOPendingFlag(__hThread_local, local_lpIOIsPending);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Pins three FILETIME out variables and passes them as idle, kernel and user pointers in
        /// that order.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetSystemTimes(out global::System.Runtime.InteropServices.ComTypes.FILETIME lpIdleTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpKernelTime, out global::System.Runtime.InteropServices.ComTypes.FILETIME lpUserTime)
        {
            // The pins are taken in reverse order of the arguments; each pointer still goes to the
            // parameter it came from.
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpUserTime = &lpUserTime)
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpKernelTime = &lpKernelTime)
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* local_lpIdleTime = &lpIdleTime)
            {
                return PInvoke.GetSystemTimes(local_lpIdleTime, local_lpKernelTime, local_lpUserTime);
            }
        }
        
        /// <summary>
        /// Passes null for all three time pointers, so only the BOOL result is obtained. There is
        /// no handle to borrow and nothing to pin.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetSystemTimes()
        {
            return PInvoke.GetSystemTimes(null, null, null);
        }
        
        /// <summary>
        /// The information class tells native code how to treat the byte span. The span's length
        /// goes over as a uint, which is exact because span lengths are never negative.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetThreadInformation(global::System.Runtime.InteropServices.SafeHandle hThread, global::Windows.Win32.System.Threading.THREAD_INFORMATION_CLASS ThreadInformationClass, global::System.Span<byte> ThreadInformation)
        {
            bool hThread_addRef = false;
            try
            {
                // An empty ThreadInformation span pins to a null pointer, sent with a length of 0.
                fixed (byte* pThreadInformation = &ThreadInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    // The length is sent in bytes, so a 4-byte span passes 4 no matter which class
                    // is chosen.
                    return PInvoke.GetThreadInformation(__hThread_local, ThreadInformationClass, pThreadInformation, (uint)ThreadInformation.Length);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// The counterpart of GetThreadInformation, taking a read-only span; its length is sent as
        /// a uint byte count alongside the class.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetThreadInformation(global::System.Runtime.InteropServices.SafeHandle hThread, global::Windows.Win32.System.Threading.THREAD_INFORMATION_CLASS ThreadInformationClass, global::System.ReadOnlySpan<byte> ThreadInformation)
        {
            bool hThread_addRef = false;
            try
            {
                fixed (byte* pThreadInformation = &ThreadInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hThread_local;
                    if (hThread is not null)
                    {
                        hThread.DangerousAddRef(ref hThread_addRef);
                        __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hThread));
                    // Native code reads the bytes through the pinned pointer while both the pin
                    // and the handle reference are held.
                    return PInvoke.SetThreadInformation(__hThread_local, ThreadInformationClass, pThreadInformation, (uint)ThreadInformation.Length);
                }
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// The critical flag comes back through a pinned BOOL out variable, separate from the BOOL
        /// returned by the method.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL IsProcessCritical(global::System.Runtime.InteropServices.SafeHandle hProcess, out global::Windows.Win32.Foundation.BOOL Critical)
        {
            bool hProcess_addRef = false;
            try
            {
                // Pinned inside try, so both the pin and any handle reference are released however
                // the call ends.
                fixed (global::Windows.Win32.Foundation.BOOL* local_Critical = &Critical)
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    return PInvoke.IsProcessCritical(__hProcess_local, local_Critical);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// The in Guid and the out old value are both pinned and passed as pointers; PolicyValue is
        /// a nuint passed by value. No handle is involved.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetProtectedPolicy(in global::System.Guid PolicyGuid, nuint PolicyValue, out nuint OldPolicyValue)
        {
            // OldPolicyValue is pinned before PolicyGuid; each pointer goes to its matching
            // parameter, so the order has no effect.
            fixed (nuint* local_OldPolicyValue = &OldPolicyValue)
            fixed (global::System.Guid* local_PolicyGuid = &PolicyGuid)
            {
                return PInvoke.SetProtectedPolicy(local_PolicyGuid, PolicyValue, local_OldPolicyValue);
            }
        }
        
        /// <summary>
        /// Works like the three-argument form but passes null for the old-value pointer and has no
        /// OverloadResolutionPriority attribute.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetProtectedPolicy(in global::System.Guid PolicyGuid, nuint PolicyValue)
        {
            fixed (global::System.Guid* local_PolicyGuid = &PolicyGuid)
            {
                // Only the Guid is pinned, because nothing here is written back to the caller.
                return PInvoke.SetProtectedPolicy(local_PolicyGuid, PolicyValue, null);
            }
        }
        
        /// <summary>
        /// Pins the in Guid and the out value; native code writes the current value through the
        /// second pointer.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.1")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe global::Windows.Win32.Foundation.BOOL QueryProtectedPolicy(in global::System.Guid PolicyGuid, out nuint PolicyValue)
        {
            fixed (nuint* local_PolicyValue = &PolicyValue)
            fixed (global::System.Guid* local_PolicyGuid = &PolicyGuid)
            {
                return PInvoke.QueryProtectedPolicy(local_PolicyGuid, local_PolicyValue);
            }
        }
        
        /// <summary>
        /// Returns the uint from the native call unchanged. dwIdealProcessor is passed by value
        /// with no range check here.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
        
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static uint SetThreadIdealProcessor(global::System.Runtime.InteropServices.SafeHandle hThread, uint dwIdealProcessor)
        {
            bool hThread_addRef = false;
            try
            {
                global::Windows.Win32.Foundation.HANDLE __hThread_local;
                if (hThread is not null)
                {
                    hThread.DangerousAddRef(ref hThread_addRef);
                    __hThread_local = (global::Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                }
                else throw new global::System.ArgumentNullException(nameof(hThread));
                // The borrowed raw handle goes out with the processor index; the SafeHandle stays
                // referenced until finally runs.
                return PInvoke.SetThreadIdealProcessor(__hThread_local, dwIdealProcessor);
            }
            finally
            {
                if (hThread_addRef)
                {
                    hThread.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Sends a read-only byte span for the given information class, with its length as a uint
        /// byte count.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL SetProcessInformation(global::System.Runtime.InteropServices.SafeHandle hProcess, global::Windows.Win32.System.Threading.PROCESS_INFORMATION_CLASS ProcessInformationClass, global::System.ReadOnlySpan<byte> ProcessInformation)
        {
            bool hProcess_addRef = false;
            try
            {
                // An empty ProcessInformation span pins to a null pointer with a length of 0.
                fixed (byte* pProcessInformation = &ProcessInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    return PInvoke.SetProcessInformation(__hProcess_local, ProcessInformationClass, pProcessInformation, (uint)ProcessInformation.Length);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        
        /// <summary>
        /// Mirrors SetProcessInformation with a writable span, so native code can fill the caller's
        /// buffer in place.
        /// </summary>
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetProcessInformation(global::System.Runtime.InteropServices.SafeHandle hProcess, global::Windows.Win32.System.Threading.PROCESS_INFORMATION_CLASS ProcessInformationClass, global::System.Span<byte> ProcessInformation)
        {
            bool hProcess_addRef = false;
            try
            {
                fixed (byte* pProcessInformation = &ProcessInformation.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_addRef);
                        __hProcess_local = (global::Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(hProcess));
                    // The uint length tells native code how many bytes it may write into the
                    // pinned buffer.
                    return PInvoke.GetProcessInformation(__hProcess_local, ProcessInformationClass, pProcessInformation, (uint)ProcessInformation.Length);
                }
            }
            finally
            {
                if (hProcess_addRef)
                {
                    hProcess.DangerousRelease();
                }
            }
        }
        /// <summary>
        /// CpuSetIds is marked Optional, so callers may omit it. The default empty span then pins
        /// to a null pointer with a count of 0, and RequiredIdCount still receives whatever native
        /// code writes. No platform or priority attribute is present.
        /// </summary>
        internal static unsafe global::Windows.Win32.Foundation.BOOL GetProcessDefaultCpuSets(global::System.Runtime.InteropServices.SafeHandle Process, [global::System.Runtime.InteropServices.Optional] global::System.Span<uint> CpuSetIds, out uint RequiredIdCount)
        {
            bool Process_addRef = false;
            try
            {
                // Both pins last through the native call, so native code can write into the span's
                // elements and into the count in the same call.
                fixed (uint* local_RequiredIdCount = &RequiredIdCount)
                fixed (uint* pCpuSetIds = &CpuSetIds.GetPinnableReference())
                {
                    global::Windows.Win32.Foundation.HANDLE __Process_local;
                    if (Process is not null)
                    {
                        Process.DangerousAddRef(ref Process_addRef);
                        __Process_local = (global::Windows.Win32.Foundation.HANDLE)Process.DangerousGetHandle();
                    }
                    else throw new global::System.ArgumentNullException(nameof(Process));
                    // The span length is cast to uint as an element count, not a byte count: a
                    // span of 8 ids passes 8.
                    return PInvoke.GetProcessDefaultCpuSets(__Process_local, pCpuSetIds, (uint)CpuSetIds.Length, local_RequiredIdCount);
                }
            }
            finally
            {
                if (Process_addRef)
                {
                    // Gives back the one reference taken before the call; the caller's SafeHandle
                    // is left open.
                    Process.DangerousRelease();
                }
            }
        }
    }
}
