/*
 * Stores twelve UNWIND_HISTORY_TABLE_ENTRY values inline as consecutive fields and exposes them as
 * a span. The entries can then be indexed and bulk-copied as one fixed-size table inside the
 * enclosing struct. Both span accessors start at _0 and cover twelve elements, so the declared
 * field order must not change.
 */
namespace Windows.Win32.System.Diagnostics.Debug;

internal struct __UNWIND_HISTORY_TABLE_ENTRY_12
{
    private const int SpanLength = 12;
    internal UNWIND_HISTORY_TABLE_ENTRY _0;
    internal UNWIND_HISTORY_TABLE_ENTRY _1;
    internal UNWIND_HISTORY_TABLE_ENTRY _2;
    internal UNWIND_HISTORY_TABLE_ENTRY _3;
    internal UNWIND_HISTORY_TABLE_ENTRY _4;
    internal UNWIND_HISTORY_TABLE_ENTRY _5;
    internal UNWIND_HISTORY_TABLE_ENTRY _6;
    internal UNWIND_HISTORY_TABLE_ENTRY _7;
    internal UNWIND_HISTORY_TABLE_ENTRY _8;
    internal UNWIND_HISTORY_TABLE_ENTRY _9;
    internal UNWIND_HISTORY_TABLE_ENTRY _10;
    internal UNWIND_HISTORY_TABLE_ENTRY _11;

    internal readonly int Length => SpanLength;

    /// <summary>
    /// Writes through the returned span update _0.._11 directly; because of UnscopedRef the span
    /// stays tied to this instance and must not be kept after the instance goes away.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<UNWIND_HISTORY_TABLE_ENTRY> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<UNWIND_HISTORY_TABLE_ENTRY> AsReadOnlySpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in this._0), SpanLength);
    /// <summary>
    /// Builds a table from up to twelve entries: with 3 inputs, _0 through _2 are copied and
    /// Slice(3, 9) zeroes _3 through _11. Thirteen or more make CopyTo throw.
    /// </summary>
    public static implicit operator __UNWIND_HISTORY_TABLE_ENTRY_12(global::System.ReadOnlySpan<UNWIND_HISTORY_TABLE_ENTRY> value)
    {
        __UNWIND_HISTORY_TABLE_ENTRY_12 @this = default;
        value.CopyTo(@this.AsSpan());
        global::System.Span<UNWIND_HISTORY_TABLE_ENTRY> destination = @this.AsSpan();
        destination = destination.Slice(value.Length, SpanLength - value.Length);
        destination.Clear();
        return @this;
    }
}
