/*
 * Keeps exactly 2 bytes inline inside a value type and exposes them as spans over Value's reserved
 * storage. The comparison and the conversion both use those spans.
 */
using System;

namespace Windows.Win32;

internal struct __byte_2
{
    private const int SpanLength = 2;

    internal Value_e__FixedBuffer Value;

    /// <summary>
    /// SpanLength is declared, but Length, both spans and the converter write the literal 2, so a
    /// size change must update each of them together.
    /// </summary>
    internal readonly int Length => 2;

    /// <summary>
    /// UnscopedRef ties the span to this instance's own storage, so the span is valid only while
    /// this instance lives.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<byte> AsSpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(
            ref Value.FixedElementField,
            2);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<byte> AsReadOnlySpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(
            in global::System.Runtime.CompilerServices.Unsafe.AsRef(in Value.FixedElementField),
            2);

    /// <summary>
    /// SequenceEqual also compares lengths, so only a 2-byte span can match.
    /// </summary>
    internal readonly bool Equals(global::System.ReadOnlySpan<byte> value)
        => AsReadOnlySpan().SequenceEqual(value);

    public static implicit operator __byte_2(global::System.ReadOnlySpan<byte> value)
    {
        __byte_2 buffer = default;
        // CopyTo throws on input longer than 2 bytes. A 1-byte input fills byte 0, and the slice
        // clears byte 1.
        value.CopyTo(buffer.AsSpan());
        int remainingLength = 2 - value.Length;
        buffer.AsSpan().Slice(value.Length, remainingLength).Clear();
        return buffer;
    }

    /// <summary>
    /// Size = 2 reserves both bytes behind the single declared field.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 2)]
    public struct Value_e__FixedBuffer
    {
        public byte FixedElementField;
    }
}
