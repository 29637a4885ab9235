/*
 * Wraps a pool handle as a pointer-sized integer with value equality. A raw nint has to be cast
 * explicitly to become a pool, while the pool converts back implicitly.
 */
namespace Windows.Win32.System.Threading;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly struct PTP_POOL(nint value) : global::System.IEquatable<PTP_POOL>
{
    internal readonly nint Value = value;

    /// <summary>
    /// Returns default, whose Value is zero, so Null.IsNull is true.
    /// </summary>
    internal static PTP_POOL Null => default;

    internal bool IsNull => Value == 0;

    public static implicit operator nint(PTP_POOL value) => value.Value;

    public static explicit operator PTP_POOL(nint value) => new PTP_POOL(value);

    public static bool operator ==(PTP_POOL left, PTP_POOL right) => left.Value == right.Value;

    public static bool operator !=(PTP_POOL left, PTP_POOL right) => !(left == right);

    public bool Equals(PTP_POOL other) => Value == other.Value;

    public override bool Equals(object obj) => obj is PTP_POOL other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}
