/*
 * Embeds eight M128A values inline as consecutive fields and presents them as a span starting at
 * _0, so the block can be filled or read like an eight-element array.
 */
namespace Windows.Win32.System.Diagnostics.Debug;

internal struct __M128A_8
{
    private const int SpanLength = 8;
    internal M128A _0;
    internal M128A _1;
    internal M128A _2;
    internal M128A _3;
    internal M128A _4;
    internal M128A _5;
    internal M128A _6;
    internal M128A _7;

    internal readonly int Length => SpanLength;

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<M128A> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<M128A> AsReadOnlySpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in this._0), SpanLength);
    /// <summary>
    /// With exactly 8 inputs, every field is overwritten and the slice has length 0, so Clear does
    /// nothing. With 3 inputs, _3 through _7 are zeroed; more than 8 make CopyTo throw.
    /// </summary>
    public static implicit operator __M128A_8(global::System.ReadOnlySpan<M128A> value)
    {
        __M128A_8 @this = default;
        value.CopyTo(@this.AsSpan());
        global::System.Span<M128A> destination = @this.AsSpan();
        destination = destination.Slice(value.Length, SpanLength - value.Length);
        destination.Clear();
        return @this;
    }
}
