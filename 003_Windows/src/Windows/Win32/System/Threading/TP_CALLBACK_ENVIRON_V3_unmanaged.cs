/*
 * Has the same field sequence as TP_CALLBACK_ENVIRON_V3, but CleanupGroupCancelCallback and
 * FinalizationCallback are raw unmanaged function pointers with the Stdcall convention, declared
 * as taking no arguments and returning void, instead of the PTP_ types. Reading or writing those
 * fields therefore needs an unsafe context. The flag union is a separate nested type with the same
 * bit layout, so a union value cannot be assigned across from the other struct; copying u.Flags
 * carries all three bitfields at once.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Threading
{
    /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3"/>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal struct TP_CALLBACK_ENVIRON_V3_unmanaged
    {
        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.Version"/>
        internal uint Version;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.Pool"/>
        internal PTP_POOL Pool;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.CleanupGroup"/>
        internal PTP_CLEANUP_GROUP CleanupGroup;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.CleanupGroupCancelCallback"/>
        internal unsafe delegate* unmanaged[Stdcall]<void> CleanupGroupCancelCallback;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.RaceDll"/>
        internal unsafe void* RaceDll;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.ActivationContext"/>
        internal nint ActivationContext;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.FinalizationCallback"/>
        internal unsafe delegate* unmanaged[Stdcall]<void> FinalizationCallback;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.u"/>
        internal TP_CALLBACK_ENVIRON_V3_unmanaged._u_e__Union u;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.CallbackPriority"/>
        internal TP_CALLBACK_PRIORITY CallbackPriority;

        /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3.Size"/>
        internal uint Size;

        /// <summary>
        /// Flags and s occupy the same 4 bytes at offset 0. For example, setting s.Persistent on a
        /// zeroed union makes Flags read 0x2.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct _u_e__Union
        {
            /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3._u_e__Union.Flags"/>
            [FieldOffset(0)]
            internal uint Flags;

            /// <inheritdoc cref="TP_CALLBACK_ENVIRON_V3._u_e__Union._s_e__Struct"/>
            [FieldOffset(0)]
            internal TP_CALLBACK_ENVIRON_V3_unmanaged._u_e__Union._s_e__Struct s;

            /// <summary>
            /// Bit 0 is LongFunction, bit 1 Persistent and bits 2 to 31 Private, matching the
            /// nested type of TP_CALLBACK_ENVIRON_V3 bit for bit.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _s_e__Struct
            {
                /// <summary>
                /// Backing word for the three properties. The boolean setters OR in or AND out a
                /// single bit, so setting LongFunction to false on 0x7 gives 0x6. Private masks to
                /// 30 bits before shifting, so values above 0x3FFFFFFF lose their top bits.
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
