/*
 * Keeps one untyped pointer as a distinct handle type with address-based equality. It converts to
 * void* and nint implicitly but only explicitly back, so raw values have to be cast on purpose
 * before they become a handle.
 */
namespace Windows.Win32.System.Diagnostics.ProcessSnapshotting;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly unsafe struct HPSSWALK(void* value) : global::System.IEquatable<HPSSWALK>
{
    internal readonly void* Value = value;

    internal HPSSWALK(nint value) : this((void*)value)
    {
    }

    internal static HPSSWALK Null => default;

    internal bool IsNull => (nuint)Value == 0u;

    public static implicit operator void*(HPSSWALK value) => value.Value;

    public static explicit operator HPSSWALK(void* value) => new HPSSWALK(value);

    public static bool operator ==(HPSSWALK left, HPSSWALK right) => left.Value == right.Value;

    public static bool operator !=(HPSSWALK left, HPSSWALK right) => !(left == right);

    public bool Equals(HPSSWALK other) => Value == other.Value;

    public override bool Equals(object obj) => obj is HPSSWALK other && Equals(other);

    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(HPSSWALK value) => (nint)value.Value;

    public static explicit operator HPSSWALK(nint value) => new HPSSWALK((void*)value);

    public static explicit operator HPSSWALK(nuint value) => new HPSSWALK((void*)value);
}
