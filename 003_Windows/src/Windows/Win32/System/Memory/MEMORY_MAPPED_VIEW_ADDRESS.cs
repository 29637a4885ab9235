/*
 * Wraps a view address as a distinct value type, so it is not passed as an arbitrary pointer by
 * accident. Two instances are equal only when they hold the same address, and zero means null.
 * Conversions to void* and nint are implicit, while conversions back are explicit.
 */
namespace Windows.Win32.System.Memory;

[global::System.Diagnostics.DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal readonly unsafe struct MEMORY_MAPPED_VIEW_ADDRESS(void* value) : global::System.IEquatable<MEMORY_MAPPED_VIEW_ADDRESS>
{
    internal readonly void* Value = value;

    internal MEMORY_MAPPED_VIEW_ADDRESS(nint value) : this((void*)value)
    {
    }

    internal static MEMORY_MAPPED_VIEW_ADDRESS Null => default;

    /// <summary>
    /// Zero is the only null value; default and Null both produce it.
    /// </summary>
    internal bool IsNull => (nuint)Value == 0u;

    public static implicit operator void*(MEMORY_MAPPED_VIEW_ADDRESS value) => value.Value;

    public static explicit operator MEMORY_MAPPED_VIEW_ADDRESS(void* value) => new MEMORY_MAPPED_VIEW_ADDRESS(value);

    public static bool operator ==(MEMORY_MAPPED_VIEW_ADDRESS left, MEMORY_MAPPED_VIEW_ADDRESS right) => left.Value == right.Value;

    public static bool operator !=(MEMORY_MAPPED_VIEW_ADDRESS left, MEMORY_MAPPED_VIEW_ADDRESS right) => !(left == right);

    public bool Equals(MEMORY_MAPPED_VIEW_ADDRESS other) => Value == other.Value;

    public override bool Equals(object obj) => obj is MEMORY_MAPPED_VIEW_ADDRESS other && Equals(other);

    public override int GetHashCode() => (int)Value;

    /// <summary>
    /// Prints the address in lowercase hex with a 0x prefix: address 500 gives "0x1f4".
    /// </summary>
    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(MEMORY_MAPPED_VIEW_ADDRESS value) => (nint)value.Value;

    public static explicit operator MEMORY_MAPPED_VIEW_ADDRESS(nint value) => new MEMORY_MAPPED_VIEW_ADDRESS((void*)value);

    public static explicit operator MEMORY_MAPPED_VIEW_ADDRESS(nuint value) => new MEMORY_MAPPED_VIEW_ADDRESS((void*)value);
}
