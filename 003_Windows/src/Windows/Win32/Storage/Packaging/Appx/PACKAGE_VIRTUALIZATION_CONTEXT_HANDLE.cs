/*
 * Wraps a single untyped pointer in its own value type, so this handle cannot be mixed up with
 * other pointer-sized handles without an explicit cast. The pointer is the only state: equality,
 * hashing and text output all come from the address. The all-zero value stands for the null
 * handle.
 */
namespace Windows.Win32.Storage.Packaging.Appx;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly unsafe struct PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE(void* value) : global::System.IEquatable<PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE>
{
    internal readonly void* Value = value;

    /// <summary>
    /// Reinterprets the integer as an address, so passing 0 yields the same value as Null.
    /// </summary>
    internal PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE(nint value) : this((void*)value)
    {
    }

    internal static PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE Null => default;

    /// <summary>
    /// True only for address zero, which is what both Null and
    /// default(PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE) hold.
    /// </summary>
    internal bool IsNull => (nuint)Value == 0u;

    public static implicit operator void*(PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE value) => value.Value;

    public static explicit operator PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE(void* value) => new PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE(value);

    public static bool operator ==(PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE left, PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE right) => left.Value == right.Value;

    public static bool operator !=(PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE left, PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE right) => !(left == right);

    public bool Equals(PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE other) => Value == other.Value;

    public override bool Equals(object obj) => obj is PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE other && Equals(other);

    /// <summary>
    /// Casting the address to int keeps only its low 32 bits in a 64-bit process, so handles that
    /// compare unequal can still share a hash code.
    /// </summary>
    public override int GetHashCode() => (int)Value;

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE value) => (nint)value.Value;

    public static explicit operator PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE(nint value) => new PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE((void*)value);

    public static explicit operator PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE(nuint value) => new PACKAGE_VIRTUALIZATION_CONTEXT_HANDLE((void*)value);
}
