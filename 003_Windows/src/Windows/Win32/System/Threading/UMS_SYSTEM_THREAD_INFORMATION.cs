/*
 * Pairs a UmsVersion word with a 4-byte flag union whose ThreadUmsFlags uint and bitfield view
 * share one memory location. Only bits 0 and 1 have named properties, IsUmsSchedulerThread and
 * IsUmsWorkerThread. The other thirty bits can be reached only through ThreadUmsFlags or
 * _bitfield.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Threading
{
    /// <inheritdoc cref="UMS_SYSTEM_THREAD_INFORMATION"/>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
    internal struct UMS_SYSTEM_THREAD_INFORMATION
    {
        /// <summary>
        /// The union type is declared before the fields, but the fields UmsVersion and then
        /// Anonymous set the layout. Writing ThreadUmsFlags = 0x3 makes both properties read true.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct _Anonymous_e__Union
        {
            /// <inheritdoc cref="UMS_SYSTEM_THREAD_INFORMATION._Anonymous_e__Union._Anonymous_e__Struct"/>
            [FieldOffset(0)]
            internal UMS_SYSTEM_THREAD_INFORMATION._Anonymous_e__Union._Anonymous_e__Struct Anonymous;

            /// <inheritdoc cref="UMS_SYSTEM_THREAD_INFORMATION._Anonymous_e__Union.ThreadUmsFlags"/>
            [FieldOffset(0)]
            internal uint ThreadUmsFlags;

            /// <summary>
            /// Each setter changes only its own bit, so setting the scheduler flag leaves the
            /// worker flag as it was, and nothing stops both from being set.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _Anonymous_e__Struct
            {
                /// <summary>
                /// Same storage as ThreadUmsFlags: bit 0 is the scheduler flag and bit 1 the worker
                /// flag.
                /// </summary>
                internal uint _bitfield;

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool IsUmsSchedulerThread { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x1) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x1) : (_bitfield & ~0x1u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool IsUmsWorkerThread { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x2) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x2) : (_bitfield & ~0x2u); }
            }
        }

        /// <inheritdoc cref="UMS_SYSTEM_THREAD_INFORMATION.UmsVersion"/>
        internal uint UmsVersion;

        /// <inheritdoc cref="UMS_SYSTEM_THREAD_INFORMATION.Anonymous"/>
        internal UMS_SYSTEM_THREAD_INFORMATION._Anonymous_e__Union Anonymous;
    }
}
