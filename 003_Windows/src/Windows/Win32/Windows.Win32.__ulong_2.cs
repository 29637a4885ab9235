using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32
{

    /// <summary>Represents element inline array.</summary>
    internal unsafe struct __ulong_2
    {
        /// <summary>
        /// Two ulongs are stored inline in the struct, 16 bytes in total.
        /// </summary>
        private const int SpanLength = 2;

        internal fixed ulong Value[SpanLength];

        internal readonly int Length => SpanLength;

        /// <summary>The element as a span.</summary>
        [UnscopedRef]
        internal Span<ulong> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value[0], SpanLength);

        /// <summary>The element as a read-only span.</summary>
        [UnscopedRef]
        internal readonly ReadOnlySpan<ulong> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in this.Value[0]), SpanLength);

        /// <summary>
        /// This is true only when the span has exactly two elements equal in order. A shorter or
        /// longer span compares unequal.
        /// </summary>
        internal readonly bool Equals(ReadOnlySpan<ulong> value) => this.AsReadOnlySpan().SequenceEqual(value);

        /// <summary>Creates a new __ulong_2 from a read-only span.</summary>
        /// <param name="value">The read-only span.</param>
        public static implicit operator __ulong_2(ReadOnlySpan<ulong> value)
        {
            // default zeroes every element before the copy.
            __ulong_2 result = default;

            // Copies the exact or avaliable span size bytes
            value.CopyTo(result.AsSpan());

            // A span longer than 2 makes the CopyTo above throw ArgumentException. A shorter one
            // leaves zeros from tailLength onward, so a one-element span [v] gives [v, 0].
            int tailLength = value.Length;
            Span<ulong> remainingAsSpan = result.AsSpan();

            // Slice the tailing part
            Span<ulong> tailSpan = remainingAsSpan.Slice(tailLength, SpanLength - tailLength);

            // Ensure a null tail
            tailSpan.Clear();

            return result;
        }
    }
}
