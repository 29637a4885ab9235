/*
 * Describes one CPU set record: a Size and Type header followed by a union whose only member,
 * CpuSet, carries the processor's identifiers, indexes, flag byte, scheduling class and allocation
 * tag. Each union here is an explicit-layout struct with every member at offset 0, so AllFlags and
 * the flag bitfields are one byte, and SchedulingClass shares memory with Reserved. No code here
 * sets or checks Size or Type. Whoever fills or reads the record decides which union view applies.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.SystemInformation
{
    /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION"/>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code.")]
    internal struct SYSTEM_CPU_SET_INFORMATION
    {
        /// <summary>
        /// Nested type declarations do not affect layout. The Size, Type and Anonymous fields
        /// declared at the end of the struct are what it holds, in that order. Because CpuSet is
        /// its only member, this union is exactly the size of that struct.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct _Anonymous_e__Union
        {
            /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union.CpuSet"/>
            [FieldOffset(0)]
            internal SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct CpuSet;

            /// <summary>
            /// Sequential fields with natural alignment put Id at offset 0, Group at 4, the five
            /// index bytes at 6 to 10, Anonymous1 at 11, Anonymous2 at 12 and AllocationTag at 16,
            /// for 24 bytes in all. Anonymous2 is padded to a 4-byte boundary because it contains a
            /// uint. Reordering or retyping any field shifts every later offset.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _CpuSet_e__Struct
            {
                /// <summary>
                /// One-byte union: AllFlags reads all eight flag bits as a byte, and Anonymous
                /// decodes the same byte bit by bit. With Parked and RealTime set, AllFlags reads
                /// 0x09, and writing AllFlags = 0 clears every flag.
                /// </summary>
                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
                [StructLayout(LayoutKind.Explicit)]
                internal struct _Anonymous1_e__Union
                {
                    /// <inheritdoc cref="_Anonymous_e__Union._CpuSet_e__Struct._Anonymous1_e__Union._Anonymous_e__Struct"/>
                    [FieldOffset(0)]
                    internal SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct._Anonymous1_e__Union._Anonymous_e__Struct Anonymous;

                    /// <inheritdoc cref="_Anonymous_e__Union._CpuSet_e__Struct._Anonymous1_e__Union.AllFlags"/>
                    [FieldOffset(0)]
                    internal byte AllFlags;

                    /// <summary>
                    /// Bit 0 is Parked, bit 1 Allocated, bit 2 AllocatedToTargetProcess, bit 3
                    /// RealTime and bits 4 to 7 ReservedFlags. C# widens the byte expressions to
                    /// int, so each setter casts back to byte. ReservedFlags masks to four bits
                    /// first, so setting 0x1A stores 0xA and leaves the four low flags as they
                    /// were.
                    /// </summary>
                    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
                    internal struct _Anonymous_e__Struct
                    {
                        /// <summary>
                        /// Single byte shared by the five properties; it is the same memory as
                        /// AllFlags in the enclosing union.
                        /// </summary>
                        internal byte _bitfield;

                        /// <summary>
                        /// <para>Type: <c>unsigned char:1</c></para>
                        /// </summary>
                        internal bool Parked { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x01) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (byte)(value ? (_bitfield | 0x01) : (_bitfield & ~0x01)); }

                        /// <summary>
                        /// <para>Type: <c>unsigned char:1</c></para>
                        /// </summary>
                        internal bool Allocated { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x02) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (byte)(value ? (_bitfield | 0x02) : (_bitfield & ~0x02)); }

                        /// <summary>
                        /// <para>Type: <c>unsigned char:1</c></para>
                        /// </summary>
                        internal bool AllocatedToTargetProcess { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x04) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (byte)(value ? (_bitfield | 0x04) : (_bitfield & ~0x04)); }

                        /// <summary>
                        /// <para>Type: <c>unsigned char:1</c></para>
                        /// </summary>
                        internal bool RealTime { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x08) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (byte)(value ? (_bitfield | 0x08) : (_bitfield & ~0x08)); }

                        /// <summary>
                        /// <para>Type: <c>unsigned char:4</c></para>
                        /// </summary>
                        internal byte ReservedFlags { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (byte)((_bitfield >> 4) & 0xF); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (byte)((_bitfield & ~(0xFu << 4)) | ((value & 0xFu) << 4)); }
                    }
                }

                /// <summary>
                /// Four-byte union: SchedulingClass overlays the first byte of Reserved, which on a
                /// little-endian machine is its low byte. Writing Reserved = 0x00000105 makes
                /// SchedulingClass read 5, while writing SchedulingClass changes only that byte and
                /// leaves the upper three bytes of Reserved intact. The uint member also makes this
                /// union 4-byte aligned inside CpuSet.
                /// </summary>
                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
                [StructLayout(LayoutKind.Explicit)]
                internal struct _Anonymous2_e__Union
                {
                    /// <inheritdoc cref="_Anonymous_e__Union._CpuSet_e__Struct._Anonymous2_e__Union.SchedulingClass"/>
                    [FieldOffset(0)]
                    internal byte SchedulingClass;

                    /// <inheritdoc cref="_Anonymous_e__Union._CpuSet_e__Struct._Anonymous2_e__Union.Reserved"/>
                    [FieldOffset(0)]
                    internal uint Reserved;
                }

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.Id"/>
                internal uint Id;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.Group"/>
                internal ushort Group;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.LogicalProcessorIndex"/>
                internal byte LogicalProcessorIndex;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.CoreIndex"/>
                internal byte CoreIndex;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.LastLevelCacheIndex"/>
                internal byte LastLevelCacheIndex;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.NumaNodeIndex"/>
                internal byte NumaNodeIndex;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.EfficiencyClass"/>
                internal byte EfficiencyClass;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.Anonymous1"/>
                internal SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct._Anonymous1_e__Union Anonymous1;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.Anonymous2"/>
                internal SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct._Anonymous2_e__Union Anonymous2;

                /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union._CpuSet_e__Struct.AllocationTag"/>
                internal ulong AllocationTag;
            }
        }

        /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION.Size"/>
        internal uint Size;

        /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION.Type"/>
        internal CPU_SET_INFORMATION_TYPE Type;

        /// <inheritdoc cref="SYSTEM_CPU_SET_INFORMATION.Anonymous"/>
        internal SYSTEM_CPU_SET_INFORMATION._Anonymous_e__Union Anonymous;
    }
}
