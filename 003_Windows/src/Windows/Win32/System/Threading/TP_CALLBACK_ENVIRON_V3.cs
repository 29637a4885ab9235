/*
 * Holds the callback environment for a thread pool: Version, pool and cleanup-group handles, two
 * callback fields, a raw pointer, an activation context, a flag union, a priority and a trailing
 * Size. The flags live in union u, where Flags and the s bitfield view share the same uint.
 * LongFunction and Persistent can therefore be set one at a time through s or together through
 * Flags. No code here fills Version or Size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Threading
{
    /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3"/>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal struct TP_CALLBACK_ENVIRON_V3
    {
        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.Version"/>
        internal uint Version;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.Pool"/>
        internal PTP_POOL Pool;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.CleanupGroup"/>
        internal PTP_CLEANUP_GROUP CleanupGroup;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.CleanupGroupCancelCallback"/>
        internal PTP_CLEANUP_GROUP_CANCEL_CALLBACK CleanupGroupCancelCallback;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.RaceDll"/>
        internal unsafe void* RaceDll;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.ActivationContext"/>
        internal nint ActivationContext;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.FinalizationCallback"/>
        internal PTP_SIMPLE_CALLBACK FinalizationCallback;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.u"/>
        internal TP_CALLBACK_ENVIRON_V3._u_e__Union u;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.CallbackPriority"/>
        internal TP_CALLBACK_PRIORITY CallbackPriority;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.Size"/>
        internal uint Size;

        /// <summary>
        /// Explicit layout makes Flags and s one 4-byte value. Assigning Flags = 0x3 makes
        /// s.LongFunction and s.Persistent both true, and clearing either one through s changes
        /// Flags to match.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct _u_e__Union
        {
            /// <inheritdoc cref="_u_e__Union.Flags"/>
            [FieldOffset(0)]
            internal uint Flags;

            /// <inheritdoc cref="_u_e__Union._s_e__Struct"/>
            [FieldOffset(0)]
            internal TP_CALLBACK_ENVIRON_V3._u_e__Union._s_e__Struct s;

            /// <summary>
            /// LongFunction is bit 0, Persistent bit 1 and Private bits 2 to 31. Each setter keeps
            /// the other bits as they were.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _s_e__Struct
            {
                /// <summary>
                /// Private reads bits 2 to 31 as a number, so a _bitfield of 0x7 gives LongFunction
                /// and Persistent true and Private 1. The Private setter masks to 30 bits: writing
                /// 0x40000001 stores 1, and the top bits are lost.
                /// </summary>
                internal uint _bitfield;

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool LongFunction { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x1) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x1) : (_bitfield & ~0x1u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool Persistent { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x2) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x2) : (_bitfield & ~0x2u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:30</c></para>
                /// </summary>
                internal uint Private { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield >> 2) & 0x3FFFFFFF; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~(0x3FFFFFFFu << 2)) | ((value & 0x3FFFFFFFu) << 2); }
            }
        }
    }
}
