/*
 * Declares interop types for native Windows threading and process calls: two callback delegate
 * types that native code invokes through function pointers, and two uint enums whose values go
 * straight into native calls. The delegates hold no logic; a managed method with a matching
 * signature is wrapped and handed to native code, which calls it back on its own schedule. The
 * enums are plain values: one numbers CPU features, the other is a bit mask of process creation
 * options.
 */
namespace Windows.Win32.System.Threading
{
    /// <summary>
    /// Native code calls this with the INIT_ONCE being run, the optional Parameter supplied by the
    /// caller, and Context, an optional slot through which the callback can hand back a
    /// pointer-sized result. A nonzero BOOL return marks the one-time setup as done, and zero
    /// reports failure. Native code holds only a function pointer, so the delegate instance must
    /// stay referenced until no more calls can come, or the garbage collector may reclaim it.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(global::System.Runtime.InteropServices.CallingConvention.Winapi)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal unsafe delegate global::Windows.Win32.Foundation.BOOL PINIT_ONCE_FN(global::Windows.Win32.System.Threading.INIT_ONCE* InitOnce, [global::System.Runtime.InteropServices.Optional] void* Parameter, [global::System.Runtime.InteropServices.Optional] void** Context);

    /// <summary>
    /// Each member is a feature number, not a bit, so values are compared for equality and never
    /// OR'd together. For example, PF_AVX2_INSTRUCTIONS_AVAILABLE is 40, not 1 &lt;&lt; 40. The
    /// numbering runs without gaps from 0 to 88 over an explicit uint backing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal enum PROCESSOR_FEATURE_ID : uint
    {
        PF_FLOATING_POINT_PRECISION_ERRATA = 0,
        PF_FLOATING_POINT_EMULATED = 1,
        PF_COMPARE_EXCHANGE_DOUBLE = 2,
        PF_MMX_INSTRUCTIONS_AVAILABLE = 3,
        PF_PPC_MOVEMEM_64BIT_OK = 4,
        PF_ALPHA_BYTE_INSTRUCTIONS = 5,
        PF_XMMI_INSTRUCTIONS_AVAILABLE = 6,
        PF_3DNOW_INSTRUCTIONS_AVAILABLE = 7,
        PF_RDTSC_INSTRUCTION_AVAILABLE = 8,
        PF_PAE_ENABLED = 9,
        PF_XMMI64_INSTRUCTIONS_AVAILABLE = 10,
        PF_SSE_DAZ_MODE_AVAILABLE = 11,
        PF_NX_ENABLED = 12,
        PF_SSE3_INSTRUCTIONS_AVAILABLE = 13,
        PF_COMPARE_EXCHANGE128 = 14,
        PF_COMPARE64_EXCHANGE128 = 15,
        PF_CHANNELS_ENABLED = 16,
        PF_XSAVE_ENABLED = 17,
        PF_ARM_VFP_32_REGISTERS_AVAILABLE = 18,
        PF_ARM_NEON_INSTRUCTIONS_AVAILABLE = 19,
        PF_SECOND_LEVEL_ADDRESS_TRANSLATION = 20,
        PF_VIRT_FIRMWARE_ENABLED = 21,
        PF_RDWRFSGSBASE_AVAILABLE = 22,
        PF_FASTFAIL_AVAILABLE = 23,
        PF_ARM_DIVIDE_INSTRUCTION_AVAILABLE = 24,
        PF_ARM_64BIT_LOADSTORE_ATOMIC = 25,
        PF_ARM_EXTERNAL_CACHE_AVAILABLE = 26,
        PF_ARM_FMAC_INSTRUCTIONS_AVAILABLE = 27,
        PF_RDRAND_INSTRUCTION_AVAILABLE = 28,
        PF_ARM_V8_INSTRUCTIONS_AVAILABLE = 29,
        PF_ARM_V8_CRYPTO_INSTRUCTIONS_AVAILABLE = 30,
        PF_ARM_V8_CRC32_INSTRUCTIONS_AVAILABLE = 31,
        PF_RDTSCP_INSTRUCTION_AVAILABLE = 32,
        PF_RDPID_INSTRUCTION_AVAILABLE = 33,
        PF_ARM_V81_ATOMIC_INSTRUCTIONS_AVAILABLE = 34,
        PF_MONITORX_INSTRUCTION_AVAILABLE = 35,
        PF_SSSE3_INSTRUCTIONS_AVAILABLE = 36,
        PF_SSE4_1_INSTRUCTIONS_AVAILABLE = 37,
        PF_SSE4_2_INSTRUCTIONS_AVAILABLE = 38,
        PF_AVX_INSTRUCTIONS_AVAILABLE = 39,
        PF_AVX2_INSTRUCTIONS_AVAILABLE = 40,
        PF_AVX512F_INSTRUCTIONS_AVAILABLE = 41,
        PF_ERMS_AVAILABLE = 42,
        PF_ARM_V82_DP_INSTRUCTIONS_AVAILABLE = 43,
        PF_ARM_V83_JSCVT_INSTRUCTIONS_AVAILABLE = 44,
        PF_ARM_V83_LRCPC_INSTRUCTIONS_AVAILABLE = 45,
        PF_ARM_SVE_INSTRUCTIONS_AVAILABLE = 46,
        PF_ARM_SVE2_INSTRUCTIONS_AVAILABLE = 47,
        PF_ARM_SVE2_1_INSTRUCTIONS_AVAILABLE = 48,
        PF_ARM_SVE_AES_INSTRUCTIONS_AVAILABLE = 49,
        PF_ARM_SVE_PMULL128_INSTRUCTIONS_AVAILABLE = 50,
        PF_ARM_SVE_BITPERM_INSTRUCTIONS_AVAILABLE = 51,
        PF_ARM_SVE_BF16_INSTRUCTIONS_AVAILABLE = 52,
        PF_ARM_SVE_EBF16_INSTRUCTIONS_AVAILABLE = 53,
        PF_ARM_SVE_B16B16_INSTRUCTIONS_AVAILABLE = 54,
        PF_ARM_SVE_SHA3_INSTRUCTIONS_AVAILABLE = 55,
        PF_ARM_SVE_SM4_INSTRUCTIONS_AVAILABLE = 56,
        PF_ARM_SVE_I8MM_INSTRUCTIONS_AVAILABLE = 57,
        PF_ARM_SVE_F32MM_INSTRUCTIONS_AVAILABLE = 58,
        PF_ARM_SVE_F64MM_INSTRUCTIONS_AVAILABLE = 59,
        PF_BMI2_INSTRUCTIONS_AVAILABLE = 60,
        PF_MOVDIR64B_INSTRUCTION_AVAILABLE = 61,
        PF_ARM_LSE2_AVAILABLE = 62,
        PF_RESERVED_FEATURE = 63,
        PF_ARM_SHA3_INSTRUCTIONS_AVAILABLE = 64,
        PF_ARM_SHA512_INSTRUCTIONS_AVAILABLE = 65,
        PF_ARM_V82_I8MM_INSTRUCTIONS_AVAILABLE = 66,
        PF_ARM_V82_FP16_INSTRUCTIONS_AVAILABLE = 67,
        PF_ARM_V86_BF16_INSTRUCTIONS_AVAILABLE = 68,
        PF_ARM_V86_EBF16_INSTRUCTIONS_AVAILABLE = 69,
        PF_ARM_SME_INSTRUCTIONS_AVAILABLE = 70,
        PF_ARM_SME2_INSTRUCTIONS_AVAILABLE = 71,
        PF_ARM_SME2_1_INSTRUCTIONS_AVAILABLE = 72,
        PF_ARM_SME2_2_INSTRUCTIONS_AVAILABLE = 73,
        PF_ARM_SME_AES_INSTRUCTIONS_AVAILABLE = 74,
        PF_ARM_SME_SBITPERM_INSTRUCTIONS_AVAILABLE = 75,
        PF_ARM_SME_SF8MM4_INSTRUCTIONS_AVAILABLE = 76,
        PF_ARM_SME_SF8MM8_INSTRUCTIONS_AVAILABLE = 77,
        PF_ARM_SME_SF8DP2_INSTRUCTIONS_AVAILABLE = 78,
        PF_ARM_SME_SF8DP4_INSTRUCTIONS_AVAILABLE = 79,
        PF_ARM_SME_SF8FMA_INSTRUCTIONS_AVAILABLE = 80,
        PF_ARM_SME_F8F32_INSTRUCTIONS_AVAILABLE = 81,
        PF_ARM_SME_F8F16_INSTRUCTIONS_AVAILABLE = 82,
        PF_ARM_SME_F16F16_INSTRUCTIONS_AVAILABLE = 83,
        PF_ARM_SME_B16B16_INSTRUCTIONS_AVAILABLE = 84,
        PF_ARM_SME_F64F64_INSTRUCTIONS_AVAILABLE = 85,
        PF_ARM_SME_I16I64_INSTRUCTIONS_AVAILABLE = 86,
        PF_ARM_SME_LUTv2_INSTRUCTIONS_AVAILABLE = 87,
        PF_ARM_SME_FA64_INSTRUCTIONS_AVAILABLE = 88,
    }

