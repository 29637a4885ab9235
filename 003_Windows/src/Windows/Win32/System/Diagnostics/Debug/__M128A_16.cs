/*
 * Embeds exactly sixteen M128A values inline as consecutive fields and exposes them as a span.
 * Callers can then index, copy or clear them like an array, with no heap allocation. The span
 * accessors rely on the fields being laid out back to back, starting at _0.
 */
namespace Windows.Win32.System.Diagnostics.Debug;

internal struct __M128A_16
{
    private const int SpanLength = 16;
    internal M128A _0;
    internal M128A _1;
    internal M128A _2;
    internal M128A _3;
    internal M128A _4;
    internal M128A _5;
    internal M128A _6;
    internal M128A _7;
    internal M128A _8;
    internal M128A _9;
    internal M128A _10;
    internal M128A _11;
    internal M128A _12;
    internal M128A _13;
    internal M128A _14;
    internal M128A _15;

    internal readonly int Length => SpanLength;

    /// <summary>
    /// The span aliases this struct's own fields, so writes through it change them. UnscopedRef
    /// lets the span be returned, but it must not outlive the instance it came from.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<M128A> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<M128A> AsReadOnlySpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in this._0), SpanLength);
    /// <summary>
    /// Takes at most 16 elements; a longer input makes CopyTo throw. With 5 inputs, _0 through _4
    /// receive them, and Slice(5, 11) clears _5 through _15.
    /// </summary>
    public static implicit operator __M128A_16(global::System.ReadOnlySpan<M128A> value)
    {
        __M128A_16 @this = default;
        value.CopyTo(@this.AsSpan());
        global::System.Span<M128A> destination = @this.AsSpan();
        destination = destination.Slice(value.Length, SpanLength - value.Length);
        destination.Clear();
        return @this;
    }
}
