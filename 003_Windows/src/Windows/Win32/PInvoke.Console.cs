/*
 * Wraps Windows console functions so managed callers can pass SafeHandle objects, strings, spans,
 * and out, in or ref variables instead of raw handles and pointers. Wrappers pin their buffers and
 * output variables with fixed, turn each SafeHandle into the raw HANDLE, HICON, HCURSOR or
 * HPALETTE value, and forward to the pointer-based overload of the same name. Every wrapper that
 * takes a SafeHandle adds a reference to it before the native call and drops that reference in a
 * finally block, so the handle stays open for the whole call. Where a span is passed, its element
 * count becomes the native length argument, so no separate size travels with it.
 */
using global::System;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.Graphics.Gdi;
using global::Windows.Win32.System.Console;
using global::Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

internal static partial class PInvoke
{
    /// <summary>
    /// Priority 1 makes overload resolution pick this SafeHandle overload ahead of same-named
    /// overloads with lower priority when more than one applies. The character count sent to
    /// Windows is nLength exactly as given, not lpCharacter.Length, so the caller decides how many
    /// characters of the string the native call reads.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL WriteConsoleOutputCharacter(SafeHandle hConsoleOutput, string lpCharacter, uint nLength, COORD dwWriteCoord, out uint lpNumberOfCharsWritten)
    {
        // Records whether DangerousAddRef took a reference. It starts false so the finally block
        // releases only a reference that was really taken, including when the null check below
        // throws.
        bool hConsoleOutputAddRef = false;
        try
        {
            // Pinning the caller's out variable gives Windows a fixed address to write the count
            // into. Pinning a string yields a pointer to its first character, and a null string
            // yields a null pointer.
            fixed (uint* plpNumberOfCharsWritten = &lpNumberOfCharsWritten)
            fixed (char* plpCharacter = lpCharacter)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    // DangerousAddRef sets the flag to true only after the reference count has
                    // been raised, so a handle that is already closed throws here and leaves the
                    // flag false. Holding the reference stops another thread from closing the
                    // handle while its raw value is in use.
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    // The throw sits inside try, so finally still runs, but it finds the flag
                    // false and releases nothing.
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                // The pointer overload runs while both fixed blocks are active. Once they exit,
                // the string and the out variable may move again, so these pointers must not be
                // kept past this call.
                return WriteConsoleOutputCharacter(__hConsoleOutput, (PCWSTR)plpCharacter, nLength, dwWriteCoord, plpNumberOfCharsWritten);
            }
        }
        finally
        {
            // Releasing in finally balances the AddRef whether the native call returns or throws,
            // so the handle's reference count ends where it started.
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The count sent to Windows is lpAttribute.Length. A span of 3 attribute values asks for 3
    /// cells starting at dwWriteCoord, and lpNumberOfAttrsWritten receives the number actually
    /// written.
    /// </summary>
    internal static unsafe BOOL WriteConsoleOutputAttribute(SafeHandle hConsoleOutput, ReadOnlySpan<ushort> lpAttribute, COORD dwWriteCoord, out uint lpNumberOfAttrsWritten)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            // GetPinnableReference on an empty span returns a null reference, so an empty span
            // reaches Windows as a null pointer with a count of 0.
            fixed (uint* plpNumberOfAttrsWritten = &lpNumberOfAttrsWritten)
            fixed (ushort* plpAttribute = &lpAttribute.GetPinnableReference())
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                // Span.Length is never negative, so the cast to uint keeps its value.
                return WriteConsoleOutputAttribute(__hConsoleOutput, plpAttribute, (uint)lpAttribute.Length, dwWriteCoord, plpNumberOfAttrsWritten);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// lpCharacter is the destination, and its length is its capacity. An 80-character span lets
    /// Windows fill up to 80 characters from dwReadCoord onward, and lpNumberOfCharsRead says how
    /// many entries hold data.
    /// </summary>
    internal static unsafe BOOL ReadConsoleOutputCharacter(SafeHandle hConsoleOutput, Span<char> lpCharacter, COORD dwReadCoord, out uint lpNumberOfCharsRead)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (uint* plpNumberOfCharsRead = &lpNumberOfCharsRead)
            fixed (char* plpCharacter = &lpCharacter.GetPinnableReference())
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                // The buffer is cast to PWSTR, a writable pointer, unlike the PCWSTR used by the
                // write wrapper, because Windows stores characters into it.
                return ReadConsoleOutputCharacter(__hConsoleOutput, (PWSTR)plpCharacter, (uint)lpCharacter.Length, dwReadCoord, plpNumberOfCharsRead);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Fills lpAttribute with one value per cell starting at dwReadCoord. Only the first
    /// lpNumberOfAttrsRead entries are meaningful after the call, so callers should slice by that
    /// count rather than use the whole span.
    /// </summary>
    internal static unsafe BOOL ReadConsoleOutputAttribute(SafeHandle hConsoleOutput, Span<ushort> lpAttribute, COORD dwReadCoord, out uint lpNumberOfAttrsRead)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (uint* plpNumberOfAttrsRead = &lpNumberOfAttrsRead)
            fixed (ushort* plpAttribute = &lpAttribute.GetPinnableReference())
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return ReadConsoleOutputAttribute(__hConsoleOutput, plpAttribute, (uint)lpAttribute.Length, dwReadCoord, plpNumberOfAttrsRead);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Each INPUT_RECORD in lpBuffer is one event, so a span of two key records passes 2 as the
    /// length. The input handle goes through the same reference counting as the output handles
    /// elsewhere in this class.
    /// </summary>
    internal static unsafe BOOL WriteConsoleInput(SafeHandle hConsoleInput, ReadOnlySpan<INPUT_RECORD> lpBuffer, out uint lpNumberOfEventsWritten)
    {
        bool hConsoleInputAddRef = false;
        try
        {
            fixed (uint* plpNumberOfEventsWritten = &lpNumberOfEventsWritten)
            fixed (INPUT_RECORD* plpBuffer = &lpBuffer.GetPinnableReference())
            {
                HANDLE __hConsoleInput;
                if (hConsoleInput is not null)
                {
                    hConsoleInput.DangerousAddRef(ref hConsoleInputAddRef);
                    __hConsoleInput = (HANDLE)hConsoleInput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleInput));
                }

                // The event count comes from the span itself, so the pointer and the length always
                // describe the same memory.
                return WriteConsoleInput(__hConsoleInput, plpBuffer, (uint)lpBuffer.Length, plpNumberOfEventsWritten);
            }
        }
        finally
        {
            if (hConsoleInputAddRef)
            {
                hConsoleInput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// lpBuffer is a reference to the first cell of a grid that Windows reads as dwBufferSize.X
    /// times dwBufferSize.Y cells, so it must point into contiguous storage of that size, for
    /// example element 0 of an 80 by 25 array of 2000 CHAR_INFO. lpWriteRegion is ref because
    /// Windows writes back the rectangle it actually updated.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL WriteConsoleOutput(SafeHandle hConsoleOutput, in CHAR_INFO lpBuffer, COORD dwBufferSize, COORD dwBufferCoord, ref SMALL_RECT lpWriteRegion)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            // Pinning one array element keeps the whole array in place, which the native side
            // needs because it reads well past that element.
            fixed (SMALL_RECT* plpWriteRegion = &lpWriteRegion)
            fixed (CHAR_INFO* plpBuffer = &lpBuffer)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                // dwBufferCoord picks the top-left cell inside the source grid, and lpWriteRegion
                // picks the screen rectangle. Both go through unchanged.
                return WriteConsoleOutput(__hConsoleOutput, plpBuffer, dwBufferSize, dwBufferCoord, plpWriteRegion);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Windows writes dwBufferSize.X times dwBufferSize.Y cells starting at lpBuffer, so the out
    /// argument must be the first element of contiguous storage at least that large. lpReadRegion
    /// comes back holding the rectangle that was actually read.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL ReadConsoleOutput(SafeHandle hConsoleOutput, out CHAR_INFO lpBuffer, COORD dwBufferSize, COORD dwBufferCoord, ref SMALL_RECT lpReadRegion)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (SMALL_RECT* plpReadRegion = &lpReadRegion)
            fixed (CHAR_INFO* plpBuffer = &lpBuffer)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                // The read region pointer is both input and output, which is why lpReadRegion is
                // ref and not out.
                return ReadConsoleOutput(__hConsoleOutput, plpBuffer, dwBufferSize, dwBufferCoord, plpReadRegion);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The span length is the capacity in characters, and the native count comes back unchanged. No
    /// SafeHandle is involved, so this wrapper only pins and makes no reference-count calls.
    /// </summary>
    internal static unsafe uint GetConsoleTitle(Span<char> lpConsoleTitle)
    {
        fixed (char* plpConsoleTitle = &lpConsoleTitle.GetPinnableReference())
        {
            return GetConsoleTitle((PWSTR)plpConsoleTitle, (uint)lpConsoleTitle.Length);
        }
    }

    /// <summary>
    /// Same shape as GetConsoleTitle, calling the native function for the original title instead.
    /// </summary>
    internal static unsafe uint GetConsoleOriginalTitle(Span<char> lpConsoleTitle)
    {
        fixed (char* plpConsoleTitle = &lpConsoleTitle.GetPinnableReference())
        {
            return GetConsoleOriginalTitle((PWSTR)plpConsoleTitle, (uint)lpConsoleTitle.Length);
        }
    }

    /// <summary>
    /// A pinned .NET string is followed by a null character in memory, so the pointer can be passed
    /// as a null-terminated wide string without copying.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL SetConsoleTitle(string lpConsoleTitle)
    {
        fixed (char* plpConsoleTitle = lpConsoleTitle)
        {
            return SetConsoleTitle((PCWSTR)plpConsoleTitle);
        }
    }

    /// <summary>
    /// Only pinning is needed, because Windows writes the count straight into the caller's
    /// variable.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetNumberOfConsoleMouseButtons(out uint lpNumberOfMouseButtons)
    {
        fixed (uint* plpNumberOfMouseButtons = &lpNumberOfMouseButtons)
        {
            return GetNumberOfConsoleMouseButtons(plpNumberOfMouseButtons);
        }
    }

    /// <summary>
    /// Every argument goes by value, so no fixed block is needed. The COORD result comes back
    /// directly inside the reference-counted region, before the release in finally.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static COORD GetConsoleFontSize(
        SafeHandle hConsoleOutput,
        uint nFont)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            return GetConsoleFontSize(__hConsoleOutput, nFont);
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The font information is written through the pinned out variable. Because the pointer
    /// addresses the caller's own storage, nothing is copied back afterward.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetCurrentConsoleFont(
        SafeHandle hConsoleOutput,
        BOOL bMaximumWindow,
        out CONSOLE_FONT_INFO lpConsoleCurrentFont)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (CONSOLE_FONT_INFO* plpConsoleCurrentFont = &lpConsoleCurrentFont)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return GetCurrentConsoleFont(__hConsoleOutput, bMaximumWindow, plpConsoleCurrentFont);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Same pattern as GetCurrentConsoleFont, but the output is a CONSOLE_FONT_INFOEX.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetCurrentConsoleFontEx(
        SafeHandle hConsoleOutput,
        BOOL bMaximumWindow,
        out CONSOLE_FONT_INFOEX lpConsoleCurrentFontEx)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (CONSOLE_FONT_INFOEX* plpConsoleCurrentFontEx = &lpConsoleCurrentFontEx)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return GetCurrentConsoleFontEx(__hConsoleOutput, bMaximumWindow, plpConsoleCurrentFontEx);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The in parameter is pinned and passed as a pointer, so Windows reads the caller's struct in
    /// place, and this wrapper never changes it.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL SetCurrentConsoleFontEx(
        SafeHandle hConsoleOutput,
        BOOL bMaximumWindow,
        in CONSOLE_FONT_INFOEX lpConsoleCurrentFontEx)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (CONSOLE_FONT_INFOEX* plpConsoleCurrentFontEx = &lpConsoleCurrentFontEx)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return SetCurrentConsoleFontEx(__hConsoleOutput, bMaximumWindow, plpConsoleCurrentFontEx);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// No handle is involved. The selection data lands directly in the pinned out variable.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetConsoleSelectionInfo(out CONSOLE_SELECTION_INFO lpConsoleSelectionInfo)
    {
        fixed (CONSOLE_SELECTION_INFO* plpConsoleSelectionInfo = &lpConsoleSelectionInfo)
        {
            return GetConsoleSelectionInfo(plpConsoleSelectionInfo);
        }
    }

    /// <summary>
    /// Fills the caller's CONSOLE_HISTORY_INFO through a pinned pointer. There is no handle to
    /// reference-count.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetConsoleHistoryInfo(out CONSOLE_HISTORY_INFO lpConsoleHistoryInfo)
    {
        fixed (CONSOLE_HISTORY_INFO* plpConsoleHistoryInfo = &lpConsoleHistoryInfo)
        {
            return GetConsoleHistoryInfo(plpConsoleHistoryInfo);
        }
    }

    /// <summary>
    /// Pins the caller's settings struct for reading. The in modifier keeps the wrapper from
    /// changing it, and the native call receives its address.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL SetConsoleHistoryInfo(in CONSOLE_HISTORY_INFO lpConsoleHistoryInfo)
    {
        fixed (CONSOLE_HISTORY_INFO* plpConsoleHistoryInfo = &lpConsoleHistoryInfo)
        {
            return SetConsoleHistoryInfo(plpConsoleHistoryInfo);
        }
    }

    /// <summary>
    /// The mode flags are written into the caller's variable. The BOOL result reports whether the
    /// call succeeded.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetConsoleDisplayMode(out uint lpModeFlags)
    {
        fixed (uint* plpModeFlags = &lpModeFlags)
        {
            return GetConsoleDisplayMode(plpModeFlags);
        }
    }

    /// <summary>
    /// Returns the new screen buffer size through lpNewScreenBufferDimensions. The two-argument
    /// overload below passes null in its place when the size is not wanted.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL SetConsoleDisplayMode(
        SafeHandle hConsoleOutput,
        uint dwFlags,
        out COORD lpNewScreenBufferDimensions)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (COORD* plpNewScreenBufferDimensions = &lpNewScreenBufferDimensions)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return SetConsoleDisplayMode(__hConsoleOutput, dwFlags, plpNewScreenBufferDimensions);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Without an output COORD there is nothing to pin, so a null pointer goes in the third
    /// position. The unsafe modifier is needed only for that null pointer argument.
    /// </summary>
    internal static unsafe BOOL SetConsoleDisplayMode(
        SafeHandle hConsoleOutput,
        uint dwFlags)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            return SetConsoleDisplayMode(__hConsoleOutput, dwFlags, null);
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Source and ExeName stay raw wide-string pointers, so the caller must keep them valid for the
    /// call. Only TargetBuffer is pinned, and its length in characters is the capacity given to
    /// Windows.
    /// </summary>
    internal static unsafe uint GetConsoleAlias(PWSTR Source, Span<char> TargetBuffer, PWSTR ExeName)
    {
        fixed (char* plpConsoleTitle = &TargetBuffer.GetPinnableReference())
        {
            return GetConsoleAlias(Source, (PWSTR)plpConsoleTitle, (uint)TargetBuffer.Length, ExeName);
        }
    }

    /// <summary>
    /// AliasBuffer's length is the capacity in characters. ExeName is passed through as a raw
    /// pointer, as in GetConsoleAlias.
    /// </summary>
    internal static unsafe uint GetConsoleAliases(Span<char> AliasBuffer, PWSTR ExeName)
    {
        fixed (char* plpAliasBuffer = &AliasBuffer.GetPinnableReference())
        {
            return GetConsoleAliases((PWSTR)plpAliasBuffer, (uint)AliasBuffer.Length, ExeName);
        }
    }

    /// <summary>
    /// The span supplies both the destination and its character capacity, and the native return
    /// value is passed back untouched.
    /// </summary>
    internal static unsafe uint GetConsoleAliasExes(Span<char> ExeNameBuffer)
    {
        fixed (char* plpExeNameBuffer = &ExeNameBuffer.GetPinnableReference())
        {
            return GetConsoleAliasExes((PWSTR)plpExeNameBuffer, (uint)ExeNameBuffer.Length);
        }
    }

    /// <summary>
    /// Commands receives the history text. Its length is the capacity, so a span that is too short
    /// makes the native call see a smaller buffer rather than overrun.
    /// </summary>
    internal static unsafe uint GetConsoleCommandHistory(Span<char> Commands, PWSTR ExeName)
    {
        fixed (char* plpCommands = &Commands.GetPinnableReference())
        {
            return GetConsoleCommandHistory((PWSTR)plpCommands, (uint)Commands.Length, ExeName);
        }
    }

    /// <summary>
    /// The span length is the number of process ids that fit. Passing back the native return value
    /// lets the caller compare it with that capacity, for example a result larger than a 4-element
    /// span.
    /// </summary>
    internal static unsafe uint GetConsoleProcessList(Span<uint> lpdwProcessList)
    {
        fixed (uint* plpdwProcessList = &lpdwProcessList.GetPinnableReference())
        {
            return GetConsoleProcessList(plpdwProcessList, (uint)lpdwProcessList.Length);
        }
    }

    /// <summary>
    /// The rectangle is pinned and passed by address, while the handle gets the usual
    /// reference-count pairing.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL InvalidateConsoleDIBits(SafeHandle hConsoleOutput, in SMALL_RECT lpRect)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (SMALL_RECT* plpRect = &lpRect)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return InvalidateConsoleDIBits(__hConsoleOutput, plpRect);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Passes null as the second native argument, so only iFunction reaches Windows.
    /// </summary>
    internal static unsafe BOOL VDMConsoleOperation(uint iFunction)
    {
        return VDMConsoleOperation(iFunction, null);
    }

    /// <summary>
    /// Applies the same reference-counting pattern to an icon handle, converted to HICON instead of
    /// HANDLE.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static BOOL SetConsoleIcon(SafeHandle hIcon)
    {
        bool hIconAddRef = false;
        try
        {
            HICON __hIcon;
            if (hIcon is not null)
            {
                hIcon.DangerousAddRef(ref hIconAddRef);
                __hIcon = (HICON)hIcon.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hIcon));
            }

            return SetConsoleIcon(__hIcon);
        }
        finally
        {
            if (hIconAddRef)
            {
                hIcon.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// No buffers are involved, so the wrapper only turns the SafeHandle into a HANDLE and forwards
    /// the font index.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static BOOL SetConsoleFont(
        SafeHandle hConsoleOutput,
        uint nFont)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            return SetConsoleFont(__hConsoleOutput, nFont);
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Font data is written through the pinned out variable, and the native uint result is returned
    /// as is.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe uint GetConsoleFontInfo(
        SafeHandle hConsoleOutput,
        BOOL bMaximumWindow,
        uint nLength,
        out CONSOLE_FONT_INFO lpConsoleFontInfo)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (CONSOLE_FONT_INFO* plpConsoleFontInfo = &lpConsoleFontInfo)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return GetConsoleFontInfo(__hConsoleOutput, bMaximumWindow, nLength, plpConsoleFontInfo);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Each of the two SafeHandles has its own flag. If hCursor is null, the throw comes after
    /// hConsoleOutput was referenced, and finally releases only that one.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static BOOL SetConsoleCursor(
        SafeHandle hConsoleOutput,
        SafeHandle hCursor)
    {
        bool hConsoleOutputAddRef = false;
        bool hCursorAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            // hCursor is referenced only after hConsoleOutput succeeded, so a failure here never
            // leaves the cursor referenced without the console handle.
            HCURSOR __hCursor;
            if (hCursor is not null)
            {
                hCursor.DangerousAddRef(ref hCursorAddRef);
                __hCursor = (HCURSOR)hCursor.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hCursor));
            }

            return SetConsoleCursor(__hConsoleOutput, __hCursor);
        }
        finally
        {
            // The flags are checked separately, so the releases match exactly the AddRef calls
            // that succeeded.
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }

            if (hCursorAddRef)
            {
                hCursor.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The native result is an int, not a BOOL, and is returned unchanged.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static int ShowConsoleCursor(
        SafeHandle hConsoleOutput,
        BOOL bShow)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            return ShowConsoleCursor(__hConsoleOutput, bShow);
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Returns the native menu handle wrapped in a DestroyMenuSafeHandle instead of a raw HMENU.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static DestroyMenuSafeHandle ConsoleMenuControl(
        SafeHandle hConsoleOutput,
        uint dwCommandIdLow,
        uint dwCommandIdHigh)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            // The result SafeHandle is allocated before the native call, so nothing that allocates
            // runs between receiving the menu handle and wrapping it. The true argument marks the
            // wrapper as owning the handle.
            DestroyMenuSafeHandle __result = new((nint)0, true);
            HMENU __result2 = ConsoleMenuControl(__hConsoleOutput, dwCommandIdLow, dwCommandIdHigh);
            // InitHandle stores the raw menu value in the SafeHandle that already exists. A zero
            // result is stored as zero, with no check.
            global::System.Runtime.InteropServices.Marshal.InitHandle(__result, (nint)__result2);
            return __result;
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Works like SetConsoleCursor with two SafeHandles: the console handle is referenced first,
    /// then the palette, and finally releases each one only if its own flag is set.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static BOOL SetConsolePalette(
        SafeHandle hConsoleOutput,
        SafeHandle hPalette,
        uint dwUsage)
    {
        bool hConsoleOutputAddRef = false;
        bool hPaletteAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            HPALETTE __hPalette;
            if (hPalette is not null)
            {
                hPalette.DangerousAddRef(ref hPaletteAddRef);
                __hPalette = (HPALETTE)hPalette.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hPalette));
            }

            // dwUsage is forwarded untouched. Only the two handles are converted.
            return SetConsolePalette(__hConsoleOutput, __hPalette, dwUsage);
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }

            if (hPaletteAddRef)
            {
                hPalette.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The three event handles are referenced in the order start, end, error. A null one throws
    /// after the earlier ones were referenced, and finally releases only those. The fifth native
    /// argument is a literal 0, so callers cannot set it.
    /// </summary>
    internal static unsafe BOOL RegisterConsoleVDM(
        uint dwRegisterFlags,
        SafeHandle hStartHardwareEvent,
        SafeHandle hEndHardwareEvent,
        SafeHandle hErrorhardwareEvent,
        out uint lpStateLength,
        out void* lpState,
        [Optional] COORD VDMBufferSize,
        out void* lpVDMBuffer)
    {
        bool hStartHardwareEventAddRef = false;
        bool hEndHardwareEventAddRef = false;
        bool hErrorhardwareEventAddRef = false;
        try
        {
            // The length and the two pointer outputs are pinned so Windows can store a size and
            // two addresses straight into the caller's variables.
            fixed (void** plpVDMBuffer = &lpVDMBuffer)
            fixed (void** plpState = &lpState)
            fixed (uint* plpStateLength = &lpStateLength)
            {
                HANDLE __hStartHardwareEvent;
                if (hStartHardwareEvent is not null)
                {
                    hStartHardwareEvent.DangerousAddRef(ref hStartHardwareEventAddRef);
                    __hStartHardwareEvent = (HANDLE)hStartHardwareEvent.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hStartHardwareEvent));
                }

                HANDLE __hEndHardwareEvent;
                if (hEndHardwareEvent is not null)
                {
                    hEndHardwareEvent.DangerousAddRef(ref hEndHardwareEventAddRef);
                    __hEndHardwareEvent = (HANDLE)hEndHardwareEvent.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hEndHardwareEvent));
                }

                HANDLE __hErrorhardwareEvent;
                if (hErrorhardwareEvent is not null)
                {
                    hErrorhardwareEvent.DangerousAddRef(ref hErrorhardwareEventAddRef);
                    __hErrorhardwareEvent = (HANDLE)hErrorhardwareEvent.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hErrorhardwareEvent));
                }

                // VDMBufferSize is marked Optional, so a caller that leaves it out sends a default
                // COORD.
                return RegisterConsoleVDM(
                    dwRegisterFlags,
                    __hStartHardwareEvent,
                    __hEndHardwareEvent,
                    __hErrorhardwareEvent,
                    0,
                    plpStateLength,
                    plpState,
                    VDMBufferSize,
                    plpVDMBuffer);
            }
        }
        finally
        {
            if (hStartHardwareEventAddRef)
            {
                hStartHardwareEvent.DangerousRelease();
            }

            if (hEndHardwareEventAddRef)
            {
                hEndHardwareEvent.DangerousRelease();
            }

            if (hErrorhardwareEventAddRef)
            {
                hErrorhardwareEvent.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Both COORD outputs are pinned together, and Windows fills them through separate pointers in
    /// the same call.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetConsoleHardwareState(
        SafeHandle hConsoleOutput,
        out COORD lpResolution,
        out COORD lpFontSize)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            fixed (COORD* plpFontSize = &lpFontSize)
            fixed (COORD* plpResolution = &lpResolution)
            {
                HANDLE __hConsoleOutput;
                if (hConsoleOutput is not null)
                {
                    hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                    __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
                }

                return GetConsoleHardwareState(__hConsoleOutput, plpResolution, plpFontSize);
            }
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Both COORD values go by value, so the wrapper only needs the handle conversion and reference
    /// counting.
    /// </summary>
    [OverloadResolutionPriority(1)]
    internal static BOOL SetConsoleHardwareState(
        SafeHandle hConsoleOutput,
        COORD dwResolution,
        COORD dwFontSize)
    {
        bool hConsoleOutputAddRef = false;
        try
        {
            HANDLE __hConsoleOutput;
            if (hConsoleOutput is not null)
            {
                hConsoleOutput.DangerousAddRef(ref hConsoleOutputAddRef);
                __hConsoleOutput = (HANDLE)hConsoleOutput.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hConsoleOutput));
            }

            return SetConsoleHardwareState(__hConsoleOutput, dwResolution, dwFontSize);
        }
        finally
        {
            if (hConsoleOutputAddRef)
            {
                hConsoleOutput.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// The count sent to Windows is the number of APPKEY entries in the span. An empty span gives a
    /// null pointer with a count of 0.
    /// </summary>
    internal static unsafe BOOL SetConsoleKeyShortcuts(BOOL bSet, byte bReserveKeys, ReadOnlySpan<APPKEY> lpAppKeys)
    {
        fixed (APPKEY* plpAppKeys = &lpAppKeys.GetPinnableReference())
        {
            return SetConsoleKeyShortcuts(bSet, bReserveKeys, plpAppKeys, (uint)lpAppKeys.Length);
        }
    }
}
