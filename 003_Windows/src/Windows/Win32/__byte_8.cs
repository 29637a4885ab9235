/*
 * Keeps exactly 8 bytes inline inside a value type and exposes them as spans over Value's reserved
 * storage. The comparison and the conversion both use those spans.
 */
using System;

namespace Windows.Win32;

internal struct __byte_8
{
    private const int SpanLength = 8;

    internal Value_e__FixedBuffer Value;

    /// <summary>
    /// SpanLength is declared, but Length, both spans and the converter write the literal 8, so a
    /// size change must update each of them together.
    /// </summary>
    internal readonly int Length => 8;

    /// <summary>
    /// UnscopedRef ties the span to this instance's own storage, so the span is valid only while
    /// this instance lives.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<byte> AsSpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(
            ref Value.FixedElementField,
            8);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<byte> AsReadOnlySpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(
            in global::System.Runtime.CompilerServices.Unsafe.AsRef(in Value.FixedElementField),
            8);

    /// <summary>
    /// SequenceEqual also compares lengths, so only an 8-byte span can match.
    /// </summary>
    internal readonly bool Equals(global::System.ReadOnlySpan<byte> value)
        => AsReadOnlySpan().SequenceEqual(value);

    public static implicit operator __byte_8(global::System.ReadOnlySpan<byte> value)
    {
        __byte_8 buffer = default;
        // CopyTo throws on input longer than 8 bytes. A 3-byte input fills bytes 0 to 2, and the
        // slice clears the other 5.
        value.CopyTo(buffer.AsSpan());
        int remainingLength = 8 - value.Length;
        buffer.AsSpan().Slice(value.Length, remainingLength).Clear();
        return buffer;
    }

    /// <summary>
    /// Size = 8 reserves all 8 bytes behind the single declared field.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    public struct Value_e__FixedBuffer
    {
        public byte FixedElementField;
    }
}
