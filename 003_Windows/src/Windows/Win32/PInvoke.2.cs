using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;
using Windows.Win32.Foundation;
using Windows.Win32.System.Console;
using Windows.Win32.System.Diagnostics.Debug;
using Windows.Win32.System.Kernel;

namespace Windows.Win32;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal static partial class PInvoke
{
    internal static unsafe uint GetConsoleInputExeName(
        Span<char> lpBuffer)
    {
        fixed (char* lpBufferLocal = &lpBuffer.GetPinnableReference())
        {
            return GetConsoleInputExeName(
                (uint)lpBuffer.Length,
                (Windows.Win32.Foundation.PWSTR)lpBufferLocal);
        }
    }
    internal static unsafe Windows.Win32.Foundation.BOOL ReadConsoleInputEx(
        SafeHandle hConsoleInput,
        Span<Windows.Win32.System.Console.INPUT_RECORD> lpBuffer,
        out uint lpNumberOfEventsRead,
        ushort wFlags)
    {
        bool hConsoleInput_acquired = false;
        try
        {
            fixed (uint* lpNumberOfEventsReadLocal = &lpNumberOfEventsRead)
            {
                fixed (Windows.Win32.System.Console.INPUT_RECORD* lpBufferLocal = &lpBuffer.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hConsoleInput_local;
                    if (hConsoleInput is not null)
                    {
                        hConsoleInput.DangerousAddRef(ref hConsoleInput_acquired);
                        __hConsoleInput_local = (Windows.Win32.Foundation.HANDLE)hConsoleInput.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hConsoleInput));
                    }

                    return ReadConsoleInputEx(
                        __hConsoleInput_local,
                        lpBufferLocal,
                        (uint)lpBuffer.Length,
                        lpNumberOfEventsReadLocal,
                        wFlags);
                }
            }
        }
        finally
        {
            if (hConsoleInput_acquired)
            {
                hConsoleInput!.DangerousRelease();
            }
        }
    }

    internal static unsafe Windows.Win32.Foundation.BOOL WriteConsoleInputVDMA(
        SafeHandle hConsoleInput,
        ReadOnlySpan<Windows.Win32.System.Console.INPUT_RECORD> lpBuffer,
        out uint lpNumberOfEventsWritten)
    {
        bool hConsoleInput_acquired = false;
        try
        {
            fixed (uint* lpNumberOfEventsWrittenLocal = &lpNumberOfEventsWritten)
            {
                fixed (Windows.Win32.System.Console.INPUT_RECORD* lpBufferLocal = &lpBuffer.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hConsoleInput_local;
                    if (hConsoleInput is not null)
                    {
                        hConsoleInput.DangerousAddRef(ref hConsoleInput_acquired);
                        __hConsoleInput_local = (Windows.Win32.Foundation.HANDLE)hConsoleInput.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hConsoleInput));
                    }

                    return WriteConsoleInputVDMA(
                        __hConsoleInput_local,
                        lpBufferLocal,
                        (uint)lpBuffer.Length,
                        lpNumberOfEventsWrittenLocal);
                }
            }
        }
        finally
        {
            if (hConsoleInput_acquired)
            {
                hConsoleInput!.DangerousRelease();
            }
        }
    }

    internal static unsafe Windows.Win32.Foundation.BOOL WriteConsoleInputVDMW(
        SafeHandle hConsoleInput,
        ReadOnlySpan<Windows.Win32.System.Console.INPUT_RECORD> lpBuffer,
        out uint lpNumberOfEventsWritten)
    {
        bool hConsoleInput_acquired = false;
        try
        {
            fixed (uint* lpNumberOfEventsWrittenLocal = &lpNumberOfEventsWritten)
            {
                fixed (Windows.Win32.System.Console.INPUT_RECORD* lpBufferLocal = &lpBuffer.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hConsoleInput_local;
                    if (hConsoleInput is not null)
                    {
                        hConsoleInput.DangerousAddRef(ref hConsoleInput_acquired);
                        __hConsoleInput_local = (Windows.Win32.Foundation.HANDLE)hConsoleInput.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hConsoleInput));
                    }

                    return WriteConsoleInputVDMW(
                        __hConsoleInput_local,
                        lpBufferLocal,
                        (uint)lpBuffer.Length,
                        lpNumberOfEventsWrittenLocal);
                }
            }
        }
        finally
        {
            if (hConsoleInput_acquired)
            {
                hConsoleInput!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL GetConsoleNlsMode(
        SafeHandle hConsole,
        out uint lpdwNlsMode)
    {
        bool hConsole_acquired = false;
        try
        {
            fixed (uint* lpdwNlsModeLocal = &lpdwNlsMode)
            {
                Windows.Win32.Foundation.HANDLE __hConsole_local;
                if (hConsole is not null)
                {
                    hConsole.DangerousAddRef(ref hConsole_acquired);
                    __hConsole_local = (Windows.Win32.Foundation.HANDLE)hConsole.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hConsole));
                }

                return GetConsoleNlsMode(
                    __hConsole_local,
                    lpdwNlsModeLocal);
            }
        }
        finally
        {
            if (hConsole_acquired)
            {
                hConsole!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL SetConsoleNlsMode(
        SafeHandle hConsole,
        uint fdwNlsMode)
    {
        bool hConsole_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hConsole_local;
            if (hConsole is not null)
            {
                hConsole.DangerousAddRef(ref hConsole_acquired);
                __hConsole_local = (Windows.Win32.Foundation.HANDLE)hConsole.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hConsole));
            }

            return SetConsoleNlsMode(
                __hConsole_local,
                fdwNlsMode);
        }
        finally
        {
            if (hConsole_acquired)
            {
                hConsole!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL GetConsoleCharType(
        SafeHandle hConsole,
        COORD coordCheck,
        out uint pdwType)
    {
        bool hConsole_acquired = false;
        try
        {
            fixed (uint* pdwTypeLocal = &pdwType)
            {
                Windows.Win32.Foundation.HANDLE __hConsole_local;
                if (hConsole is not null)
                {
                    hConsole.DangerousAddRef(ref hConsole_acquired);
                    __hConsole_local = (Windows.Win32.Foundation.HANDLE)hConsole.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hConsole));
                }

                return GetConsoleCharType(
                    __hConsole_local,
                    coordCheck,
                    pdwTypeLocal);
            }
        }
        finally
        {
            if (hConsole_acquired)
            {
                hConsole!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL SetConsoleLocalEUDC(
        SafeHandle hConsoleHandle,
        ushort wCodePoint,
        COORD cFontSize,
        Windows.Win32.Foundation.PSTR lpSB)
    {
        bool hConsoleHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hConsoleHandle_local;
            if (hConsoleHandle is not null)
            {
                hConsoleHandle.DangerousAddRef(ref hConsoleHandle_acquired);
                __hConsoleHandle_local = (Windows.Win32.Foundation.HANDLE)hConsoleHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hConsoleHandle));
            }

            return SetConsoleLocalEUDC(
                __hConsoleHandle_local,
                wCodePoint,
                cFontSize,
                lpSB);
        }
        finally
        {
            if (hConsoleHandle_acquired)
            {
                hConsoleHandle!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL SetConsoleCursorMode(
        SafeHandle hConsoleHandle,
        Windows.Win32.Foundation.BOOL Blink,
        Windows.Win32.Foundation.BOOL DBEnable)
    {
        bool hConsoleHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hConsoleHandle_local;
            if (hConsoleHandle is not null)
            {
                hConsoleHandle.DangerousAddRef(ref hConsoleHandle_acquired);
                __hConsoleHandle_local = (Windows.Win32.Foundation.HANDLE)hConsoleHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hConsoleHandle));
            }

            return SetConsoleCursorMode(
                __hConsoleHandle_local,
                Blink,
                DBEnable);
        }
        finally
        {
            if (hConsoleHandle_acquired)
            {
                hConsoleHandle!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL GetConsoleCursorMode(
        SafeHandle hConsoleHandle,
        out Windows.Win32.Foundation.BOOL pbBlink,
        out Windows.Win32.Foundation.BOOL pbDBEnable)
    {
        bool hConsoleHandle_acquired = false;
        try
        {
            fixed (Windows.Win32.Foundation.BOOL* pbDBEnableLocal = &pbDBEnable)
            {
                fixed (Windows.Win32.Foundation.BOOL* pbBlinkLocal = &pbBlink)
                {
                    Windows.Win32.Foundation.HANDLE __hConsoleHandle_local;
                    if (hConsoleHandle is not null)
                    {
                        hConsoleHandle.DangerousAddRef(ref hConsoleHandle_acquired);
                        __hConsoleHandle_local = (Windows.Win32.Foundation.HANDLE)hConsoleHandle.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hConsoleHandle));
                    }

                    return GetConsoleCursorMode(
                        __hConsoleHandle_local,
                        pbBlinkLocal,
                        pbDBEnableLocal);
                }
            }
        }
        finally
        {
            if (hConsoleHandle_acquired)
            {
                hConsoleHandle!.DangerousRelease();
            }
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL RegisterConsoleIME(
        Windows.Win32.Foundation.HWND hWndConsoleIME,
        out uint lpdwConsoleThreadId)
    {
        fixed (uint* lpdwConsoleThreadIdLocal = &lpdwConsoleThreadId)
        {
            return RegisterConsoleIME(
                hWndConsoleIME,
                lpdwConsoleThreadIdLocal);
        }
    }

    internal static unsafe Windows.Win32.Foundation.BOOL RegisterConsoleIME(
        Windows.Win32.Foundation.HWND hWndConsoleIME)
    {
        return RegisterConsoleIME(
            hWndConsoleIME,
            (uint*)(nuint)(0u));
    }

    // Overload returning SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static SafeFileHandle OpenConsole_SafeHandle(
        Windows.Win32.Foundation.PWSTR lpConsoleDevice,
        uint dwDesiredAccess,
        Windows.Win32.Foundation.BOOL bInheritHandle,
        uint dwShareMode)
    {
        var __result_Marshaller = new SafeFileHandle((IntPtr)0, true);
        Windows.Win32.Foundation.HANDLE __result = OpenConsole(
            lpConsoleDevice,
            dwDesiredAccess,
            bInheritHandle,
            dwShareMode);
        Marshal.InitHandle(__result_Marshaller, (nint)__result);
        return __result_Marshaller;
    }

    // Overload with SafeHandle and integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static SafeFileHandle DuplicateConsoleHandle(
        SafeHandle hSourceHandle,
        uint dwDesiredAccess,
        Windows.Win32.Foundation.BOOL bInheritHandle,
        uint dwOptions)
    {
        bool hSourceHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hSourceHandle_local;
            if (hSourceHandle is not null)
            {
                hSourceHandle.DangerousAddRef(ref hSourceHandle_acquired);
                __hSourceHandle_local = (Windows.Win32.Foundation.HANDLE)hSourceHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hSourceHandle));
            }

            var __result_Marshaller = new SafeFileHandle((IntPtr)0, true);
            Windows.Win32.Foundation.HANDLE __result = DuplicateConsoleHandle(
                __hSourceHandle_local,
                dwDesiredAccess,
                bInheritHandle,
                dwOptions);
            Marshal.InitHandle(__result_Marshaller, (nint)__result);
            return __result_Marshaller;
        }
        finally
        {
            if (hSourceHandle_acquired)
            {
                hSourceHandle!.DangerousRelease();
            }
        }
    }

    // Overload with SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL CloseConsoleHandle(
        SafeHandle hConsole)
    {
        bool hConsole_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hConsole_local;
            if (hConsole is not null)
            {
                hConsole.DangerousAddRef(ref hConsole_acquired);
                __hConsole_local = (Windows.Win32.Foundation.HANDLE)hConsole.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hConsole));
            }

            return CloseConsoleHandle(
                __hConsole_local);
        }
        finally
        {
            if (hConsole_acquired)
            {
                hConsole!.DangerousRelease();
            }
        }
    }

    // Overload with SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL VerifyConsoleIoHandle(
        SafeHandle hIoHandle)
    {
        bool hIoHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hIoHandle_local;
            if (hIoHandle is not null)
            {
                hIoHandle.DangerousAddRef(ref hIoHandle_acquired);
                __hIoHandle_local = (Windows.Win32.Foundation.HANDLE)hIoHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hIoHandle));
            }

            return VerifyConsoleIoHandle(
                __hIoHandle_local);
        }
        finally
        {
            if (hIoHandle_acquired)
            {
                hIoHandle!.DangerousRelease();
            }
        }
    }

    // Overload returning SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static SafeFileHandle GetConsoleInputWaitHandle_SafeHandle()
    {
        var __result_Marshaller = new SafeFileHandle((IntPtr)0, true);
        Windows.Win32.Foundation.HANDLE __result = GetConsoleInputWaitHandle();
        Marshal.InitHandle(__result_Marshaller, (nint)__result);
        return __result_Marshaller;
    }

    // Overload returning SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static SafeFileHandle GetStdHandle_SafeHandle(
        Windows.Win32.System.Console.STD_HANDLE nStdHandle)
    {
        var __result_Marshaller = new SafeFileHandle((IntPtr)0, false);
        Windows.Win32.Foundation.HANDLE __result = GetStdHandle(
            nStdHandle);
        Marshal.InitHandle(__result_Marshaller, (nint)__result);
        return __result_Marshaller;
    }

    // Overload with SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static Windows.Win32.Foundation.BOOL SetStdHandle(
        Windows.Win32.System.Console.STD_HANDLE nStdHandle,
        SafeHandle hHandle)
    {
        bool hHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hHandle_local;
            if (hHandle is not null)
            {
                hHandle.DangerousAddRef(ref hHandle_acquired);
                __hHandle_local = (Windows.Win32.Foundation.HANDLE)hHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hHandle));
            }

            return SetStdHandle(
                nStdHandle,
                __hHandle_local);
        }
        finally
        {
            if (hHandle_acquired)
            {
                hHandle!.DangerousRelease();
            }
        }
    }

    // Overload with SafeHandle.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL SetStdHandleEx(
        Windows.Win32.System.Console.STD_HANDLE nStdHandle,
        SafeHandle hHandle,
        out SafeFileHandle phPrevValue)
    {
        bool hHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hHandle_local;
            if (hHandle is not null)
            {
                hHandle.DangerousAddRef(ref hHandle_acquired);
                __hHandle_local = (Windows.Win32.Foundation.HANDLE)hHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hHandle));
            }

            phPrevValue = new SafeFileHandle((IntPtr)0, true);
            Windows.Win32.Foundation.HANDLE phPrevValueLocal;
            Windows.Win32.Foundation.BOOL __result = SetStdHandleEx(
                nStdHandle,
                __hHandle_local,
                &phPrevValueLocal);
            Marshal.InitHandle(phPrevValue, (nint)phPrevValueLocal);
            return __result;
        }
        finally
        {
            if (hHandle_acquired)
            {
                hHandle!.DangerousRelease();
            }
        }
    }

    // Overload with single parameters and SafeHandle.
    internal static unsafe Windows.Win32.Foundation.BOOL SetStdHandleEx(
        Windows.Win32.System.Console.STD_HANDLE nStdHandle,
        SafeHandle hHandle)
    {
        bool hHandle_acquired = false;
        try
        {
            Windows.Win32.Foundation.HANDLE __hHandle_local;
            if (hHandle is not null)
            {
                hHandle.DangerousAddRef(ref hHandle_acquired);
                __hHandle_local = (Windows.Win32.Foundation.HANDLE)hHandle.DangerousGetHandle();
            }
            else
            {
                throw new ArgumentNullException(nameof(hHandle));
            }

            return SetStdHandleEx(
                nStdHandle,
                __hHandle_local,
                null);
        }
        finally
        {
            if (hHandle_acquired)
            {
                hHandle!.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="ReadProcessMemory"/>
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe Windows.Win32.Foundation.BOOL ReadProcessMemory(
        SafeHandle hProcess,
        void* lpBaseAddress,
        Span<byte> lpBuffer,
        out nuint lpNumberOfBytesRead)
    {
        bool hProcess_acquired = false;
        try
        {
            fixed (nuint* lpNumberOfBytesReadLocal = &lpNumberOfBytesRead)
            {
                fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_acquired);
                        __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hProcess));
                    }

                    return ReadProcessMemory(
                        __hProcess_local,
                        lpBaseAddress,
                        lpBufferLocal,
                        (nuint)lpBuffer.Length,
                        lpNumberOfBytesReadLocal);
                }
            }
        }
        finally
        {
            if (hProcess_acquired)
            {
                hProcess!.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="ReadProcessMemory"/>
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe Windows.Win32.Foundation.BOOL ReadProcessMemory(
        SafeHandle hProcess,
        void* lpBaseAddress,
        Span<byte> lpBuffer)
    {
        bool hProcess_acquired = false;
        try
        {
            fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_acquired);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hProcess));
                }

                return ReadProcessMemory(
                    __hProcess_local,
                    lpBaseAddress,
                    lpBufferLocal,
                    (nuint)lpBuffer.Length,
                    null);
            }
        }
        finally
        {
            if (hProcess_acquired)
            {
                hProcess!.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="WriteProcessMemory"/>
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe Windows.Win32.Foundation.BOOL WriteProcessMemory(
        SafeHandle hProcess,
        void* lpBaseAddress,
        ReadOnlySpan<byte> lpBuffer,
        out nuint lpNumberOfBytesWritten)
    {
        bool hProcess_acquired = false;
        try
        {
            fixed (nuint* lpNumberOfBytesWrittenLocal = &lpNumberOfBytesWritten)
            {
                fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
                {
                    Windows.Win32.Foundation.HANDLE __hProcess_local;
                    if (hProcess is not null)
                    {
                        hProcess.DangerousAddRef(ref hProcess_acquired);
                        __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                    }
                    else
                    {
                        throw new ArgumentNullException(nameof(hProcess));
                    }

                    return WriteProcessMemory(
                        __hProcess_local,
                        lpBaseAddress,
                        lpBufferLocal,
                        (nuint)lpBuffer.Length,
                        lpNumberOfBytesWrittenLocal);
                }
            }
        }
        finally
        {
            if (hProcess_acquired)
            {
                hProcess!.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="WriteProcessMemory"/>
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe Windows.Win32.Foundation.BOOL WriteProcessMemory(
        SafeHandle hProcess,
        void* lpBaseAddress,
        ReadOnlySpan<byte> lpBuffer)
    {
        bool hProcess_acquired = false;
        try
        {
            fixed (byte* lpBufferLocal = &lpBuffer.GetPinnableReference())
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_acquired);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hProcess));
                }

                return WriteProcessMemory(
                    __hProcess_local,
                    lpBaseAddress,
                    lpBufferLocal,
                    (nuint)lpBuffer.Length,
                    null);
            }
        }
        finally
        {
            if (hProcess_acquired)
            {
                hProcess!.DangerousRelease();
            }
        }
    }

    // Overload with single parameters and SafeHandle.
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL GetThreadContext(
        SafeHandle hThread,
        ref Windows.Win32.System.Diagnostics.Debug.CONTEXT lpContext)
    {
        bool hThread_acquired = false;
        try
        {
            fixed (Windows.Win32.System.Diagnostics.Debug.CONTEXT* lpContextLocal = &lpContext)
            {
                Windows.Win32.Foundation.HANDLE __hThread_local;
                if (hThread is not null)
                {
                    hThread.DangerousAddRef(ref hThread_acquired);
                    __hThread_local = (Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hThread));
                }

                return GetThreadContext(
                    __hThread_local,
                    lpContextLocal);
            }
        }
        finally
        {
            if (hThread_acquired)
            {
                hThread!.DangerousRelease();
            }
        }
    }

    // Overload with single parameters and SafeHandle.
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL SetThreadContext(
        SafeHandle hThread,
        in Windows.Win32.System.Diagnostics.Debug.CONTEXT lpContext)
    {
        bool hThread_acquired = false;
        try
        {
            fixed (Windows.Win32.System.Diagnostics.Debug.CONTEXT* lpContextLocal = &lpContext)
            {
                Windows.Win32.Foundation.HANDLE __hThread_local;
                if (hThread is not null)
                {
                    hThread.DangerousAddRef(ref hThread_acquired);
                    __hThread_local = (Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hThread));
                }

                return SetThreadContext(
                    __hThread_local,
                    lpContextLocal);
            }
        }
        finally
        {
            if (hThread_acquired)
            {
                hThread!.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="FlushInstructionCache"/>
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe Windows.Win32.Foundation.BOOL FlushInstructionCache(
        SafeHandle hProcess,
        [Optional] ReadOnlySpan<byte> lpBaseAddress)
    {
        bool hProcess_acquired = false;
        try
        {
            fixed (byte* lpBaseAddressLocal = &lpBaseAddress.GetPinnableReference())
            {
                Windows.Win32.Foundation.HANDLE __hProcess_local;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcess_acquired);
                    __hProcess_local = (Windows.Win32.Foundation.HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hProcess));
                }

                return FlushInstructionCache(
                    __hProcess_local,
                    lpBaseAddressLocal,
                    (nuint)lpBaseAddress.Length);
            }
        }
        finally
        {
            if (hProcess_acquired)
            {
                hProcess!.DangerousRelease();
            }
        }
    }

    // Overload with single parameters and SafeHandle.
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL Wow64GetThreadContext(
        SafeHandle hThread,
        ref Windows.Win32.System.Diagnostics.Debug.WOW64_CONTEXT lpContext)
    {
        bool hThread_acquired = false;
        try
        {
            fixed (Windows.Win32.System.Diagnostics.Debug.WOW64_CONTEXT* lpContextLocal = &lpContext)
            {
                Windows.Win32.Foundation.HANDLE __hThread_local;
                if (hThread is not null)
                {
                    hThread.DangerousAddRef(ref hThread_acquired);
                    __hThread_local = (Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hThread));
                }

                return Wow64GetThreadContext(
                    __hThread_local,
                    lpContextLocal);
            }
        }
        finally
        {
            if (hThread_acquired)
            {
                hThread!.DangerousRelease();
            }
        }
    }

    // Overload with single parameters and SafeHandle.
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOL Wow64SetThreadContext(
        SafeHandle hThread,
        in Windows.Win32.System.Diagnostics.Debug.WOW64_CONTEXT lpContext)
    {
        bool hThread_acquired = false;
        try
        {
            fixed (Windows.Win32.System.Diagnostics.Debug.WOW64_CONTEXT* lpContextLocal = &lpContext)
            {
                Windows.Win32.Foundation.HANDLE __hThread_local;
                if (hThread is not null)
                {
                    hThread.DangerousAddRef(ref hThread_acquired);
                    __hThread_local = (Windows.Win32.Foundation.HANDLE)hThread.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hThread));
                }

                return Wow64SetThreadContext(
                    __hThread_local,
                    lpContextLocal);
            }
        }
        finally
        {
            if (hThread_acquired)
            {
                hThread!.DangerousRelease();
            }
        }
    }

    // Overload with ref parameters.
    [OverloadResolutionPriority(1)]
    internal static unsafe void RtlCaptureContext2(
        ref Windows.Win32.System.Diagnostics.Debug.CONTEXT ContextRecord)
    {
        fixed (Windows.Win32.System.Diagnostics.Debug.CONTEXT* ContextRecordLocal = &ContextRecord)
        {
            RtlCaptureContext2(
                ContextRecordLocal);
        }
    }

    internal static unsafe Windows.Win32.Foundation.BOOLEAN RtlAddFunctionTable(
        ReadOnlySpan<Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY> FunctionTable,
        ulong BaseAddress)
    {
        fixed (Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY* FunctionTableLocal = &FunctionTable.GetPinnableReference())
        {
            return RtlAddFunctionTable(
                FunctionTableLocal,
                (uint)FunctionTable.Length,
                BaseAddress);
        }
    }

    // Overload with ref parameters.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOLEAN RtlDeleteFunctionTable(
        in Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY FunctionTable)
    {
        fixed (Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY* FunctionTableLocal = &FunctionTable)
        {
            return RtlDeleteFunctionTable(
                FunctionTableLocal);
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    // Overload with ref parameters.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.Foundation.BOOLEAN RtlInstallFunctionTableCallback(
        ulong TableIdentifier,
        ulong BaseAddress,
        uint Length,
        Windows.Win32.System.Diagnostics.Debug.PGET_RUNTIME_FUNCTION_CALLBACK Callback,
        [Optional] void* Context,
        [Optional] string? OutOfProcessCallbackDll)
    {
        fixed (char* OutOfProcessCallbackDllLocal = OutOfProcessCallbackDll)
        {
            return RtlInstallFunctionTableCallback(
                TableIdentifier,
                BaseAddress,
                Length,
                Callback,
                Context,
                (Windows.Win32.Foundation.PCWSTR)OutOfProcessCallbackDllLocal);
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY* RtlLookupFunctionEntry(
        ulong ControlPc,
        out ulong ImageBase,
        ref Windows.Win32.System.Diagnostics.Debug.UNWIND_HISTORY_TABLE HistoryTable)
    {
        fixed (Windows.Win32.System.Diagnostics.Debug.UNWIND_HISTORY_TABLE* HistoryTableLocal = &HistoryTable)
        fixed (ulong* ImageBaseLocal = &ImageBase)
        {
            return RtlLookupFunctionEntry(
                ControlPc,
                ImageBaseLocal,
                HistoryTableLocal);
        }
    }

    // Overload with integer type to avoid unnecessary casting in common scenarios.
    internal static unsafe Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY* RtlLookupFunctionEntry(
        ulong ControlPc,
        out ulong ImageBase)
    {
        fixed (ulong* ImageBaseLocal = &ImageBase)
        {
            return RtlLookupFunctionEntry(
                ControlPc,
                ImageBaseLocal,
                null);
        }
    }

    // Overload with ref parameters.
    [OverloadResolutionPriority(1)]
    internal static unsafe Windows.Win32.System.Kernel.EXCEPTION_ROUTINE RtlVirtualUnwind(
        Windows.Win32.System.Diagnostics.Debug.RTL_VIRTUAL_UNWIND_HANDLER_TYPE HandlerType,
        ulong ImageBase,
        ulong ControlPc,
        in Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY FunctionEntry,
        ref Windows.Win32.System.Diagnostics.Debug.CONTEXT ContextRecord,
        out void* HandlerData,
        out ulong EstablisherFrame,
        ref Windows.Win32.System.Diagnostics.Debug.KNONVOLATILE_CONTEXT_POINTERS ContextPointers)
    {
        fixed (Windows.Win32.System.Diagnostics.Debug.KNONVOLATILE_CONTEXT_POINTERS* ContextPointersLocal = &ContextPointers)
        fixed (ulong* EstablisherFrameLocal = &EstablisherFrame)
        fixed (void** HandlerDataLocal = &HandlerData)
        fixed (Windows.Win32.System.Diagnostics.Debug.CONTEXT* ContextRecordLocal = &ContextRecord)
        fixed (Windows.Win32.System.Diagnostics.Debug.IMAGE_RUNTIME_FUNCTION_ENTRY* FunctionEntryLocal = &FunctionEntry)
        {
            return RtlVirtualUnwind(
                HandlerType,
                ImageBase,
                ControlPc,
                FunctionEntryLocal,
                ContextRecordLocal,
                HandlerDataLocal,
                EstablisherFrameLocal,
                ContextPointersLocal);
        }
    }
}
