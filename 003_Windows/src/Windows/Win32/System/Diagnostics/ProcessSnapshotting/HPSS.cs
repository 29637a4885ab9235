/*
 * Gives an untyped pointer its own type, so this handle is not confused with other pointer-sized
 * values. Equality and hashing use only the address, and a zero address is the null handle exposed
 * as Null.
 */
namespace Windows.Win32.System.Diagnostics.ProcessSnapshotting;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly unsafe struct HPSS(void* value) : global::System.IEquatable<HPSS>
{
    internal readonly void* Value = value;

    internal HPSS(nint value) : this((void*)value)
    {
    }

    internal static HPSS Null => default;

    /// <summary>
    /// Casting to nuint before comparing with zero lets the pointer be tested as a plain unsigned
    /// integer.
    /// </summary>
    internal bool IsNull => (nuint)Value == 0u;

    public static implicit operator void*(HPSS value) => value.Value;

    public static explicit operator HPSS(void* value) => new HPSS(value);

    public static bool operator ==(HPSS left, HPSS right) => left.Value == right.Value;

    public static bool operator !=(HPSS left, HPSS right) => !(left == right);

    public bool Equals(HPSS other) => Value == other.Value;

    public override bool Equals(object obj) => obj is HPSS other && Equals(other);

    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    /// <summary>
    /// Converts implicitly to nint so the handle can be passed where a pointer-sized integer is
    /// expected; the reverse needs the explicit operators below.
    /// </summary>
    public static implicit operator nint(HPSS value) => (nint)value.Value;

    public static explicit operator HPSS(nint value) => new HPSS((void*)value);

    public static explicit operator HPSS(nuint value) => new HPSS((void*)value);
}
