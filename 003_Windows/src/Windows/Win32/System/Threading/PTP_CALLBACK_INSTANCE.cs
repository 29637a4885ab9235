namespace Windows.Win32.System.Threading;

/// <summary>
/// Holds a callback instance as a pointer-sized integer rather than a pointer, so it needs no
/// unsafe context. The type compares, hashes and formats by that integer, and zero is the null
/// value.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly struct PTP_CALLBACK_INSTANCE(nint value) : global::System.IEquatable<PTP_CALLBACK_INSTANCE>
{
    internal readonly nint Value = value;

    internal static PTP_CALLBACK_INSTANCE Null => default;

    internal bool IsNull => Value == 0;

    public static implicit operator nint(PTP_CALLBACK_INSTANCE value) => value.Value;

    public static explicit operator PTP_CALLBACK_INSTANCE(nint value) => new PTP_CALLBACK_INSTANCE(value);

    public static bool operator ==(PTP_CALLBACK_INSTANCE left, PTP_CALLBACK_INSTANCE right) => left.Value == right.Value;

    public static bool operator !=(PTP_CALLBACK_INSTANCE left, PTP_CALLBACK_INSTANCE right) => !(left == right);

    public bool Equals(PTP_CALLBACK_INSTANCE other) => Value == other.Value;

    public override bool Equals(object obj) => obj is PTP_CALLBACK_INSTANCE other && Equals(other);

    /// <summary>
    /// Delegates to nint's own hash, so the full integer contributes in a 64-bit process.
    /// </summary>
    public override int GetHashCode() => Value.GetHashCode();

    /// <summary>
    /// Formats the integer in lowercase hex with a 0x prefix, so 255 becomes "0xff".
    /// </summary>
    public override string ToString() => $"0x{Value:x}";
}
