#pragma warning disable CS1591 // no xmldoc
#pragma warning disable CS0169, CS0649 // unused fields
#pragma warning disable CS8019 // unnecessary using directives
#pragma warning disable SYSLIB1054 // the JIT can optimize the DllImport
#pragma warning disable IDE0032, IDE0290 // allow internal fields to underlie public properties

#nullable enable

namespace Windows.Win32
{
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.Versioning;
    using Windows.Win32.Foundation;

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static partial class PInvoke
    {
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe ReleaseActCtxSafeHandle CreateActCtx(in Windows.Win32.System.ApplicationInstallationAndServicing.ACTCTXW pActCtx)
        {
            fixed (Windows.Win32.System.ApplicationInstallationAndServicing.ACTCTXW* pActCtx2 = &pActCtx)
            {
                ReleaseActCtxSafeHandle __result = new ReleaseActCtxSafeHandle((nint)0, true);
                var __retVal = CreateActCtx(pActCtx2);
                global::System.Runtime.InteropServices.Marshal.InitHandle(__result, __retVal);
                return __result;
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL ActivateActCtx([global::System.Runtime.InteropServices.Optional] HANDLE hActCtx, out nuint lpCookie)
        {
            fixed (nuint* lpCookie2 = &lpCookie)
            {
                return ActivateActCtx(hActCtx, lpCookie2);
            }
        }

        /// <summary>
        /// <para><em>Optional</em> parameters:</para>
        /// <para>• <paramref name="hActCtx"/> - <see langword="default"/>(<see cref="HANDLE"/>)</para>
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL ActivateActCtx(out nuint lpCookie)
        {
            fixed (nuint* lpCookie2 = &lpCookie)
            {
                return ActivateActCtx(default, lpCookie2);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetCurrentActCtx(out ReleaseActCtxSafeHandle lphActCtx)
        {
            lphActCtx = new ReleaseActCtxSafeHandle((nint)0, true);
            HANDLE lphActCtx2;
            BOOL __result = GetCurrentActCtx(&lphActCtx2);
            global::System.Runtime.InteropServices.Marshal.InitHandle(lphActCtx, lphActCtx2);
            return __result;
        }

        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL FindActCtxSectionString(uint dwFlags, uint ulSectionId, string lpStringToFind, out Windows.Win32.System.ApplicationInstallationAndServicing.ACTCTX_SECTION_KEYED_DATA ReturnedData)
        {
            fixed (Windows.Win32.System.ApplicationInstallationAndServicing.ACTCTX_SECTION_KEYED_DATA* ReturnedData2 = &ReturnedData)
            {
                fixed (char* lpStringToFind2 = lpStringToFind)
                {
                    return FindActCtxSectionString(dwFlags, null, ulSectionId, lpStringToFind2, ReturnedData2);
                }
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL QueryActCtx(uint dwFlags, global::System.Runtime.InteropServices.SafeHandle hActCtx, [global::System.Runtime.InteropServices.Optional] void* pvSubInstance, uint ulInfoClass, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pvBuffer, out nuint pcbWrittenOrRequired)
        {
            bool hActCtx_gen = false;
            try
            {
                fixed (nuint* pcbWrittenOrRequired2 = &pcbWrittenOrRequired)
                {
                    fixed (byte* pvBuffer2 = &pvBuffer.GetPinnableReference())
                    {
                        HANDLE hActCtx2;
                        if (hActCtx is not null) { hActCtx.DangerousAddRef(ref hActCtx_gen); hActCtx2 = (HANDLE)hActCtx.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hActCtx)); }
                        return QueryActCtx(dwFlags, hActCtx2, pvSubInstance, ulInfoClass, (void*)pvBuffer2, (nuint)pvBuffer.Length, pcbWrittenOrRequired2);
                    }
                }
            }
            finally
            {
                if (hActCtx_gen)
                {
                    hActCtx.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// <para><em>Optional</em> parameters:</para>
        /// <para>• <paramref name="pcbWrittenOrRequired"/> - <see langword="null"/></para>
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe BOOL QueryActCtx(uint dwFlags, global::System.Runtime.InteropServices.SafeHandle hActCtx, [global::System.Runtime.InteropServices.Optional] void* pvSubInstance, uint ulInfoClass, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pvBuffer)
        {
            bool hActCtx_gen = false;
            try
            {
                fixed (byte* pvBuffer2 = &pvBuffer.GetPinnableReference())
                {
                    HANDLE hActCtx2;
                    if (hActCtx is not null) { hActCtx.DangerousAddRef(ref hActCtx_gen); hActCtx2 = (HANDLE)hActCtx.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hActCtx)); }
                    return QueryActCtx(dwFlags, hActCtx2, pvSubInstance, ulInfoClass, (void*)pvBuffer2, (nuint)pvBuffer.Length, null);
                }
            }
            finally
            {
                if (hActCtx_gen)
                {
                    hActCtx.DangerousRelease();
                }
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe BOOL QueryActCtxSettings([global::System.Runtime.InteropServices.Optional] uint dwFlags, [global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hActCtx, [global::System.Runtime.InteropServices.Optional] string settingsNameSpace, string settingName, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> pvBuffer, out nuint pdwWrittenOrRequired)
        {
            bool hActCtx_gen = false;
            try
            {
                fixed (nuint* pdwWrittenOrRequired2 = &pdwWrittenOrRequired)
                {
                    fixed (char* pvBuffer2 = &pvBuffer.GetPinnableReference())
                    {
                        fixed (char* settingName2 = settingName)
                        {
                            fixed (char* settingsNameSpace2 = settingsNameSpace)
                            {
                                HANDLE hActCtx2;
                                if (hActCtx is not null) { hActCtx.DangerousAddRef(ref hActCtx_gen); hActCtx2 = (HANDLE)hActCtx.DangerousGetHandle(); } else{ hActCtx2 = (HANDLE)new global::System.IntPtr(0L); }
                                return QueryActCtxSettings(dwFlags, hActCtx2, settingsNameSpace2, settingName2, pvBuffer2, (nuint)pvBuffer.Length, pdwWrittenOrRequired2);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (hActCtx_gen)
                {
                    hActCtx.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// <para><em>Optional</em> parameters:</para>
        /// <para>• <paramref name="pdwWrittenOrRequired"/> - <see langword="null"/></para>
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe BOOL QueryActCtxSettings([global::System.Runtime.InteropServices.Optional] uint dwFlags, [global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle hActCtx, [global::System.Runtime.InteropServices.Optional] string settingsNameSpace, string settingName, [global::System.Runtime.InteropServices.Optional] global::System.Span<char> pvBuffer)
        {
            bool hActCtx_gen = false;
            try
            {
                fixed (char* pvBuffer2 = &pvBuffer.GetPinnableReference())
                {
                    fixed (char* settingName2 = settingName)
                    {
                        fixed (char* settingsNameSpace2 = settingsNameSpace)
                        {
                            HANDLE hActCtx2;
                            if (hActCtx is not null) { hActCtx.DangerousAddRef(ref hActCtx_gen); hActCtx2 = (HANDLE)hActCtx.DangerousGetHandle(); } else{ hActCtx2 = (HANDLE)new global::System.IntPtr(0L); }
                            return QueryActCtxSettings(dwFlags, hActCtx2, settingsNameSpace2, settingName2, pvBuffer2, (nuint)pvBuffer.Length, null);
                        }
                    }
                }
            }
            finally
            {
                if (hActCtx_gen)
                {
                    hActCtx.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetConsoleMode(global::System.Runtime.InteropServices.SafeHandle hConsoleHandle, out Windows.Win32.System.Console.CONSOLE_MODE lpMode)
        {
            bool hConsoleHandle_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.CONSOLE_MODE* lpMode2 = &lpMode)
                {
                    HANDLE hConsoleHandle2;
                    if (hConsoleHandle is not null) { hConsoleHandle.DangerousAddRef(ref hConsoleHandle_gen); hConsoleHandle2 = (HANDLE)hConsoleHandle.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleHandle)); }
                    return GetConsoleMode(hConsoleHandle2, lpMode2);
                }
            }
            finally
            {
                if (hConsoleHandle_gen)
                {
                    hConsoleHandle.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static BOOL SetConsoleMode(global::System.Runtime.InteropServices.SafeHandle hConsoleHandle, Windows.Win32.System.Console.CONSOLE_MODE dwMode)
        {
            bool hConsoleHandle_gen = false;
            try
            {
                HANDLE hConsoleHandle2;
                if (hConsoleHandle is not null) { hConsoleHandle.DangerousAddRef(ref hConsoleHandle_gen); hConsoleHandle2 = (HANDLE)hConsoleHandle.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleHandle)); }
                return SetConsoleMode(hConsoleHandle2, dwMode);
            }
            finally
            {
                if (hConsoleHandle_gen)
                {
                    hConsoleHandle.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetNumberOfConsoleInputEvents(global::System.Runtime.InteropServices.SafeHandle hConsoleInput, out uint lpNumberOfEvents)
        {
            bool hConsoleInput_gen = false;
            try
            {
                fixed (uint* lpNumberOfEvents2 = &lpNumberOfEvents)
                {
                    HANDLE hConsoleInput2;
                    if (hConsoleInput is not null) { hConsoleInput.DangerousAddRef(ref hConsoleInput_gen); hConsoleInput2 = (HANDLE)hConsoleInput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleInput)); }
                    return GetNumberOfConsoleInputEvents(hConsoleInput2, lpNumberOfEvents2);
                }
            }
            finally
            {
                if (hConsoleInput_gen)
                {
                    hConsoleInput.DangerousRelease();
                }
            }
        }

        internal static unsafe BOOL ReadConsoleInput(global::System.Runtime.InteropServices.SafeHandle hConsoleInput, global::System.Span<Windows.Win32.System.Console.INPUT_RECORD> lpBuffer, out uint lpNumberOfEventsRead)
        {
            bool hConsoleInput_gen = false;
            try
            {
                fixed (uint* lpNumberOfEventsRead2 = &lpNumberOfEventsRead)
                {
                    fixed (Windows.Win32.System.Console.INPUT_RECORD* lpBuffer2 = &lpBuffer.GetPinnableReference())
                    {
                        HANDLE hConsoleInput2;
                        if (hConsoleInput is not null) { hConsoleInput.DangerousAddRef(ref hConsoleInput_gen); hConsoleInput2 = (HANDLE)hConsoleInput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleInput)); }
                        return ReadConsoleInput(hConsoleInput2, lpBuffer2, (uint)lpBuffer.Length, lpNumberOfEventsRead2);
                    }
                }
            }
            finally
            {
                if (hConsoleInput_gen)
                {
                    hConsoleInput.DangerousRelease();
                }
            }
        }

        internal static unsafe BOOL PeekConsoleInput(global::System.Runtime.InteropServices.SafeHandle hConsoleInput, global::System.Span<Windows.Win32.System.Console.INPUT_RECORD> lpBuffer, out uint lpNumberOfEventsRead)
        {
            bool hConsoleInput_gen = false;
            try
            {
                fixed (uint* lpNumberOfEventsRead2 = &lpNumberOfEventsRead)
                {
                    fixed (Windows.Win32.System.Console.INPUT_RECORD* lpBuffer2 = &lpBuffer.GetPinnableReference())
                    {
                        HANDLE hConsoleInput2;
                        if (hConsoleInput is not null) { hConsoleInput.DangerousAddRef(ref hConsoleInput_gen); hConsoleInput2 = (HANDLE)hConsoleInput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleInput)); }
                        return PeekConsoleInput(hConsoleInput2, lpBuffer2, (uint)lpBuffer.Length, lpNumberOfEventsRead2);
                    }
                }
            }
            finally
            {
                if (hConsoleInput_gen)
                {
                    hConsoleInput.DangerousRelease();
                }
            }
        }

        internal static unsafe BOOL WriteConsole(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, string lpBuffer, uint nNumberOfCharsToWrite, out uint lpNumberOfCharsWritten)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (uint* lpNumberOfCharsWritten2 = &lpNumberOfCharsWritten)
                {
                    fixed (char* lpBuffer2 = lpBuffer)
                    {
                        HANDLE hConsoleOutput2;
                        if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                        return WriteConsole(hConsoleOutput2, lpBuffer2, nNumberOfCharsToWrite, lpNumberOfCharsWritten2, null);
                    }
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// <para><em>Optional</em> parameters:</para>
        /// <para>• <paramref name="lpNumberOfCharsWritten"/> - <see langword="null"/></para>
        /// </summary>
        internal static unsafe BOOL WriteConsole(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, string lpBuffer, uint nNumberOfCharsToWrite)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (char* lpBuffer2 = lpBuffer)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return WriteConsole(hConsoleOutput2, lpBuffer2, nNumberOfCharsToWrite, null, null);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT CreatePseudoConsole(Windows.Win32.System.Console.COORD size, global::System.Runtime.InteropServices.SafeHandle hInput, global::System.Runtime.InteropServices.SafeHandle hOutput, uint dwFlags, out ClosePseudoConsoleSafeHandle phPC)
        {
            bool hInput_gen = false;
            bool hOutput_gen = false;
            try
            {
                HANDLE hInput2;
                if (hInput is not null) { hInput.DangerousAddRef(ref hInput_gen); hInput2 = (HANDLE)hInput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hInput)); }
                HANDLE hOutput2;
                if (hOutput is not null) { hOutput.DangerousAddRef(ref hOutput_gen); hOutput2 = (HANDLE)hOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hOutput)); }
                phPC = new ClosePseudoConsoleSafeHandle((nint)0, true);
                Windows.Win32.System.Console.HPCON phPC2;
                Windows.Win32.Foundation.HRESULT __result = CreatePseudoConsole(size, hInput2, hOutput2, dwFlags, &phPC2);
                global::System.Runtime.InteropServices.Marshal.InitHandle(phPC, phPC2);
                return __result;
            }
            finally
            {
                if (hInput_gen)
                {
                    hInput.DangerousRelease();
                }
                if (hOutput_gen)
                {
                    hOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static HRESULT ResizePseudoConsole(global::System.Runtime.InteropServices.SafeHandle hPC, Windows.Win32.System.Console.COORD size)
        {
            bool hPC_gen = false;
            try
            {
                Windows.Win32.System.Console.HPCON hPC2;
                if (hPC is not null) { hPC.DangerousAddRef(ref hPC_gen); hPC2 = (Windows.Win32.System.Console.HPCON)hPC.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hPC)); }
                return ResizePseudoConsole(hPC2, size);
            }
            finally
            {
                if (hPC_gen)
                {
                    hPC.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static HRESULT ReleasePseudoConsole(global::System.Runtime.InteropServices.SafeHandle hPC)
        {
            bool hPC_gen = false;
            try
            {
                Windows.Win32.System.Console.HPCON hPC2;
                if (hPC is not null) { hPC.DangerousAddRef(ref hPC_gen); hPC2 = (Windows.Win32.System.Console.HPCON)hPC.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hPC)); }
                return ReleasePseudoConsole(hPC2);
            }
            finally
            {
                if (hPC_gen)
                {
                    hPC.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL FillConsoleOutputCharacter(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, char cCharacter, uint nLength, Windows.Win32.System.Console.COORD dwWriteCoord, out uint lpNumberOfCharsWritten)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (uint* lpNumberOfCharsWritten2 = &lpNumberOfCharsWritten)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return FillConsoleOutputCharacter(hConsoleOutput2, cCharacter, nLength, dwWriteCoord, lpNumberOfCharsWritten2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL FillConsoleOutputAttribute(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, ushort wAttribute, uint nLength, Windows.Win32.System.Console.COORD dwWriteCoord, out uint lpNumberOfAttrsWritten)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (uint* lpNumberOfAttrsWritten2 = &lpNumberOfAttrsWritten)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return FillConsoleOutputAttribute(hConsoleOutput2, wAttribute, nLength, dwWriteCoord, lpNumberOfAttrsWritten2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static BOOL SetConsoleActiveScreenBuffer(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                HANDLE hConsoleOutput2;
                if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                return SetConsoleActiveScreenBuffer(hConsoleOutput2);
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static BOOL FlushConsoleInputBuffer(global::System.Runtime.InteropServices.SafeHandle hConsoleInput)
        {
            bool hConsoleInput_gen = false;
            try
            {
                HANDLE hConsoleInput2;
                if (hConsoleInput is not null) { hConsoleInput.DangerousAddRef(ref hConsoleInput_gen); hConsoleInput2 = (HANDLE)hConsoleInput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleInput)); }
                return FlushConsoleInputBuffer(hConsoleInput2);
            }
            finally
            {
                if (hConsoleInput_gen)
                {
                    hConsoleInput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetConsoleCursorInfo(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, out Windows.Win32.System.Console.CONSOLE_CURSOR_INFO lpConsoleCursorInfo)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.CONSOLE_CURSOR_INFO* lpConsoleCursorInfo2 = &lpConsoleCursorInfo)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return GetConsoleCursorInfo(hConsoleOutput2, lpConsoleCursorInfo2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetConsoleCursorInfo(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, in Windows.Win32.System.Console.CONSOLE_CURSOR_INFO lpConsoleCursorInfo)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.CONSOLE_CURSOR_INFO* lpConsoleCursorInfo2 = &lpConsoleCursorInfo)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return SetConsoleCursorInfo(hConsoleOutput2, lpConsoleCursorInfo2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetConsoleScreenBufferInfo(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, out Windows.Win32.System.Console.CONSOLE_SCREEN_BUFFER_INFO lpConsoleScreenBufferInfo)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.CONSOLE_SCREEN_BUFFER_INFO* lpConsoleScreenBufferInfo2 = &lpConsoleScreenBufferInfo)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return GetConsoleScreenBufferInfo(hConsoleOutput2, lpConsoleScreenBufferInfo2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetConsoleScreenBufferInfoEx(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, ref Windows.Win32.System.Console.CONSOLE_SCREEN_BUFFER_INFOEX lpConsoleScreenBufferInfoEx)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.CONSOLE_SCREEN_BUFFER_INFOEX* lpConsoleScreenBufferInfoEx2 = &lpConsoleScreenBufferInfoEx)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return GetConsoleScreenBufferInfoEx(hConsoleOutput2, lpConsoleScreenBufferInfoEx2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetConsoleScreenBufferInfoEx(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, in Windows.Win32.System.Console.CONSOLE_SCREEN_BUFFER_INFOEX lpConsoleScreenBufferInfoEx)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.CONSOLE_SCREEN_BUFFER_INFOEX* lpConsoleScreenBufferInfoEx2 = &lpConsoleScreenBufferInfoEx)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return SetConsoleScreenBufferInfoEx(hConsoleOutput2, lpConsoleScreenBufferInfoEx2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static BOOL SetConsoleScreenBufferSize(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, Windows.Win32.System.Console.COORD dwSize)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                HANDLE hConsoleOutput2;
                if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                return SetConsoleScreenBufferSize(hConsoleOutput2, dwSize);
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static BOOL SetConsoleCursorPosition(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, Windows.Win32.System.Console.COORD dwCursorPosition)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                HANDLE hConsoleOutput2;
                if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                return SetConsoleCursorPosition(hConsoleOutput2, dwCursorPosition);
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static Windows.Win32.System.Console.COORD GetLargestConsoleWindowSize(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                HANDLE hConsoleOutput2;
                if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                return GetLargestConsoleWindowSize(hConsoleOutput2);
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static BOOL SetConsoleTextAttribute(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, Windows.Win32.System.Console.CONSOLE_CHARACTER_ATTRIBUTES wAttributes)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                HANDLE hConsoleOutput2;
                if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                return SetConsoleTextAttribute(hConsoleOutput2, wAttributes);
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetConsoleWindowInfo(global::System.Runtime.InteropServices.SafeHandle hConsoleOutput, BOOL bAbsolute, in Windows.Win32.System.Console.SMALL_RECT lpConsoleWindow)
        {
            bool hConsoleOutput_gen = false;
            try
            {
                fixed (Windows.Win32.System.Console.SMALL_RECT* lpConsoleWindow2 = &lpConsoleWindow)
                {
                    HANDLE hConsoleOutput2;
                    if (hConsoleOutput is not null) { hConsoleOutput.DangerousAddRef(ref hConsoleOutput_gen); hConsoleOutput2 = (HANDLE)hConsoleOutput.DangerousGetHandle(); } else{ throw new global::System.ArgumentNullException(nameof(hConsoleOutput)); }
                    return SetConsoleWindowInfo(hConsoleOutput2, bAbsolute, lpConsoleWindow2);
                }
            }
            finally
            {
                if (hConsoleOutput_gen)
                {
                    hConsoleOutput.DangerousRelease();
                }
            }
        }

    }
}