    /// <summary>
    /// Each member is a single bit, so options combine with |. For example, CREATE_SUSPENDED |
    /// CREATE_NO_WINDOW gives 0x00000004 | 0x08000000 = 0x08000004, and a mask test such as (flags
    /// &amp; CREATE_SUSPENDED) != 0 reads one option back.
    /// </summary>
    [global::System.FlagsAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal enum PROCESS_CREATION_FLAGS : uint
    {
        DEBUG_PROCESS = 0x00000001,
        DEBUG_ONLY_THIS_PROCESS = 0x00000002,
        CREATE_SUSPENDED = 0x00000004,
        DETACHED_PROCESS = 0x00000008,
        CREATE_NEW_CONSOLE = 0x00000010,
        /// <summary>
        /// The priority-class members here and below are separate bits as well, so the type itself
        /// does not stop two of them from being combined in one value.
        /// </summary>
        NORMAL_PRIORITY_CLASS = 0x00000020,
        IDLE_PRIORITY_CLASS = 0x00000040,
        HIGH_PRIORITY_CLASS = 0x00000080,
        REALTIME_PRIORITY_CLASS = 0x00000100,
        CREATE_NEW_PROCESS_GROUP = 0x00000200,
        CREATE_UNICODE_ENVIRONMENT = 0x00000400,
        CREATE_SEPARATE_WOW_VDM = 0x00000800,
        CREATE_SHARED_WOW_VDM = 0x00001000,
        CREATE_FORCEDOS = 0x00002000,
        BELOW_NORMAL_PRIORITY_CLASS = 0x00004000,
        ABOVE_NORMAL_PRIORITY_CLASS = 0x00008000,
        INHERIT_PARENT_AFFINITY = 0x00010000,
        INHERIT_CALLER_PRIORITY = 0x00020000,
        CREATE_PROTECTED_PROCESS = 0x00040000,
        EXTENDED_STARTUPINFO_PRESENT = 0x00080000,
        PROCESS_MODE_BACKGROUND_BEGIN = 0x00100000,
        PROCESS_MODE_BACKGROUND_END = 0x00200000,
        /// <summary>
        /// No member uses bit 0x00800000, so a value with that bit set prints with a numeric part
        /// when formatted with ToString on this Flags enum.
        /// </summary>
        CREATE_SECURE_PROCESS = 0x00400000,
        CREATE_BREAKAWAY_FROM_JOB = 0x01000000,
        CREATE_PRESERVE_CODE_AUTHZ_LEVEL = 0x02000000,
        CREATE_DEFAULT_ERROR_MODE = 0x04000000,
        CREATE_NO_WINDOW = 0x08000000,
        PROFILE_USER = 0x10000000,
        PROFILE_KERNEL = 0x20000000,
        PROFILE_SERVER = 0x40000000,
        /// <summary>
        /// The uint backing lets this top bit, 0x80000000, be an ordinary positive constant; an
        /// int-backed enum would need an unchecked negative value here.
        /// </summary>
        CREATE_IGNORE_SYSTEM_DEFAULT = 0x80000000,
    }

    /// <summary>
    /// Thread-pool I/O completion callback. Io identifies the I/O object that finished, and
    /// Overlapped points at the OVERLAPPED structure supplied when the operation started. IoResult
    /// is the Win32 error code, 0 on success. NumberOfBytesTransferred is pointer-sized, so nuint
    /// matches it on both 32-bit and 64-bit processes. As with the init-once delegate, the instance
    /// must stay alive while native code can still call it.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(global::System.Runtime.InteropServices.CallingConvention.Winapi)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal unsafe delegate void PTP_WIN32_IO_CALLBACK(global::Windows.Win32.System.Threading.PTP_CALLBACK_INSTANCE Instance, [global::System.Runtime.InteropServices.Optional] void* Context, [global::System.Runtime.InteropServices.Optional] void* Overlapped, uint IoResult, nuint NumberOfBytesTransferred, global::Windows.Win32.System.Threading.PTP_IO Io);
}
