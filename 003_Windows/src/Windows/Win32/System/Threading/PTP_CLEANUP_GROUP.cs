/*
 * Wraps a cleanup group as a pointer-sized integer, so it cannot be confused with the other
 * nint-based handles. Equality and hashing use the integer alone, and zero is the null value.
 */
namespace Windows.Win32.System.Threading;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly struct PTP_CLEANUP_GROUP(nint value) : global::System.IEquatable<PTP_CLEANUP_GROUP>
{
    internal readonly nint Value = value;

    internal static PTP_CLEANUP_GROUP Null => default;

    internal bool IsNull => Value == 0;

    /// <summary>
    /// Converts implicitly to nint, but an nint only becomes a PTP_CLEANUP_GROUP through the
    /// explicit cast.
    /// </summary>
    public static implicit operator nint(PTP_CLEANUP_GROUP value) => value.Value;

    public static explicit operator PTP_CLEANUP_GROUP(nint value) => new PTP_CLEANUP_GROUP(value);

    public static bool operator ==(PTP_CLEANUP_GROUP left, PTP_CLEANUP_GROUP right) => left.Value == right.Value;

    public static bool operator !=(PTP_CLEANUP_GROUP left, PTP_CLEANUP_GROUP right) => !(left == right);

    public bool Equals(PTP_CLEANUP_GROUP other) => Value == other.Value;

    public override bool Equals(object obj) => obj is PTP_CLEANUP_GROUP other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}
