using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32
{

    /// <summary>Represents element inline array.</summary>
    internal unsafe struct __uint_3
    {
        /// <summary>
        /// Three uints are stored inline in the struct, 12 bytes in total.
        /// </summary>
        private const int SpanLength = 3;

        internal fixed uint Value[SpanLength];

        internal readonly int Length => SpanLength;

        /// <summary>The element as a span.</summary>
        [UnscopedRef]
        internal Span<uint> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value[0], SpanLength);

        /// <summary>The element as a read-only span.</summary>
        [UnscopedRef]
        internal readonly ReadOnlySpan<uint> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in this.Value[0]), SpanLength);

        /// <summary>
        /// This is true only when the span has exactly three elements equal in order. Any other
        /// length compares unequal.
        /// </summary>
        internal readonly bool Equals(ReadOnlySpan<uint> value) => this.AsReadOnlySpan().SequenceEqual(value);

        /// <summary>Creates a new __uint_3 from a read-only span.</summary>
        /// <param name="value">The read-only span.</param>
        public static implicit operator __uint_3(ReadOnlySpan<uint> value)
        {
            // default zeroes every element before the copy.
            __uint_3 result = default;

            // Copies the exact or avaliable span size bytes
            value.CopyTo(result.AsSpan());

            // A span longer than 3 makes the CopyTo above throw ArgumentException. A shorter one
            // leaves zeros from tailLength onward, so [a] gives [a, 0, 0].
            int tailLength = value.Length;
            Span<uint> remainingAsSpan = result.AsSpan();

            // Slice the tailing part
            Span<uint> tailSpan = remainingAsSpan.Slice(tailLength, SpanLength - tailLength);

            // Ensure a null tail
            tailSpan.Clear();

            return result;
        }
    }
}
