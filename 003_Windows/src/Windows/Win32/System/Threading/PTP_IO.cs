/*
 * Gives an I/O object handle its own nint-based type with value equality, a zero null value and
 * hex text output.
 */
namespace Windows.Win32.System.Threading;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly struct PTP_IO(nint value) : global::System.IEquatable<PTP_IO>
{
    internal readonly nint Value = value;

    internal static PTP_IO Null => default;

    /// <summary>
    /// Compares the stored integer with zero; Null and default both satisfy it.
    /// </summary>
    internal bool IsNull => Value == 0;

    public static implicit operator nint(PTP_IO value) => value.Value;

    public static explicit operator PTP_IO(nint value) => new PTP_IO(value);

    public static bool operator ==(PTP_IO left, PTP_IO right) => left.Value == right.Value;

    public static bool operator !=(PTP_IO left, PTP_IO right) => !(left == right);

    public bool Equals(PTP_IO other) => Value == other.Value;

    public override bool Equals(object obj) => obj is PTP_IO other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}
