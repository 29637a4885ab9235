/*
 * Embeds two M128A values inline as consecutive fields and views them as a span over _0, so the
 * pair can be indexed or copied without allocating.
 */
namespace Windows.Win32.System.Diagnostics.Debug;

internal struct __M128A_2
{
    private const int SpanLength = 2;
    internal M128A _0;
    internal M128A _1;

    /// <summary>
    /// Returns the literal 2 instead of SpanLength; the two match now but are not linked, so a size
    /// change has to update both.
    /// </summary>
    internal readonly int Length => 2;

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<M128A> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<M128A> AsReadOnlySpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in this._0), SpanLength);
    /// <summary>
    /// One input element fills _0 and clears _1; an empty span clears both; three or more make
    /// CopyTo throw.
    /// </summary>
    public static implicit operator __M128A_2(global::System.ReadOnlySpan<M128A> value)
    {
        __M128A_2 @this = default;
        value.CopyTo(@this.AsSpan());
        global::System.Span<M128A> destination = @this.AsSpan();
        destination = destination.Slice(value.Length, SpanLength - value.Length);
        destination.Clear();
        return @this;
    }
}
