/*
 * Wraps an untyped pointer to an attribute list as its own handle type. Only the address is stored
 * and compared, and a zero address is the null value. Implicit conversions go out to void* and
 * nint, while both directions back from raw values are explicit.
 */
namespace Windows.Win32.System.Threading;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly unsafe struct LPPROC_THREAD_ATTRIBUTE_LIST(void* value) : global::System.IEquatable<LPPROC_THREAD_ATTRIBUTE_LIST>
{
    internal readonly void* Value = value;

    internal LPPROC_THREAD_ATTRIBUTE_LIST(nint value) : this((void*)value)
    {
    }

    internal static LPPROC_THREAD_ATTRIBUTE_LIST Null => default;

    internal bool IsNull => (nuint)Value == 0u;

    public static implicit operator void*(LPPROC_THREAD_ATTRIBUTE_LIST value) => value.Value;

    public static explicit operator LPPROC_THREAD_ATTRIBUTE_LIST(void* value) => new LPPROC_THREAD_ATTRIBUTE_LIST(value);

    public static bool operator ==(LPPROC_THREAD_ATTRIBUTE_LIST left, LPPROC_THREAD_ATTRIBUTE_LIST right) => left.Value == right.Value;

    public static bool operator !=(LPPROC_THREAD_ATTRIBUTE_LIST left, LPPROC_THREAD_ATTRIBUTE_LIST right) => !(left == right);

    public bool Equals(LPPROC_THREAD_ATTRIBUTE_LIST other) => Value == other.Value;

    public override bool Equals(object obj) => obj is LPPROC_THREAD_ATTRIBUTE_LIST other && Equals(other);

    /// <summary>
    /// Casting the pointer to int drops the high 32 bits in a 64-bit process, so equal hash codes
    /// do not imply equal handles; Equals still compares the full address.
    /// </summary>
    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(LPPROC_THREAD_ATTRIBUTE_LIST value) => (nint)value.Value;

    public static explicit operator LPPROC_THREAD_ATTRIBUTE_LIST(nint value) => new LPPROC_THREAD_ATTRIBUTE_LIST((void*)value);

    /// <summary>
    /// Accepts an unsigned value as well, reinterpreting its bits as an address.
    /// </summary>
    public static explicit operator LPPROC_THREAD_ATTRIBUTE_LIST(nuint value) => new LPPROC_THREAD_ATTRIBUTE_LIST((void*)value);
}
