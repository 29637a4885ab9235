/*
 * Mirrors an x86 local descriptor table entry as an eight-byte value type: two 16-bit words
 * followed by a 4-byte union that exposes the same high word either as four raw bytes or as named
 * bitfields packed into one uint. Both views of the union start at offset 0, so writing through
 * one changes what the other reads, and no code here checks or normalizes any field. The segment
 * base is split over BaseLow, BaseMid and BaseHi, and the limit over LimitLow and LimitHi: for
 * example BaseLow 0x1000, BaseMid 0x20 and BaseHi 0x03 give base 0x03201000, while LimitLow 0xFFFF
 * with LimitHi 0xF gives limit 0xFFFFF.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Diagnostics.Debug
{
    /// <inheritdoc cref="LDT_ENTRY"/>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal struct LDT_ENTRY
    {
        /// <inheritdoc cref="LDT_ENTRY.LimitLow"/>
        internal ushort LimitLow;

        /// <inheritdoc cref="LDT_ENTRY.BaseLow"/>
        internal ushort BaseLow;

        /// <inheritdoc cref="LDT_ENTRY.HighWord"/>
        internal LDT_ENTRY._HighWord_e__Union HighWord;

        /// <summary>
        /// Explicit layout places Bytes and Bits at offset 0, so the union is 4 bytes and the two
        /// members are the same memory. On a little-endian machine Bytes.BaseMid is bits 0 to 7 of
        /// Bits._bitfield, Flags1 is bits 8 to 15, Flags2 is bits 16 to 23 and Bytes.BaseHi is bits
        /// 24 to 31. Flags1 therefore carries Type, Dpl and Pres, and Flags2 carries LimitHi, Sys,
        /// Reserved_0, Default_Big and Granularity.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal struct _HighWord_e__Union
        {
            /// <inheritdoc cref="_HighWord_e__Union._Bytes_e__Struct"/>
            [FieldOffset(0)]
            internal LDT_ENTRY._HighWord_e__Union._Bytes_e__Struct Bytes;

            /// <inheritdoc cref="_HighWord_e__Union._Bits_e__Struct"/>
            [FieldOffset(0)]
            internal LDT_ENTRY._HighWord_e__Union._Bits_e__Struct Bits;

            /// <summary>
            /// Named bitfields over one uint, read and written by masking and shifting. Each setter
            /// masks its value to the field width before shifting, so out-of-range input is cut
            /// silently: setting Type to 0x25 stores 0x05, and setting Dpl to 7 stores 3. Every
            /// setter keeps all other bits unchanged, so fields can be set in any order. Getters
            /// are readonly, so calling them on a readonly instance needs no defensive copy.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
            internal struct _Bits_e__Struct
            {
                /// <summary>
                /// Whole 32-bit high word behind every property: bit 15 is Pres, and bits 20 to 23
                /// are Sys, Reserved_0, Default_Big and Granularity. Assigning it directly replaces
                /// all fields at once; for example 0x00CF9A00 gives BaseMid 0, Type 0x1A, Dpl 0,
                /// Pres true, LimitHi 0xF, Sys false, Default_Big and Granularity true, and BaseHi
                /// 0.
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
            /// Byte view of the same 4 bytes. BaseMid and BaseHi hold the same values as the
            /// bitfield properties of those names, while Flags1 and Flags2 give raw access to the
            /// packed flag bytes, so copying them moves several bitfields at once without decoding
            /// each.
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
