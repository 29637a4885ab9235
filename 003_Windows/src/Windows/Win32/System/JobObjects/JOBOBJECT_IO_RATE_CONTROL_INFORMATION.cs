namespace Windows.Win32.System.JobObjects;

/// <summary>
/// Native record passed to the operating system as is, so field order and types must not change.
/// VolumeName is only a pointer: the string it points to must stay alive and pinned while the call
/// uses it.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
internal struct JOBOBJECT_IO_RATE_CONTROL_INFORMATION
{
    /// <summary>
    /// <para>Type: <c>LONG64</c></para>
    /// <para>The maximum number of I/O Operations Per Second. On version 1.0, if the Job is inside a nested job then the rate is
    /// distributed evenly between the two jobs. So the operation rate is MaxIops / 2.</para>
    /// </summary>
    internal long MaxIops;

    /// <summary>
    /// <para>Type: <c>LONG64</c></para>
    /// <para>The maximum bandwidth in bytes per seconds.</para>
    /// </summary>
    internal long MaxBandwidth;

    /// <summary>
    /// <para>Type: <c>LONG64</c></para>
    /// <para>Reserved for future use.</para>
    /// </summary>
    internal long ReservationIops;

    /// <summary>
    /// <para>Type: <c>PWSTR</c></para>
    /// <para>The NT style path of the volume to apply to. This should be in "\Device\HarddiskVolumeX" or
    /// "\GLOBAL??\Volume{GUID}" or "\??\C:\" format. When using "\??\C:\" as the volume name a query for that same name is
    /// guaranteed to return a volume name.</para>
    /// </summary>
    internal Windows.Win32.Foundation.PCWSTR VolumeName;

    /// <summary>
    /// <para>Type: <c>ULONG</c></para>
    /// <para>Size of the base I/O operation used for rate control calculations. This must be a positive non-zero value.</para>
    /// </summary>
    internal uint BaseIoSize;

    /// <summary>
    /// Stored in a private field behind a property so the layout matches the native record while
    /// callers use one name.
    /// </summary>
    private JOB_OBJECT_IO_RATE_CONTROL_FLAGS _ControlFlags;

    /// <summary>
    /// <para>Type: union of <c>ULONG</c> </para>
    /// <para>Either zero, which will enable I/O rate control based on the values specified in
    /// <c>JOBOBJECT_IO_RATE_CONTROL_INFORMATION</c>, or the following value.</para>
    /// <para><c>JOB_OBJECT_IO_RATE_CONTROL_HARD_CAP</c> to apply a hard cap for Fair Share scheduling. This is mutually
    /// exclusive with <c>SchedulingClass</c>.</para>
    /// </summary>
    internal JOB_OBJECT_IO_RATE_CONTROL_FLAGS ControlFlags { get => _ControlFlags; set => _ControlFlags = value; }
}
