/*
 * Embeds sixteen HARDWARE_COUNTER_DATA records inline as consecutive fields, from _0 through _15,
 * and exposes them as a span. They can then be filled, read or cleared as a fixed-size array with
 * no allocation. A span conversion builds the block from a shorter list, zero-filling the unused
 * tail.
 */
namespace Windows.Win32.System.Performance.HardwareCounterProfiling;

internal struct __HARDWARE_COUNTER_DATA_16
{
    private const int SpanLength = 16;
    internal HARDWARE_COUNTER_DATA _0;
    internal HARDWARE_COUNTER_DATA _1;
    internal HARDWARE_COUNTER_DATA _2;
    internal HARDWARE_COUNTER_DATA _3;
    internal HARDWARE_COUNTER_DATA _4;
    internal HARDWARE_COUNTER_DATA _5;
    internal HARDWARE_COUNTER_DATA _6;
    internal HARDWARE_COUNTER_DATA _7;
    internal HARDWARE_COUNTER_DATA _8;
    internal HARDWARE_COUNTER_DATA _9;
    internal HARDWARE_COUNTER_DATA _10;
    internal HARDWARE_COUNTER_DATA _11;
    internal HARDWARE_COUNTER_DATA _12;
    internal HARDWARE_COUNTER_DATA _13;
    internal HARDWARE_COUNTER_DATA _14;
    internal HARDWARE_COUNTER_DATA _15;

    internal readonly int Length => SpanLength;

    /// <summary>
    /// CreateSpan starts at _0 and covers sixteen elements, so the span is valid only while the
    /// fields keep their declared order; writes through it land in this instance.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal global::System.Span<HARDWARE_COUNTER_DATA> AsSpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref this._0, SpanLength);

    [global::System.Diagnostics.CodeAnalysis.UnscopedRef]
    internal readonly global::System.ReadOnlySpan<HARDWARE_COUNTER_DATA> AsReadOnlySpan() => global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in this._0), SpanLength);
    /// <summary>
    /// Input up to 16 records is copied to the front and the rest cleared; for 10 records,
    /// Slice(10, 6) zeroes _10 through _15. Seventeen or more make CopyTo throw.
    /// </summary>
    public static implicit operator __HARDWARE_COUNTER_DATA_16(global::System.ReadOnlySpan<HARDWARE_COUNTER_DATA> value)
    {
        __HARDWARE_COUNTER_DATA_16 @this = default;
        value.CopyTo(@this.AsSpan());
        global::System.Span<HARDWARE_COUNTER_DATA> destination = @this.AsSpan();
        destination = destination.Slice(value.Length, SpanLength - value.Length);
        destination.Clear();
        return @this;
    }
}
