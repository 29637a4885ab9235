/*
 * Lays out a local descriptor table entry as eight bytes: LimitLow and BaseLow words, then a
 * 4-byte union that offers the high word either as raw bytes or as bitfields in one uint. Its
 * fields and bit positions match LDT_ENTRY exactly, yet the two are separate types, so one cannot
 * be assigned to the other; copying LimitLow, BaseLow and HighWord.Bits._bitfield transfers a
 * whole entry. The base is spread over BaseLow, BaseMid and BaseHi, so BaseLow 0xF000, BaseMid
 * 0x7F and BaseHi 0x00 give 0x007FF000. The 20-bit limit is LimitLow with LimitHi on top.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Diagnostics.Debug
{
    /// <inheritdoc cref="WOW64_LDT_ENTRY"/>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal struct WOW64_LDT_ENTRY
    {
        /// <inheritdoc cref="WOW64_LDT_ENTRY.LimitLow"/>
        internal ushort LimitLow;

        /// <inheritdoc cref="WOW64_LDT_ENTRY.BaseLow"/>
        internal ushort BaseLow;

        /// <inheritdoc cref="WOW64_LDT_ENTRY.HighWord"/>
        internal WOW64_LDT_ENTRY._HighWord_e__Union HighWord;

        /// <summary>
        /// Bytes and Bits both sit at offset 0, so this union is 4 bytes wide and a write through
        /// either view is visible in the other. On a little-endian machine Flags1 matches bits 8 to
        /// 15 (Type, Dpl, Pres) and Flags2 matches bits 16 to 23 (LimitHi, Sys, Reserved_0,
        /// Default_Big, Granularity).
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct _HighWord_e__Union
        {
            /// <inheritdoc cref="_HighWord_e__Union._Bytes_e__Struct"/>
            [FieldOffset(0)]
            internal WOW64_LDT_ENTRY._HighWord_e__Union._Bytes_e__Struct Bytes;

            /// <inheritdoc cref="_HighWord_e__Union._Bits_e__Struct"/>
            [FieldOffset(0)]
            internal WOW64_LDT_ENTRY._HighWord_e__Union._Bits_e__Struct Bits;

            /// <summary>
            /// Each property extracts its field with a shift and mask and, on set, rewrites only
            /// those bits. Values wider than the field are truncated without error: LimitHi = 0x1F
            /// keeps 0xF, and Type = 0x3F keeps 0x1F. Boolean fields map to single bits, with Pres
            /// at bit 15 and Sys through Granularity at bits 20 to 23.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _Bits_e__Struct
            {
                /// <summary>
                /// One uint behind every property. A value of 0x0040F300 decodes to BaseMid 0, Type
                /// 0x13, Dpl 3, Pres true, LimitHi 0, Sys false, Default_Big true, Granularity
                /// false and BaseHi 0.
                /// </summary>
                internal uint _bitfield;

                /// <summary>
                /// <para>Type: <c>unsigned int:8</c></para>
                /// </summary>
                internal byte BaseMid { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (byte)(_bitfield & 0xFF); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~0xFFu) | (value & 0xFFu); }

                /// <summary>
                /// <para>Type: <c>unsigned int:5</c></para>
                /// </summary>
                internal byte Type { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (byte)((_bitfield >> 8) & 0x1F); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~(0x1Fu << 8)) | ((value & 0x1Fu) << 8); }

                /// <summary>
                /// <para>Type: <c>unsigned int:2</c></para>
                /// </summary>
                internal byte Dpl { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (byte)((_bitfield >> 13) & 0x3); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~(0x3u << 13)) | ((value & 0x3u) << 13); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool Pres { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x8000) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x8000) : (_bitfield & ~0x8000u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:4</c></para>
                /// </summary>
                internal byte LimitHi { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (byte)((_bitfield >> 16) & 0xF); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~(0xFu << 16)) | ((value & 0xFu) << 16); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool Sys { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x100000) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x100000) : (_bitfield & ~0x100000u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool Reserved_0 { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x200000) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x200000) : (_bitfield & ~0x200000u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool Default_Big { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x400000) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x400000) : (_bitfield & ~0x400000u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:1</c></para>
                /// </summary>
                internal bool Granularity { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x800000) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = value ? (_bitfield | 0x800000) : (_bitfield & ~0x800000u); }

                /// <summary>
                /// <para>Type: <c>unsigned int:8</c></para>
                /// </summary>
                internal byte BaseHi { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (byte)((_bitfield >> 24) & 0xFF); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~(0xFFu << 24)) | ((value & 0xFFu) << 24); }
            }

            /// <summary>
            /// Byte-by-byte view of the high word, for moving the flags as whole bytes. Its BaseMid
            /// and BaseHi fields alias the bitfield properties of the same names.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _Bytes_e__Struct
            {
                /// <summary>
                /// <para>Type: <c>BYTE</c></para>
                /// </summary>
                internal byte BaseMid;

                /// <summary>
                /// <para>Type: <c>BYTE</c></para>
                /// </summary>
                internal byte Flags1;

                /// <summary>
                /// <para>Type: <c>BYTE</c></para>
                /// </summary>
                internal byte Flags2;

                /// <summary>
                /// <para>Type: <c>BYTE</c></para>
                /// </summary>
                internal byte BaseHi;
            }
        }
    }
}
