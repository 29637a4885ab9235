/*
 * Keeps 32 UTF-16 chars inline inside a value type and exposes them as spans over Value's reserved
 * storage. A string or char span converts in by copying and zero-filling the rest. Comparison and
 * ToString read the chars back through AsReadOnlySpan, and most of them first pass the chars
 * through SliceAtNull.
 */
using System;

namespace Windows.Win32;

[global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode)]
internal struct __char_32
{
    private const int SpanLength = 32;

    internal Value_e__FixedBuffer Value;

    internal readonly int Length => SpanLength;

    /// <summary>
    /// UnscopedRef ties the span to this instance's storage, so the span is valid only while this
    /// instance lives.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<char> AsSpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(
            ref Value.FixedElementField,
            SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<char> AsReadOnlySpan()
        => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(
            in global::System.Runtime.CompilerServices.Unsafe.AsRef(in Value.FixedElementField),
            SpanLength);

    /// <summary>
    /// A value of any length other than 32 is compared with the buffer after SliceAtNull. A value
    /// of exactly 32 chars is compared with the whole buffer. For example, "abc" takes the first
    /// path.
    /// </summary>
    internal readonly bool Equals(global::System.ReadOnlySpan<char> value)
        => value.Length != SpanLength
        ? AsReadOnlySpan().SliceAtNull().SequenceEqual(value)
        : AsReadOnlySpan().SequenceEqual(value);

    internal readonly bool Equals(string value)
        => Equals(value.AsSpan());

    /// <summary>
    /// Slice throws when length is negative or greater than 32.
    /// </summary>
    internal readonly string ToString(int length)
        => AsReadOnlySpan().Slice(0, length).ToString();

    public override readonly string ToString()
        => AsReadOnlySpan().SliceAtNull().ToString();

    /// <summary>
    /// A null string gives an empty span, so it converts to an all-zero buffer.
    /// </summary>
    public static implicit operator __char_32(string value)
        => value.AsSpan();

    public static implicit operator __char_32(global::System.ReadOnlySpan<char> value)
    {
        __char_32 buffer = default;
        // CopyTo throws if the input is longer than 32 chars. A 12-char input fills chars 0 to 11,
        // and the slice clears the remaining 20.
        value.CopyTo(buffer.AsSpan());
        int remainingLength = SpanLength - value.Length;
        buffer.AsSpan().Slice(value.Length, remainingLength).Clear();
        return buffer;
    }

    /// <summary>
    /// Size = 64 bytes holds 32 two-byte chars behind the single declared field.
    /// </summary>
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64, CharSet = global::System.Runtime.InteropServices.CharSet.Unicode)]
    public struct Value_e__FixedBuffer
    {
        public char FixedElementField;
    }
}
