/*
 * Embeds twenty-six M128A values inline as consecutive fields, from _0 through _25, and exposes
 * them as one span. Callers can then treat the fields as a fixed array, with no heap storage. The
 * span methods depend on the fields staying in declared order with nothing inserted between them.
 */
namespace Windows.Win32.System.Diagnostics.Debug;

internal struct __M128A_26
{
    private const int SpanLength = 26;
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
    internal M128A _16;
    internal M128A _17;
    internal M128A _18;
    internal M128A _19;
    internal M128A _20;
    internal M128A _21;
    internal M128A _22;
    internal M128A _23;
    internal M128A _24;
    internal M128A _25;

    internal readonly int Length => SpanLength;

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<M128A> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, SpanLength);

    /// <summary>
    /// Unsafe.AsRef turns the readonly reference to _0 into the ref that CreateReadOnlySpan needs;
    /// the method is readonly and only reads, so the struct is not changed.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<M128A> AsReadOnlySpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in this._0), SpanLength);
    /// <summary>
    /// For an empty span nothing is copied, and Slice(0, 26) zeroes every element; more than 26
    /// inputs make CopyTo throw before any clearing.
    /// </summary>
    public static implicit operator __M128A_26(global::System.ReadOnlySpan<M128A> value)
    {
        __M128A_26 @this = default;
        value.CopyTo(@this.AsSpan());
        global::System.Span<M128A> destination = @this.AsSpan();
        destination = destination.Slice(value.Length, SpanLength - value.Length);
        destination.Clear();
        return @this;
    }
}
