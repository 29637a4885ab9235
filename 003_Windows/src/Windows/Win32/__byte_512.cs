/*
 * Keeps exactly 512 bytes inline inside a value type and exposes them as spans over Value's
 * reserved storage. The comparison and the conversion from a span both work through those spans.
 */
using System;

namespace Windows.Win32;

internal struct __byte_512
{
    private const int SpanLength = 512;

    internal Value_e__FixedBuffer Value;

    internal readonly int Length => SpanLength;

    /// <summary>
    /// UnscopedRef lets the span point into this instance itself, so the span is valid only while
    /// this instance lives.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<byte> AsSpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(
            ref Value.FixedElementField,
            SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<byte> AsReadOnlySpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(
            in global::System.Runtime.CompilerServices.Unsafe.AsRef(in Value.FixedElementField),
            SpanLength);

    /// <summary>
    /// SequenceEqual also compares lengths, so only a 512-byte span can match.
    /// </summary>
    internal readonly bool Equals(global::System.ReadOnlySpan<byte> value)
        => AsReadOnlySpan().SequenceEqual(value);

    public static implicit operator __byte_512(global::System.ReadOnlySpan<byte> value)
    {
        __byte_512 buffer = default;
        // CopyTo throws if the input is longer than 512 bytes. A 100-byte input fills bytes 0 to
        // 99, and the next lines clear the remaining 412.
        value.CopyTo(buffer.AsSpan());
        int remainingLength = SpanLength - value.Length;
        buffer.AsSpan().Slice(value.Length, remainingLength).Clear();
        return buffer;
    }

    /// <summary>
    /// Size = 512 reserves all 512 bytes, even though only one byte field is declared.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 512)]
    public struct Value_e__FixedBuffer
    {
        public byte FixedElementField;
    }
}
