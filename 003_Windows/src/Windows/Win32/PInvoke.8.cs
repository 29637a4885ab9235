/*
 * Managed overloads for Win32 calls covering computer names, system time, OS version, processor
 * and memory queries, firmware tables and thread synchronization. Each one pins its spans, strings
 * and ref/out/in structs with fixed, turns SafeHandle arguments into raw HANDLE values, and
 * forwards the pointers to the same-named pointer overload of PInvoke.
 * OverloadResolutionPriority(1) makes the compiler pick these overloads over others that a call
 * could also bind to. A pointer is valid only inside its fixed block, so native code works on the
 * caller's storage during the call and must not keep the address after it returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.SystemInformation;
using Windows.Win32.System.Threading;

namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        /// <summary>
        /// nSize is passed by reference and is not taken from lpBuffer.Length, so the caller sets
        /// it to the buffer capacity in characters and reads back the count the call writes into
        /// it.
        /// </summary>
        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetComputerNameEx(
            COMPUTER_NAME_FORMAT NameType, 
            [Optional] Span<char> lpBuffer, 
            ref uint nSize)
        {
            fixed (uint* pnSize = &nSize)
            {
                // For an empty span GetPinnableReference yields a null reference, so plpBuffer is
                // null; an empty span with nSize 0 is the usual way to ask for the required size
                // before allocating.
                fixed (char* plpBuffer = &lpBuffer.GetPinnableReference())
                {
                    return GetComputerNameEx(NameType, (PWSTR)plpBuffer, pnSize);
                }
            }
        }

        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetComputerNameEx(COMPUTER_NAME_FORMAT NameType, string lpBuffer)
        {
            // Pinning a .NET string gives a pointer to its characters, which are followed by a
            // null terminator, so it can be passed as a PCWSTR without copying; a null string
            // gives a null pointer.
            fixed (char* pcwszFullyQualifiedDNSName = lpBuffer)
            {
                return SetComputerNameEx(NameType, (PCWSTR)pcwszFullyQualifiedDNSName);
            }
        }

        /// <summary>
        /// The in parameter pins the caller's struct through a read-only reference, so the native
        /// call reads the caller's SYSTEMTIME directly.
        /// </summary>
        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetSystemTime(in SYSTEMTIME lpSystemTime)
        {
            fixed (SYSTEMTIME* plpSystemTime = &lpSystemTime)
            {
                return SetSystemTime(plpSystemTime);
            }
        }

        /// <summary>
        /// The struct is read and written in place, so the caller fills in its size field before
        /// the call, as the Win32 API expects.
        /// </summary>
        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetVersionEx(ref OSVERSIONINFOW lpVersionInformation)
        {
            fixed (OSVERSIONINFOW* plpVersionInformation = &lpVersionInformation)
            {
                return GetVersionEx(plpVersionInformation);
            }
        }

        /// <summary>
        /// ReturnedLength is a byte count the caller sets to the size of Buffer; for a span of 4
        /// elements that is 4 times the element size. The call writes the bytes used, or the bytes
        /// needed, back into it.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetLogicalProcessorInformation(
            [Optional] Span<SYSTEM_LOGICAL_PROCESSOR_INFORMATION> Buffer, 
            ref uint ReturnedLength)
        {
            // Both pins stay in place until the native call returns, because the inner fixed block
            // is nested inside the outer one.
            fixed (uint* pReturnedLength = &ReturnedLength)
            {
                fixed (SYSTEM_LOGICAL_PROCESSOR_INFORMATION* pBuffer = &Buffer.GetPinnableReference())
                {
                    return GetLogicalProcessorInformation(pBuffer, pReturnedLength);
                }
            }
        }

        /// <summary>
        /// Same in/out length handling as GetLogicalProcessorInformation, with RelationshipType
        /// passed through to choose which records are returned.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetLogicalProcessorInformationEx(
            LOGICAL_PROCESSOR_RELATIONSHIP RelationshipType, 
            [Optional] Span<SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX> Buffer, 
            ref uint ReturnedLength)
        {
            fixed (uint* pReturnedLength = &ReturnedLength)
            {
                fixed (SYSTEM_LOGICAL_PROCESSOR_INFORMATION_EX* pBuffer = &Buffer.GetPinnableReference())
                {
                    return GetLogicalProcessorInformationEx(RelationshipType, pBuffer, pReturnedLength);
                }
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void GetNativeSystemInfo(out SYSTEM_INFO lpSystemInfo)
        {
            // An out struct is pinned here even though it is unassigned; the native call writes
            // every field, and the caller reads it only after the method returns.
            fixed (SYSTEM_INFO* plpSystemInfo = &lpSystemInfo)
            {
                GetNativeSystemInfo(plpSystemInfo);
            }
        }

        /// <summary>
        /// The global:: prefix is required because inside namespace Windows.Win32 the name System
        /// would bind to Windows.Win32.System, which these usings show to exist, rather than to the
        /// runtime's System namespace.
        /// </summary>
        [SupportedOSPlatform("windows8.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void GetSystemTimePreciseAsFileTime(
            out global::System.Runtime.InteropServices.ComTypes.FILETIME lpSystemTimeAsFileTime)
        {
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* plpSystemTimeAsFileTime = &lpSystemTimeAsFileTime)
            {
                GetSystemTimePreciseAsFileTime(plpSystemTimeAsFileTime);
            }
        }

        /// <summary>
        /// Only the out product type is pinned; the four version numbers are plain values passed
        /// straight through.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetProductInfo(
            uint dwOSMajorVersion, uint dwOSMinorVersion, uint dwSpMajorVersion, uint dwSpMinorVersion, 
            out OS_PRODUCT_TYPE pdwReturnedProductType)
        {
            fixed (OS_PRODUCT_TYPE* pdwReturnedProductType1 = &pdwReturnedProductType)
            {
                return GetProductInfo(dwOSMajorVersion, dwOSMinorVersion, dwSpMajorVersion, dwSpMinorVersion, pdwReturnedProductType1);
            }
        }

        /// <summary>
        /// The buffer size is taken from the span as (uint)Length in bytes, so a 256-byte span
        /// passes 256. An empty span passes a null pointer and 0, and the returned uint is then the
        /// size to allocate.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint EnumSystemFirmwareTables(
            FIRMWARE_TABLE_PROVIDER FirmwareTableProviderSignature, [Optional] Span<byte> pFirmwareTableEnumBuffer)
        {
            fixed (byte* ppFirmwareTableEnumBuffer = &pFirmwareTableEnumBuffer.GetPinnableReference())
            {
                return EnumSystemFirmwareTables(FirmwareTableProviderSignature, ppFirmwareTableEnumBuffer, (uint)pFirmwareTableEnumBuffer.Length);
            }
        }

        /// <summary>
        /// Like EnumSystemFirmwareTables, the byte length comes from the span, so the caller does
        /// not pass a separate size; the return value is the byte count from the native call.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe uint GetSystemFirmwareTable(
            FIRMWARE_TABLE_PROVIDER FirmwareTableProviderSignature, uint FirmwareTableID, [Optional] Span<byte> pFirmwareTableBuffer)
        {
            fixed (byte* ppFirmwareTableBuffer = &pFirmwareTableBuffer.GetPinnableReference())
            {
                return GetSystemFirmwareTable(FirmwareTableProviderSignature, FirmwareTableID, ppFirmwareTableBuffer, (uint)pFirmwareTableBuffer.Length);
            }
        }

        /// <summary>
        /// Three pins nest: the size, the output span and the input string; nSize is again
        /// independent of ComputerName.Length and must be set by the caller.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL DnsHostnameToComputerNameEx(
            string Hostname, [Optional] Span<char> ComputerName, ref uint nSize)
        {
            fixed (uint* pnSize = &nSize)
            {
                fixed (char* pComputerName = &ComputerName.GetPinnableReference())
                {
                    // A null Hostname is pinned as a null pointer and passed through without a
                    // check.
                    fixed (char* pcwszHostname = Hostname)
                    {
                        return DnsHostnameToComputerNameEx((PCWSTR)pcwszHostname, (PWSTR)pComputerName, pnSize);
                    }
                }
            }
        }

        /// <summary>
        /// The single ulong result is written through the pinned out parameter; its unit,
        /// kilobytes, follows the parameter name.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetPhysicallyInstalledSystemMemory(out ulong TotalMemoryInKilobytes)
        {
            fixed (ulong* pTotalMemoryInKilobytes = &TotalMemoryInKilobytes)
            {
                return GetPhysicallyInstalledSystemMemory(pTotalMemoryInKilobytes);
            }
        }

        /// <summary>
        /// Flags is forwarded unchanged; the string is pinned the same way as in SetComputerNameEx.
        /// </summary>
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetComputerNameEx2W(
            COMPUTER_NAME_FORMAT NameType, uint Flags, string lpBuffer)
        {
            fixed (char* pcwszFullyQualifiedDNSName = lpBuffer)
            {
                return SetComputerNameEx2W(NameType, Flags, (PCWSTR)pcwszFullyQualifiedDNSName);
            }
        }

        /// <summary>
        /// Group is passed by value; Buffer and ReturnedLength follow the same pattern as the
        /// processor-information overloads, with ReturnedLength as a byte count.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetProcessorSystemCycleTime(
            ushort Group, 
            [Optional] Span<SYSTEM_PROCESSOR_CYCLE_TIME_INFORMATION> Buffer, 
            ref uint ReturnedLength)
        {
            fixed (uint* pReturnedLength = &ReturnedLength)
            {
                fixed (SYSTEM_PROCESSOR_CYCLE_TIME_INFORMATION* pBuffer = &Buffer.GetPinnableReference())
                {
                    return GetProcessorSystemCycleTime(Group, pBuffer, pReturnedLength);
                }
            }
        }

        /// <summary>
        /// The string is pinned for the duration of the call only.
        /// </summary>
        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SetComputerName(string lpComputerName)
        {
            fixed (char* pcwszComputerName = lpComputerName)
            {
                return SetComputerName((PCWSTR)pcwszComputerName);
            }
        }

        /// <summary>
        /// Information is a raw byte buffer whose length in bytes is passed, so the records inside
        /// it are not limited to a whole number of SYSTEM_CPU_SET_INFORMATION structs.
        /// </summary>
        internal static unsafe BOOL GetSystemCpuSetInformation(
            [Optional] Span<byte> Information, out uint ReturnedLength, 
            [Optional] SafeHandle Process)
        {
            // This flag records whether DangerousAddRef actually took a reference, so the finally
            // block releases only a reference that was taken.
            bool ProcessAddRef = false;
            try
            {
                fixed (uint* pReturnedLength = &ReturnedLength)
                {
                    fixed (byte* pInformation = &Information.GetPinnableReference())
                    {
                        HANDLE pProcess;
                        // Process is optional; when it is given, the reference count is raised
                        // before its raw handle is read, so the handle cannot be released by
                        // another thread while the native call runs.
                        if (Process is not null)
                        {
                            Process.DangerousAddRef(ref ProcessAddRef);
                            pProcess = (HANDLE)Process.DangerousGetHandle();
                        }
                        else
                        {
                            // With no process a zero HANDLE is passed instead of throwing.
                            pProcess = (HANDLE)(nint)0;
                        }

                        // The byte buffer is reinterpreted as a SYSTEM_CPU_SET_INFORMATION
                        // pointer, and the trailing 0u is passed as the last native argument.
                        return GetSystemCpuSetInformation((SYSTEM_CPU_SET_INFORMATION*)pInformation, (uint)Information.Length, pReturnedLength, pProcess, 0u);
                    }
                }
            }
            finally
            {
                // This runs on both return and exception, and balances the DangerousAddRef above
                // exactly once.
                if (ProcessAddRef)
                    Process.DangerousRelease();
            }
        }

        /// <summary>
        /// Convenience overload for a single record, which reuses the span overload instead of
        /// pinning on its own.
        /// </summary>
        internal static BOOL GetSystemCpuSetInformation(
            out SYSTEM_CPU_SET_INFORMATION Information, out uint ReturnedLength, 
            [Optional] SafeHandle Process)
        {
            // The out parameter must be definitely assigned before a reference to it can be
            // wrapped in a span; this also zeroes the struct first.
            Information = default;
            // A one-element span over Information is viewed as bytes, so the length passed is
            // exactly sizeof(SYSTEM_CPU_SET_INFORMATION) bytes.
            return GetSystemCpuSetInformation(MemoryMarshal.AsBytes(new Span<SYSTEM_CPU_SET_INFORMATION>(ref Information)), out ReturnedLength, Process);
        }

        [SupportedOSPlatform("windows5.1.2600")]
        internal static unsafe uint GetSystemWow64Directory([Optional] Span<char> lpBuffer)
        {
            fixed (char* plpBuffer = &lpBuffer.GetPinnableReference())
            {
                // The buffer length is passed in characters as (uint)Length; an empty span passes
                // null and 0, and the returned uint is the count from the native call.
                return GetSystemWow64Directory((PWSTR)plpBuffer, (uint)lpBuffer.Length);
            }
        }

        [SupportedOSPlatform("windows10.0.16299")]
        [OverloadResolutionPriority(1)]
        internal static unsafe HRESULT IsWow64GuestMachineSupported(
            IMAGE_FILE_MACHINE WowGuestMachine, out BOOL MachineIsSupported)
        {
            // The HRESULT is returned unchanged, and the BOOL answer arrives only through the
            // pinned out parameter.
            fixed (BOOL* pMachineIsSupported = &MachineIsSupported)
            {
                return IsWow64GuestMachineSupported(WowGuestMachine, pMachineIsSupported);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void GlobalMemoryStatus(out MEMORYSTATUS lpBuffer)
        {
            // The native call fills the caller's MEMORYSTATUS in place through the pinned out
            // parameter; there is no return value.
            fixed (MEMORYSTATUS* plpBuffer = &lpBuffer)
            {
                GlobalMemoryStatus(plpBuffer);
            }
        }

        [SupportedOSPlatform("windows8.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetFirmwareType(ref FIRMWARE_TYPE FirmwareType)
        {
            // FirmwareType is a ref rather than out, so it keeps the caller's value until the
            // native call overwrites it.
            fixed (FIRMWARE_TYPE* pFirmwareType = &FirmwareType)
            {
                return GetFirmwareType(pFirmwareType);
            }
        }

        [SupportedOSPlatform("windows5.0")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL VerifyVersionInfo(
            ref OSVERSIONINFOEXW lpVersionInformation, VER_FLAGS dwTypeMask, ulong dwlConditionMask)
        {
            // The struct is passed by ref so the native call can read the version fields the
            // caller filled in; the masks are passed by value.
            fixed (OSVERSIONINFOEXW* plpVersionInformation = &lpVersionInformation)
            {
                return VerifyVersionInfo(plpVersionInformation, dwTypeMask, dwlConditionMask);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL GetProcessWorkingSetSize(
            SafeHandle hProcess, out nuint lpMinimumWorkingSetSize, out nuint lpMaximumWorkingSetSize)
        {
            // The null check is inside the try, so a null hProcess throws with this flag still
            // false and the finally block releases nothing.
            bool hProcessAddRef = false;
            try
            {
                // Both out sizes are pinned before the handle is read, so the native call writes
                // straight into the caller's variables.
                fixed (nuint* plpMaximumWorkingSetSize = &lpMaximumWorkingSetSize)
                {
                    fixed (nuint* plpMinimumWorkingSetSize = &lpMinimumWorkingSetSize)
                    {
                        HANDLE phProcess;
                        if (hProcess is not null)
                        {
                            hProcess.DangerousAddRef(ref hProcessAddRef);
                            phProcess = (HANDLE)hProcess.DangerousGetHandle();
                        }
                        else
                        {
                            // Unlike GetSystemCpuSetInformation, the process handle is required
                            // here.
                            throw new ArgumentNullException(nameof(hProcess));
                        }

                        return GetProcessWorkingSetSize(phProcess, plpMinimumWorkingSetSize, plpMaximumWorkingSetSize);
                    }
                }
            }
            finally
            {
                // Release only after the native call has returned, so the handle stays valid for
                // the whole call.
                if (hProcessAddRef)
                    hProcess.DangerousRelease();
            }
        }

        /// <summary>
        /// No fixed block is needed because every argument except the handle is a value; only the
        /// SafeHandle reference count is managed.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static BOOL SetProcessWorkingSetSize(
            SafeHandle hProcess, nuint dwMinimumWorkingSetSize, nuint dwMaximumWorkingSetSize)
        {
            bool hProcessAddRef = false;
            try
            {
                HANDLE phProcess;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hProcessAddRef);
                    phProcess = (HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hProcess));
                }

                // The return statement inside try still runs the finally block before the caller
                // receives the result.
                return SetProcessWorkingSetSize(phProcess, dwMinimumWorkingSetSize, dwMaximumWorkingSetSize);
            }
            finally
            {
                if (hProcessAddRef)
                    hProcess.DangerousRelease();
            }

        }

        /// <summary>
        /// The SRW lock overloads all pass the caller's SRWLOCK by address. Each pin lasts only for
        /// one call, so the lock must stay at the same address between calls; a lock held in a
        /// movable managed object could be at a different address on the next call.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void InitializeSRWLock(out SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                InitializeSRWLock(pSRWLock);
            }
        }

        /// <summary>
        /// Releasing must match the mode used to acquire: exclusive release after
        /// AcquireSRWLockExclusive or a successful TryAcquireSRWLockExclusive.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void ReleaseSRWLockExclusive(ref SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                ReleaseSRWLockExclusive(pSRWLock);
            }
        }

        /// <summary>
        /// Pairs with AcquireSRWLockShared or a successful TryAcquireSRWLockShared on the same
        /// lock.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void ReleaseSRWLockShared(ref SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                ReleaseSRWLockShared(pSRWLock);
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void AcquireSRWLockExclusive(ref SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                AcquireSRWLockExclusive(pSRWLock);
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void AcquireSRWLockShared(ref SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                AcquireSRWLockShared(pSRWLock);
            }
        }

        /// <summary>
        /// The one-byte BOOLEAN result says whether the lock was taken; only then is a matching
        /// release needed.
        /// </summary>
        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOLEAN TryAcquireSRWLockExclusive(ref SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                return TryAcquireSRWLockExclusive(pSRWLock);
            }
        }

        [SupportedOSPlatform("windows6.1")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOLEAN TryAcquireSRWLockShared(ref SRWLOCK SRWLock)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                return TryAcquireSRWLockShared(pSRWLock);
            }
        }

        /// <summary>
        /// The critical section overloads follow the same rule as the SRW lock overloads:
        /// InitializeCriticalSection first, Enter and Leave in pairs, DeleteCriticalSection last,
        /// all on a struct that keeps its address between calls.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void InitializeCriticalSection(out CRITICAL_SECTION lpCriticalSection)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                InitializeCriticalSection(plpCriticalSection);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void EnterCriticalSection(ref CRITICAL_SECTION lpCriticalSection)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                EnterCriticalSection(plpCriticalSection);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void LeaveCriticalSection(ref CRITICAL_SECTION lpCriticalSection)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                LeaveCriticalSection(plpCriticalSection);
            }
        }

        /// <summary>
        /// Returns BOOL, unlike InitializeCriticalSection, so the caller checks it before using the
        /// section; dwSpinCount is forwarded unchanged.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL InitializeCriticalSectionAndSpinCount(
            out CRITICAL_SECTION lpCriticalSection, uint dwSpinCount)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                return InitializeCriticalSectionAndSpinCount(plpCriticalSection, dwSpinCount);
            }
        }

        /// <summary>
        /// Adds a Flags argument to the spin-count form; both values are forwarded as given.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL InitializeCriticalSectionEx(
            out CRITICAL_SECTION lpCriticalSection, uint dwSpinCount, uint Flags)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                return InitializeCriticalSectionEx(plpCriticalSection, dwSpinCount, Flags);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe uint SetCriticalSectionSpinCount(
            ref CRITICAL_SECTION lpCriticalSection, uint dwSpinCount)
        {
            // Returns the uint result of the native call unchanged.
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                return SetCriticalSectionSpinCount(plpCriticalSection, dwSpinCount);
            }
        }

        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL TryEnterCriticalSection(ref CRITICAL_SECTION lpCriticalSection)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                // A nonzero result means the section was entered and must later be left with
                // LeaveCriticalSection.
                return TryEnterCriticalSection(plpCriticalSection);
            }
        }

        /// <summary>
        /// After this call the struct is no longer initialized, so any further Enter or Leave first
        /// needs another Initialize call.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void DeleteCriticalSection(ref CRITICAL_SECTION lpCriticalSection)
        {
            fixed (CRITICAL_SECTION* plpCriticalSection = &lpCriticalSection)
            {
                DeleteCriticalSection(plpCriticalSection);
            }
        }

        /// <summary>
        /// Sets up an INIT_ONCE in place; the later InitOnce calls take it by ref and must reach
        /// the same storage.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void InitOnceInitialize(out INIT_ONCE InitOnce)
        {
            fixed (INIT_ONCE* pInitOnce = &InitOnce)
            {
                InitOnceInitialize(pInitOnce);
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL InitOnceExecuteOnce(
            ref INIT_ONCE InitOnce, PINIT_ONCE_FN InitFn, [Optional] void* Parameter, out void* Context)
        {
            // Context is pinned outside InitOnce, so the native call can write the context pointer
            // that InitFn produced back into the caller's variable.
            fixed (void** pContext = &Context)
            {
                fixed (INIT_ONCE* pInitOnce = &InitOnce)
                {
                    return InitOnceExecuteOnce(pInitOnce, InitFn, Parameter, pContext);
                }
            }
        }

        /// <summary>
        /// Shorter overload for callers that need neither a parameter nor the context: it passes
        /// null for both instead of pinning a Context variable.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe BOOL InitOnceExecuteOnce(ref INIT_ONCE InitOnce, PINIT_ONCE_FN InitFn)
        {
            fixed (INIT_ONCE* pInitOnce = &InitOnce)
            {
                return InitOnceExecuteOnce(pInitOnce, InitFn, null, null);
            }
        }

        /// <summary>
        /// Three pointers are pinned together; fPending and lpContext are written by the native
        /// call and read by the caller afterwards.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL InitOnceBeginInitialize(
            ref INIT_ONCE lpInitOnce, uint dwFlags, out BOOL fPending, out void* lpContext)
        {
            fixed (void** plpContext = &lpContext)
            {
                fixed (BOOL* pfPending = &fPending)
                {
                    fixed (INIT_ONCE* plpInitOnce = &lpInitOnce)
                    {
                        return InitOnceBeginInitialize(plpInitOnce, dwFlags, pfPending, plpContext);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above but passes a null context pointer, so no context is returned.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        internal static unsafe BOOL InitOnceBeginInitialize(ref INIT_ONCE lpInitOnce, uint dwFlags, out BOOL fPending)
        {
            fixed (BOOL* pfPending = &fPending)
            {
                fixed (INIT_ONCE* plpInitOnce = &lpInitOnce)
                {
                    return InitOnceBeginInitialize(plpInitOnce, dwFlags, pfPending, null);
                }
            }
        }

        /// <summary>
        /// lpContext is a raw pointer already, so only the INIT_ONCE needs pinning.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL InitOnceComplete(ref INIT_ONCE lpInitOnce, uint dwFlags, [Optional] void* lpContext)
        {
            fixed (INIT_ONCE* plpInitOnce = &lpInitOnce)
            {
                return InitOnceComplete(plpInitOnce, dwFlags, lpContext);
            }
        }

        /// <summary>
        /// The condition variable overloads also pass the caller's storage by address for each
        /// call, so it must stay at one address between calls.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void InitializeConditionVariable(out CONDITION_VARIABLE ConditionVariable)
        {
            fixed (CONDITION_VARIABLE* pConditionVariable = &ConditionVariable)
            {
                InitializeConditionVariable(pConditionVariable);
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void WakeConditionVariable(ref CONDITION_VARIABLE ConditionVariable)
        {
            fixed (CONDITION_VARIABLE* pConditionVariable = &ConditionVariable)
            {
                WakeConditionVariable(pConditionVariable);
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe void WakeAllConditionVariable(ref CONDITION_VARIABLE ConditionVariable)
        {
            fixed (CONDITION_VARIABLE* pConditionVariable = &ConditionVariable)
            {
                WakeAllConditionVariable(pConditionVariable);
            }
        }

        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SleepConditionVariableCS(
            ref CONDITION_VARIABLE ConditionVariable, ref CRITICAL_SECTION CriticalSection, uint dwMilliseconds)
        {
            // Both the critical section and the condition variable are pinned for the whole wait,
            // so neither can move while the calling thread sleeps inside the native call.
            fixed (CRITICAL_SECTION* pCriticalSection = &CriticalSection)
            {
                fixed (CONDITION_VARIABLE* pConditionVariable = &ConditionVariable)
                {
                    return SleepConditionVariableCS(pConditionVariable, pCriticalSection, dwMilliseconds);
                }
            }
        }

        /// <summary>
        /// Same as SleepConditionVariableCS but waits with an SRW lock; Flags is forwarded
        /// unchanged.
        /// </summary>
        [SupportedOSPlatform("windows6.0.6000")]
        [OverloadResolutionPriority(1)]
        internal static unsafe BOOL SleepConditionVariableSRW(
            ref CONDITION_VARIABLE ConditionVariable, ref SRWLOCK SRWLock, uint dwMilliseconds, uint Flags)
        {
            fixed (SRWLOCK* pSRWLock = &SRWLock)
            {
                fixed (CONDITION_VARIABLE* pConditionVariable = &ConditionVariable)
                {
                    return SleepConditionVariableSRW(pConditionVariable, pSRWLock, dwMilliseconds, Flags);
                }
            }
        }

        /// <summary>
        /// A null hEvent throws before any reference is taken; otherwise the reference count is
        /// held until the native call returns and is then released in finally.
        /// </summary>
        [SupportedOSPlatform("windows5.1.2600")]
        [OverloadResolutionPriority(1)]
        internal static BOOL SetEvent(SafeHandle hEvent)
        {
            bool hEventAddRef = false;
            try
            {
                HANDLE phEvent;
                if (hEvent is not null)
                {
                    hEvent.DangerousAddRef(ref hEventAddRef);
                    phEvent = (HANDLE)hEvent.DangerousGetHandle();
                }
                else
                {
                    throw new ArgumentNullException(nameof(hEvent));
                }

                return SetEvent(phEvent);
            }
            finally
            {
                if (hEventAddRef)
                    hEvent.DangerousRelease();
            }
        }
    }
}
